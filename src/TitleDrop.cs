/*
 * Sets the menu animator's Drop flag on every enable and again 0.5 s after Start.
 */
using UnityEngine;

public class TitleDrop : MonoBehaviour
{

	public Animator menu;


	void Start ()
	{
		Invoke ("Drop", 0.5f);
	}

	void OnEnable ()
	{
		Drop ();
	}

	void Drop ()
	{
		menu.SetBool ("Drop", true);
	}
}
