/*
 * Pushes the saved sound and music switches, the current social login state and the display name
 * out as popup events, so a settings popup can show them.
 */
using UnityEngine;

public class InitSettingsCommand : strange.extensions.command.impl.EventCommand
{

	[Inject]
	public Branono.Services.IFacebookAdapter Facebook{ get; set; }

	[Inject]
	public IPlayerData PlayerData{ get; set; }

	public override void Execute ()
	{
		dispatcher.Dispatch (PopupEvents.RefreshStateSoundFx, PlayerData.IsPlayingSound);
		dispatcher.Dispatch (PopupEvents.RefreshStateMusic, PlayerData.IsPlayingMusic);
		dispatcher.Dispatch (PopupEvents.StateFacebook, Facebook.IsLoggedIn);
		dispatcher.Dispatch (PopupEvents.RefreshNameFacebook, Facebook.Name);
	}
}
