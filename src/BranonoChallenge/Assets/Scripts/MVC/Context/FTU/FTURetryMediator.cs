/*
 * Connects the FTU retry popup view to the context: a revival-bone click on the view becomes a
 * context-wide FreeRevival event, and a CloseVideoRevivalMiniPopup event closes the view.
 */
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using UnityEngine;

public class FTURetryMediator : EventMediator
{
    [Inject]
    public FTURetryView View { get; set; }

    [Inject]
	public IPlayerData Data { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        View.Initialize();

		View.dispatcher.AddListener(PopupEvents.RevivalBoneClick, LaunchRevivalBoneCommand);
		dispatcher.AddListener(PopupEvents.CloseVideoRevivalMiniPopup, ClosePopup);
    }

	private void ClosePopup()
	{
		View.ClosePopup();
	}

	private void LaunchRevivalBoneCommand()
	{
		dispatcher.Dispatch(PopupEvents.FreeRevival);
	}

	public override void OnRemove()
	{
		// Both listeners are detached before Clear, so neither handler can reach a cleared view.
		View.dispatcher.RemoveListener(PopupEvents.RevivalBoneClick, LaunchRevivalBoneCommand);

		dispatcher.RemoveListener(PopupEvents.CloseVideoRevivalMiniPopup, ClosePopup);
		
		View.Clear();
		
		base.OnRemove();
	}
}
