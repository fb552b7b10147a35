/*
 * Startup command that fires the initialization events for purchases, media, remote data,
 * notifications, video and saved game data, then waits for the Facebook init callback. That
 * callback starts cloud setup only for a logged-in user, then starts a coroutine on the MainRoot
 * object that loads the first game scene one frame later and releases the command.
 */
using System.Collections;
using UnityEngine;
using Branono.Services;

public class MainInitCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	public override void Execute ()
	{
		// Retain keeps the command alive after Execute returns, until Release runs in
		// LoadFirstGameScene after the Facebook callback.
		Retain ();
		dispatcher.Dispatch (InAppPurchaseEvent.INITIALIZE);
		dispatcher.Dispatch (MediaEvent.INITIALIZE);
		dispatcher.Dispatch (MediaEvent.APPCENTER_REFRESH);
		dispatcher.Dispatch (DataEvents.RequestAppcenterForLeveldatas);
		dispatcher.Dispatch (DataEvents.RequestAppcenterForItemsdatas);
		dispatcher.Dispatch (DataEvents.RequestAppcenterForBalancingdatas);
		dispatcher.Dispatch (DataEvents.RequestAppcenterForNightmaredatas);
		dispatcher.Dispatch (NotificationEvent.CREATE_WELCOME_PROCESS);
		dispatcher.Dispatch (VideoEvent.Initialize);
		dispatcher.Dispatch (DataEvents.LoadGameDatas);
		dispatcher.Dispatch (FBEvent.INIT, new FacebookInitData (OnFacebookInit));
	}

	private void OnFacebookInit ()
	{
		if (Facebook.IsLoggedIn)
		{
			dispatcher.Dispatch (CloudEvent.INITIALIZE);
		}
		// The coroutine runs on the MainRoot object because the command is not itself a component.
		Object.FindObjectOfType<MainRoot> ().StartCoroutine (LoadFirstGameScene ());
	}

	private IEnumerator LoadFirstGameScene ()
	{
		// the loading view registers with the context in its Start, after this context's start
		yield return null;
		dispatcher.Dispatch (DataEvents.LoadFirstGameScene);
		Release ();
	}
}
