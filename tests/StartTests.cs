/*
 * Drives the game from its LoadMenu start through scene loads and restarts, and checks several
 * things: first-run defaults, saved progress read back by a new GameManager, a single surviving
 * manager, the settings buttons, Play Games sign-in, playing time and the music handoff in
 * FinalTunnel. Each test opens a scene, runs the engine for a set number of seconds, then asserts
 * on GameManager.instance and PlayerPrefs. A restart resets the engine but points PlayerPrefs back
 * at the same temporary file, so only what SaveGame wrote carries over. Most tests end by
 * asserting that the engine logged no errors.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstRunDefaultsThenProgressReadBackNextRun ()
	{
		Open ();
		GameManager gm = GameManager.instance;
		// These are the values expected when the prefs file is empty, and index 0 of each unlock
		// array is already owned.
		Assert.Equal (4, gm.playerTrailTime);
		Assert.Equal (10f, gm.playerPowerUpTime);
		Assert.Equal (12, gm.playerFOV);
		Assert.True (gm.skinUnlock[0] && gm.ballUnlock[0] && gm.backgroundUnlock[0]);
		Assert.True (gm.swipe.activeSelf);
		// The coins reach the file only through the SaveGame call below; without it the second run
		// would read 0.
		gm.AddCoin (7, false);
		gm.SaveGame ();
		Assert.Empty (Engine.errors);

		// This is the same sequence as Restart. The prefs file is reused, so the new manager reads
		// 7 coins, and with a save present it leaves the swipe object inactive.
		Engine.Reset ();
		PlayerPrefs.Use (prefs);
		Layout.Register ();
		Open ();
		// NotSame shows that a new manager was built instead of the old one being kept.
		Assert.NotSame (gm, GameManager.instance);
		Assert.Equal (7, GameManager.instance.coins);
		Assert.False (GameManager.instance.swipe.activeSelf);
	}

	/// <summary>
	/// Reads the current instance on every access, so after Restart or DeleteSave it yields the
	/// replacement.
	/// </summary>
	static GameManager G => GameManager.instance;

	/// <summary>
	/// Follows the base constructor's order but skips deleting the prefs file, so data saved before
	/// the call is loaded by the reopened game.
	/// </summary>
	void Restart ()
	{
		Engine.Reset ();
		PlayerPrefs.Use (prefs);
		Layout.Register ();
		Open ();
	}

	/// <summary>
	/// A bare object holding one component, so button handlers can be called directly without any
	/// UI.
	/// </summary>
	static T Button<T> () where T : Component => new GameObject ("Button").AddComponent<T> ();

	/// <summary>
	/// Counts objects named GameManager among those tagged Untagged, which shows whether reloads
	/// left a duplicate behind.
	/// </summary>
	static int Managers () => Array.FindAll (GameObject.FindGameObjectsWithTag ("Untagged"), g => g.name == "GameManager").Length;

	// one GameManager across loads; DeleteSave wipes the prefs and starts again from LoadMenu
	[Fact]
	public void OneGameManagerAcrossLoadsAndDeleteSaveStartsOver ()
	{
		Open ();
		GameManager gm = G;
		gm.AddCoin (5, false);
		gm.SaveGame ();
		// Each Menu load is expected to leave the first manager in place, and the count below
		// confirms it stays the only one.
		Load ("Menu"); Load ("MazeRandom"); Load ("Menu");
		Assert.Same (gm, G);
		Assert.Equal (1, Managers ());
		Assert.Equal (5, gm.coins);

		Button<DeleteSave> ().DeleteSaveData ();
		// Half a second gives the switch to LoadMenu time to finish.
		Engine.Run (0.5f);
		Assert.Equal ("LoadMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		// A destroyed Unity object converts to false, so this checks that the old manager was
		// destroyed.
		Assert.False (gm);
		Assert.Equal (1, Managers ());
		Assert.False (PlayerPrefs.HasKey ("Coins"));
		// The replacement starts from first-run state: 0 coins and the swipe object active.
		Assert.Equal (0, G.coins);
		Assert.True (G.swipe.activeSelf);
		Assert.Empty (Engine.errors);
	}

	// Maze50, accelerometer toggle, OpenUrl, and the saved joystick and sound flags used in play
	[Fact]
	public void SettingsLinksAndSavedJoystickAndSoundFlags ()
	{
		Open ();
		DeleteSave ds = Button<DeleteSave> ();
		ds.Maze50 ();
		Assert.Equal (200, G.randomMazeSize);
		ds.Accellorometer ();
		Assert.True (G.accelerometer);
		// The second call toggles the flag back, so it works as an on/off switch.
		ds.Accellorometer ();
		Assert.False (G.accelerometer);
		OpenUrl url = Button<OpenUrl> ();
		url.urlLink = "https://example.com/game";
		url.LoadPage ();
		// openedURLs records each link passed on, which lets LoadPage be checked without a
		// browser.
		Assert.Contains (url.urlLink, Application.openedURLs);

		// These factories build fresh objects so that their startup reads the GameManager flags
		// current at that moment.
		GameObject Joy () => Button<JoystickScript> ().gameObject;
		AudioSource Fx ()
		{
			AudioSource s = new GameObject ("Fx").AddComponent<AudioSource> ();
			s.clip = Layout.clips[1];
			s.gameObject.AddComponent<FaceTowardsCam> ();
			return s;
		}
		GameObject joy = Joy ();
		AudioSource fx = Fx ();
		// With the defaults (joystick off, sound on), one frame is expected to destroy the
		// joystick object and start the clip.
		Engine.Frame ();
		Assert.False (joy);
		Assert.True (fx.isPlaying);

		// Both flags are flipped, saved and restarted, then new objects are built to see that they
		// follow the loaded values.
		G.joystick = true;
		G.soundFX = false;
		G.SaveGame ();
		Restart ();
		Assert.True (G.joystick);
		Assert.False (G.soundFX);
		joy = Joy ();
		fx = Fx ();
		Engine.Frame ();
		Assert.True (joy);
		Assert.False (fx.isPlaying);
		Assert.Empty (Engine.errors);
	}

	// save rules: first-run defaults, a round trip of the arrays, a stored MusicOn 0 keeps music off
	[Fact]
	public void SaveRoundTripWithDefaultsAndMusicOff ()
	{
		Open ();
		GameManager gm = G;
		// On first run every best time is five times its default time.
		for (int i = 0; i < Layout.Levels; i++) Assert.Equal (gm.defaultTimes[i] * 5, gm.bestTimes[i]);
		Assert.Equal (1, gm.randomMazeSize);
		Assert.Equal (12, gm.currentFOV);
		Assert.True (gm.musicOn && gm.soundFX && gm.sound.enabled);
		// Index 0 reads back as 42 (8.4 × 5). Index 1 reads back as 105 instead of 30 × 5 = 150,
		// so that call did not store its value.
		gm.SetTime (8.4f, 0);
		gm.SetTime (30f, 1);
		// Scattered indices are set so the read-back can tell them apart from the entries left
		// false, which are checked below.
		gm.skinUnlock[3] = gm.backgroundBought[16] = gm.ballUnlock[14] = true;
		gm.completedLevels[35] = gm.completedTimes[0] = gm.completedCoins[2] = true;
		gm.skins = 2; gm.backgrounds = 5; gm.ball = 4;
		gm.playerTrailTime = 6; gm.playerPowerUpTime = 12.5f; gm.randomMazeSize = 7; gm.highScore = 35;
		gm.finalMazeComplete = true;
		gm.musicOn = false;
		gm.SaveGame ();

		Restart ();
		gm = G;
		Assert.Equal (42f, gm.bestTimes[0], 3);
		Assert.Equal (105f, gm.bestTimes[1]);
		Assert.True (gm.skinUnlock[3] && gm.backgroundBought[16] && gm.ballUnlock[14]);
		Assert.True (gm.completedLevels[35] && gm.completedTimes[0] && gm.completedCoins[2]);
		Assert.False (gm.skinUnlock[2] || gm.completedLevels[0] || gm.completedCoins[1]);
		// Index 0 of each bought array is expected to be true after loading, even though it was
		// never set here.
		Assert.True (gm.skinBought[0] && gm.backgroundBought[0] && gm.ballBought[0]);
		Assert.Equal ((2, 5, 4), (gm.savedCubeSkin, gm.savedBackSkin, gm.savedBallSkin));
		// Loading skin 2 also applies cube material 2 to the cubeSkin renderer.
		Assert.Same (Layout.cubeMaterials[2], gm.cubeSkin.GetComponent<Renderer> ().sharedMaterial);
		Assert.Equal ((6, 12.5f, 7, 35), (gm.playerTrailTime, gm.playerPowerUpTime, gm.randomMazeSize, gm.highScore));
		Assert.True (gm.finalMazeComplete);
		Assert.False (gm.musicOn);
		Assert.False (gm.sound.enabled);
		// After three seconds in MazeRandom with music off, no song change is scheduled and the
		// source stays disabled on clip 0.
		Load ("MazeRandom", 3f);
		Assert.False (gm.IsInvoking ("ChangeMusic"));
		Assert.False (gm.sound.enabled);
		Assert.Same (Layout.clips[0], gm.sound.clip);
		Assert.Empty (Engine.errors);
	}

	// the surviving AchievementManager activates Play Games, so sign in/out work
	[Fact]
	public void PlayGamesActiveSoSignOutWorks ()
	{
		Open ();
		Load ("Menu");
		Assert.IsType<PlayGamesPlatform> (Social.Active);
		AchievementManager.one.GPGSignIn ();
		Assert.True (Social.localUser.authenticated);
		AchievementManager.one.GPGSignOut ();
		Assert.False (Social.localUser.authenticated);
		Assert.Empty (Engine.errors);
	}

	// a duplicate GameManager on a Menu reload leaves the playing-time origin alone
	[Fact]
	public void PlayingTimeKeepsGrowingAcrossMenuReload ()
	{
		// playingTime is static and outlives Engine.Reset, so it is zeroed first.
		GameManager.playingTime = TimeSpan.Zero;
		Open ();
		// This is a real wall-clock wait; a total of at least 300 ms shows the Menu reload did not
		// move the origin.
		System.Threading.Thread.Sleep (300);
		Load ("Menu");
		Assert.True (GameManager.TotalPlayingTime.TotalMilliseconds >= 300);
	}

	// FinalTunnel cancels the scheduled song change and plays the tower, then the final music
	[Fact]
	public void FinalTunnelKeepsTowerMusic ()
	{
		Open ();
		// Level 1 makes MazeRandom schedule ChangeMusic, and the clip it starts is kept in song.
		G.level = 1;
		Load ("MazeRandom");
		AudioClip song = G.currentClip;
		Assert.True (G.IsInvoking ("ChangeMusic"));
		GameObject O (bool on = true) { GameObject o = new GameObject ("T"); o.SetActive (on); return o; }
		// The tunnel stays inactive until all FinalTunnel fields are filled, then SetActive(true)
		// starts it.
		GameObject tunnel = O (false);
		// Placed 30 units ahead so the first phase tests only its startup, not the trigger.
		tunnel.transform.position = Layout.player.transform.position + new Vector3 (0, 0, 30);
		tunnel.AddComponent<BoxCollider> ().isTrigger = true;
		FinalTunnel ft = tunnel.AddComponent<FinalTunnel> ();
		ft.fakePlayer = O (false); ft.credits = O (false); ft.coins = O (); ft.pause = O (); ft.lightz = O (false);
		ft.anim = tunnel.AddComponent<Animator> ();
		ft.anim.enabled = false;
		ft.camScript = O ().AddComponent<TowerCam> ();
		// Thirty-second stereo clips at 44100 Hz outlast the runs below.
		ft.towerMusic = AudioClip.Create ("Tower", 44100 * 30, 2, 44100, false);
		ft.finalMusic = AudioClip.Create ("Final", 44100 * 30, 2, 44100, false);
		tunnel.SetActive (true);
		Engine.Frame ();
		Assert.False (G.IsInvoking ("ChangeMusic"));
		Assert.False (ft.coins.activeSelf);
		Assert.True (ft.lightz.activeSelf);
		// Waiting out the old song's full length shows the tower clip took over instead of a
		// scheduled change.
		Engine.Run (song.length);
		Assert.Same (ft.towerMusic, G.sound.clip);

		// A level time of 8 gives the expected best time of 40 (8 × 5) once the tunnel is moved
		// onto the player.
		Layout.player.levelTime = 8f;
		tunnel.transform.position = Layout.player.transform.position;
		Engine.Run (0.2f);
		Assert.True (G.finalMazeComplete);
		Assert.Equal (40f, G.bestTimes[0]);
		Assert.False (ft.pause.activeSelf);
		// After half a second the real player is hidden and the flying fake player and animator
		// take over.
		Engine.Run (0.5f);
		Assert.False (Layout.player.gameObject.activeSelf);
		Assert.True (ft.fakePlayer.activeSelf && ft.anim.enabled && ft.anim.GetBool ("Fly"));
		Assert.False (ft.camScript.enabled);
		// Four more seconds bring up the credits and the final clip, with still no song change
		// scheduled.
		Engine.Run (4f);
		Assert.True (ft.credits.activeSelf);
		Assert.Same (ft.finalMusic, G.sound.clip);
		Assert.False (G.IsInvoking ("ChangeMusic"));
		Assert.Empty (Engine.errors);
	}
}
