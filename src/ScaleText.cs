/*
 * Level label that enlarges and records its level as the random-level choice while at the name
 * trigger, and shows or hides its text as it passes the visibility triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleText : MonoBehaviour {
    public int level;
    public Text levelText;

	// Use this for initialization
	void OnEnable () {
        levelText = GetComponent<Text>();
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "NameTrigger")
        {
            transform.localScale = Vector3.one * 1.5f;
            // Level 0 leaves randomLevel unchanged.
            if (level != 0)
                GameManager.instance.randomLevel = level;
        }

        if(col.tag == "VisibleTrigger")
        {
            levelText.enabled = true;
        } 
    }

    void OnTriggerExit(Collider col)
    {
        if(col.tag == "NameTrigger")
            transform.localScale = Vector3.one;

        if(col.tag == "OffSlider")
        {
            levelText.enabled = false;
        }
    }

    void OnDisable()
    {
        levelText.enabled = false;
    }

}
