/*
 * Fetches nightmare data. The reply is parsed once as a JSON array, saved, then filled into the
 * model.
 */
using UnityEngine;

public class RequestAppCenterForNightmareDatasCommand : RequestAppCenterDatasCommand
{
	[Inject]
	public INightmareData Model{ get; set; }

	protected override string Path { get { return "nightmare"; } }

	protected override void Refresh (string datas)
	{
		Boomlagoon.JSON.JSONArray json = Boomlagoon.JSON.JSONArray.Parse (datas);
		Model.SaveDatas (json);
		Model.Fill (json);
	}
}
