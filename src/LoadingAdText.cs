/*
 * Shows a loading message while an ad is awaited. Unless the object is disabled first, after 6
 * seconds it shows a failure message, and 2 seconds later it restores the other buttons and hides
 * the unlock panel.
 */
using UnityEngine;

public class LoadingAdText : MonoBehaviour 
{
	public TextMesh tex;
    public GameObject presentUnlock;
    public GameObject animLeft;
    public GameObject otherButtons;

	void OnEnable()
	{
		tex.text = "Loading Advertisement...";
		Invoke("AdFailedToLoad", 6f);
	}

	void AdFailedToLoad()
	{
		tex.text = "Failed to Load";
		Invoke("Menu", 2f);
	}

	void Menu()
	{
        if (animLeft != null)
            animLeft.SetActive(true);
        if (otherButtons != null)
            otherButtons.SetActive(true);
        presentUnlock.SetActive(false);
	}

    public void Disable()
    {
        animLeft.SetActive(true);
        otherButtons.SetActive(true);
        presentUnlock.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke("AdFailedToLoad");
        CancelInvoke("Menu");
    }

}
