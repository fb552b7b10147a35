/*
 * Processes a batch of received inbox messages, taken from the event data as an InboxData array.
 * Gate requests get an empty gate answer, gate answers may unlock a gate, and friend-level
 * messages update the friend list. After the loop, friend-list changes are saved and broadcast
 * once, and a non-empty batch also triggers a game-data save and an Updated event.
 */
using System;

using UnityEngine;

using Branono.Services;

public class UpdateInboxCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData PlayerData{ get; set; }
	
	[Inject]
	public IFriendList FriendList{ get; set; }

	[Inject]
	public ILevelList LevelList{ get; set; }

	public override void Execute()
	{
		bool friendListChanged = false;
		InboxData[] inboxDatas = evt.data as InboxData[];
		foreach (var inboxData in inboxDatas)
		{
			switch (inboxData.Type)
			{
			case InboxType.GATE_REQUEST:
				// The reply goes back to the sender named by Interlocutor.
				dispatcher.Dispatch(InboxEvents.SendDataRequest, new InboxData(inboxData.Interlocutor, InboxType.GATE_ANSWER, string.Empty));
				break;
			case InboxType.GATE_ANSWER:
				LevelConfig levelConfig = LevelList.GetLevelDataById(PlayerData.GetFirstEmptyLevel());
				// The answer counts only when the first empty level has a non-zero Id that equals
				// its IdGate, meaning that level is a gate.
				if (levelConfig.Id != 0 && levelConfig.Id == levelConfig.IdGate)
				{
					PlayerData.AddGateUnlock(inboxData.Interlocutor);
				}
				break;
			case InboxType.FRIEND_LEVEL:
				Debug.Log(inboxData.Data);
				// Data must be an integer string; any other text makes int.Parse throw.
				FriendList.SetLevelId(inboxData.Interlocutor, int.Parse(inboxData.Data));
				friendListChanged = true;
				break;
			}
		}
	
		// The save and refresh run once after the loop, even when several levels arrive in one
		// batch.
		if(friendListChanged)
		{
			FriendList.Save();
			dispatcher.Dispatch(DataEvents.RefreshFriendList, FriendList);
		}
		
		if(inboxDatas.Length > 0)
		{
			dispatcher.Dispatch(DataEvents.SaveGameDatas);
			dispatcher.Dispatch(InboxEvents.Updated);
		}
	}

}
