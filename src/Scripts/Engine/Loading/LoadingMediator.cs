/*
 * Connects the loading screen view to application events. On registration it prepares the view and
 * hides the play button, then waits for the first-scene event to start loading the FTU or menu
 * scene in the background. A Facebook login starts from the view's Login event or arrives as a
 * popup's success event, and both paths end in OnFacebookLogin. On success, that method hides the
 * Facebook buttons and dispatches the cloud initialize event. Each listener added in OnRegister is
 * removed in OnRemove.
 */
using System;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Facebook;
using Boomlagoon.JSON;
using Branono.Services;
using Branono;

public class LoadingMediator : EventMediator {

    #region Dependencies

    [Inject] public LoadingView View { get; set; }
    [Inject] public IPlayerData PlayerData { get; set; }
    [Inject] public IParseTracker ParseTracker { get; set; }

    #endregion

    #region StrangeIoC's mediator life cycle methods

    public override void OnRegister() {
        base.OnRegister();

        View.Initialize();
		View.RefreshLogo();
        View.PlayButton.SetActive(false);

        dispatcher.AddListener(DataEvents.LoadFirstGameScene, OnLoadFirstGameScene);
        dispatcher.AddListener(PopupEvents.SuccessfulFacebookLogin, OnFacebookLoginComplete);
        // Login is raised on the view's own dispatcher rather than the shared one, so it must also
        // be removed from View.dispatcher.
        View.dispatcher.AddListener(LoadingView.Login, OnLogin);
    }

    private void OnFacebookLoginComplete(IEvent evt) {
        // Events whose data is not an FBResult are ignored.
        FBResult result = evt.data as FBResult;
        if (result != null) {
            OnFacebookLogin(result);
        }
    }

	private void OnRefreshView(){
		View.RefreshLogo();
	}

    private void OnLogin(){
		Branono.ServiceLocator.Instance.Insights.TrackEvent((long)EventType.ConnectWithFacebookStarted, Branono.InsightsSocialConnectionDatasBuilder.Build(Branono.ServiceLocator.Instance.DeviceInfos.DeviceID));
        DoLogin();
    }

    private void DoLogin(){
        dispatcher.Dispatch(FBEvent.LOGIN, new FacebookLoginData("publish_actions,user_friends,public_profile", OnFacebookLogin));
    }

    private void OnFacebookLogin(FBResult result) {
        if (result.Error != null) {
            UnityEngine.Debug.Log("Error Response:\n" + result.Error);
        } else {
            JSONObject  response = JSONObject.Parse(result.Text);

            // A missing or false is_logged_in flag is treated as a cancelled login, so only an
            // explicit true proceeds.
            if (response == null || !response.ContainsKey("is_logged_in") || !response["is_logged_in"].Boolean) {
                UnityEngine.Debug.Log("Facebook login cancelled");
            } else {
                UnityEngine.Debug.Log("Successful Facebook login");
                View.ShowFacebookButton(false);

				Branono.ServiceLocator.Instance.Insights.TrackEvent((long)EventType.FBConnectSuccess, Branono.InsightsSocialConnectionDatasBuilder.Build(Branono.ServiceLocator.Instance.DeviceInfos.DeviceID));


                dispatcher.Dispatch(CloudEvent.INITIALIZE);
            }
        }
    }

    protected void OnLoadFirstGameScene() {
		// Players in the NoFTU state load the FTU scene and are flagged as first-time users, which
		// LoadingView uses to track an event when Play is pressed.
		if(this.PlayerData.CurrentStateFTU == FTUState.NoFTU) {
            View.FirstTimeUser = true;
            View.AsyncSceneLoader = UnityEngine.Application.LoadLevelAsync("FTUScene");

            Branono.ServiceLocator.Instance.Insights.TrackEvent((long)EventType.ReachFTUStateNone);
			this.ParseTracker.TrackFTU();
		} else {
			View.AsyncSceneLoader = UnityEngine.Application.LoadLevelAsync("MenuScene");
			Branono.ServiceLocator.Instance.Insights.TrackEvent((long)EventType.MenuSceneAppeared);
		}

        // Activation is held back, so the scene only switches when the view's play button sets
        // allowSceneActivation.
        View.AsyncSceneLoader.allowSceneActivation = false;
        View.PlayButton.SetActive(true);
        View.ShowFacebookButton(!Branono.ServiceLocator.Instance.Facebook.IsLoggedIn);
    }

    public override void OnRemove() {
        dispatcher.RemoveListener(DataEvents.LoadFirstGameScene, OnLoadFirstGameScene);
        dispatcher.RemoveListener(PopupEvents.SuccessfulFacebookLogin, OnFacebookLoginComplete);
        View.dispatcher.RemoveListener(LoadingView.Login, OnLogin);
        base.OnRemove();
    }

    #endregion
}
