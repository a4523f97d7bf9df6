using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton kept across scenes that owns saved progress, music, skins and trial scores; only the
/// first instance survives Awake and persists.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance = null;
	private static System.DateTime LoadedTime;
	public static System.TimeSpan playingTime;
	/// <summary>
	/// Playing time since the surviving instance's Awake plus the stored playingTime.
	/// </summary>
	public static System.TimeSpan TotalPlayingTime {
		get {
			System.TimeSpan diff = System.DateTime.Now.Subtract(LoadedTime);
			return playingTime.Add(diff);
		}
	}


	//UI And Sound
	//------------------
	[Header ("UI and Sound")]
	public GameObject menu; //menu open state
	public GameObject Levels; //Play button
	public float runTime;
	public bool musicOn = true;
	public bool soundFX = true;
	public Text coinText;
	public Text rollText;
	public GameObject coinImage;
	public AudioClip[] audioClips;
	public AudioClip currentClip;
	public int menuHintsShown;
	public int howToPlayShown;
	//------------------

	private GameObject title; //additional title shift

	//Settings
	//------------------
	[Header ("Settings")]
	public bool accelerometer; 
	public bool joystick;
	//------------------

	//Current Game
	//------------------
	[Header ("Current Game")]
	public bool gamePause;
	public int xMove;
	public int zMove;
	public int extraHeight;
	public int coins;
	public int cubeStars;
	public int sphereStars;
	public int totalStars;
	public float time;
	public List<float> defaultTimes = new List<float>();
	public List<float> bestTimes = new List<float>();
	public List<bool> completedLevels = new List<bool>();
	public List<bool> completedTimes = new List<bool>();
	public List<bool> completedCoins = new List<bool>();
	public GameObject player; //start player on swipe unpause
	public GameObject pause;
	public GameObject purchase; //IAP
	public GameObject levelDisplay; //exit/Menu screens
	public int randomMazeSize;
	public int randomLevel;
	public ScrollingUVs uvScript;
	public bool shop;
	public int level;
	public int rolls;
	public float lastTime;
	public int coinsCollected;
	public string lastUnlock;
	public GameObject GameOver; //game end objects

	//Trial Info
	public int distance;
	public int highScore;
	public int currentScore;
	public bool presentActive;
	public bool allLevelsComplete;
	public bool finalMazeComplete;
	public int currentFOV;
	public ClaimReward rewardScript;

	//Upgrades
	[Header ("Upgrades")]
	public int playerTrailTime;
	public float playerPowerUpTime;
	public int playerFOV;
	//------------------

	//Skins
	//------------------
	[Range (0, 9)]
	[Header ("Skins")]
	public int skins;
	public GameObject cubeSkin;
	public Material centerSkin;
	public Material[] cubeMaterials;
	public Texture[] centerTextures;
	private int lastSkinValue;
	public int savedCubeSkin;
	public bool[] skinUnlock = new bool[5];
	public bool[] skinBought = new bool[5];
	public bool allSkinsUnlocked;
	//------------------

	//Backgrounds
	//------------------
	[Range (0, 30)]
	[Header ("Backgrounds")]
	public int backgrounds;
	public GameObject backGameObject;
	public Material[] backMaterials;
	private int lastBackValue;
	public int savedBackSkin;
	public bool[] backgroundUnlock = new bool[17];
	public bool[] backgroundBought = new bool[17];
	public bool allBackgroundsUnlocked;
	//------------------

	//Ball
	//------------------
	[Range (0, 15)]
	[Header ("Ball")]
	public int ball;
	public Material ballMaterial;
	public Material trailMaterial;
	public Texture[] ballTextures;
	private int lastBallValue;
	public int savedBallSkin;
	public bool[] ballUnlock = new bool[15];
	public bool[] ballBought = new bool[15];
	public bool allBallsUnlocked;
	//------------------

	private float doubleTapTime;
	public AudioSource sound;

	//Hints
	//------------------
	[Header ("Hints")]
	public bool levelSelect;
	public GameObject swipe;
	//------------------


	void Awake()
	{
		//if not exist create instance
		if (instance == null)
		{
			instance = this;
			LoadedTime = System.DateTime.Now;
		}
		//if exist on instance is not this gameobject then destroy this gameobject
		else if (instance != this)
		{
			// Duplicates are destroyed, but the rest of Awake still runs on them (they read
			// audioClips[0] but leave LoadedTime alone).
			Destroy (gameObject);
		}

		Application.targetFrameRate = 30; //set frame rate to 30fps

		sound = GetComponent<AudioSource> ();
		// audioClips must hold at least one clip; index 0 is the menu track and the rest form the
		// random in-game pool.
		currentClip = audioClips[0];
	}


	void Start ()
	{
		// Only the surviving instance persists and loads prefs; a duplicate destroyed in Awake
		// never reaches here.
		if (instance == this)
		{
			//dont destroy after new level load
			DontDestroyOnLoad (gameObject);

			//find gameobjects
			FindGameObjects ();

			//try to load preferences
			LoadGame ();
		}
	}


	void OnLevelWasLoaded ()
	{
		Shader.WarmupAllShaders ();

		//if leveSelect true, call unpause and transition from center
		if (levelSelect)
		{
			Invoke ("LevelSelect", 0.5f); //pause then select level
			levelSelect = false;
		}

		//if shop true, open the menu's shop as its face does on a tap
		if (shop)
		{
			Invoke ("Shop", 0.5f);
			shop = false;
		}

		// Delayed slightly so scene objects exist before they are searched for by tag.
		Invoke ("FindGameObjects", 0.02f); //quick, yet required refresh
	
		//-----------------let level load before setting music!---------------//
		//if starting menu, don't play music automatically
		if (SceneManager.GetActiveScene().name == "Menu")
		{
			// Returning to the menu always resets the clip to the menu track and cancels any
			// pending song change.
			currentClip = audioClips[0];
			CancelInvoke ("ChangeMusic");
			//start menu music instantly
			if (sound.clip == audioClips[0])
			{
				// If the menu track is already loaded it is simply kept, with no fade.
				sound.clip = currentClip;
			}
			//play music on new level load
			else  if (instance.musicOn)
			{
				StartCoroutine ("FadeOutMusic");
			}
		}
		//change music after a delay from level load
		else 
		{
			// Only picks a level song when coming from the menu clip; between levels the current
			// song keeps playing.
			if (currentClip == audioClips[0])
			{
				//range excludes menu (0), which will always be open
				currentClip = audioClips[Random.Range(1,audioClips.Length)];
				//schedule to play song at the end of current song list
				if (instance.musicOn)
				{
					// Schedules the next song 2 seconds before this one ends so the fade overlaps
					// the change, e.g. a 120 s clip switches at 118 s.
					Invoke ("ChangeMusic", currentClip.length - 2); //2 = overlap between changes
					StartCoroutine ("FadeOutMusic");
				}
			}
		}

		// coinsCollected counts only coins gained in the current level.
		coinsCollected = 0; //reset at new level
	}


	//Called when level ends or ShuffleSong or Resume is called
	public void SwitchAudio (AudioClip soundClip)
	{
		print ("Switch Music");

		//pick a random clip
		if (soundClip == null)
		{
			//Loop to prevent same clips from
			//playing in the same order in a row
			AudioClip oldClip = currentClip;
			// Retries until a different clip is drawn; with fewer than three clips the pool has
			// one entry, so that song repeats.
			while (oldClip == currentClip && audioClips.Length > 2)
			{
				//range excludes menu (0), which will always be open
				currentClip = audioClips[Random.Range(1,audioClips.Length)];
			}

			// Each song schedules its own successor, so ChangeMusic keeps the playlist running
			// until cancelled on the menu; a pending change is replaced.
			CancelInvoke ("ChangeMusic");
			Invoke ("ChangeMusic", currentClip.length - 2); //2 = overlap between changes
			StartCoroutine ("FadeOutMusic");
		}
		//Shuffles music when a song is selected
		else
		{
			currentClip = soundClip;
			StartCoroutine ("FadeOutMusic");
		}
	}


	void ChangeMusic()
	{
		SwitchAudio (null);
	}


	//call at "saveGame" calls in other scripts
	public void CheckUnlocks ()
	{
		//skins
		if (allSkinsUnlocked == false)
		{
			// Once a flag is true it is never rechecked, so it stays true for the session.
			allSkinsUnlocked = true; //loop to make sure all skins unlocked
			for (int i = 0; i < skinUnlock.Length; i++)
			{
				if (skinUnlock[i] == false)
				{
					allSkinsUnlocked = false;
				}
			}
		}

		//backgrounds
		if (allBackgroundsUnlocked == false)
		{
			allBackgroundsUnlocked = true; //loop to make sure all backgrounds unlocked
			for (int i = 0; i < backgroundUnlock.Length; i++)
			{
				if (backgroundUnlock[i] == false)
				{
					allBackgroundsUnlocked = false;
				}
			}
		}

		//balls
		if (allBallsUnlocked == false)
		{
			allBallsUnlocked = true; //loop to make sure all balls unlocked
			for (int i = 0; i < ballUnlock.Length; i++)
			{
				if (ballUnlock[i] == false)
				{
					allBallsUnlocked = false;
				}
			}
		}
	}



	//saves player preferences with PlayerPrefs
	public void SaveGame ()
	{
		// Keys here must match LoadGame exactly; bool values are stored as 1 or 0.
		PlayerPrefs.SetInt ("Coins", coins);
		PlayerPrefs.SetInt ("Rolls", rolls);
		PlayerPrefs.SetInt ("Stars", cubeStars);
		PlayerPrefs.SetInt ("Stars2", sphereStars);
		PlayerPrefs.SetInt ("StarsTotal", totalStars);
		PlayerPrefs.SetInt ("MusicOn", musicOn ? 1 : 0);
		PlayerPrefs.SetInt ("SoundFX", soundFX ? 1 : 0);
		PlayerPrefs.SetInt ("Joystick", joystick ? 1 : 0);
		
		//skins
		for (int i = 0; i < skinUnlock.Length; i++)
		{
			PlayerPrefs.SetInt ("SkinUnlock" + i, skinUnlock[i] ? 1 : 0);
		}

		for (int i = 0; i < skinBought.Length; i++)
		{
			PlayerPrefs.SetInt ("SkinBought" + i, skinBought[i] ? 1 : 0);
		}

		//backgrounds
		for (int i = 0; i < backgroundUnlock.Length; i++)
		{
			PlayerPrefs.SetInt ("BackgroundUnlock" + i, backgroundUnlock[i] ? 1 : 0);
		}

		for (int i = 0; i < backgroundBought.Length; i++)
		{
			PlayerPrefs.SetInt ("BackgroundBought" + i, backgroundBought[i] ? 1 : 0);
		}

		//balls
		for (int i = 0; i < ballUnlock.Length; i++)
		{
			PlayerPrefs.SetInt ("BallUnlock" + i, ballUnlock[i] ? 1 : 0);
		}
		
		for (int i = 0; i < ballBought.Length; i++)
		{
			PlayerPrefs.SetInt ("BallBought" + i, ballBought[i] ? 1 : 0);
		}


		//maze data
		for (int i = 0; i < bestTimes.Count; i++)
		{
			PlayerPrefs.SetFloat ("BestTime" + i, bestTimes[i]);
		}

		for (int i = 0; i < completedLevels.Count; i++)
		{
			PlayerPrefs.SetInt ("CompletedLevel" + i, completedLevels[i] ? 1 : 0);
		}

		for (int i = 0; i < completedTimes.Count; i++)
		{
			PlayerPrefs.SetInt ("CompletedTime" + i, completedTimes[i] ? 1 : 0);
		}

		for (int i = 0; i < completedCoins.Count; i++)
		{
			PlayerPrefs.SetInt ("CompletedCoin" + i, completedCoins[i] ? 1 : 0);
		}
		

		//skins
		PlayerPrefs.SetInt ("CurrentSkin", skins);
		PlayerPrefs.SetInt ("CurrentBackground", backgrounds);
		PlayerPrefs.SetInt ("CurrentBall", ball);
		
		//maze data
		PlayerPrefs.SetInt ("RandomMazeLevel", randomMazeSize);
		
		//upgrades
		PlayerPrefs.SetInt ("TrailTime", playerTrailTime);
		PlayerPrefs.SetFloat ("PowerTime", playerPowerUpTime);
		PlayerPrefs.SetInt ("FOV", playerFOV);
		PlayerPrefs.SetInt ("CurrentFOV", currentFOV);
		
		//hints
		PlayerPrefs.SetInt ("MenuHintsShown", menuHintsShown);
		PlayerPrefs.SetInt ("HowToPlayShown", howToPlayShown);

		//high score
		PlayerPrefs.SetInt ("HighScore", highScore);
		
		//final maze
		PlayerPrefs.SetInt ("FinalMazeComplete", finalMazeComplete ? 1 : 0);
		
		// Forces the prefs to disk now rather than waiting for application quit.
		PlayerPrefs.Save ();
	}


	//loads previous variables
	public void LoadGame ()
	{
		// Missing keys read as 0, so a first run starts with zero coins, rolls and stars.
		coins = PlayerPrefs.GetInt ("Coins");
		rolls = PlayerPrefs.GetInt ("Rolls");
		cubeStars = PlayerPrefs.GetInt ("Stars");
		sphereStars = PlayerPrefs.GetInt ("Stars2");
		totalStars = PlayerPrefs.GetInt ("StarsTotal");
		
		// Music and sound default to on only when the key is absent; a stored 0 is respected.
		if (PlayerPrefs.HasKey ("MusicOn"))
		{
			musicOn = (PlayerPrefs.GetInt ("MusicOn") != 0 ? true : false);
			//not done fading, so check if it's off
			if (musicOn == false)
			{
				// The source is disabled directly so no fade is needed when music starts off.
				sound.enabled = false;
			}
		}
		else
		{
			musicOn = true;
		}
		
		if (PlayerPrefs.HasKey ("SoundFX"))
		{
			soundFX = (PlayerPrefs.GetInt ("SoundFX") != 0 ? true : false);
		}
		else
		{
			soundFX = true;
		}

		joystick = (PlayerPrefs.GetInt ("Joystick") != 0 ? true : false);

		//skins
		for (int i = 0; i < skinUnlock.Length; i++)
		{
			skinUnlock[i] = (PlayerPrefs.GetInt ("SkinUnlock" + i) != 0 ? true : false);
		}

		for (int i = 0; i < skinBought.Length; i++)
		{
			skinBought[i] = (PlayerPrefs.GetInt ("SkinBought" + i) != 0 ? true : false);
		}

		//backgrounds
		for (int i = 0; i < backgroundUnlock.Length; i++)
		{
			backgroundUnlock[i] = (PlayerPrefs.GetInt ("BackgroundUnlock" + i) != 0 ? true : false);
		}
		for (int i = 0; i < backgroundBought.Length; i++)
		{
			backgroundBought[i] = (PlayerPrefs.GetInt ("BackgroundBought" + i) != 0 ? true : false);
		}

		//balls
		for (int i = 0; i < ballUnlock.Length; i++)
		{
			ballUnlock[i] = (PlayerPrefs.GetInt ("BallUnlock" + i) != 0 ? true : false);
		}
		for (int i = 0; i < ballBought.Length; i++)
		{
			ballBought[i] = (PlayerPrefs.GetInt ("BallBought" + i) != 0 ? true : false);
		}


		//maze data
		for (int i = 0; i < bestTimes.Count; i++)
		{
			bestTimes[i] = PlayerPrefs.GetFloat ("BestTime" + i);
		}
		// Loops over defaultTimes but indexes bestTimes, so bestTimes must be at least as long as
		// defaultTimes.
		for (int i = 0; i < defaultTimes.Count; i++)
		{
			if (bestTimes[i] == 0)
			{
				// Stored times are scaled by 5; an unset time of 0 becomes the default scaled the
				// same way, e.g. default 12 gives 60.
				bestTimes[i] = defaultTimes[i] * 5; //if first play, start with default time from script
			}
		}
		for (int i = 0; i < completedLevels.Count; i++)
		{
			completedLevels[i] = (PlayerPrefs.GetInt ("CompletedLevel" + i) != 0 ? true : false);
		}
		for (int i = 0; i < completedTimes.Count; i++)
		{
			completedTimes[i] = (PlayerPrefs.GetInt ("CompletedTime" + i) != 0 ? true : false);
		}
		for (int i = 0; i < completedCoins.Count; i++)
		{
			completedCoins[i] = (PlayerPrefs.GetInt ("CompletedCoin" + i) != 0 ? true : false);
		}

		
		//skins
		skins = PlayerPrefs.GetInt ("CurrentSkin");
		backgrounds = PlayerPrefs.GetInt ("CurrentBackground");
		ball = PlayerPrefs.GetInt ("CurrentBall");
		
		//upgrades
		playerTrailTime = PlayerPrefs.GetInt ("TrailTime");
		// 0 means unset, so the upgrade starts at its base value; a saved 0 can never be kept.
		if (playerTrailTime == 0)
		{
			playerTrailTime = 4;
		}
		playerPowerUpTime = PlayerPrefs.GetFloat ("PowerTime");
		if (playerPowerUpTime == 0)
		{
			playerPowerUpTime = 10;
		}
		playerFOV = PlayerPrefs.GetInt ("FOV");
		if (playerFOV == 0)
		{
			playerFOV = 12;
		}
		currentFOV = PlayerPrefs.GetInt ("CurrentFOV");
		if (currentFOV == 0)
		{
			currentFOV = 12;
		}
		randomMazeSize = PlayerPrefs.GetInt ("RandomMazeLevel");
		if (randomMazeSize == 0)
		{
			// Random maze size is at least 1.
			randomMazeSize += 1;
		}
		
		//Hints
		menuHintsShown = PlayerPrefs.GetInt ("MenuHintsShown");
		howToPlayShown = PlayerPrefs.GetInt ("HowToPlayShown");
		// skins indexes cubeMaterials directly; a saved value beyond its length throws here.
		cubeSkin.GetComponent<Renderer>().material = cubeMaterials[skins];
		highScore = PlayerPrefs.GetInt ("HighScore");
		if (PlayerPrefs.GetInt ("FinalMazeComplete") != 0)
		{
			finalMazeComplete = true;
		}
		else 
		{
			finalMazeComplete = false;
		}

		//if you haven't played before, show swipe hints
		if (menuHintsShown == 0)
		{
			swipe.SetActive (true);
			menuHintsShown = 1;
			// First run only: the swipe hint shows and the flag is set to 1, persisting at the
			// next save.
			ShowHints ();
		}


		//always have first skin unlocked/bought
		skinUnlock[0] = true;
		skinBought[0] = true;
		backgroundUnlock[0] = true;
		backgroundBought[0] = true;
		ballUnlock[0] = true;
		ballBought[0] = true;
		
		//if going between scenes, save current skin selection
		savedCubeSkin = skins;
		savedBackSkin = backgrounds;
		savedBallSkin = ball;
	}

	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit ();
		}

		//compares if skin has changed in the shop
		if (skins != lastSkinValue) //if not equal
		{
			CheckSkin ();
			lastSkinValue = skins;
		}
		if (ball != lastBallValue) //if not equal
		{
			CheckBall ();
			lastBallValue = ball;
		}
		if (backgrounds != lastBackValue) //if not equal
		{
			CheckBackground ();
			lastBackValue = backgrounds;
		}
		
		// Space calls Unlock, which has an empty body.
		if (Input.GetKeyDown (KeyCode.Space))
		{
			Unlock ();
		}
	}


	//find gameobjects; needed after each level load;
	//use instead of OnLevelLoad because OnLevelLoad is called before Objects are loaded, so nothing exists before Awake
	public void FindGameObjects ()
	{
		if (SceneManager.GetActiveScene().name != "Menu")
		{
			player = GameObject.FindWithTag ("Player");
			if (player != null)
				player.GetComponent<MoveToMouse> ().gameStart = false; //pause player at start of a new level
		}
		// Every scene, including the menu, needs an object tagged CenterBox, or this throws.
		uvScript = GameObject.FindWithTag ("CenterBox").GetComponent<ScrollingUVs>(); //scroll mesh for infinite mode fun
		CheckSkin ();
		CheckBall ();

		if (cubeSkin != null)
			cubeSkin.GetComponent<Renderer>().material = cubeMaterials[skins]; //while currently in the shop, material doesn't update because in menu
		
		backGameObject = GameObject.FindWithTag ("Background");
		CheckBackground ();
	}


	IEnumerator FadeOutMusic()
	{
		StopCoroutine ("FadeInMusic");
		// Steps volume down by 0.1 every 0.2 s, so from 0.5 the fade takes about one second.
		while (sound.volume > 0)
		{
			sound.volume -= 0.1f;
			yield return new WaitForSeconds (0.2f);
		}
		sound.enabled = false;
		sound.clip = null;
		// The fade in always follows, so every switch ends playing currentClip.
		StartCoroutine ("FadeInMusic");
	}
	

	IEnumerator FadeInMusic()
	{
		// Stops by name, so only fades started with the string overload are stopped.
		StopCoroutine ("FadeOutMusic"); //stopping to prevent consecutive loops
		sound.clip = currentClip; //first clip
		sound.enabled = true;

		// Fades up to 0.5, taking about one second from silence.
		while (sound.volume < 0.5f)
		{
			sound.volume += 0.1f;
			yield return new WaitForSeconds (0.2f);
		}
	}


	public void AddCoin (int amount, bool achieve) //add coin or number of coins
	{
		coins += amount;
		if (coinText != null)
		{
			// Format "00" pads to at least two digits, e.g. 5 shows as 05.
			coinText.text = coins.ToString ("00");
		}
		// Negative amounts spend coins and count toward neither the level tally nor achievements.
		if (amount > 0) //if not spendign coins
		{
			coinsCollected += amount;

			if (achieve)
			{
				AchievementManager.one.IncrementID ("CgkI_pvU0PUHEAIQAg", amount); //play with coins
				AchievementManager.one.IncrementID ("CgkI_pvU0PUHEAIQCA", amount); //live by money
			}
		}
	}


	public void AddRoll (int amount) //add roll or number of rolls
	{
		rolls += amount;
		if (rollText != null)
		{
			rollText.text = rolls.ToString ();
		}
	}


	public void AddStar (int star)
	{
		//1 for cube, 2 for sphere
		if (star == 1)
		{
			cubeStars ++;
		}
		if (star == 2)
		{
			sphereStars ++;
		}
		totalStars = sphereStars + cubeStars;

		//If you achieve all stars
		if (totalStars >= (completedLevels.Count * 3))
		{
			AchievementManager.one.AchieveID ("CgkI_pvU0PUHEAIQBg"); //sphere solver
			AddRoll (10); //pack of rolls
		}

		//enough stars to check if completed
		if (totalStars >= (completedLevels.Count) && allLevelsComplete == false)
		{
			CheckLevels ();
		}
	}


	public void CheckLevels ()
	{
		//check if all levels are complete!
		allLevelsComplete = true;
		for (int i = 0; i < completedLevels.Count; i++)
		{
			if (completedLevels[i] == false)
			{
				allLevelsComplete = false;
			}
		}
		//all levels complete!
		if (allLevelsComplete == true)
		{
			AchievementManager.one.AchieveID ("CgkI_pvU0PUHEAIQBQ"); //pro maze runner
		}
	}


	//called for first time, then continuously with update to check if skin has changed
	public void CheckSkin ()
	{
		//find "player" mesh to draw onto the cube--deprecated
		GameObject[] meshes = GameObject.FindGameObjectsWithTag ("Mesh"); //mazes have more than one mesh
		// Changing the shared material recolours every object using it, including maze walls.
		cubeSkin.GetComponent<Renderer>().sharedMaterial = cubeMaterials[skins]; //outer sleeve skins

		//attach center texture to player cube
		centerSkin.SetTexture ("_MainTex", centerTextures[skins]);
		if (SceneManager.GetActiveScene().name != "MazeRandom")
		{
			// The scale is reset only outside MazeRandom, so that scene keeps its own scaling.
			centerSkin.mainTextureScale = new Vector2 (1, 1); //starry bg requires special scale
		}
		
		if (meshes != null)
		{
			foreach (GameObject wall in meshes)
				wall.GetComponent<Renderer>().sharedMaterial = cubeMaterials[skins]; //maze meshes
		}
		
		//cube hues;
		if (skins == 1)
		{
			GetComponent<HueShift>().enabled = true;
			GetComponent<HueShift>().cubeHue = true;
			GetComponent<HueShift>().Enable ();
		}
		else
		{
			GetComponent<HueShift> ().Disable ("cube");
		}

		//move mesh at random speeds
		uvScript = GameObject.FindWithTag ("CenterBox").GetComponent<ScrollingUVs>();
		// Only these skins scroll the centre texture; index 10 exceeds the [Range(0, 9)] shown in
		// the inspector.
		if (skins == 7 || skins == 9 || skins == 10)
		{
			uvScript.enabled = true;
		}
		else
		{
			uvScript.enabled = false;
		}
	}
	

	void CheckBall ()
	{
		// The ball and its trail share one texture index, so both arrays must cover every ball
		// value.
		ballMaterial.SetTexture ("_MainTex", ballTextures[ball]);
		trailMaterial.SetTexture ("_MainTex", ballTextures[ball]);

		//player hue
		if (ball == 9)
		{
			GetComponent<HueShift>().enabled = true;
			GetComponent<HueShift> ().playerHue = true;
		}
		else
		{
			GetComponent<HueShift> ().Disable ("player");
		}
	}


	//called for first time, then continuously with update to check if skin has changed
	void CheckBackground ()
	{
		// A Background-tagged object is required in every scene; a missing one throws here.
		backGameObject.GetComponent<Renderer> ().material = backMaterials[backgrounds];

		//background hue
		if (backgrounds == 8)
		{
			GetComponent<HueShift>().enabled = true;
			GetComponent<HueShift> ().backgroundHue = true;
			GetComponent<HueShift>().Enable ();
		}
		else
		{
			GetComponent<HueShift> ().Disable ("background");
		}
	}


	void LevelSelect ()
	{
		//sink Level button and pop level select
		GameObject levelselect = GameObject.Find ("LevelSelect");
		GameObject maze = GameObject.Find ("3DMaze");
		GameObject wheel = GameObject.Find ("LevelSelectWheel");
		GameObject buttons = GameObject.Find ("MenuButtons");
		// Main buttons are hidden while level select is open so taps cannot reach them.
		buttons.SetActive (false); //disable main buttons to prevent input during existence of level select
		title = GameObject.Find ("Title"); //move title up from shop

		//start level select screen and coin display
		levelselect.GetComponent<Animator>().SetBool ("sink", false);
		maze.GetComponent<Animator>().SetBool ("sink", true);
		wheel.GetComponent<LevelSelectScript>().enabled = false; //disable from selecting previous selection on load
		title.GetComponent<Animator>().SetBool ("Shop", true);

		// Activating pause is what starts the player movement pause.
		pause.SetActive (true); //start "pause" coroutine for move method
	}


	void Shop ()
	{
		//the shop face is the wheel's ClickedOn with a button
		foreach (ClickedOn face in GameObject.Find ("LevelSelectWheel").GetComponentsInChildren<ClickedOn> ())
		{
			if (face.button != null)
			{
				face.OpenShop ();
			}
		}
	}


	//shows empty game objects with hints in them, and disables some things
	public void ShowHints ()
	{
		GameObject.Find ("LevelSelectWheel").GetComponent<LevelSelectScript>().enabled = false; //disable from selecting
		GameObject.Find ("CubeGlass").GetComponent<BoxCollider>().enabled = false; //to show hints in inner cube without tapping
	}


	//Go to next random maze level after completion
	public void NextRandomLevel ()
	{
		randomLevel++; //more "fun" mode
		// Size grows by 2 when randomLevel*2-1 exceeds it, e.g. size 1 grows to 3 at level 2 and
		// to 5 at level 3.
		if (randomLevel * 2 - 1 > randomMazeSize)
		{
			randomMazeSize += 2; //bump difficulty every other random level
		}
	}
	
	public void Unlock ()
	{
	}
	
	//called in "IAP"
	public void IAPUnlockAll ()
	{
		//skins
		// Sizes are read from instance while this object's arrays are written, so it must be
		// called on the singleton.
		for (int i = 0; i < instance.skinUnlock.Length; i++)
		{
			skinUnlock[i] = true;
		}
		allSkinsUnlocked = true;

		//balls
		for(int i = 0; i < instance.ballUnlock.Length; i++)
		{
			ballUnlock[i] = true;
		}
		allBallsUnlocked = true;

		//backgrounds
		for (int i = 0; i < instance.backgroundUnlock.Length; i++)
		{
			backgroundUnlock[i] = true;
		}
		allBackgroundsUnlocked = true;

		//save and complete!
		SaveGame ();
	}
	
	
	//set time; drop in aject animation
	public void SetTime (float time, int level)
	{
		//set new time BEFORE animation plays
		if (bestTimes[level]/5 > time)
		{
			bestTimes[level] = time * 5; //no incentive to finish slower
		}
		lastTime = time*5;
	}
	
	
	//Game End Data (trail run)
	public void MazeTrialEnd (int newDistance)
	{
		distance = newDistance; //regular is 1 while random may give 2, etc.
		// Score is five times the distance, e.g. distance 2 scores 10.
		currentScore = instance.distance * 5;
		GameOver.SetActive (true);
		
		xMove = 0;
		zMove = 0;
		
		//new high score
		if (currentScore > highScore)
		{
			// High score changes only in memory until SaveGame runs.
			highScore = currentScore;
		}
	}
		
		
	//for trial
	public void PresentActivate()
	{
		presentActive = true;
	}

	
	//set all player prefs to 0; back to start
	public void DeleteSave ()
	{
		// Clears every key, then reloads; the instance is cleared so the next GameManager becomes
		// the singleton.
		PlayerPrefs.DeleteAll ();
		SceneManager.LoadScene ("LoadMenu");
		instance = null;
		Destroy (gameObject);
	}
}
