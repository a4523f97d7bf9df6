/*
 * Drives the level-select dice and present buttons from GameManager's roll count and presentActive
 * flag. On enable it hands its roll label to GameManager and refreshes the buttons 0.05 seconds
 * later. CreateDice spends one roll and spawns an unlock object behind a dark overlay,
 * CreatePresent shows the present unlock instead, and DestroyDice removes the spawned object and
 * restores the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiceManager : MonoBehaviour {

	
	public GameObject diceDark;
	public GameObject diceLight;
	public Text diceAmount;
	public GameObject UnlockedPrefab;
	public GameObject buttonParent;
	public GameObject shopLight;
	public LevelSelectScript levelSelectWheel;
	public GameObject transparentBlack;
	public GameObject helpButton;
	public GameObject cartButton;
	public GameObject presentButton;
	public GameObject presentUnlock;
	GameObject newUnlock;



	void OnEnable () 
	{

		GameManager.instance.rollText = diceAmount;
		Invoke("SetUp",0.05f);



	}

	public void SetUp()
	{
		// With zero or fewer rolls the dark die shows and the count text keeps its old value.
		if(GameManager.instance.rolls > 0)
		{
			diceLight.SetActive(true);
			diceDark.SetActive(false);
			diceAmount.text = GameManager.instance.rolls.ToString();
		}
		else
		{
			diceLight.SetActive(false);
			diceDark.SetActive(true);
		}
		// SetUp only turns the present button on and never hides it.
		if(GameManager.instance.presentActive)
		{
			presentButton.SetActive(true);
		}
	}
	
	public void CreateDice()
	{
		presentButton.SetActive(false);
		levelSelectWheel.enabled = false;
		buttonParent.SetActive(false);
		shopLight.SetActive(false);
		transparentBlack.SetActive(true);
		// The clone is kept in newUnlock so DestroyDice can remove it; a second CreateDice before
		// DestroyDice overwrites the reference, and the first clone is then no longer destroyed
		// there.
		newUnlock = Instantiate(UnlockedPrefab,new Vector3(0,1f,-18f),Quaternion.identity);
		newUnlock.transform.rotation = Quaternion.Euler(0,90,125);
		newUnlock.SetActive(true);
		GameManager.instance.rolls--;
		diceLight.SetActive(false);
		diceDark.SetActive(true);
		
		helpButton.SetActive(false);
		cartButton.SetActive(false);
	}
	
	public void CreatePresent()
	{
		levelSelectWheel.enabled = false;
		buttonParent.SetActive(false);
		shopLight.SetActive(false);
		transparentBlack.SetActive(true);
		presentButton.SetActive(false);
		helpButton.SetActive(false);
		cartButton.SetActive(false);
		presentUnlock.SetActive(true);
		diceLight.SetActive(false);
		diceDark.SetActive(true);
	}
	
	public void DestroyDice()
	{
		if(GameManager.instance.presentActive)
		{presentButton.SetActive(true);}
		Destroy(newUnlock);
		if(GameManager.instance.rolls < 1 )
		{
			diceLight.SetActive(false);
			diceDark.SetActive(true);
		}
		else
		{
			diceLight.SetActive(true);
			diceDark.SetActive(false);
			diceAmount.text = GameManager.instance.rolls.ToString();
		}
		helpButton.SetActive(true);
		cartButton.SetActive(true);
	}
}
