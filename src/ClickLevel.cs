/*
 * A level tile. Start reads its number from the parent AllStarsComplete and, 0.05 s later, marks
 * it locked unless enough stars are held. A quick tap on an unlocked tile opens the pre-level
 * panel or, with check set, the level list.
 */
using UnityEngine;

public class ClickLevel : MonoBehaviour
{
	public string scene;
	int level;
	public GameObject fade;
	public StartButton startButton;
	public GameObject beforeMaze;
	public Material unlocked;
	ScrollUp sliderScript;
	Collider box;
	public bool check;
	bool locked;
	public bool sphereMaze;  
	public bool cubeMaze;  

    // Use this for initialization
    void Start ()
	{
		box = GetComponent<Collider>();
		box.enabled = false;
		sliderScript = GetComponentInParent<ScrollUp>();
		level = GetComponentInParent<AllStarsComplete>().levelNum;
		Invoke("CheckLocked", 0.05f);
	}

	void CheckLocked()
	{
		// With totalStars at 3, plain levels 1 to 4 unlock; cube and sphere levels instead add 3
		// and 21 to their own star counts.
		if(cubeMaze && level < GameManager.instance.cubeStars + 3)
		{
			GetComponent<Renderer>().material = unlocked;
		}
		else if(sphereMaze && level < GameManager.instance.sphereStars + 21)
		{
			GetComponent<Renderer>().material = unlocked;
		}
		else if(!sphereMaze && !cubeMaze && level < GameManager.instance.totalStars + 2)
		{
			GetComponent<Renderer>().material = unlocked;
		}
		else
		{
			locked = true;
		}
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0) && !box.enabled)
		{
			// The collider is on for only 0.2 s after a press, so OnMouseOver sees the release
			// only of a short tap.
			box.enabled = true;
			Invoke("TimeUp", 0.2f);
		}
	}

    void OnMouseOver()
    {
		// A slideForce under 0.1 ignores a release that ends a scroll.
		if(Input.GetMouseButtonUp(0) && Mathf.Abs(sliderScript.slideForce) < 0.1f && fade != null && !locked)
		{
			if(!check)
			{
				beforeMaze.SetActive(true);
				GameManager.instance.pause.SetActive(false);
				GameManager.instance.level = level;
				startButton.scene = scene;
				startButton.Enable();
				startButton.theMaze = gameObject;
			}
			else
			{
				GameManager.instance.Levels.SetActive(true);
				GetComponentInParent<ScrollUp>().GetComponentInParent<Animator>().SetBool("sink", true);
			}
		}
	}

	void TimeUp()
	{
		box.enabled = false;
	}
}
