/*
 * Handles taps on menu faces, and the fields that are set decide each face's role. A face with
 * fade but no anim starts the random-maze sink on press, a face with button opens the shop on
 * release, and a face with anim sinks on release. Each sink waits 0.1 s and goes ahead only if the
 * slider's endPosition is non-zero.
 */
using UnityEngine;

public class ClickedOn : MonoBehaviour
{
	public string level;
	public GameObject fade;
	public GameObject button;
	public GameObject back;
	public GameObject beforeRandomMaze;
	public Animator anim;
	public Animator title;
	public Animator levelSelect;
	public Animator randomMazeSink;
	public LevelSelectScript sliderScript;
	public GameObject scrollHint;
	public GameObject clickBlock;
	public BoxCollider scrollUpBox;
	public GameObject menuButtons;
	public Animator shopDrop;
    
    void OnMouseOver()
    {
		if(Input.GetMouseButtonDown(0) && fade != null && anim == null)
		{
			Invoke("RandomSink", 0.1f);
		}
		if(button != null)
		{
			if(Input.GetMouseButtonUp(0))
			{
				OpenShop();
			}
		}

		if(Input.GetMouseButtonUp(0) && anim != null)
		{
			Invoke("Sink", 0.1f);
		}
	}

	// The shop face's tap; GameManager also calls it when a level's "shop" returns to the menu.
	public void OpenShop()
	{
		button.SetActive(true);
		GetComponentInParent<LevelSelectScript>().enabled = false;
		shopDrop.SetBool("Drop", true);
		if(back != null)
		{
			back.SetActive(true);
		}
	}

	void RandomSink()
	{
		if(sliderScript.endPosition != Vector3.zero)
		{
			randomMazeSink.SetBool("Sink", true);
			Invoke("RandomLevels", 0.9f);
		}
	}

	void RandomLevels()
	{
		beforeRandomMaze.SetActive(true);
		GetComponentInParent<LevelSelectScript>().enabled = false;
	}

	void Sink()
	{
		if(sliderScript.endPosition != Vector3.zero)
		{
			if(levelSelect != null)
			{
				levelSelect.SetBool("sink", false);
			}
			anim.SetBool("sink", true);
			scrollUpBox.enabled = true;
			GetComponentInParent<LevelSelectScript>().enabled = false;
			// One second after sinking, a face without levelSelect fades to its level scene; the
			// others show the shop title and the back button.
			Invoke("Fade", 1f);
			// A hint state of 1 means the scroll hint is still due; ShowScrollHint moves it to 2,
			// so this path does not show it again.
			if(GameManager.instance.menuHintsShown == 1)
			{
				Invoke("ShowScrollHint", 2.5f);
			}
			menuButtons.SetActive(false);
		}
	}

	void Fade()
	{
		if(levelSelect == null)
		{
			fade.GetComponent<Fade>().FadeMe();
			fade.GetComponent<Fade>().level = level;
		}
		else
		{
			title.SetBool("Shop", true);
			back.SetActive(true);
		}
	}

	void ShowScrollHint()
	{
		clickBlock.SetActive(true);
		scrollHint.SetActive(true);
		GameManager.instance.menuHintsShown = 2;
	}
}
