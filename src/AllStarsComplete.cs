/*
 * Swaps a level's glass to the gold material when its level, time and coin goals are all marked
 * complete in GameManager.
 */
using UnityEngine;

public class AllStarsComplete : MonoBehaviour {
    public Material gold;
    public GameObject glass;
    public int levelNum;

	// Use this for initialization
	void Start () {
        // The check runs 0.1 s after Start instead of during it.
        Invoke("CheckForGold", 0.1f);
	}

    void CheckForGold()
    {
        // levelNum is 1-based; a value of 0 would index -1 and throw.
        if (GameManager.instance.completedLevels[levelNum - 1] && GameManager.instance.completedTimes[levelNum - 1] && GameManager.instance.completedCoins[levelNum - 1])
        {
            glass.GetComponent<Renderer>().material = gold;
        }
	}
}
