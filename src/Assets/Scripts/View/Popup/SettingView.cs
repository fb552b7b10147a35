/*
 * Settings popup that turns clicks on its six children into PopupEvents and shows on/off states
 * that other code pushes in. A switch click only dispatches; a label changes only when
 * UpdateMusic, UpdateSoundFX or UpdateFacebook is called. Initialize must run before any Update
 * method or Clear, because they all use the child references it caches.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class SettingView : EventView
{
	private const string BUTTON_CLOSE = "CloseButton";
	private const string BUTTON_FACEBOOK = "FacebookButton";
	private const string BUTTON_TWITTER = "TwitterButton";
	private const string NAME_SWITCH_SOUNDEFFECTS = "SwitchSoundEffect";
	private const string NAME_SWITCH_MUSIC = "SwitchMusic";
	private const string NAME_SWITCH_CONNECTION = "SwitchConnection";
	private const string NAME_LABEL_STATE = "State";
	private const string NAME_LABEL_NAME = "Name";

	private GameObject closeButton;
	private GameObject facebookButton;
	private GameObject twitterButton;
	private GameObject switchSoundFx;
	private GameObject switchMusic;
	private GameObject switchConnection;

	public void Initialize()
	{
		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnClickClose;

		facebookButton = transform.FindChild(BUTTON_FACEBOOK).gameObject;
		UIEventListener.Get(facebookButton).onClick += OnClickFacebook;

		twitterButton = transform.FindChild(BUTTON_TWITTER).gameObject;
		UIEventListener.Get(twitterButton).onClick += OnClickTwitter;

		switchSoundFx = transform.FindChild(NAME_SWITCH_SOUNDEFFECTS).gameObject;
		UIEventListener.Get(switchSoundFx).onClick += OnSwitchSoundFX;

		switchMusic = transform.FindChild(NAME_SWITCH_MUSIC).gameObject;
		UIEventListener.Get(switchMusic).onClick += OnSwitchMusic;

		switchConnection = transform.FindChild(NAME_SWITCH_CONNECTION).gameObject;
		UIEventListener.Get(switchConnection).onClick += OnSwitchConnection;
	}

	/// <summary>
	/// Closing dispatches nothing; it only destroys the popup's parent object.
	/// </summary>
	private void OnClickClose(GameObject sender)
	{
		Destroy(transform.parent.gameObject);
	}

	/// <summary>
	/// The Facebook and Twitter buttons only dispatch, and the popup stays open.
	/// </summary>
	private void OnClickFacebook(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickVisitFacebook);
	}

	private void OnClickTwitter(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickFollowTwitter);
	}

	private void OnSwitchSoundFX(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickSwitchSoundFx);
	}

	private void OnSwitchMusic(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickSwitchMusic);
	}

	private void OnSwitchConnection(GameObject sender)
	{
		dispatcher.Dispatch(PopupEvents.ClickSwitchConnection);
	}

	/// <summary>
	/// Each switch needs a child named State that carries a label. True shows the localized "On" in
	/// green, and false shows the localized "Off" in red.
	/// </summary>
	private void UpdateState(GameObject button, bool isActive)
	{
		UILabel state = button.transform.FindChild(NAME_LABEL_STATE).GetComponent<UILabel>();
		state.color = isActive ? Color.green : Color.red;
		state.text = ServiceLocator.Instance.Localization.Get(isActive ? "On" : "Off");
	}

	public void UpdateMusic(bool isActive)
	{
		UpdateState(switchMusic, isActive);
	}

	public void UpdateSoundFX(bool isActive)
	{
		UpdateState(switchSoundFx, isActive);
	}

	/// <summary>
	/// The connection state is drawn on the same switch whose click dispatches
	/// ClickSwitchConnection.
	/// </summary>
	public void UpdateFacebook(bool isConnected)
	{
		UpdateState(switchConnection, isConnected);
	}

	/// <summary>
	/// Writes into the connection switch's Name child label as given, without localization.
	/// </summary>
	public void UpdateNameFacebook(string name)
	{
		switchConnection.transform.FindChild(NAME_LABEL_NAME).GetComponent<UILabel>().text = name;
	}

	public void Clear()
	{
		UIEventListener.Get(closeButton).onClick -= OnClickClose;
		UIEventListener.Get(facebookButton).onClick -= OnClickFacebook;
		UIEventListener.Get(twitterButton).onClick -= OnClickTwitter;
		UIEventListener.Get(switchSoundFx).onClick -= OnSwitchSoundFX;
		UIEventListener.Get(switchMusic).onClick -= OnSwitchMusic;
		UIEventListener.Get(switchConnection).onClick -= OnSwitchConnection;
	}
}
