/*
 * Turns toward the main camera once at start and plays its sound if sound effects are on.
 */
using UnityEngine;

public class FaceTowardsCam : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		transform.LookAt(Camera.main.transform);
		if(GameManager.instance.soundFX)
		{
			GetComponent<AudioSource>().Play();
		}
	
	}

}
