/*
 * Stays retained while the Facebook adapter initializes. If a user is logged in after init, their
 * name is fetched first; then the caller's callback runs and the command is released. The event
 * data must be FacebookInitData.
 */
using UnityEngine;
using Branono.Services;
using Facebook;

public class FBInitCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	private InitDelegate onInitComplete;

	public override void Execute ()
	{
		onInitComplete = (evt.data as FacebookInitData).OnInitComplete;
		Retain ();
		Facebook.Init (new FacebookInitData (OnInit));
	}

	private void OnInit ()
	{
		if (Facebook.IsLoggedIn)
		{
			FBLoginCommand.RefreshName (Facebook, Done);
		}
		else
		{
			Done ();
		}
	}

	private void Done ()
	{
		if (onInitComplete != null)
		{
			onInitComplete ();
		}
		Release ();
	}
}
