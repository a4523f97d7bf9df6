/*
 * Runs the present-opening sequence and restores the surrounding UI afterwards. On enable it draws
 * a random roll. After animationTime it reveals the prize and sets the reward number on
 * ClaimReward; on disable it resets every piece and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentUnlock : MonoBehaviour {
    public float animationTime;
    public GameObject can;
    public GameObject dice;
    public GameObject chest;
    public GameObject boxLight;
    public Text unlockText;
    public float roll;
    public ClaimReward adScript;
    public GameObject transparentBlack;
    public GameObject helpButton;
    public GameObject cartButton;
    public GameObject buttonParent;
    public BackButton back;
    public GameObject loadingAd;
    public GameObject diceButton;
    
	
	void OnEnable () 
    {
        Invoke("Unlock", animationTime);
        // The roll is drawn now but is only read when Unlock fires.
        roll = Random.value;
	}

    void Unlock()
    {
        // Half the range gives an extra dice roll (reward 1) and the rest gives a treasure chest
        // (reward 2).
        if (roll <= 0.5f)
        {
            dice.SetActive(true);
            unlockText.text = "Extra Dice Roll";
            adScript.rewardNum = 1;
        }
        else
        {
            chest.SetActive(true);
            unlockText.text = "Treasure Chest";
            adScript.rewardNum = 2;
        }
        // can appears one second after the prize.
        Invoke("SetText", 1f);
        boxLight.SetActive(true);
    }

    void SetText()
    {
        can.SetActive(true);
    }

    void OnDisable()
    {
        // The UI references are optional; each is restored only when it is assigned.
        if (transparentBlack != null)
        {
            transparentBlack.SetActive(false);
        }
            
        if (helpButton != null)
        {
            helpButton.SetActive(true);
        }
            
        if (cartButton != null)
        {
            cartButton.SetActive(true);
        }

        if (buttonParent != null)
        {
            buttonParent.SetActive(true);
        }

        if (loadingAd != null)
        {
            loadingAd.SetActive(false);
        }

        // The dice button comes back only while the player has rolls left.
        if (diceButton != null && GameManager.instance.rolls > 0)
        {
            diceButton.SetActive(true);
        }
        
        boxLight.SetActive(false);
        can.SetActive(false);
        dice.SetActive(false);
        chest.SetActive(false);

        if (back != null)
        {
            back.Back();
        }
        GameManager.instance.SaveGame();
    }

    /// <summary>
    /// Declining the reward turns the present off and asks GameManager to reactivate it 120 seconds
    /// later.
    /// </summary>
    public void LoseReward()
    {
        GameManager.instance.presentActive = false;
        GameManager.instance.Invoke("PresentActivate", 120f);
    }
}
