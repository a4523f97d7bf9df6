/*
 * Screen fades and scene changes. FadeMe runs DoFade, which makes the Image opaque and then loads
 * level, reloads the scene on replay, or swaps the tagged Cube for maze and fades back in.
 * OnEnable fades from black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fade : MonoBehaviour {

	public string level;
	public Image fade;
    public GameObject maze;
    GameObject cube;
    public bool replay;
    public GameObject uiCoin, uiPause;

	public void FadeMe ()
    {
		StartCoroutine(DoFade());
        // The Cube is found at fade start for the later maze swap.
        cube = GameObject.FindWithTag("Cube");
    }

    public void Menu()
    {
        FadeMe();
        // Setting level after FadeMe still counts, because DoFade reads it only after yielding at
        // least once.
        level = "Menu";
    }

    public void Restart ()
    {
		FadeMe();
        level = "LevelSelect";
	}

    public void Replay ()
    {
        replay = true;
        FadeMe();
    }

    public void UI ()
    {
        uiCoin.SetActive(false);
        uiPause.SetActive(false);
    }

    void OnEnable()
	{
		StartCoroutine (BeginFade());
	}

	IEnumerator DoFade()
	{
		while(fade.color.a < 1)
		{
			// Alpha rises by deltaTime each frame, so it is opaque after about one second.
			fade.color += new Color(0,0,0,Time.deltaTime);
			yield return null;
		}
        yield return null;
		if(fade.color.a > 0.99f && level != string.Empty)
		{
			SceneManager.LoadScene(level);
		}
        if (replay)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }


        if (maze != null)
        {
            cube.SetActive(false);
            maze.SetActive(true);
            StartCoroutine(BeginFade());
            GameManager.instance.FindGameObjects();
        }
	}

	IEnumerator BeginFade()
	{
		// Starts black, holds 0.2 s, then drops 0.05 every 0.02 s, about 20 steps.
		fade.color = new Color(0,0,0,1);
		yield return new WaitForSeconds (0.2f);
		while(fade.color.a > 0)
		{
			fade.color -= new Color(0,0,0,0.05f);
			yield return new WaitForSeconds (0.02f);
		}
	}
}
