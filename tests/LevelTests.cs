/*
 * Builds a small maze scene in code and drives the ball through it with simulated mouse, key and
 * tilt input. The tests check pickups, power-ups, deaths, enemies, the turning cube maze, the
 * pause menu, level-completion scoring and steering modes. Lv registers the same Build for every
 * scene name, and a test adds its own pieces through Lv.hook, which Build runs before activating
 * the level root. Play opens the game, sets the level number and the hook, then loads Level1. The
 * Aim, Hold and Click helpers turn world points into screen positions and step Engine frames while
 * the button is held.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A regular maze level: floor, CameraPivotScript camera, the ball; hook adds a test's pieces.
public static class Lv
{
	/// <summary>
	/// Runs inside Build after the standard pieces exist but while the level root is still
	/// inactive, so the test's objects are activated together with the rest of the level.
	/// </summary>
	public static Action hook;
	public static MoveToMouse p;
	public static Camera cam;
	/// <summary>
	/// This is the default parent for O; each Build replaces it.
	/// </summary>
	static Transform root;

	/// <summary>
	/// Every listed scene name gets the same Build, so Level1 and Level2 share one layout.
	/// </summary>
	public static void Scene (params string[] names) { foreach (string n in names) Engine.AddScene (n, Build); }

	/// <summary>
	/// The object is parented first and then given a world position. A box collider is added only
	/// when box is true, and it is a trigger unless trig is false. If on is false, the object
	/// starts inactive.
	/// </summary>
	public static GameObject O (string n, Vector3 at = default, string tag = "Untagged", bool box = false, bool trig = true, Transform parent = null, bool on = true)
	{
		GameObject g = new GameObject (n) { tag = tag };
		g.transform.SetParent (parent ?? root, false);
		g.transform.position = at;
		if (box) g.AddComponent<BoxCollider> ().isTrigger = trig;
		g.SetActive (on);
		return g;
	}

	static void Build ()
	{
		root = new GameObject ("Level").transform;
		// Keeping the root inactive while building means nothing under it becomes active until
		// Build has finished.
		root.gameObject.SetActive (false);
		O ("CenterBox", tag: "CenterBox").AddComponent<ScrollingUVs> ().mat = Layout.centerSkin;
		O ("Background", tag: "Background").AddComponent<MeshRenderer> ();
		Fade f = O ("Fade").AddComponent<Fade> ();
		f.fade = f.gameObject.AddComponent<Image> (); f.level = "";
		GameObject floor = O ("Floor", new Vector3 (0, -0.6f, 0), "Floor", true, false);
		// The floor is a solid 40 x 40 box on layer 8; the ball's mask, 1 << 8 = 256, selects
		// exactly that layer.
		floor.layer = 8; floor.GetComponent<BoxCollider> ().size = new Vector3 (40, 1, 40);
		GameObject c = O ("Camera", new Vector3 (0, 20, 0), "MainCamera");
		// Pitching the camera 90° makes it look straight down from y = 20 onto the floor.
		c.transform.rotation = Quaternion.Euler (90, 0, 0);
		cam = c.AddComponent<Camera> ();
		CameraPivotScript piv = c.AddComponent<CameraPivotScript> ();
		piv.floor = floor; piv.floorOn = true; piv.cam = c; piv.startFov = 13; piv.endFov = 12; piv.speed = 2;
		// This spawn point matches LevelTests.Start, which the tests use as the restart position.
		GameObject g = O ("Player", new Vector3 (-2, -0.1f, -2), "Player");
		g.AddComponent<MeshRenderer> ().sharedMaterial = Layout.trailMaterial;
		g.AddComponent<SphereCollider> (); g.AddComponent<Rigidbody> (); g.AddComponent<TrailRenderer> ();
		g.AddComponent<AccelerometerScript> ().enabled = false;
		p = g.AddComponent<MoveToMouse> ();
		// Speed 1 is the baseline that the power-up tests compare against (1.2 while powered).
		p.speed = 1; p.scale = Vector3.one; p.mask = 1 << 8; p.fade = f.fade;
		p.ball = O ("Ball", g.transform.position, parent: g.transform);
		p.ball.AddComponent<MeshRenderer> ().sharedMaterial = Layout.ballMaterial;
		// PlusOne starts hidden; a dice pickup is expected to show it.
		p.plusOne = O ("PlusOne", on: false);
		p.powerGold = Layout.powerGold; p.defaultMat = Layout.ballMaterial; p.trailMat = Layout.trailMaterial;
		hook?.Invoke ();
		root.gameObject.SetActive (true);
	}

	// Mouse over a world point through the main camera.
	public static void Aim (Vector3 at)
	{
		Transform c = Camera.main.transform;
		// Maps the point into the camera's local frame and divides by the orthographic size, so ±1
		// spans half the screen height. It then centres the result on the screen. A point on the
		// camera axis therefore lands at (width/2, height/2), and a point one orthographicSize up
		// lands at y = height.
		Vector3 l = Quaternion.Inverse (c.rotation) * (at - c.position) / Camera.main.orthographicSize;
		Input.mousePosition = new Vector3 (l.x * Screen.height / 2 + Screen.width / 2, (l.y + 1) * Screen.height / 2);
	}

	public static void Hold (Vector3 at, Func<bool> done, float s = 5)
	{
		Input.SetMouseButton (true);
		// The point is re-aimed every frame because the camera can move. The loop stops when done
		// returns true or after s seconds of frame time, whichever comes first.
		for (float t = 0; t < s && !done (); t += Engine.frameTime) { Aim (at); Engine.Frame (); }
		Input.SetMouseButton (false);
		// One more frame lets the game see the button release.
		Engine.Frame ();
	}

	/// <summary>
	/// Press and release happen on separate frames, so the game sees both a down frame and an up
	/// frame.
	/// </summary>
	public static void Click (Vector3 at) { Aim (at); Input.SetMouseButton (true); Engine.Frame (); Input.SetMouseButton (false); Engine.Frame (); }

	/// <summary>
	/// The object's name and tag are the same, and it carries a trigger box at the given point.
	/// </summary>
	public static GameObject Tagged (string tag, Vector3 at) { return O (tag, at, tag, true); }
	public static string Now { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name; } }
}

public class LevelTests : GameTest
{
	/// <summary>
	/// This is the same spawn point Build gives the ball.
	/// </summary>
	static readonly Vector3 Start = new Vector3 (-2, -0.1f, -2);
	static GameManager G { get { return GameManager.instance; } }
	static MoveToMouse P { get { return Lv.p; } }
	LevelCompleteMenu end;
	CubeStar stars;

	/// <summary>
	/// The scenes are registered and the hook is cleared in the constructor, so every test starts
	/// with the plain layout.
	/// </summary>
	public LevelTests () { Lv.hook = null; Lv.Scene ("Level1", "Level2"); }

	static void Play (Action hook = null, int level = 1)
	{
		Open ();
		G.level = level;
		// The hook must be set before Load, because Build reads it while the scene is being
		// created.
		Lv.hook = hook;
		Load ("Level1");
	}

	/// <summary>
	/// Gives a point on the ball's starting row (y = -0.1, z = -2) at the given x.
	/// </summary>
	static Vector3 X (float x) { return new Vector3 (x, -0.1f, -2); }

	[Fact]
	public void TapMovesBallThroughCoinDiceAndPowerOrb ()
	{
		GameObject coin = null, dice = null, orb = null;
		Play (() => {
			coin = Lv.Tagged ("Coin", X (-0.5f));
			coin.AddComponent<Animator> (); coin.AddComponent<AudioSource> ();
			coin.AddComponent<Destroy> ().duration = 1.5f;
			dice = Lv.Tagged ("DiceRoll", X (0.5f));
			orb = Lv.Tagged ("PowerOrb", X (1.5f));
		});
		Assert.True (P.gameStart && G.pause.activeSelf);
		// Holding toward x = 5 until the ball passes 2.5 carries it over the coin (-0.5), the dice
		// (0.5) and the orb (1.5) in turn.
		Lv.Hold (X (5), () => P.transform.position.x > 2.5f);
		Assert.True (G.coins == 1 && AchievementManager.one.ach[0].currentIncrement == 1 && P.levelTime > 0);
		Assert.True (coin.GetComponent<Animator> ().GetBool ("Spin") && !coin.GetComponent<BoxCollider> ().enabled);
		Assert.True (G.rolls == 1 && P.plusOne.activeSelf && P.powerUp);
		// The power orb raises the speed from 1 to 1.2.
		Assert.Equal (1.2f, P.speed, 3);
		Assert.Same (Layout.powerGold, P.ball.GetComponent<Renderer> ().sharedMaterial);
		// 1.5 s matches the coin's Destroy duration; by then all three pickups are gone and
		// PlusOne is hidden again.
		Engine.Run (1.5f);
		Assert.False (coin || dice || orb || P.plusOne.activeSelf);
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void SecondPowerOrbRestartsTimerWithoutStackingThenFlashesAndEnds ()
	{
		Play ();
		Lv.Tagged ("PowerOrb", Start);
		Engine.Run (5f);
		// A second orb 5 s after the first tests whether the power-up timer restarts.
		Lv.Tagged ("PowerOrb", Start);
		Engine.Run (7.2f);
		// The speed is still 1.2 rather than 1.44, so the two boosts do not stack.
		Assert.Equal (1.2f, P.speed, 3);
		Renderer ball = P.ball.GetComponent<Renderer> ();
		bool plain = false;
		// Within the next 15 frames the ball must show its plain material at least once while the
		// power is still on, which is the flashing before the power-up ends.
		for (int i = 0; i < 15; i++) { Engine.Frame (); plain |= ball.sharedMaterial == Layout.ballMaterial; }
		Assert.True (plain && P.powerUp);
		Engine.Run (3f);
		// Three seconds later the power has ended: the speed is back to 1 and the body has its
		// trail material again.
		Assert.False (P.powerUp);
		Assert.Equal (1f, P.speed, 3);
		Assert.Same (Layout.trailMaterial, P.GetComponent<MeshRenderer> ().sharedMaterial);
	}

	[Fact]
	public void DeadBarStopsBallAndReloadsLevel ()
	{
		Play ();
		MoveToMouse old = P;
		Lv.Tagged ("DeadBar", Start);
		Engine.Run (1f);
		// A negative trail time marks the dead ball, which has already stopped.
		Assert.True (!old.gameStart && old.GetComponent<TrailRenderer> ().time < 0);
		Engine.Run (1.5f);
		// By 2.5 s the level has reloaded: the old ball is destroyed and a fresh one has started.
		Assert.True (!old && P.gameStart);
	}

	[Fact]
	public void EnemyHitRestartsWithGraceThenGraceKillsEnemy ()
	{
		GameObject e = null;
		Play (() => {
			// The enemy is a solid box, not a trigger, at x = 1, moving right toward where the
			// ball will be.
			e = Lv.O ("Enemy", X (1), "Enemy", true, false);
			e.AddComponent<Rigidbody> (); e.AddComponent<Animator> (); e.AddComponent<AudioSource> ();
			e.AddComponent<EnemyScript> ().direction = Vector3.right;
		});
		Lv.Hold (X (12), () => P.powerUp);
		// The hit sends the ball back near Start with the power-up on, acting as a grace period.
		Assert.True (Vector3.Distance (Start, P.transform.position) < 0.3f);
		Assert.Equal (1.2f, P.speed, 3);
		Assert.True (e.GetComponent<EnemyScript> ());
		// While powered, the ball reaches the enemy again within 2.5 s and kills it; the kill
		// removes its Rigidbody, sets Explode and counts toward ach[9].
		Lv.Hold (X (12), () => !e.GetComponent<EnemyScript> (), 2.5f);
		Assert.True (!e.GetComponent<Rigidbody> () && e.GetComponent<Animator> ().GetBool ("Explode"));
		Assert.Equal (1, AchievementManager.one.ach[9].currentIncrement);
		Engine.Run (4f);
		// After 4 s the enemy object is gone and the grace power-up has ended.
		Assert.False (e || P.powerUp);
		Assert.Equal (1f, P.speed, 3);
	}

	[Fact]
	public void CubeMazeTurnsAtEdgeWhileBallSlides ()
	{
		Transform maze = null, piv = null, bg = null;
		Play (() => {
			piv = Lv.O ("CamPivot").transform;
			bg = Lv.O ("Background", parent: Lv.O ("Mid", parent: piv).transform).transform;
			bg.localRotation = Quaternion.Euler (30, 0, 0);
			bg.gameObject.AddComponent<BackgroundScale> ();
			GameObject m = Lv.O ("CubeMaze", tag: "CubeMaze", parent: Lv.O ("Pivot").transform);
			m.AddComponent<AudioSource> ();
			CubeMaze cm = m.AddComponent<CubeMaze> ();
			cm.cubeMazeFloor = Lv.O ("CubeFloor");
			maze = m.transform;
			// The edge trigger is a 2 x 2 x 3 box at the spawn point, so a ball rolling toward -z
			// meets it at once.
			Lv.O ("Edge", Start, "Trigger", true).GetComponent<BoxCollider> ().size = new Vector3 (2, 2, 3);
		});
		Lv.Hold (new Vector3 (-2, -0.1f, -9), () => P.cantTrigger);
		float z = P.transform.position.z;
		Engine.Run (0.3f);
		// While the maze turns, the ball keeps sliding. It is already past z = -3.3 and moves at
		// least 0.5 further in 0.3 s.
		Assert.True (z < -3.3f && P.transform.position.z < z - 0.5f);
		Engine.Run (1f);
		Assert.False (P.cantTrigger);
		// After the turn the maze sits at 90° about x, and its Pivot parent is back to identity.
		Assert.True (Quaternion.Angle (maze.rotation, Quaternion.Euler (90, 0, 0)) < 1 && maze.parent.rotation == Quaternion.identity);
		Assert.Equal (Vector3.zero, maze.GetComponent<CubeMaze> ().rotate);
		// an upward trigger turns the maze back with the smaller threshold, which is then put back
		Lv.Tagged ("TriggerUp", P.transform.position);
		Engine.Run (0.1f);
		Assert.True (P.cantTrigger);
		Assert.Equal (3.3f, P.rotateValue);
		// the tilted background turns a little about its own up as the pivot turns, keeping its tilt
		piv.localEulerAngles = new Vector3 (0, 0, 20);
		Engine.Run (0.5f);
		Assert.True (Vector3.Distance (bg.localRotation * Vector3.up, Quaternion.Euler (30, 0, 0) * Vector3.up) < 0.001f);
		Assert.True (Vector3.Distance (bg.localRotation * Vector3.forward, Quaternion.Euler (30, 0, 0) * Vector3.forward) > 0.002f);
	}

	[Fact]
	public void PauseMenuResumesRestartsAndGoesToShop ()
	{
		BackButton pause = null;
		Play (() => {
			pause = Lv.O ("PauseButton").AddComponent<BackButton> ();
			BlendShapeScript b = Lv.O ("Menu").AddComponent<BlendShapeScript> ();
			b.skinMesh = b.gameObject.AddComponent<SkinnedMeshRenderer> ();
			b.glass = new Material (); b.text = Lv.O ("Text"); b.anim = b.gameObject.AddComponent<Animator> ();
		});
		GameObject menu = G.menu;
		Assert.True (!menu.activeSelf && G.pause == pause.gameObject);
		// Opens the pause menu, then holds the mouse for 1 s at the given offset from the screen
		// centre and waits 1.5 s after releasing. The offsets used below choose: (100, 100) to
		// resume, (-100, 100) to restart and (100, -100) to go to the shop.
		void Drag (float x, float y)
		{
			pause.GUI ();
			Assert.True (G.gamePause && !P.gameStart);
			Input.mousePosition = new Vector3 (Screen.width / 2 + x, Screen.height / 2 + y);
			Input.SetMouseButton (true); Engine.Run (1f); Input.SetMouseButton (false); Engine.Run (1.5f);
		}
		Drag (100, 100);
		Assert.True (!menu.activeSelf && !G.gamePause && P.gameStart);
		MoveToMouse old = P;
		Drag (-100, 100);
		// Restarting replaces the ball with a new one while staying in Level1.
		Assert.True (!old && Lv.Now == "Level1");
		Engine.Run (0.5f);
		Drag (100, -100);
		Engine.Run (0.5f);
		ClickedOn shop = GameObject.Find ("Shop").GetComponent<ClickedOn> ();
		Assert.True (Lv.Now == "Menu" && !G.shop);
		Assert.True (shop.button.activeSelf && shop.back.activeSelf && shop.shopDrop.GetBool ("Drop"));
		Assert.False (shop.GetComponentInParent<LevelSelectScript> ().enabled);
		Assert.Empty (Engine.errors);
	}


	void End ()
	{
		// The exit is a trigger at x = 1 on the ball's row. It leads to Level2, and its CubeStar
		// panel starts hidden.
		end = Lv.O ("End", X (1), box: true).AddComponent<LevelCompleteMenu> ();
		end.nextScene = "Level2";
		Transform e = end.transform;
		GameObject U (string n, Transform t = null, bool on = true) { return Lv.O (n, parent: t ?? e, on: on); }
		CubeStar c = stars = U ("Stars", null, false).AddComponent<CubeStar> ();
		end.cubes = c.gameObject;
		Transform s = c.transform;
		Animator A (string n) { GameObject g = U (n, s); g.AddComponent<MeshRenderer> (); return g.AddComponent<Animator> (); }
		c.cube1 = A ("C1"); c.cube2 = A ("C2"); c.cube3 = A ("C3");
		c.stars1 = U ("S1", s, false); c.stars2 = U ("S2", s, false); c.stars3 = U ("S3", s, false);
		c.gold = new Material ();
		c.textnstuff = U ("Text", s, false); c.otherButtons = U ("Other", s, false); c.mazeSolved = U ("Solved", s);
		c.levelCompleted = A ("LC").gameObject; c.times = A ("Times").gameObject;
		c.coinsCollected = A ("Coins").gameObject.AddComponent<TextMesh> ();
		c.bestTime = U ("Best", s).AddComponent<TextMesh> (); c.currentTime = U ("Cur", s).AddComponent<TextMesh> ();
		c.rollButton = U ("Roll", s, false); c.leaderboardButton = U ("Board", s, false);
		c.rollAmount = U ("Rolls", s).AddComponent<Text> ();
		// AnimLeft is placed at (0, 5, 0), the point the unlock test clicks to go back.
		c.animLeft = Lv.O ("AnimLeft", new Vector3 (0, 5, 0));
		GameObject prefab = Engine.Prefab ("Unlock");
		UnlockScript un = prefab.AddComponent<UnlockScript> ();
		GameObject back = new GameObject ("Back");
		back.transform.SetParent (prefab.transform, false);
		back.AddComponent<BoxCollider> ();
		back.AddComponent<UnlockedBackButton> ().unlock = un;
		c.UnlockedPrefab = prefab;
		end.buttons = U ("Buttons", null, false);
		// The replay buttons sit at (±3, 2, 0): +3 goes to the next level and -3 to level select,
		// matching the Click points in the tests.
		ReplayButton B (float x) { ReplayButton b = Lv.O ("B", new Vector3 (x, 2, 0), box: true, parent: end.buttons.transform).AddComponent<ReplayButton> (); b.levelScript = end; return b; }
		B (3).nextButton = true;
		B (-3).levelselectButton = true;
	}

	void Finish (float time)
	{
		// Setting levelTime first lets a test pick the finishing time; moving the ball onto the
		// exit and running one frame fires the exit trigger.
		P.levelTime = time;
		P.transform.position = end.transform.position;
		Engine.Frame ();
	}

	[Fact]
	public void ReachingExitRecordsTimeStarsRollAndGoesToNextLevel ()
	{
		Play (End);
		Assert.True (G.pause.activeSelf);
		Lv.Hold (X (4), () => !P.gameObject.activeSelf);
		// The recorded time is five times levelTime, the same factor as 10 → 50 and 15 → 75 in
		// later tests.
		Assert.Equal (P.levelTime * 5, G.lastTime, 3);
		Assert.False (G.pause.activeSelf);
		Engine.Run (6.5f);
		Assert.True (G.completedLevels[0] && G.completedTimes[0] && !G.completedCoins[0]);
		// The level and the time are completed but not the coins, giving 2 stars.
		Assert.True (G.cubeStars == 2 && G.totalStars == 2);
		Assert.Equal (G.lastTime, G.bestTimes[0]);
		Assert.True (stars.stars1.activeSelf && stars.stars2.activeSelf && !stars.stars3.activeSelf);
		Assert.True (G.rolls == 1 && stars.rollButton.activeSelf && end.buttons.activeSelf && stars.textnstuff.activeSelf);
		Assert.Equal ("1", stars.rollAmount.text);
		Assert.True (PlayerPrefs.GetInt ("CompletedTime0") == 1 && PlayerPrefs.GetInt ("Rolls") == 1);
		Lv.Click (new Vector3 (3, 2, 0));
		Engine.Run (1.5f);
		Assert.True (Lv.Now == "Level2" && G.level == 2);
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void UnlockSpendsRollBackRestoresScreenThenLevelSelectOpensInMenu ()
	{
		Play (End);
		Finish (10);
		Engine.Run (6.5f);
		// Spending the roll hides the whole star panel until the unlock's back button is pressed.
		stars.Unlock (false);
		Engine.Frame ();
		Assert.Equal (0, G.rolls);
		Assert.False (stars.rollButton.activeSelf || stars.textnstuff.activeSelf || stars.otherButtons.activeSelf || stars.mazeSolved.activeSelf || stars.gameObject.activeSelf);
		Lv.Click (new Vector3 (0, 5, 0));
		Assert.True (stars.textnstuff.activeSelf && stars.otherButtons.activeSelf && stars.mazeSolved.activeSelf && stars.gameObject.activeSelf);
		Assert.Null (GameObject.Find ("Unlock(Clone)"));
		Lv.Click (new Vector3 (-3, 2, 0));
		Engine.Run (2f);
		Assert.True (Lv.Now == "Menu" && !G.levelSelect && !GameObject.Find ("MenuButtons"));
		Assert.False (GameObject.Find ("LevelSelectWheel").GetComponent<LevelSelectScript> ().enabled);
		Assert.True (GameObject.Find ("Title").GetComponent<Animator> ().GetBool ("Shop"));
	}

	[Fact]
	public void SphereLevelStarsCountAsSphereStarsAndCompleteAchievements ()
	{
		Open ();
		// 35 completed levels at 3 stars each give cubeStars = 105, so level 36 is the first
		// sphere level.
		for (int i = 0; i < 35; i++) G.completedLevels[i] = true;
		G.cubeStars = 105;
		Lv.hook = End; G.level = 36;
		Load ("Level1");
		G.coinsCollected = 7;
		Finish (10);
		Engine.Run (6.5f);
		// The three stars go to sphereStars, so totalStars = 105 + 3 = 108.
		Assert.True (G.sphereStars == 3 && G.cubeStars == 105 && G.totalStars == 108);
		Assert.Equal (50, G.bestTimes[35]);
		Assert.True (G.completedCoins[35] && G.allLevelsComplete);
		Assert.True (AchievementManager.one.ach[2].achieved && AchievementManager.one.ach[3].achieved);
		Assert.Equal (11, G.rolls);
		Assert.Equal ("7/7", stars.coinsCollected.text);
	}

	[Fact]
	public void TimeStarOnlyWhenBeatingTargetThenRecordsOnlyImprove ()
	{
		Play (End);
		Finish (25);
		Engine.Run (2.5f);
		// 25 s misses the 20 s target, so only one star is earned and bestTimes[0] stays at 100 (5
		// × 20).
		Assert.True (G.cubeStars == 1 && !G.completedTimes[0] && G.bestTimes[0] == 100);
		Assert.Equal ("Target Time: 20.0s", stars.bestTime.text);
		Load ("Level1");
		Finish (15);
		Engine.Run (2.5f);
		// 15 s beats the target: the best time becomes 75 and the time star makes 2.
		Assert.True (G.cubeStars == 2 && G.bestTimes[0] == 75);
		Assert.Equal ("Record Time: 15.0s", stars.bestTime.text);
		Load ("Level1");
		Finish (12);
		Engine.Run (2.5f);
		// 12 s improves the record to 60, but the time star is not counted again, so stars stay at
		// 2.
		Assert.True (G.bestTimes[0] == 60 && G.cubeStars == 2);
	}

	[Fact]
	public void TiltArrowKeysAndJoystickSteerBallWhileTouching ()
	{
		Open ();
		G.accelerometer = true;
		Load ("Level1");
		Vector3 a = P.transform.position;
		Input.acceleration = new Vector3 (0.5f, 0, -0.6f);
		// Tilt and the up arrow only steer while the mouse button is held, so all three are
		// applied together.
		Input.SetKey (KeyCode.UpArrow, true); Input.SetMouseButton (true);
		Engine.Run (1f);
		Transform c = Lv.cam.transform;
		Vector3 d = P.transform.position - a;
		Assert.True (Vector3.Dot (d, c.right) > 0.5f && Vector3.Dot (d, c.up) > 0.5f);
		Input.SetKey (KeyCode.UpArrow, false); Input.SetMouseButton (false);
		G.accelerometer = false; G.joystick = true;
		Lv.hook = () => Lv.O ("Joystick").AddComponent<JoystickScript> ();
		Load ("Level1");
		a = P.transform.position;
		// The joystick is first pressed at its start position so that the later drag to x = -50
		// reads as a leftward push.
		Input.SetMouseButton (true); Engine.Frame ();
		Input.mousePosition = new Vector3 (-50, 0); Engine.Run (1f);
		d = P.transform.position - a;
		Assert.True (Vector3.Dot (d, Lv.cam.transform.right) < -0.5f && JoystickScript.Jnormals == new Vector2 (-1, 0));
		Input.SetMouseButton (false); Engine.Frame ();
		// Releasing the joystick resets Jnormals to zero.
		Assert.Equal (Vector2.zero, JoystickScript.Jnormals);
	}
}
