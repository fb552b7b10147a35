/*
 * If the Facebook adapter reports a login, sends the player's first empty level as a FRIEND_LEVEL
 * inbox message to each friend marked as a player; otherwise it does nothing.
 */
using UnityEngine;

public class SendLevelCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFriendList FriendList{ get; set; }

	[Inject]
	public IPlayerData PlayerData{ get; set; }

	[Inject]
	public Branono.Services.IFacebookAdapter FacebookAdapter{ get; set; }
	
	public override void Execute()
	{
		if(FacebookAdapter.IsLoggedIn)
		{
			int countSent = 0;
			foreach(var friendData in FriendList)
			{
				if(friendData.IsPlayer)
				{
					// The level id goes out as a string in Data, which UpdateInboxCommand turns
					// back into an int with int.Parse.
					dispatcher.Dispatch(InboxEvents.SendDataRequest, new InboxData(){
						Interlocutor = friendData.Id,
						Type = InboxType.FRIEND_LEVEL,
						Data = PlayerData.GetFirstEmptyLevel().ToString()});
					countSent ++;
				}
			}
		}
	
	}
}
