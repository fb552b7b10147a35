using Xunit;

public class PlayerDataTests
{
	[Fact]
	public void WalletRefusesToGoBelowZero ()
	{
		Play.Start ();
		PlayerData player = Global.GetOrCreate<PlayerData> ("playerData");
		player.FromJson (null);
		Assert.True (player.UpdateSoftCredit (50));
		Assert.False (player.UpdateSoftCredit (-80));
		Assert.Equal (50, player.SoftCredit);
	}
}
