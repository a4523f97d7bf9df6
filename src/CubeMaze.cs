/*
 * LerpRotate turns the parent toward the Euler angles in rotate. UnParent then resets the parent
 * to identity while this maze keeps its world orientation, clears rotate and re-enables player
 * triggers.
 */
using UnityEngine;
using System.Collections;

public class CubeMaze : MonoBehaviour
{
	public float speed = 45;
	public Vector3 rotate;
	Quaternion qTo = Quaternion.identity;
	RaycastHit hit;
	Transform ball;
	public float distance;
	public Vector3 point;
	GameObject p;
	AudioSource aud;
	public AudioClip woosh;
	public GameObject cubeMazeFloor;
	public int height;

    // Use this for initialization
    void Start ()
    {
		cubeMazeFloor.transform.position = new Vector3(0, height, 0);
		ball = GameObject.FindWithTag("Player").transform;
		aud = GetComponent<AudioSource>();
		StartCoroutine("LerpRotate");
	}

	public void PlayAudio()
	{
		if(GameManager.instance.soundFX)
		{
			aud.PlayOneShot(woosh);
		}
	}

	void Update()
	{
	}

	void UnParent()
	{
		p = transform.parent.gameObject;
		transform.parent = null;
		p.transform.rotation = Quaternion.identity;
		rotate = Vector3.zero;
		transform.parent = p.transform;
		ball.GetComponent<MoveToMouse>().cantTrigger = false;
	}

	public IEnumerator LerpRotate()
    {
		float time = 0;
		qTo = Quaternion.Euler(rotate.x,rotate.y,rotate.z);
        while (time < 1.0f)
        {
			// The allowed step grows as time*15 degrees over 17 steps, about 122 degrees in all,
			// which is enough for a quarter turn.
			transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, qTo, time * 15);
			time += 0.06f;
			yield return new WaitForSeconds(0.001f);
        }			
		UnParent();
	}
}
