/*
 * Fetches media data. The reply is parsed once as a JSON array, saved, then filled into the model.
 */
using UnityEngine;

public class RequestAppCenterForMediaDatasCommand : RequestAppCenterDatasCommand
{
	[Inject]
	public IMediaModel Model{ get; set; }

	protected override string Path { get { return "media"; } }

	protected override void Refresh (string datas)
	{
		Boomlagoon.JSON.JSONArray json = Boomlagoon.JSON.JSONArray.Parse (datas);
		Model.SaveDatas (json);
		Model.Fill (json);
	}
}
