/*
 * Checks that localisation returns the text for a known key and the key itself otherwise.
 */
using Branono;
using Xunit;

public class SdkTests
{
	[Fact]
	public void LocalisationGivesTheTextOrTheKey ()
	{
		Play.Start ();
		Assert.Equal ("Cockpit 1", ServiceLocator.Instance.Localization.Get ("Cockpit1"));
		Assert.Equal ("NoSuchKey", ServiceLocator.Instance.Localization.Get ("NoSuchKey"));
	}
}
