/*
 * Forwards a left click on this object's collider to DiceScript.ButtonPress.
 */
using UnityEngine;

public class RollDiceButton : MonoBehaviour {

    public DiceScript diceScript;
    
    // Use this for initialization
    void Start () {
	
	}
	
    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            diceScript.ButtonPress();
        }
    }
}
