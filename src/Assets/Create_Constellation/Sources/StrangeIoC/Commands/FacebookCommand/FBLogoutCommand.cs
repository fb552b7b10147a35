/*
 * Clears the stored user name, then passes the event's FacebookLogoutData to the adapter's Logout.
 */
using UnityEngine;
using Branono.Services;

public class FBLogoutCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IFacebookAdapter Facebook{ get; set; }

	public override void Execute ()
	{
		Facebook.Name = null;
		Facebook.Logout (evt.data as FacebookLogoutData);
	}
}
