/*
 * Runs the ending sequence. Start hides coins and switches to tower music. The player's first
 * entry into the trigger saves the time, marks the final maze complete and submits the level. Half
 * a second later it hides the player, starts the fly animation on fakePlayer, switches to the
 * final music and shows the credits 2 seconds after that.
 */
using UnityEngine;

public class FinalTunnel : MonoBehaviour {

	public GameObject fakePlayer;
	public GameObject fade;
	public Animator anim;
	public TowerCam camScript;
	public GameObject credits;
	public GameObject coins;
	public GameObject pause;
	public GameObject lightz;
	public AudioClip finalMusic;
	public AudioClip towerMusic;
	private GameObject player;

	void Start()
	{
		coins.SetActive(false);
		lightz.SetActive(true);
		// Cancels the queued song change so it cannot replace the track set here.
		GameManager.instance.CancelInvoke("ChangeMusic");
		GameManager.instance.SwitchAudio(towerMusic);
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			// player is set only once, so later trigger entries are ignored.
			if(player == null)
			{
				player = col.gameObject;
				// The second argument is the level number minus one, for example 4 for level 5.
				GameManager.instance.SetTime(player.GetComponent<MoveToMouse>().levelTime,GameManager.instance.level -1);
				GameManager.instance.finalMazeComplete = true;
				GameManager.instance.SaveGame();
				
				
				AchievementManager.one.SubmitLevel(GameManager.instance.level, false);
				Invoke("StopPlayer",0.5f);
				pause.SetActive(false);
			}
		}
	}

	void StopPlayer()
	{
		player.SetActive(false);
		camScript.enabled = false;
		anim.enabled = true;
		anim.SetBool("Fly",true);
		fakePlayer.SetActive(true);
		Invoke("Credits",2f);
		GameManager.instance.CancelInvoke("ChangeMusic");
		GameManager.instance.SwitchAudio(finalMusic);
	}

	void Credits()
	{
		credits.SetActive(true);
	}

}
