/*
 * Public wrapper that forwards to the GameManager singleton's ShowHints.
 */
using UnityEngine;

public class ShowHints : MonoBehaviour
{

	public void Hints ()
	{
		GameManager.instance.ShowHints ();

	}

}
