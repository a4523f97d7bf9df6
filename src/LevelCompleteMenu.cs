using UnityEngine;

//end of a regular maze level (FinalTunnel ends the last one); parent of CubeStar
public class LevelCompleteMenu : MonoBehaviour {

	public GameObject cubes; //CubeStar's object: the stars
	public GameObject buttons; //next, level select, replay, home, shop
	public string nextScene; //scene of the next level
	GameObject fade;
	GameObject player;

	void Start ()
	{
		fade = GameObject.Find ("Fade");
	}

	void OnTriggerEnter (Collider col)
	{
		//only the first entry counts
		if (col.tag == "Player" && player == null)
		{
			player = col.gameObject;
			GameManager.instance.SetTime (player.GetComponent<MoveToMouse> ().levelTime, GameManager.instance.level - 1);
			player.SetActive (false); //stops it and its clock
			GameManager.instance.pause.SetActive (false);
			AchievementManager.one.SubmitLevel (GameManager.instance.level, false);
			cubes.SetActive (true);
		}
	}

	//called by CubeStar when the stars are done
	public void UISetUp ()
	{
		buttons.SetActive (true);
		GameManager.instance.SaveGame (); //keep the stars and record
	}

	public void NextLevel ()
	{
		GameManager.instance.level++;
		fade.GetComponent<Fade> ().FadeMe ();
		fade.GetComponent<Fade> ().level = nextScene;
	}

	public void LevelSelect ()
	{
		GameManager.instance.levelSelect = true; //OnLevelWasLoaded opens the level select
		fade.GetComponent<Fade> ().Menu ();
	}
}
