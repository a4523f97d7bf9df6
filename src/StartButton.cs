/*
 * Level preview panel. Enable fills it for GameManager's current level: title, record or target
 * time, stars and a submit button. StartLevel fades to scene and stops the slider, and Back
 * reverses the panel's animations before Final hides it. NextLevel refreshes the same texts for a
 * given name and relies on Enable having already set butt.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartButton : MonoBehaviour
{


	public string scene;
	public GameObject fade;
	public Text title;
	public MazePreview previewScript;
	public Text bestTime;
	public LevelStars levelStars;
	public GameObject theMaze;
	public BoxCollider sliderCol;
	public GameObject mazePreview;
	public GameObject transBlack;
	public GameObject submitTimeButton;
	public Animator bottomPart;
	public Animator topPart;
	public Animator transBlackAnim;
	private Button butt;
	public GameObject beforeMaze;
	public ShopSlider sliderScript;
	public int theLevel;

	public void Enable ()
	{
		butt = GetComponent <Button>();

		theLevel = GameManager.instance.level;

		title.text = previewScript.listOfNames [theLevel - 1];
		
		if (GameManager.instance.completedTimes [theLevel - 1] == true) {
			// Stored best times are divided by 5 before display, so 62 prints as "12.4s"; target
			// times are shown as stored.
			bestTime.text = "Record Time: " + (GameManager.instance.bestTimes [theLevel - 1] / 5).ToString ("F1") + "s";
		} else {
			bestTime.text = "Target Time: " + GameManager.instance.defaultTimes [theLevel - 1].ToString ("F1") + "s";
		}

        levelStars.SetUp();
        
		sliderCol.enabled = true;
		
		mazePreview.SetActive (true);
		transBlack.SetActive (true);
		
		// Submitting is offered only for a completed time when the Social local user is signed in.
		if (GameManager.instance.completedTimes [theLevel - 1] == true && Social.localUser.authenticated) {
			submitTimeButton.SetActive (true);
		} else {
			submitTimeButton.SetActive (false);
		}
	}

	public void StartLevel ()
	{
		fade.GetComponent <Fade> ().FadeMe ();
		
		fade.GetComponent <Fade> ().level = scene;
		GameManager.instance.pause.SetActive (false);

		sliderScript.slideForce = 0;
	}
    
	public void Back ()
	{
		mazePreview.SetActive (false);

		bottomPart.SetBool ("Reverse", true);
		topPart.SetBool ("Reverse", true);
		transBlackAnim.SetBool ("Reverse", true);
		// Final hides the backdrop and the panel 0.5 s after the reverse animations are started.
		Invoke ("Final", 0.5f);
	}
	
	void Final ()
	{
		transBlack.SetActive (false);
		beforeMaze.SetActive (false);
	}

	public void NextLevel (string nextMazeName)
	{


		// butt is assigned only in Enable, so Enable must have run before this.
		theLevel = GameManager.instance.level;
		

		title.text = nextMazeName;
        
		if (GameManager.instance.completedTimes [theLevel - 1] == true) {
			bestTime.text = "Record Time: " + (GameManager.instance.bestTimes [theLevel - 1] / 5).ToString ("F1") + "s";
		} else {
			bestTime.text = "Target Time: " + GameManager.instance.defaultTimes [theLevel - 1].ToString ("F1") + "s";
		}
        
        
        levelStars.SetUp();
        
		if (GameManager.instance.completedTimes [theLevel - 1] == true && Social.localUser.authenticated) {
			submitTimeButton.SetActive (true);
		} else {
			submitTimeButton.SetActive (false);
		}
        
		// The image is greyed when the Button component is disabled and white otherwise.
		if (butt.enabled == false) {
			butt.image.color = Color.grey;
		} else {
			butt.image.color = Color.white;
		}
	}
    
	public void LoadRandomMaze ()
	{
		fade.GetComponent <Fade> ().FadeMe ();
		fade.GetComponent <Fade> ().level = "MazeRandom";
	}
    
	public void SubmitLevel ()
	{
		AchievementManager.one.SubmitLevel (GameManager.instance.level, true);
	}
    
}
