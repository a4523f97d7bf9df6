/*
 * Drives a shop purchase popup that registers itself with GameManager and hides at Start. SetUp
 * stores the item and shows its price. Purchase, when enough coins are held, marks the item bought
 * in the array named by whatObject, unlocks the sending CubeScale, deducts the coins and saves the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class PurchaseScript : MonoBehaviour {
	public int skinValue;
	public int price;
	public string whatObject;
	public GameObject sentFrom;
	public GameObject priceText;
	public GameObject notEnough;
	public GameObject purchaseStuff;
	// Use this for initialization
	void Start(){
	GameManager.instance.purchase = gameObject;
	gameObject.SetActive(false);
	}
	public void SetUp(string what, int value, GameObject from, int cost) {
		whatObject = what;
		skinValue = value;
		sentFrom = from;
		price = cost;
		priceText.GetComponent<Text>().text = cost+"c"; 
		
	}
	public void Purchase(){
		if (GameManager.instance.coins >= price)
		{
		if (whatObject == "cube")
		{
		GameManager.instance.skinBought[skinValue] = true;
		}
		if (whatObject == "ball")
		{
		GameManager.instance.ballBought[skinValue] = true;
		}
		if (whatObject == "background")
		{
		GameManager.instance.backgroundBought[skinValue] = true;
		}
		
		sentFrom.GetComponent<CubeScale>().paidFor = true;
		sentFrom.GetComponent<CubeScale>().SetUp();
		gameObject.SetActive(false);
		GameManager.instance.AddCoin(-price, false);
		
		AchievementManager.one.AchieveID("ACHIEVEMENT_PURCHASE_ID");
		GameManager.instance.SaveGame();
		
		
		}
		else 
		{
			// Without enough coins, the purchase panel is swapped for the not-enough message.
			notEnough.SetActive(true);
			purchaseStuff.SetActive(false);
		}
	}
}
