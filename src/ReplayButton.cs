/*
 * Click handler that runs the action for every flag set true. Restart and home go through the Fade
 * object, which Start finds by name. Shop sets GameManager's shop flag before going to the menu.
 * Next and level select go to the LevelCompleteMenu, and start hides the pre-game panel.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ReplayButton : MonoBehaviour
{

	public GameObject fade;
	public LevelCompleteMenu levelScript;
	public bool homeButton;
	public bool nextButton;
	public bool restartButton;
	public bool levelselectButton;
	public bool shopButton;
	public bool startButton;
	public GameObject beforeGame;

	void Start ()
	{
		fade = GameObject.Find ("Fade");
	}
	
	void OnMouseDown ()
	{
		// The flags are checked one by one with no else, so a button with several flags set runs
		// each action in this order.
		if (restartButton == true) {
			fade.GetComponent <Fade> ().Replay ();
		}
		
		if (homeButton == true) {
			fade.GetComponent <Fade> ().Menu ();

		}
		
		if (shopButton == true) {
			GameManager.instance.shop = true;
			fade.GetComponent <Fade> ().Menu ();
		}
		
		if (nextButton == true) {
			
			levelScript.NextLevel ();
		}
		
		if (levelselectButton == true) {
			levelScript.LevelSelect ();
		}
		
		if (startButton == true) {
			beforeGame.SetActive (false);
		}

	}
	
	/// <summary>
	/// Does the same as the shop flag, but can be called directly instead of by a click.
	/// </summary>
	public void Shop ()
	{
		GameManager.instance.shop = true;
		fade.GetComponent <Fade> ().Menu ();
	}
	
}
