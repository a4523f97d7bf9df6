/*
 * Registers this object with the shared AchievementManager in Start, choosing the manager field by
 * the GameObject's exact name, then forwards UI button presses to that manager or to GameManager.
 * The sign-in-off object also queues GPGButtons 0.1 seconds later, so the manager runs it after
 * the Start calls of this frame.
 */
using UnityEngine;


public class AchievementCalls : MonoBehaviour {

	// Use this for initialization
	void Start () {


		// Names must match exactly; an object whose name fits none of these cases registers
		// nothing but can still use the button methods.
		if(gameObject.name == "GooglePlayGamesSignInOn")
		{
			AchievementManager.one.signIn = gameObject;
		}
		if(gameObject.name == "LeaderBoardIn")
		{
			AchievementManager.one.leaderBoardIn = gameObject;
		}
		if(gameObject.name == "LeaderBoardOut")
		{
			AchievementManager.one.leaderBoardOut = gameObject;
		}
		if(gameObject.name == "GooglePlayGamesSignOutOn")
		{
			AchievementManager.one.signOutOn = gameObject;
		}
		if(gameObject.name == "GooglePlayGamesSignOutOff")
		{
			AchievementManager.one.signOutOff = gameObject;
		}
		if(gameObject.name == "GooglePlayGamesSignInOff")
		{
			AchievementManager.one.signOut = gameObject;
			Invoke("TurnOffButton",0.1f);
		}
	
	}
	public void SignIn()
	{
		AchievementManager.one.GPGSignIn();
	}

	public void SignOut()
	{
		AchievementManager.one.GPGSignOut();
	}

	public void ShowAchievements()
	{
		AchievementManager.one.Show();
	}

	public void ShowLeaderborad()
	{
		AchievementManager.one.ShowLeaderboard();
	}
	void TurnOffButton()
	{
		AchievementManager.one.GPGButtons();
	}
	//isplay hints
	public void GPGS()
	{
		GameManager.instance.ShowHints();
	}
}
