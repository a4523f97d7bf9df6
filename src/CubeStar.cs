/*
 * Shows the three result cubes after a level: cube 1 for finishing the level, cube 2 for beating
 * the target time and cube 3 for collecting all seven coins. Start first gilds any cubes earned on
 * earlier visits, then an Invoke chain runs Cube2, Cube3 and Reward about two seconds apart. Each
 * first-time award sets a GameManager flag, adds stars and shows its own text panel. Reward grants
 * a roll only when this visit first completed the level, then TextEnable brings up the menu
 * through LevelCompleteMenu.UISetUp. Unlock spends a roll unless free and spawns UnlockedPrefab
 * under animLeft, wired to this panel's objects.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CubeStar : MonoBehaviour {

	public Animator cube1, cube2, cube3;
	public GameObject stars1, stars2, stars3;
	private GameObject player;
	public Material gold;
	public GameObject textnstuff, unlock, levelCompleted, times;
	public TextMesh coinsCollected;
    public GameObject otherButtons;
    public TextMesh bestTime, currentTime;
	/// <summary>
	/// Set only when this visit completes the level for the first time; Reward reads it to grant a
	/// single roll.
	/// </summary>
	bool reward;
	/// <summary>
	/// Set by Cube2Check and Cube3Check for awards earned on earlier visits, so Cube2 and Cube3
	/// skip their checks.
	/// </summary>
	bool cube2complete, cube3complete;
    public GameObject rollButton;
    public GameObject leaderboardButton;
	public GameObject UnlockedPrefab;
	public GameObject animLeft, mazeSolved;
    public UnityEngine.UI.Text rollAmount;

    public int level;

    LevelCompleteMenu levelScript;

    void Start ()
    {
        levelScript = GetComponentInParent<LevelCompleteMenu>();

        level = GameManager.instance.level;

        // Runs before the timed chain so cube2complete and cube3complete are already known when
        // Cube2 and Cube3 fire.
        Cube2Check();

        //Cube 1 is counted as passing the level
        if (GameManager.instance.completedLevels[level - 1] == false)
        {
            // Levels are 1-based, so level 3 reads index 2 of every per-level array.
            cube1.SetBool("Star", true);
            GameManager.instance.completedLevels[level - 1] = true;
            // Levels 19 to 36 give two stars per cube and every other level gives one, so level 20
            // calls AddStar(2) and level 37 calls AddStar(1).
            if (GameManager.instance.level > 18 && GameManager.instance.level < 37)
            {
                GameManager.instance.AddStar(2);
            }
            else
            {
                GameManager.instance.AddStar(1);
            }
            Invoke("CubeGold1", 1.0f);
            Invoke("Cube2", 2.0f);
            levelCompleted.SetActive(true);
            levelCompleted.GetComponent<Animator>().enabled = true;
            reward = true;

        }
        else
        {
            // The level was already completed, so cube 1 is gilded at once and Cube2 follows after
            // 0.1 s instead of 2 s.
            CubeGold1();
            Invoke("Cube2", 0.1f);
        }
    }

    void Cube2()
    {
        if (!cube2complete)
        {
            //Cube 2 is counted as passing the time for the level
            if (GameManager.instance.completedTimes[level - 1] == false)
            {
                // lastTime is divided by 5 both for this test and for display; for example,
                // lastTime 140 gives 28.0, which passes a target of 30.
                if (GameManager.instance.lastTime / 5f <
                    GameManager.instance.defaultTimes[level - 1])
                {
                    GameManager.instance.completedTimes[level - 1] = true;
                    // The best time is written only on the first pass here.
                    GameManager.instance.bestTimes[level - 1] = GameManager.instance.lastTime;
                    if (GameManager.instance.level > 18 && GameManager.instance.level < 37)
                    {
                        GameManager.instance.AddStar(2);
                    }
                    else
                    {
                        GameManager.instance.AddStar(1);
                    }
                    cube2.SetBool("Star", true);
                    Invoke("CubeGold2", 1.0f);
                    Invoke("Cube3", 2.0f);
                    levelCompleted.SetActive(false);
                    times.SetActive(true);
                    times.GetComponent<Animator>().enabled = true;
                    bestTime.text = "Record Time: " + (GameManager.instance.bestTimes[level - 1] / 5f).ToString("F1") + "s";
                    currentTime.text = "Current Time: " + (GameManager.instance.lastTime / 5f).ToString("F1") + "s";
                }
                else
                {
                    // A missed target still continues the chain after 2 s, showing the target
                    // instead of a record.
                    Invoke("Cube3", 2.0f);
                    levelCompleted.SetActive(false);
                    times.SetActive(true);
                    bestTime.text = "Target Time: " + GameManager.instance.defaultTimes[level - 1].ToString("F1") + "s";
                    currentTime.text = "Current Time: " + (GameManager.instance.lastTime / 5f).ToString("F1") + "s";
                }
				
            }
        }
        else
			Cube3();
	}

	void Cube3()
	{	
		if(!cube3complete)
		{
			//Cube 3 is counted as passing for coins
			if(GameManager.instance.coinsCollected == 7 && GameManager.instance.completedCoins[level - 1] == false)
			{
				cube3.SetBool("Star", true);
				Invoke("CubeGold3", 1.0f);
				GameManager.instance.completedCoins[level - 1] = true;
                if (GameManager.instance.level > 18 && GameManager.instance.level < 37)
                {
                    GameManager.instance.AddStar(2);
                }
                else
                {
                    GameManager.instance.AddStar(1);
                }
				times.SetActive(false);
				levelCompleted.SetActive(false);
				coinsCollected.gameObject.SetActive(true);
				coinsCollected.gameObject.GetComponent<Animator>().enabled = true;
				coinsCollected.text = GameManager.instance.coinsCollected + "/7";
			}
			// After a first award completedCoins is already true, so this block is skipped and the
			// animated counter from above stays.
			if(GameManager.instance.completedCoins[level - 1] == false)
			{
				times.SetActive(false);
				levelCompleted.SetActive(false);
              	coinsCollected.gameObject.SetActive(true);
                coinsCollected.text = GameManager.instance.coinsCollected + "/7";
			}
		}

        // Reward is scheduled whether or not the coin cube was already complete.
        Invoke("Reward", 2.0f);
	}

	void Cube2Check()
	{
		if(GameManager.instance.completedTimes[level - 1] == true)
		{
			CubeGold2();
			cube2complete = true;
		}

		Cube3Check();
	}

	void Cube3Check()
	{
		if(GameManager.instance.completedCoins[level - 1] == true)
		{
			CubeGold3();
			cube3complete = true;
			// When both the time and coin cubes were earned on earlier visits, Reward runs
			// straight from Start.
			if(cube2complete)
			{
				Reward();
			}
		}
	}

    void Reward ()
    {
        // A roll is added only on a first completion; the button then shows whenever any rolls
        // remain.
        if(reward)
            GameManager.instance.rolls++;

        if (GameManager.instance.rolls > 0)
        {
            rollButton.SetActive(true);
            rollAmount.text = GameManager.instance.rolls.ToString();
        }
        TextEnable();
        times.SetActive(false);
    }

    void TextEnable()
    {
        textnstuff.SetActive(true);
        otherButtons.SetActive(true);
        levelScript.UISetUp();
        coinsCollected.gameObject.SetActive(false);
        // The leaderboard button needs the level completed and a signed-in Social local user.
        if (GameManager.instance.completedLevels[GameManager.instance.level - 1] && Social.localUser.authenticated)
        {
            leaderboardButton.SetActive(true);
        }
    }
	public void Unlock (bool free) 
	{
		GameObject prefab = Instantiate(UnlockedPrefab, transform.position, transform.rotation);
		// Parented to animLeft, then its local scale and position are reset so it sits at
		// animLeft's origin at unit scale.
		prefab.transform.parent = animLeft.transform;
		prefab.transform.localScale = new Vector3(1f,1f,1f);
		prefab.transform.localPosition = new Vector3(0,0,0);
		prefab.SetActive(true);

        // The spawned UnlockScript gets this panel's objects so it can work with them.
        UnlockScript ul = prefab.GetComponent<UnlockScript>();
        ul.animLeft = animLeft;
        ul.textstuff = textnstuff;
        ul.otherButtons = otherButtons;
        ul.mazeSolved = mazeSolved;
        ul.cubes = this.gameObject;

        // A paid unlock takes one roll; the button hides at zero, otherwise the count is
        // refreshed.
        if (!free)
        {
            GameManager.instance.rolls--;
            if (GameManager.instance.rolls == 0)
            {
                rollButton.SetActive(false);
            }
            else
            {
                rollAmount.text = GameManager.instance.rolls.ToString();
            }
        }
	}

    public void ShowLeaderBoard ()
    {
        AchievementManager.one.SubmitLevel(GameManager.instance.level, true);
    }

	/// <summary>
	/// Each CubeGold method swaps that cube's material to gold and shows its stars.
	/// </summary>
	void CubeGold1 ()
	{
		cube1.gameObject.GetComponent<Renderer>().material = gold;
		stars1.SetActive(true);
	}

	void CubeGold2 ()
	{
		cube2.gameObject.GetComponent<Renderer>().material = gold;
		stars2.SetActive(true);
	}

	void CubeGold3 ()
	{
		cube3.gameObject.GetComponent<Renderer>().material = gold;
		stars3.SetActive(true);
	}
}
