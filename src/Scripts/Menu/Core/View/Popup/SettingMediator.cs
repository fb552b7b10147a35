/*
 * Connects the settings popup view to the menu's commands. Clicks on the social links, sound
 * effects, music and connection switch are re-dispatched as context events bound to commands. The
 * view changes only when the context sends back a refresh event carrying the new state.
 * InitializeSettings fires after every listener is attached, so any state events sent in response
 * reach the view. OnRemove detaches the same listeners and clears the view before the base
 * cleanup.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;

public class SettingMediator : EventMediator
{
	[Inject]
	public SettingView View { get; set; }

	[Inject]
	public ISoundManager Sound { get; set; }

	public override void OnRegister ()
	{
		base.OnRegister ();

		View.Initialize ();

		View.dispatcher.AddListener (PopupEvents.ClickVisitFacebook, OnVisitFacebook);
		View.dispatcher.AddListener (PopupEvents.ClickFollowTwitter, OnFollowTwitter);
		View.dispatcher.AddListener (PopupEvents.ClickSwitchSoundFx, OnSwitchSoundFx);
		View.dispatcher.AddListener (PopupEvents.ClickSwitchMusic, OnSwitchMusic);
		View.dispatcher.AddListener (PopupEvents.ClickSwitchConnection, OnSwitchConnection);

		dispatcher.AddListener (PopupEvents.RefreshStateMusic, OnRefreshMusic);
		dispatcher.AddListener (PopupEvents.RefreshStateSoundFx, OnRefreshSoundFx);
		dispatcher.AddListener (PopupEvents.StateFacebook, OnRefreshFacebookConnection);

		dispatcher.AddListener (PopupEvents.RefreshNameFacebook, OnRefreshNameFacebook);

		InitializeSettings ();
	}

	private void InitializeSettings ()
	{
		dispatcher.Dispatch (PopupEvents.InitializeSettings);
	}

	private void OnRefreshMusic (IEvent evt)
	{
		// Refresh payloads are unboxed as bool, so a missing or non-bool payload throws instead of
		// updating the view.
		View.UpdateMusic ((bool)evt.data);
	}

	private void OnSwitchSoundFx ()
	{
		dispatcher.Dispatch (PopupEvents.UpdateStateSoundFx);
	}

	private void OnRefreshSoundFx (IEvent evt)
	{
		View.UpdateSoundFX ((bool)evt.data);		
	}

	private void OnVisitFacebook ()
	{
		dispatcher.Dispatch (PopupEvents.OpenURLFacebook);
		Sound.PlaySoundFX ("btnPlay", false);
	}
	private void OnFollowTwitter ()
	{
		dispatcher.Dispatch (PopupEvents.OpenURLTwitter);
		Sound.PlaySoundFX ("btnPlay", false);
	}

	private void OnSwitchMusic ()
	{
		// The toggle does not flip the view itself: SwapMusicSettingCommand runs, and the view
		// updates only if a RefreshStateMusic event comes back.
		dispatcher.Dispatch (PopupEvents.UpdateStateMusic);
	}

	private void OnSwitchConnection ()
	{
		// The connection result returns as a StateFacebook event, which
		// OnRefreshFacebookConnection turns into a view update.
		dispatcher.Dispatch (PopupEvents.UpdateFacebookConnection);
	}

	private void OnRefreshFacebookConnection (IEvent evt)
	{
		View.UpdateFacebook ((bool)evt.data);
	}

	private void OnRefreshNameFacebook (IEvent evt)
	{
		View.UpdateNameFacebook ((string)evt.data);
	}

	public override void OnRemove ()
	{
		View.dispatcher.RemoveListener (PopupEvents.ClickVisitFacebook, OnVisitFacebook);
		View.dispatcher.RemoveListener (PopupEvents.ClickFollowTwitter, OnFollowTwitter);
		View.dispatcher.RemoveListener (PopupEvents.ClickSwitchSoundFx, OnSwitchSoundFx);
		View.dispatcher.RemoveListener (PopupEvents.ClickSwitchMusic, OnSwitchMusic);
		View.dispatcher.RemoveListener (PopupEvents.ClickSwitchConnection, OnSwitchConnection);

		dispatcher.RemoveListener (PopupEvents.RefreshStateMusic, OnRefreshMusic);
		dispatcher.RemoveListener (PopupEvents.RefreshStateSoundFx, OnRefreshSoundFx);
		dispatcher.RemoveListener (PopupEvents.StateFacebook, OnRefreshFacebookConnection);

		dispatcher.RemoveListener (PopupEvents.RefreshNameFacebook, OnRefreshNameFacebook);

		View.Clear ();
		
		base.OnRemove();
	}
}
