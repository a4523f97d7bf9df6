/*
 * Plays an intro zoom. CameraZoom shrinks the orthographic size from startFov toward endFov by
 * zoomSpeed on each physics step, then starts the player and shows the pause object; going from 20
 * to 10 at 0.12 takes 84 steps. Meanwhile Update keeps turning this pivot toward the player.
 */
using UnityEngine;
using System.Collections;

public class CameraPivotScript : MonoBehaviour
{
    Transform player;
	public GameObject floor;
	public bool floorOn;
    public float zoomSpeed = 0.12f;
	public GameObject cam;
	public int startFov;
	public int endFov;
	public float speed;
	float setSpeed;

	Quaternion targetRotation;

    void Start()
    {	
		player = GameObject.FindWithTag("Player").transform;
		if(floorOn)
		{
			floor.SetActive(true);
		}
		else
		{
			floor.SetActive(false);
		}
		StartCoroutine(CameraZoom());
		setSpeed = speed;
		speed=1.5f;
    }

    void RotateCam()
    {
    }

	void Update()
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, speed * Time.deltaTime);

		// A speed of 1.5 marks the zoom phase, which uses forward as the up hint; a configured
		// speed of exactly 1.5 keeps that mode after the zoom ends.
		if(speed != 1.5f)
		{
			targetRotation = Quaternion.LookRotation(player.position - transform.position, transform.up);
		}
		else
		{
			targetRotation = Quaternion.LookRotation(player.position - transform.position, transform.forward);
		}
	}

	IEnumerator CameraZoom()
	{
		float f = startFov;
		while(f > endFov)
		{
			cam.GetComponent<Camera>().orthographicSize = f;
			yield return new WaitForFixedUpdate();
			f -= zoomSpeed;
		}
		speed = setSpeed;
		StopCoroutine(CameraZoom());
		player.GetComponent<MoveToMouse>().GameStart();
		GameObject pause = GameManager.instance.pause;
		if(pause != null)
		{
			pause.SetActive(true);
		}
	}
}
