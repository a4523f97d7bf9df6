using UnityEngine;

//on the opened treasure chest; ClaimReward invokes Money
public class TreasureAddMoney : MonoBehaviour {

	public int coins; //the chest's coins

	void Money ()
	{
		GameManager.instance.AddCoin (coins, false);
		GameManager.instance.SaveGame ();
	}
}
