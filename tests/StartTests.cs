using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstRunDefaultsThenProgressReadBackNextRun ()
	{
		Open ();
		GameManager gm = GameManager.instance;
		Assert.Equal (4, gm.playerTrailTime);
		Assert.Equal (10f, gm.playerPowerUpTime);
		Assert.Equal (12, gm.playerFOV);
		Assert.True (gm.skinUnlock[0] && gm.ballUnlock[0] && gm.backgroundUnlock[0]);
		Assert.True (gm.swipe.activeSelf);
		gm.AddCoin (7, false);
		gm.SaveGame ();
		Assert.Empty (Engine.errors);

		Engine.Reset ();
		PlayerPrefs.Use (prefs);
		Layout.Register ();
		Open ();
		Assert.NotSame (gm, GameManager.instance);
		Assert.Equal (7, GameManager.instance.coins);
		Assert.False (GameManager.instance.swipe.activeSelf);
	}
}
