/*
 * Exercises the achievement, leaderboard and cloud-save flow against the Play Games test platform.
 * Each test opens the game, then triggers unlocks, coin gains, sign-in or saves, and checks the
 * popup, the stored prefs, the calls recorded in Pg.Sent and the autosave text. The static helpers
 * read shared singletons (AchievementManager.one, PlayGamesPlatform.Instance and its saved-game
 * client), so each assertion sees the state left by earlier calls in the same test. Engine.Run
 * advances game time so popups, fades and delayed loads can finish before they are checked.
 */
using System;
using System.Linq;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests : GameTest
{
	static AchievementManager Am => AchievementManager.one;
	static PlayGamesPlatform Pg => PlayGamesPlatform.Instance;
	static LocalSavedGameClient Saves => (LocalSavedGameClient)Pg.SavedGame;
	/// <summary>
	/// Decodes the bytes last written under the "autosave" slot with Encoding.Default, so it can
	/// only be called after a cloud save has happened.
	/// </summary>
	static string Cloud () => Encoding.Default.GetString (Saves.Saves["autosave"].Data);
	/// <summary>
	/// Gives one digit per object, in the order signIn, signOut, signOutOn, signOutOff,
	/// leaderBoardIn, leaderBoardOut. For example, "100101" means only signIn, signOutOff and
	/// leaderBoardOut are active, which is the signed-out layout the tests expect.
	/// </summary>
	static string Buttons () => string.Concat (new[] { Am.signIn, Am.signOut, Am.signOutOn, Am.signOutOff, Am.leaderBoardIn, Am.leaderBoardOut }.Select (g => g.activeSelf ? 1 : 0));
	/// <summary>
	/// These are the two incremental achievement IDs that coin gains are reported under in Pg.Sent.
	/// </summary>
	const string Coins = "CgkI_pvU0PUHEAIQAg", Money = "CgkI_pvU0PUHEAIQCA";

	[Fact] // an unlock pops up and marks its pod, the offline viewer counts it, the flag and progress are read back next run
	public void UnlockPopupViewerAndNextRun ()
	{
		Open ();
		Assert.Equal ("Shopper", Am.ach[7].pod.aName.text);
		Am.AchieveID ("ACHIEVEMENT_PURCHASE_ID");
		// One second gives the popup time to slide down to its shown position of y = -50.
		Engine.Run (1);
		Assert.Equal ("Shopper", Am._name.text);
		Assert.Equal (-50f, Am._popup.anchoredPosition.y, 0);
		Assert.Same (Am.ach[7].unlocked, Am.ach[7].pod.aImg.sprite);
		GameObject.Find ("LeaderBoardOut").GetComponent<AchievementCalls> ().ShowAchievements ();
		Assert.True (Am.showMenu.activeSelf);
		Assert.Equal ("1/10", Am.howManyAchieved.text);
		// While the offline viewer is open, the level-select wheel is expected to be disabled.
		Assert.False (GameObject.Find ("LevelSelectWheel").GetComponent<LevelSelectScript> ().enabled);
		Assert.Empty (Engine.errors);
		GameManager.instance.AddCoin (60, true);
		Application.Quit ();

		// This simulates a second launch: the engine is reset while the same prefs store is kept,
		// and the layout is registered again before reopening.
		Engine.Reset (); PlayerPrefs.Use (prefs); Layout.Register (); Open ();
		Assert.True (Am.ach[7].achieved && !Am.ach[6].achieved);
		Assert.Equal (60, Am.ach[0].currentIncrement);
		Assert.Same (Am.ach[7].unlocked, Am.ach[7].pod.aImg.sprite);
	}

	[Fact] // crossing the goal unlocks once; more after only re-reports 100% when signed in
	public void IncrementalGoalUnlocksOnceThenReReports ()
	{
		Open ();
		GameManager gm = GameManager.instance;
		gm.AddCoin (60, true);
		Assert.False (Am.ach[0].achieved);
		Assert.Equal ("", Am._name.text);
		// 60 + 50 = 110 crosses the goal of ach[0], while 60 alone does not.
		gm.AddCoin (50, true);
		Assert.True (Am.ach[0].achieved && !Am.ach[1].achieved);
		Assert.Equal ("Play With Coins", Am._name.text);
		// The unlock flag and the running count are stored under the achievement's name and under
		// that name plus "Progress".
		Assert.Equal (1, ZPlayerPrefs.GetInt ("Play With Coins"));
		Assert.Equal (110, ZPlayerPrefs.GetInt ("Play With CoinsProgress"));
		gm.AddCoin (5, true);
		Am.GPGSignIn ();
		gm.AddCoin (5, true);
		// Once ach[0] is achieved, extra coins go only to Money. After sign-in, Coins is
		// re-reported as 100% progress rather than incremented, so currentIncrement stays at 110.
		Assert.Equal (110, Am.ach[0].currentIncrement);
		Assert.Equal (new[] { ("increment", Coins, 60.0), ("increment", Money, 60d), ("increment", Coins, 50d), ("increment", Money, 50d),
			("increment", Money, 5d), ("progress", Coins, 100d), ("increment", Money, 5d) }, Pg.Sent);
	}

	[Fact] // a second popup waits until the first has slid back
	public void SecondPopupWaitsForFirst ()
	{
		Open ();
		Am.AchieveID ("ACHIEVEMENT_LEVEL_10_ID");
		Am.AchieveID ("ACHIEVEMENT_LEVEL_20_ID");
		// The popups queue: at 4 s the first one is still down at y = -50.
		Engine.Run (4);
		Assert.Equal ("Random 10", Am._name.text);
		Assert.Equal (-50f, Am._popup.anchoredPosition.y, 0);
		Engine.Run (2);
		Assert.Equal ("Random 20", Am._name.text);
		// By 11.5 s in total, the second popup has slid back to its rest position (0, 100).
		Engine.Run (5.5f);
		Assert.Equal (new Vector2 (0, 100), Am._popup.anchoredPosition);
	}

	[Fact] // sign in/out swaps the buttons and GPGMenu; level time and maze size go to the boards; viewers
	public void PlayGamesSignInBoardsAndViewers ()
	{
		Open ();
		GameManager gm = GameManager.instance;
		Assert.Equal ("100101", Buttons ());
		Am.signIn.GetComponent<AchievementCalls> ().SignIn ();
		Assert.Equal ("011010", Buttons ());
		StartButton sb = new GameObject ("Submit").AddComponent<StartButton> ();
		// A best time of 62.5 in bestTimes[2] while on level 3 is expected on LEADERBOARD_LEVEL_3
		// as 12500. Level 0 stands for the random maze, whose size 21 is expected as 11 on
		// YOUR_LEADERBOARD_ID.
		gm.bestTimes[2] = 62.5f; gm.level = 3;
		sb.SubmitLevel ();
		gm.level = 0; gm.randomMazeSize = 21;
		sb.SubmitLevel ();
		Assert.Equal (new[] { ("score", "LEADERBOARD_LEVEL_3", 12500.0), ("score", "YOUR_LEADERBOARD_ID", 11.0) }, Pg.Sent);
		// While signed in, Show leaves the local viewer hidden, unlike the offline call in the
		// first test.
		Am.Show ();
		Assert.False (Am.showMenu.activeSelf);

		// GPGMenu's UI references are wired by hand here because the object is created outside any
		// scene.
		GPGMenu m = new GameObject ("GPGMenu").AddComponent<GPGMenu> ();
		m.gpgName = m.gameObject.AddComponent<Text> ();
		m.autoLogin = new GameObject ("Auto"); m.signOut = new GameObject ("Out");
		m.signIn = new GameObject ("In"); m.signIn.AddComponent<Button> ();
		m.ShowMenu ();
		Assert.Equal ("Logged in as Player", m.gpgName.text);
		Assert.False (m.signIn.activeSelf || m.autoLogin.activeSelf);
		m.SignOut ();
		Assert.Equal ("Not logged in", m.gpgName.text);
		Assert.True (m.signIn.activeSelf && !Social.localUser.authenticated);
		m.SignIn ();
		Assert.Equal ("Logged in as Player", m.gpgName.text);
		Assert.True (m.signOut.activeSelf && !m.signIn.activeSelf && m.signIn.GetComponent<Button> ().enabled);
		Am.signOutOn.GetComponent<AchievementCalls> ().SignOut ();
		Assert.Equal ("100101", Buttons ());
		// After signing out, submitting again must add nothing, so the count stays at the two
		// scores sent earlier.
		sb.SubmitLevel ();
		Assert.Equal (2, Pg.Sent.Count);
		Assert.Empty (Engine.errors);
	}

	[Fact] // saved to the cloud only when signed in; a chosen save restores flags and time and reloads; quitting saves
	public void CloudSaveRestoreAndSaveOnQuit ()
	{
		Open ();
		GameProgress gp = GameProgress.instance;
		Am.AchieveID ("ACHIEVEMENT_PURCHASE_ID");
		gp.SaveToCloud ();
		// While signed out, SaveToCloud stores nothing.
		Assert.Empty (Saves.Saves);
		Am.GPGSignIn ();
		gp.SaveToCloud ();
		// The expected layout is "BT", the play time and a 0, then 36 three-digit level groups,
		// then ten achievement flags. Only the eighth flag (Shopper, ach[7]) is 1.
		Assert.Matches (@"^BT:[\d.]+:0-(000:){35}000-0:0:0:0:0:0:0:1:0:0$", Cloud ());
		Assert.NotNull (Saves.Saves["autosave"].CoverImage);
		// Local state is wiped so that only the restore from the cloud save can bring the flag and
		// the play time back.
		PlayerPrefs.DeleteAll ();
		GameManager.playingTime = TimeSpan.Zero;
		Fade fade = Layout.fade;
		new GameObject ("GPGMenu").AddComponent<GPGMenu> ().ShowSaves ();
		Engine.Run (0.5f);
		Assert.Equal (1, ZPlayerPrefs.GetInt ("Shopper"));
		Assert.True (GameManager.playingTime > TimeSpan.Zero);
		// The Fade captured before the restore is gone and a new one exists, which shows that the
		// scene was reloaded.
		Assert.True (fade == null && Layout.fade != null);
		Assert.False (gp.showLoadingSave.activeSelf);
		Am.AchieveID ("ACHIEVEMENT_LEVEL_10_ID");
		Application.Quit ();
		// Quitting saves again, so the fifth flag (the level-10 unlock) is now also 1.
		Assert.EndsWith ("-0:0:0:0:1:0:0:1:0:0", Cloud ());
		Assert.Empty (Engine.errors);
	}

	[Fact] // BuildSave's text gives back level objectives, flags and play time; a text without "BT" shows the parse error
	public void SaveTextRoundTripAndParseError ()
	{
		Open ();
		GameProgress gp = GameProgress.instance;
		ZPlayerPrefs.SetInt ("Level2blocks", 1); ZPlayerPrefs.SetInt ("Level2objective1", 1); ZPlayerPrefs.SetInt ("Dice Roller", 1);
		string s = gp.BuildSave ();
		// Level2blocks and Level2objective1 make the second level group "101", and the Dice Roller
		// flag is the ninth of the ten.
		Assert.Matches (@"^BT:[\d.]+:0-000:101:(000:){33}000-0:0:0:0:0:0:0:0:1:0$", s);
		PlayerPrefs.DeleteAll ();
		// Keeps everything after the first '-' of the built text but replaces the header with a
		// known time of 1234.5.
		ZPlayerPrefs.SetString ("autosave", "BT:1234.5:0-" + s.Split ('-', 2)[1]);
		gp.ReadSave ();
		Engine.Run (0.5f);
		// The time field is read back as milliseconds, so 1234.5 gives TotalMilliseconds 1234.5.
		Assert.Equal (1234.5, GameManager.playingTime.TotalMilliseconds);
		Assert.Equal (new[] { 1, 0, 1, 1, 0 }, new[] { "Level2blocks", "Level2objective0", "Level2objective1", "Dice Roller", "Shopper" }.Select (ZPlayerPrefs.GetInt));
		// A text that does not start with "BT" must be rejected.
		ZPlayerPrefs.SetString ("autosave", "1234.5:0-000");
		gp.ReadSave ();
		Assert.True (gp.showLoadingSave.activeSelf);
		Assert.Equal ("Failed to parse game progress.", gp.loadingInfo.text);
		Assert.Equal (Color.red, gp.loadingInfo.color);
		// After about two seconds, the red error panel hides again.
		Engine.Run (2.1f);
		Assert.False (gp.showLoadingSave.activeSelf);
		Assert.Empty (Engine.errors);
	}
}
