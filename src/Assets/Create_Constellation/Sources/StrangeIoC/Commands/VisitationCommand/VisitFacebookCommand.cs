/*
 * Opens the game's social page in the device browser.
 */
using UnityEngine;

public class VisitFacebookCommand : strange.extensions.command.impl.EventCommand
{
	private const string URL_FACEBOOK = "https://m.facebook.com/ExampleGameOfficial";

	public override void Execute()
	{
		Application.OpenURL (URL_FACEBOOK);
	}

}
