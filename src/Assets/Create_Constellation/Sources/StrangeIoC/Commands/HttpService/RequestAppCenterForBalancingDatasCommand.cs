/*
 * Fetches balancing data. The reply is parsed once as a JSON array, saved, then filled into the
 * model.
 */
using UnityEngine;

public class RequestAppCenterForBalancingDatasCommand : RequestAppCenterDatasCommand
{
	[Inject]
	public IBalancingData Model{ get; set; }

	protected override string Path { get { return "balancing"; } }

	protected override void Refresh (string datas)
	{
		Boomlagoon.JSON.JSONArray json = Boomlagoon.JSON.JSONArray.Parse (datas);
		Model.SaveDatas (json);
		Model.Fill (json);
	}
}
