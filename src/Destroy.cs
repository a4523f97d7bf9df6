/*
 * Coin pickup: a Player entering the trigger plays the sound if effects are on, disables the
 * collider and destroys the object after duration.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	public float duration;
    public AudioClip coinPickup;

	void OnTriggerEnter (Collider col)
	{
		if(col.tag == "Player")
		{
			Invoke("Kill", duration);
            if (GameManager.instance.soundFX)
            {
			    GetComponent<AudioSource>().PlayOneShot(coinPickup);
            }
			GetComponent<BoxCollider>().enabled = false;
		}
	}

	void Kill ()
	{
		Destroy(gameObject);
	}
}
