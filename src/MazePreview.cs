/*
 * Runs the level-preview wheel: it shows the stars earned out of three per level and hides the
 * slider 0.5 s after being enabled. SetNextLevel hands the selected level's name to StartButton.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MazePreview : MonoBehaviour {
    public GameObject slider;
    public StartButton startScript;
    private int lev;

    public Text cubeNum;
    public List<string> listOfNames = new List<string>();

	// Use this for initialization
	void Start () {
        cubeNum.text = GameManager.instance.totalStars + "/" + (GameManager.instance.completedLevels.Count * 3);
	}
	
    void OnEnable()
    {
        // OnDisable cancels this pending call and shows the slider again.
        Invoke("Disappear", 0.5f);
    }

    public void Disappear()
    {
        slider.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke("Disappear");
        slider.SetActive(true);
    }

    public void SetNextLevel()
    {
        CancelInvoke("SetNextLevel");
        // GameManager.level is 1-based, so level 1 reads listOfNames[0].
        lev = GameManager.instance.level - 1;
        startScript.NextLevel(listOfNames[lev]);
    }
}
