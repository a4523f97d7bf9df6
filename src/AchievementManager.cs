/*
 * Tracks a list of achievements set up in the inspector, stores each one's progress and unlock
 * flag through ZPlayerPrefs, and mirrors them to Google Play Games. Awake pairs each achievement
 * with a UI pod under the content area and indexes it by its Play Games ID, so AchieveID and
 * IncrementID work only after Awake has run. An unlock is reported to the platform. When the user
 * is signed out, or the report fails, a local popup slides in, and popups requested during a slide
 * wait in a queue. The class also toggles the sign-in and leaderboard buttons and submits level
 * scores.
 */
using System;
using GooglePlayGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class AchievementManager : MonoBehaviour 
{
    public GameObject signIn;
    public GameObject signOut;
    public GameObject leaderBoardIn;
    public GameObject leaderBoardOut;
    public GameObject signOutOn;
    public GameObject signOutOff;
    /// <summary>
    /// Singleton set in Awake; achievements call back through it to show popups.
    /// </summary>
    public static AchievementManager one;
    public string[] leaderBoards;
    public GameObject contentArea;

    /// <summary>
    /// One achievement's inspector settings plus its runtime state; name is also its storage key,
    /// and name plus Progress holds the running count.
    /// </summary>
    [System.Serializable]
    public class Achievement
    {
        public string name;
        public string googlePlayID;
        public bool hideDescription;
        [TextArea]
        public string description;

        public bool incremental;
        public int incrementGoal;

        public Sprite locked;
        public Sprite unlocked;

        public bool achieved;

        public int currentIncrement;
        [HideInInspector]
        public AchievementPod pod;
        [HideInInspector]
        public int a_index;

        /// <summary>
        /// Adds i to the count of an incremental achievement, saving and reporting the step, and
        /// unlocks it once the count reaches incrementGoal; with goal 10 and count 8, Increment(3)
        /// gives 11, so it unlocks, pops up and saves again. A non-incremental achievement unlocks
        /// on any call. Once achieved, a call only re-reports full progress when signed in.
        /// </summary>
        public void Increment(int i)
        {
            if(!achieved)
            {
                if(incremental)
                {
                    currentIncrement += i;
                    SaveData();
                    // The callback is empty, so the result of the report is ignored and local
                    // progress advances either way.
                    PlayGamesPlatform.Instance.IncrementAchievement(googlePlayID, i, (bool success) =>
                        { 
                        });

                    if(currentIncrement >= incrementGoal)
                    {
                        achieved = true;
                        ShowAchievement();
                        SaveData();
                    }
                }
                else
                {
                    achieved = true;
                    ShowAchievement();
                    SaveData();
                }
            }
            else
            {
                if(Social.localUser.authenticated)
                {   
                    Social.ReportProgress(googlePlayID, 100.0, (bool success) => 
                        {
                        });
                }
            }
        }

        /// <summary>
        /// Same flow as Increment(int) with a step of 1.
        /// </summary>
        public void Increment()
        {
            if(!achieved)
            {
                if(incremental)
                {
                    currentIncrement += 1;
                    SaveData();
                    PlayGamesPlatform.Instance.IncrementAchievement(googlePlayID, 1, (bool success) =>
                        {
                        });

                    if(currentIncrement >= incrementGoal)
                    {
                        achieved = true;
                        ShowAchievement();
                        SaveData();
                    }
                }
                else
                {
                    achieved = true;
                    ShowAchievement();
                    SaveData();
                }
            }
            else
            {
                if(Social.localUser.authenticated)
                {   
                    Social.ReportProgress(googlePlayID, 100.0, (bool success) => 
                        {
                        });
                }
            }
        }

        /// <summary>
        /// Writes progress for incremental achievements and, once achieved, the unlock flag of 1
        /// and the unlocked look on the pod; pod must have been assigned in Awake before this runs.
        /// </summary>
        public void SaveData()
        {
            if(incremental)
                ZPlayerPrefs.SetInt(name + "Progress", currentIncrement);

            if(achieved)
            {
                ZPlayerPrefs.SetInt(name, 1);
                pod.aImg.sprite = unlocked;
                pod.backImg.color = Color.white;
                pod.aDesc.text = description;
            }
        }

        /// <summary>
        /// Resets the pod to the locked text and sprite, reads back the stored progress, then applies
        /// a stored unlock flag of 1.
        /// </summary>
        public void LoadAchievement()
        {
            MonoBehaviour.print("Loading " + name);
            currentIncrement = ZPlayerPrefs.GetInt(name + "Progress");
            pod.aImg.sprite = locked;
            pod.aName.text = name;
            if(hideDescription)
                pod.aDesc.text = "[Hidden]";
            else
                pod.aDesc.text = description;

            if(ZPlayerPrefs.GetInt(name) == 1)
            {
                achieved = true;
                pod.aImg.sprite = unlocked;
                pod.backImg.color = Color.white;
                pod.aDesc.text = description;
                Debug.Log("Achievement already achieved; " + name + ". Setting bool to true.");
            }
        }

        /// <summary>
        /// Signed in, it reports 100 percent and falls back to the local popup only if that report
        /// fails; signed out, the popup is shown directly. a_index ties the popup back to this
        /// entry in ach.
        /// </summary>
        void ShowAchievement()
        {
            if(Social.localUser.authenticated)
            {   
                Social.ReportProgress(googlePlayID, 100.0, (bool success) => 
                    {
                        if(!success)
                        {
                            AchievementManager.one.Popup(a_index);
                        }
                    });
            }
            else
            {
                AchievementManager.one.Popup(a_index);
            }
        }
    }

    [Header("Achievements")]
    public List<Achievement> ach = new List<Achievement>();

    /// <summary>
    /// Keyed by googlePlayID and filled only in Awake.
    /// </summary>
    Dictionary<string, Achievement> achievementLookup = new Dictionary<string, Achievement>();
    /// <summary>
    /// Achievements waiting for the popup while another is sliding; Pan serves them first in, first
    /// out.
    /// </summary>
    List<Achievement> queue = new List<Achievement>();

    void Awake()
    {
        // A second manager destroys itself and returns before touching pods or prefs, so only the
        // first one's setup runs.
        if(one == null)
        {
            one = this;
        }
        else if(one != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        PlayGamesPlatform.Activate();

        // The menu is activated for the scan because GetComponentsInChildren skips inactive
        // objects by default, and it is hidden again at the end.
        showMenu.SetActive(true);
        int loop = 0;
        // Pods are matched to ach by order, so pod k gets achievement k. Extra pods are hidden,
        // and achievements past the pod count get no pod, no index and no lookup entry.
        foreach(AchievementPod s in contentArea.GetComponentsInChildren<AchievementPod>())
        {
            if(loop < ach.Count)
            {
                ach[loop].a_index = loop;
                // Seeds an unlock flag of 0 on first run so the key exists.
                if(!ZPlayerPrefs.HasKey(ach[loop].name))
                {
                    ZPlayerPrefs.SetInt(ach[loop].name, 0);
                    Debug.Log("Setting up " + ach[loop].name + " in Player Prefs.");
                }
                    
				ach[loop].pod = s;
                ach[loop].LoadAchievement();
                // Dictionary.Add throws if two achievements share a googlePlayID.
                achievementLookup.Add(ach[loop].googlePlayID, ach[loop]);
                loop++;
            } 
            else
            {
                s.gameObject.SetActive(false);
            }
        }
        showMenu.SetActive(false);
    }


    //======================
    //Popup
    //======================
    [Header("Popup Info")]
    public RectTransform _popup;
	public Text _name;
	public Text _desc;
	public Image _achPic;

    Vector2 pos;
	bool panning = false;

    /// <summary>
    /// Fills the popup from ach[a] and starts the slide, or queues the entry if a slide is running;
    /// a must be a valid index into ach.
    /// </summary>
    public void Popup(int a)
    {
        if(!panning)
        {
        	_name.text = ach[a].name;
        	_desc.text = ach[a].description;
        	_achPic.sprite = ach[a].unlocked;

        	StartCoroutine(Pan());
        }
        else
        {
        	queue.Add(ach[a]);
        }
    }

    /// <summary>
    /// Slides the popup from its resting anchored position to y = -50 and back, holding for four
    /// seconds in between. Each leg takes about half a second because t grows by twice the frame
    /// time. After returning, the popup snaps exactly to the start. Pan then shows the next queued
    /// entry by starting a new Pan while panning stays true, or clears panning when the queue is
    /// empty.
    /// </summary>
    IEnumerator Pan()
    {
    	panning = true;
    	// The resting position is captured on each run, which works because each chained Pan
    	// starts only after the popup has snapped back.
    	pos = _popup.anchoredPosition;
        for(float t = 0; t <= 1; t += Time.deltaTime * 2)
        {
        	_popup.anchoredPosition = Vector2.Lerp(pos, new Vector2(pos.x, -50), t);
        	yield return null;
        }

        yield return new WaitForSeconds(4f);

        for(float t = 0; t <= 1; t += Time.deltaTime * 2)
        {
        	_popup.anchoredPosition = Vector2.Lerp(new Vector2(pos.x, -50), pos, t);
        	yield return null;
        }
        _popup.anchoredPosition = pos;

        if(queue.Count > 0)
        {
        	_name.text = queue[0].name;
        	_desc.text = queue[0].description;
        	_achPic.sprite = queue[0].unlocked;
        	queue.RemoveAt(0);
        	StartCoroutine(Pan());
        	yield return null;
        }
        else
        {
        	panning = false;
        }
    }

    //======================
    //Achieve/Incremental Functions
    //======================
    public void AchieveID(string id)
    {
        // An unknown ID throws KeyNotFoundException from the dictionary indexer.
        achievementLookup[id].Increment();
    }

    public void IncrementID(string id, int increment)
    {
        achievementLookup[id].Increment(increment);
    }

    //======================
    //Showing and Hide the Achievement Viewer
    //======================
    [Header("Achievement Menu")]
    public GameObject showMenu;
    public Text howManyAchieved;

    /// <summary>
    /// Signed in, the platform's achievement UI is shown; otherwise the local menu opens with a
    /// count like 3/10 taken from the achieved flags. In both cases the content area is scrolled
    /// back to the top by zeroing its local y.
    /// </summary>
    public void Show()
    {
        if(Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            showMenu.SetActive(true);
            int achieved = 0;
            for (int i = 0; i < ach.Count; i++)
            {
                if(ach[i].achieved)
                    achieved++;
            }
            howManyAchieved.text = achieved + "/" + ach.Count;
            GameManager.instance.ShowHints();
        }
        contentArea.transform.localPosition = new Vector2(contentArea.transform.localPosition.x, 0);
    }

    public void Hide()
    {
        showMenu.SetActive(false);
    }

    //==========================
    //Google Play Games Services
    //==========================
    public void GPGSignIn()
    {
        // The buttons are refreshed only on success, so a failed sign-in leaves them as they were.
        Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    GPGButtons();
                }
            });
    }

    public void GPGSignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        GPGButtons();
    }

    /// <summary>
    /// Reports only when signed in. Level 0 sends randomMazeSize times 0.5 plus 0.5, truncated by
    /// the cast (size 20 gives 10), and always opens that board. Other levels send the best time at
    /// index levelNum - 1, divided by 5 and multiplied by 1000 (12.5 gives 2500), to leaderBoards
    /// at the same index, and open that board only when showBoard is set.
    /// </summary>
    public void SubmitLevel(int levelNum, bool showBoard)
    {
        if (Social.localUser.authenticated)
        {
            if(levelNum == 0)
            {
                Social.ReportScore((long)(GameManager.instance.randomMazeSize * .5f + .5f), "YOUR_LEADERBOARD_ID", (bool success) => { });
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            }
            else
            {
                float s = GameManager.instance.bestTimes[levelNum - 1] / 5f * 1000;
                Social.ReportScore((long)s, leaderBoards[levelNum - 1], (bool success) => { });
            }
            if (showBoard && levelNum > 0)
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoards[levelNum - 1]);
            }
        }
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Keeps each in/out pair of objects opposite to each other, driven by the current sign-in
    /// state.
    /// </summary>
    public void GPGButtons()
    {
        if (Social.localUser.authenticated)
        {
            signIn.SetActive(false);
            signOut.SetActive(true);
            signOutOn.SetActive(true);
            signOutOff.SetActive(false);
            leaderBoardIn.SetActive(true);
            leaderBoardOut.SetActive(false);
        }
        else
        {
            signIn.SetActive(true);
            signOut.SetActive(false);
            signOutOff.SetActive(true);
            signOutOn.SetActive(false);
            leaderBoardIn.SetActive(false);
            leaderBoardOut.SetActive(true);
        }
    }
}
