/*
 * Shows a loading overlay and starts an ad through AdManager. Reward, which GameManager can reach
 * through rewardScript, hides the overlay, turns the present off for 120 seconds and grants the
 * prize chosen by rewardNum: 1 adds a roll and refreshes the dice UI, 2 opens a treasure chest
 * that adds money after 2 seconds.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ClaimReward : MonoBehaviour {



	public int rewardNum;
	public GameObject loadingAd;
	public GameObject treasureChestOpen;
	public CubeStar cubeScript;
	public DiceManager diceScript;

	public GameObject animLeft;
	public GameObject presentUnlock;
	public GameObject dicePrizeAni;

	void Start(){
				GameManager.instance.rewardScript = gameObject.GetComponent<ClaimReward>();
	}

	public void ShowRewardAd()
	{
		loadingAd.SetActive(true);
		AdManager.Instance.PlayAd();
	}



	public void Reward()
	{
		loadingAd.SetActive(false);
		GameManager.instance.presentActive = false;
		GameManager.instance.Invoke("PresentActivate",120f);
		if(rewardNum == 1)
		{
			GameManager.instance.AddRoll(1);
			if(dicePrizeAni != null)
			{
				dicePrizeAni.SetActive(true);
				Destroy(dicePrizeAni,2f);
			}
			if(animLeft != null)
			{
				animLeft.SetActive(true);
			}
			// Unlike the other objects in this branch, presentUnlock has no null check, so
			// rewardNum 1 needs it assigned.
			presentUnlock.SetActive(false);
			if(cubeScript != null)
			{
				cubeScript.rollAmount.text = GameManager.instance.rolls.ToString();
				cubeScript.rollButton.SetActive(true);
			}
			if(diceScript != null)
			{
				diceScript.SetUp();
			}
		}
		if(rewardNum == 2)
		{
			treasureChestOpen.SetActive(true);
			treasureChestOpen.GetComponent<TreasureAddMoney>().Invoke("Money",2f);
		}
	}

}
