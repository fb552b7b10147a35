/*
 * Fetches the items data and gives the raw reply text to SaveDatas, then to Parse.
 */
using UnityEngine;

public class RequestAppCenterForItemsDatasCommand : RequestAppCenterDatasCommand
{
	[Inject]
	public IItemList Model{ get; set; }

	protected override string Path { get { return "items"; } }

	protected override void Refresh (string datas)
	{
		Model.SaveDatas (datas);
		Model.Parse (datas);
	}
}
