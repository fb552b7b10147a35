/*
 * Opens the game's Twitter account page, choosing the account from the current locale.
 */
using UnityEngine;

public class VisitTwitterCommand : strange.extensions.command.impl.EventCommand
{
	private const string URL_TWITTER = "https://twitter.com/";

	public override void Execute()
	{
		// This account is the default for every locale besides fr_FR and de_DE.
		string url = "ExampleGameHQ";
		switch(TranslationUtils.GetLocale())
		{
		case "fr_FR":
			url = "ExampleGameFR";
			break;
		case "de_DE":
			url = "ExampleGameDE";
			break;
		}

		Application.OpenURL(URL_TWITTER + url);
	}

}
