/*
 * Starts the final level when it is clicked while its parent scroller is nearly still. Each mouse
 * press turns the collider on for 0.2 seconds, so only a release over the object inside that
 * window counts. That release fades to the scene and records the level number.
 */
using UnityEngine;

public class FinalLevelClick : MonoBehaviour {

	public string scene;
	public int level;
	public GameObject fade;
	public Material gold;
	private ScrollUp sliderScript;
	private Collider box;
	
	void Start()
	{
		box = GetComponent<Collider>();
		box.enabled = false;
		sliderScript = GetComponentInParent<ScrollUp>();
		if(GameManager.instance.finalMazeComplete)
		{
			GetComponent<Renderer>().material = gold;
		}
	}
	void Update () 
	{

		if(Input.GetMouseButtonDown(0))
		{
			if(!box.enabled)
			{
				box.enabled = true;
				Invoke("TimeUp",0.2f);
				
				
			}
		}
	}

	void OnMouseOver()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(Mathf.Abs(sliderScript.slideForce) < 0.1f)
			{
				if(fade != null)
				{
					GameManager.instance.pause.SetActive(false);
					fade.GetComponent<Fade>().level = scene;
					fade.GetComponent<Fade>().FadeMe();
					GameManager.instance.level = level;


					
				}
			}
		}
	}

	void TimeUp()
	{
		box.enabled = false;
	}
}
