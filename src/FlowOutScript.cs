/*
 * Shows credits one by one. After timer seconds it plays FlowOut, turns on the next title 2
 * seconds later and disables itself 1.5 seconds after that.
 */
using UnityEngine;

public class FlowOutScript : MonoBehaviour {

	public float timer;
	public GameObject[] credits;
	public int num;
	public Animator anim;
	public GameObject nextTitle;

	void Start () {

		Invoke("Flow",timer);
		Invoke("Credit",1f);
	}

	void Credit()
	{
		if(num < credits.Length)
		{
			credits[num].SetActive(true);
			// Entries 0 to 2 each stay 5 seconds before the next one; later entries follow every
			// 0.5 seconds.
			if(num < 3)
			{
				
				Invoke("Credit",5f);
			}
			else
			{
				
				Invoke("Credit",0.5f);
			}
		}
		num++;
	}

	void Flow()
	{
		anim.SetBool("FlowOut",true);
		Invoke("NextTitle",2f);
	}

	void NextTitle()
	{
		if(nextTitle != null)
		{nextTitle.SetActive(true);}
		Invoke("SwitchOff",1.5f);
	}

	void SwitchOff()
	{
		gameObject.SetActive(false);
	}
}
