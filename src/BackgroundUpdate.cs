/*
 * Applies the saved background material from GameManager, and when repeating is set reapplies it
 * every second starting after one second, so later changes show up.
 */
using UnityEngine;

public class BackgroundUpdate : MonoBehaviour {
    public bool repeating;

    // Use this for initialization
    void Start ()
    {
        GetComponent<Renderer>().material = GameManager.instance.backMaterials[GameManager.instance.backgrounds];
        if(repeating)
        {
            InvokeRepeating("UpdateBack", 1, 1);
        }
    }

    void UpdateBack()
    {
        GetComponent<Renderer>().material = GameManager.instance.backMaterials[GameManager.instance.backgrounds];
    }
}
