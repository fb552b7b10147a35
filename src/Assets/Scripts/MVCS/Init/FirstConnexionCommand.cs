/*
 * Grants a one-time soft-credit reward when the player is logged in to Facebook and the
 * first-connection popup flag is still unset, then broadcasts the new balance and asks for the
 * popup.
 */
using UnityEngine;
using strange.extensions.context.api;
using Branono.Services;

public class FirstConnexionCommand : strange.extensions.command.impl.EventCommand 
{

    [Inject]
    public IPlayerData PlayerData { get; set; }
    [Inject]
    public IFacebookAdapter Facebook { get; set; }
    [Inject]
    public IMediaModel Media { get; set; }
	
	public override void Execute()
	{
        if (Facebook.IsLoggedIn && !PlayerData.DisableFirstConnexionFBPopup)
        {
            // The flag is set before crediting, so a later run finds it set and skips the reward.
            PlayerData.DisableFirstConnexionFBPopup = true;
            PlayerData.UpdateSoftCredit(Media.RewardFirstConnexionFB);

            dispatcher.Dispatch(DataEvents.RefreshSoftCredit, PlayerData.SoftCredit);
            dispatcher.Dispatch(PopupEvents.DisplayFirstConnexionFacebook);
        }
	}

}
