/*
 * Creates the named assets once in Register, then registers one builder per scene with Engine.
 * Each builder runs inside Build. Every object made through Obj or Add without a parent is
 * collected into roots and kept inactive while its components and fields are set, and Build
 * activates the roots afterwards in creation order. Both builders call Common, which replaces the
 * static fade field. MazeRandom also replaces camera, snapCam, player and maze.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scenes would hold, laid out in code with the real classes of src/ and their
/// inspector values. Register() adds the scenes "LoadMenu" and "Menu" (one builder: the persistent
/// managers live there; on a reload their duplicates destroy themselves) and "MazeRandom".
/// The scene fields point into the scene built last.
/// </summary>
public static class Layout
{
	/// <summary>
	/// Levels sizes every per-level list the Menu builder fills: GameManager's five lists, the
	/// leaderboard names and GameProgress.levels. Changing it resizes all of them together.
	/// </summary>
	public const int Levels = 36;
	/// <summary>
	/// Layer of the maze floor. MazeRandom puts the floor on it and gives the player the mask 1
	/// &lt;&lt; 8 = 256, so the layer and the mask must change together.
	/// </summary>
	const int FloorLayer = 8;
	/// <summary>Achievements with the ids src/ reports; goal 0: not incremental.</summary>
	static readonly (string name, string id, int goal)[] Achievements = {
		("Play With Coins", "CgkI_pvU0PUHEAIQAg", 100), ("Live By Money", "CgkI_pvU0PUHEAIQCA", 1000),
		("Sphere Solver", "CgkI_pvU0PUHEAIQBg", 0), ("Pro Maze Runner", "CgkI_pvU0PUHEAIQBQ", 0),
		("Random 10", "ACHIEVEMENT_LEVEL_10_ID", 0), ("Random 20", "ACHIEVEMENT_LEVEL_20_ID", 0),
		("Random 30", "ACHIEVEMENT_LEVEL_30_ID", 0), ("Shopper", "ACHIEVEMENT_PURCHASE_ID", 0),
		("Dice Roller", "ACHIEVEMENT_DICE_ROLLED_ID", 50), ("Enemy Hunter", "ACHIEVEMENT_ENEMY_KILLED_ID", 10) };
	/// <summary>
	/// Each id becomes one IAP.productIds entry with a price Text added in the same loop, so the
	/// two lists stay index-aligned.
	/// </summary>
	public static readonly string[] ProductIds = { "rolls_10", "rolls_25", "rolls_50", "coins_2000", "coins_5000", "coins_10000", "unlock_all" };

	// assets (made by Register)
	public static AudioClip[] clips;
	public static Material centerSkin, ballMaterial, trailMaterial, powerGold;
	public static Material[] cubeMaterials;
	static Material[] backMaterials;
	public static Texture[] centerTextures, ballTextures;
	public static GameObject mazePrefab, wallPrefab;
	static GameObject switchPrefab, exitPrefab;
	// scene objects
	public static Fade fade;
	public static Camera camera;
	public static MoveToMouse player;
	public static SnapCam snapCam;
	public static mazegen maze;

	static List<GameObject> roots;

	public static void Register ()
	{
		clips = new AudioClip[4];
		// The sample count 44100 * (60 + 30 * i) at 44100 Hz makes clip i last 60 + 30 * i
		// seconds: Menu runs 60 s, and Song1 to Song3 run 90, 120 and 150 s.
		for (int i = 0; i < clips.Length; i++) clips[i] = AudioClip.Create (i == 0 ? "Menu" : "Song" + i, 44100 * (60 + 30 * i), 2, 44100, false);
		centerSkin = new Material { name = "CenterSkin" };
		ballMaterial = new Material { name = "Ball" };
		trailMaterial = new Material { name = "Trail" };
		powerGold = new Material { name = "PowerGold", color = new Color (1, 0.84f, 0) };
		cubeMaterials = Materials ("Skin", 11);      // skins: [Range (0, 9)], and 10 scrolls
		backMaterials = Materials ("Background", 31); // backgrounds: [Range (0, 30)]
		centerTextures = Textures ("Center", 11);
		ballTextures = Textures ("Ball", 16);         // ball: [Range (0, 15)]
		wallPrefab = Engine.Prefab ("Wall");
		// Walls start with skin 0, while HueShift reads and recolours cubeMaterials[1], so at
		// least two skins must exist before GameManager wakes.
		wallPrefab.AddComponent<MeshRenderer> ().sharedMaterial = cubeMaterials[0];
		wallPrefab.AddComponent<BoxCollider> ();
		switchPrefab = Engine.Prefab ("Switch");
		// The switch and the exit are triggers, so the ball enters them rather than colliding with
		// them.
		switchPrefab.AddComponent<BoxCollider> ().isTrigger = true;
		exitPrefab = Engine.Prefab ("Exit");
		exitPrefab.AddComponent<BoxCollider> ().isTrigger = true;
		// The host finds the live maze by the tag mazegenerator. The three prefabs are set on the
		// prefab's mazegen, so the instance made in MazeRandom builds with them.
		mazePrefab = Engine.Prefab ("mazegen");
		mazePrefab.tag = "mazegenerator";
		mazegen gen = mazePrefab.AddComponent<mazegen> ();
		gen.wallPrefab = wallPrefab; gen.switchPrefab = switchPrefab; gen.exitPrefab = exitPrefab;
		Engine.AddScene ("LoadMenu", () => Build (Menu));
		Engine.AddScene ("Menu", () => Build (Menu));
		Engine.AddScene ("MazeRandom", () => Build (MazeRandom));
	}

	/// <summary>
	/// Names each entry as prefix plus index; for example, Materials("Skin", 11) gives Skin0 to
	/// Skin10.
	/// </summary>
	static Material[] Materials (string name, int n)
	{
		Material[] m = new Material[n];
		for (int i = 0; i < n; i++) m[i] = new Material { name = name + i };
		return m;
	}

	static Texture[] Textures (string name, int n)
	{
		Texture[] t = new Texture[n];
		// Every texture is a 1x1 Texture2D, so only the name tells them apart.
		for (int i = 0; i < n; i++) t[i] = new Texture2D (1, 1) { name = name + i };
		return t;
	}

	// Roots stay inactive while the builder sets the fields, then wake in order, as a scene loads.
	static void Build (Action build)
	{
		// roots is reset first, so objects from an earlier build are not activated again; Obj
		// appends each parentless object here while the builder runs.
		roots = new List<GameObject> ();
		build ();
		// Activation follows creation order, so GameManager, the first root Menu makes, becomes
		// active before the later managers and the camera.
		foreach (GameObject root in roots) root.SetActive (true);
	}

	static GameObject Obj (string name, Transform parent = null, string tag = "Untagged", bool active = true, bool ui = false)
	{
		// With ui set, the object gets a RectTransform, which is what lets Menu cast the popup's
		// transform.
		GameObject go = ui ? new GameObject (name, typeof (RectTransform)) : new GameObject (name);
		go.tag = tag;
		// A root is forced inactive whatever active says, and Build switches it on later. A child
		// keeps the requested state and is parented with worldPositionStays false, so its local
		// values are kept.
		if (parent == null) { roots.Add (go); active = false; }
		else go.transform.SetParent (parent, false);
		go.SetActive (active);
		return go;
	}

	static T Add<T> (string name, Transform parent = null, string tag = "Untagged") where T : Component
	{
		// Because this goes through Obj, a parentless component's object is also a root that stays
		// inactive until Build finishes.
		return Obj (name, parent, tag).AddComponent<T> ();
	}

	static void Menu ()
	{
		// GameManager with its music, hue shift, skins and per-level lists; children persist with it.
		GameObject g = Obj ("GameManager");
		GameManager gm = g.AddComponent<GameManager> ();
		g.AddComponent<AudioSource> ().clip = clips[0];
		g.AddComponent<HueShift> ();
		gm.audioClips = clips;
		gm.cubeSkin = Add<MeshRenderer> ("CubeSkin", g.transform).gameObject;
		// These three children start inactive, so the host can read swipe.activeSelf afterwards to
		// see whether the hint was turned on.
		gm.swipe = Obj ("SwipeHint", g.transform, active: false);
		gm.levelDisplay = Obj ("LevelDisplay", g.transform, active: false);
		gm.pause = Obj ("Pause", g.transform, active: false);
		gm.centerSkin = centerSkin; gm.cubeMaterials = cubeMaterials; gm.centerTextures = centerTextures;
		gm.backMaterials = backMaterials; gm.ballMaterial = ballMaterial; gm.trailMaterial = trailMaterial; gm.ballTextures = ballTextures;
		for (int i = 0; i < Levels; i++)
		{
			// Level i gets a default time of 20 + i, from 20 for the first level to 55 for the
			// last. Best times start at 0 and all three star flags start false.
			gm.defaultTimes.Add (20 + i); gm.bestTimes.Add (0);
			gm.completedLevels.Add (false); gm.completedTimes.Add (false); gm.completedCoins.Add (false);
		}

		// AchievementManager: a pod per achievement, the viewer, the popup
		GameObject a = Obj ("AchievementManager");
		AchievementManager am = a.AddComponent<AchievementManager> ();
		am.showMenu = Obj ("AchievementViewer", a.transform, active: false);
		am.contentArea = Obj ("Content", am.showMenu.transform);
		am.howManyAchieved = Add<Text> ("Count", am.showMenu.transform);
		am.leaderBoards = new string[Levels];
		for (int i = 0; i < Levels; i++) am.leaderBoards[i] = "LEADERBOARD_LEVEL_" + (i + 1);
		// A goal of 0 makes incremental false, so Play With Coins counts up to 100 while Sphere
		// Solver is a single step. The pods are added in table order, alongside am.ach.
		foreach (var (name, id, goal) in Achievements)
		{
			am.ach.Add (new AchievementManager.Achievement { name = name, googlePlayID = id, description = name + " achieved",
				incremental = goal > 0, incrementGoal = goal, locked = new Sprite (), unlocked = new Sprite () });
			AchievementPod pod = Add<AchievementPod> (name, am.contentArea.transform);
			pod.backImg = pod.gameObject.AddComponent<Image> ();
			pod.aName = Add<Text> ("Name", pod.transform);
			pod.aDesc = Add<Text> ("Description", pod.transform);
			pod.aImg = Add<Image> ("Icon", pod.transform);
		}
		// The popup is the only object made with ui set, so this cast holds. It sits 100 units
		// above its anchor.
		am._popup = (RectTransform)Obj ("Popup", a.transform, ui: true).transform;
		am._popup.anchoredPosition = new Vector2 (0, 100);
		am._name = Add<Text> ("Name", am._popup);
		am._desc = Add<Text> ("Description", am._popup);
		am._achPic = Add<Image> ("Picture", am._popup);
		// sign-in and leaderboard buttons: AchievementCalls hands them to AchievementManager by name
		GameObject gpg = Obj ("PlayGamesButtons");
		foreach (string b in new[] { "GooglePlayGamesSignInOn", "GooglePlayGamesSignInOff", "GooglePlayGamesSignOutOn",
			"GooglePlayGamesSignOutOff", "LeaderBoardIn", "LeaderBoardOut" })
			Add<AchievementCalls> (b, gpg.transform);

		GameProgress gp = Add<GameProgress> ("GameProgress");
		gp.showLoadingSave = Obj ("LoadingSave", gp.transform, active: false);
		gp.loadingInfo = Add<Text> ("Info", gp.showLoadingSave.transform);
		gp.levels = new GameProgress.Level[Levels];
		for (int i = 0; i < Levels; i++) gp.levels[i] = new GameProgress.Level { levelName = "Level" + (i + 1), objectiveCount = 2 };
		// The keys are the achievement names in table order, the same order as am.ach above.
		gp.keys = Array.ConvertAll (Achievements, x => x.name);

		AdManager ads = Add<AdManager> ("AdManager");
		ads.adMobVideoId = "admob-interstitial"; ads.adColonyVideoId = "adcolony-zone";

		IAP iap = Add<IAP> ("IAP");
		iap.initializerGUI = Obj ("Initializing", iap.transform, active: false);
		iap.purchaseSuccessGUI = Obj ("PurchaseSuccess", iap.transform, active: false);
		iap.purchaseInfo = Add<Text> ("Info", iap.purchaseSuccessGUI.transform);
		foreach (string id in ProductIds)
		{
			iap.productIds.Add (id);
			iap.priceText.Add (Add<Text> ("Price " + id, iap.transform));
		}

		// what the managers look up by tag or name in every menu
		Common (null);
		Transform wheel = Add<LevelSelectScript> ("LevelSelectWheel").transform;
		ClickedOn shop = Add<ClickedOn> ("Shop", wheel); // the wheel's shop face
		shop.button = Obj ("ShopItems", wheel, active: false);
		shop.back = Obj ("ShopBack", wheel, active: false);
		shop.shopDrop = Add<Animator> ("ShopDrop", wheel);
		Add<BoxCollider> ("CubeGlass");
		foreach (string n in new[] { "LevelSelect", "3DMaze", "Title" }) Add<Animator> (n);
		Obj ("MenuButtons");
		// The menu camera sits 10 units back on -z and keeps the identity rotation, so it looks
		// along +z.
		camera = Add<Camera> ("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3 (0, 0, -10);
	}

	// CenterBox, Background (under backParent) and the fade canvas, in every scene
	static GameObject Common (Transform backParent)
	{
		// The CenterBox scrolls centerSkin, the same material handed to GameManager.
		Add<ScrollingUVs> ("CenterBox", null, "CenterBox").mat = centerSkin;
		MeshRenderer back = Add<MeshRenderer> ("Background", backParent, "Background");
		back.sharedMaterial = backMaterials[0];
		// Every scene gets a new Canvas root. fade is overwritten with this scene's Fade, and its
		// level stays empty until a caller names the scene to go to.
		GameObject canvas = Obj ("Canvas");
		fade = Add<Fade> ("Fade", canvas.transform);
		fade.fade = fade.gameObject.AddComponent<Image> ();
		fade.level = "";
		return back.gameObject;
	}

	static void MazeRandom ()
	{
		// SnapCam with the main camera above it, looking down, and the background behind
		snapCam = Add<SnapCam> ("SnapCam");
		snapCam.gameObject.AddComponent<BoxCollider> ();
		snapCam.smoothMove = 2;
		// The camera field, snapCam.cam and the MainCamera tag all refer to this child. It sits 20
		// units above SnapCam, turned 90 degrees about x so it looks straight down.
		camera = snapCam.cam = Add<Camera> ("Camera", snapCam.transform, "MainCamera");
		camera.transform.localPosition = new Vector3 (0, 20, 0);
		camera.transform.localRotation = Quaternion.Euler (90, 0, 0);
		// The background hangs under the camera, 30 units along its local z, which is the view
		// direction, so it stays behind the maze as the camera moves.
		snapCam.background = Common (camera.transform);
		snapCam.background.transform.localPosition = new Vector3 (0, 0, 30);

		GameObject floor = Add<BoxCollider> ("Floor").gameObject; // the tap raycast's target
		floor.layer = FloorLayer;
		// The floor is 200 by 200 with height 1 and its centre at y = -0.6, so its top lies at y =
		// -0.1, the height the player starts at.
		floor.transform.position = new Vector3 (0, -0.6f, 0);
		floor.GetComponent<BoxCollider> ().size = new Vector3 (200, 1, 200);

		GameObject p = snapCam.ball = Obj ("Player", null, "Player");
		p.transform.position = new Vector3 (-2, -0.1f, -2); // the maze's start cell
		p.AddComponent<MeshRenderer> ().sharedMaterial = trailMaterial;
		p.AddComponent<SphereCollider> ();
		p.AddComponent<Rigidbody> ();
		p.AddComponent<TrailRenderer> ().sharedMaterial = trailMaterial;
		p.AddComponent<AccelerometerScript> ().enabled = false;
		player = p.AddComponent<MoveToMouse> ();
		player.randomMaze = true;
		player.speed = 1;
		player.scale = Vector3.one;
		player.ball = Add<MeshRenderer> ("Ball", p.transform).gameObject;
		player.ball.GetComponent<MeshRenderer> ().sharedMaterial = ballMaterial;
		player.maze = mazePrefab;
		player.camSnap = snapCam.gameObject;
		// This reads the Fade that Common made above, so Common must run before this line; PlusOne
		// hangs under the same canvas.
		player.fade = fade.fade;
		player.plusOne = Obj ("PlusOne", fade.transform.parent, active: false);
		player.mask = 1 << FloorLayer;
		player.powerGold = powerGold; player.defaultMat = ballMaterial; player.trailMat = trailMaterial;

		// The live maze is a copy of the prefab, while player.maze holds the prefab itself, not
		// this copy.
		maze = UnityEngine.Object.Instantiate (mazePrefab).GetComponent<mazegen> ();
	}
}
