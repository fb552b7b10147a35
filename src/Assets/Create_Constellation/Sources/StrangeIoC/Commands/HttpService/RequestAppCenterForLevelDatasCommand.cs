/*
 * Fetches the levels data and gives the raw reply text to SaveDatas, then to Parse.
 */
using UnityEngine;

public class RequestAppCenterForLevelDatasCommand : RequestAppCenterDatasCommand
{
	[Inject]
	public ILevelList Model{ get; set; }

	protected override string Path { get { return "levels"; } }

	protected override void Refresh (string datas)
	{
		Model.SaveDatas (datas);
		Model.Parse (datas);
	}
}
