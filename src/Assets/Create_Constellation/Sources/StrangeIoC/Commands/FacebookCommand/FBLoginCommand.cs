/*
 * Logs in with the caller's scope and stays retained until the reply arrives. After a successful
 * login it refreshes the user's name, then passes the login result to the caller's callback and
 * releases the command.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;
using Branono.Services;
using Facebook;

public class FBLoginCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	private FacebookDelegate callback;

	public override void Execute ()
	{
		FacebookLoginData data = evt.data as FacebookLoginData;
		callback = data.Callback;
		Retain ();
		Facebook.Login (new FacebookLoginData (data.Scope, OnLogin));
	}

	private void OnLogin (FBResult result)
	{
		if (Facebook.IsLoggedIn)
		{
			RefreshName (Facebook, () => Done (result));
		}
		else
		{
			Done (result);
		}
	}

	private void Done (FBResult result)
	{
		if (callback != null)
		{
			callback (result);
		}
		Release ();
	}

	/// <summary>
	/// Shared with FBInitCommand: requests /me and stores its name on the adapter. On an error the
	/// old name is kept, and done runs either way.
	/// </summary>
	public static void RefreshName (IFacebookAdapter facebook, Action done)
	{
		facebook.Api (new FacebookApiData ("/me", HttpMethod.GET, (FBResult result) => {
			JSONObject me = result.Error == null ? JSONObject.Parse (result.Text) : null;
			if (me != null)
			{
				facebook.Name = me.GetString ("name");
			}
			done ();
		}));
	}
}
