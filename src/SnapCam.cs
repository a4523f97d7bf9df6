/*
 * Follow camera rig. Start sizes the camera, background and box collider from GameManager's
 * currentFOV and queues ShowExit. ShowExit jumps to the ball and then briefly follows the
 * Switch-tagged object. ShowPlayer returns to the ball 3 s later, calls GameStart and turns the
 * collider back on after another second. LowerFOV and RaiseFOV change the shared FOV in steps of
 * 2.
 */
using UnityEngine;

public class SnapCam : MonoBehaviour
{

	public GameObject ball;
	public Transform follow;
	public float smoothMove;
	public Camera cam;
	public GameObject background;
	BoxCollider boxCol;




	void Start ()
	{
		boxCol = GetComponent <BoxCollider>();
		follow = ball.transform;
		Invoke ("ShowExit", 0.05f);
		cam.orthographicSize = GameManager.instance.currentFOV;
		// The background scales with size / 5 and the collider edge is 3 times the size, so size
		// 20 gives scale 4 and an edge of 60.
		background.transform.localScale = Vector3.one * cam.orthographicSize / 5;
		boxCol.size = Vector3.one * GameManager.instance.currentFOV * 3;

    }

	public void UpdateCam ()
	{
		cam.orthographicSize = GameManager.instance.currentFOV;
		background.transform.localScale = Vector3.one * cam.orthographicSize / 5;
		boxCol.size = Vector3.one * GameManager.instance.currentFOV * 3;
	}

	public void ShowExit ()
	{

		transform.position = follow.position;
		boxCol.enabled = true;
		Invoke ("ShowPlayer", 3);
		Invoke ("ChangeFollow", 0.05f);


	}

	void ChangeFollow ()
	{
		// The collider stays off while the camera follows the switch and comes back on through
		// EnableBox, one second after ShowPlayer.
		boxCol.enabled = false;
		follow = GameObject.FindWithTag ("Switch").transform;
	}

	public void LowerFOV ()
	{

		// The check comes before the step, so an odd value such as 13 ends at 11.
		if (GameManager.instance.currentFOV > 12) {
			GameManager.instance.currentFOV -= 2;
			cam.orthographicSize = GameManager.instance.currentFOV;
			background.transform.localScale = Vector3.one * cam.orthographicSize / 5;
			boxCol.size = Vector3.one * GameManager.instance.currentFOV * 3;
		}
	}

	public void RaiseFOV ()
	{
		// Likewise, a value one below playerFOV steps to one above it.
		if (GameManager.instance.currentFOV < GameManager.instance.playerFOV) {
			GameManager.instance.currentFOV += 2;
			
			cam.orthographicSize = GameManager.instance.currentFOV;
			
			background.transform.localScale = Vector3.one * cam.orthographicSize / 5;
			
			boxCol.size = Vector3.one * GameManager.instance.currentFOV * 3;
		}


	}

	public void ShowPlayer ()
	{
		follow = ball.transform;
		ball.GetComponent <MoveToMouse>().GameStart ();
		Invoke ("EnableBox", 1);

	}

	void EnableBox ()
	{
		boxCol.enabled = true;
	}


	void FixedUpdate ()
	{

		// Vector3.Lerp closes this fraction of the gap each physics step; smoothMove 5 at a 0.02 s
		// step closes 20%.
		transform.position = Vector3.Lerp (transform.position, follow.position, smoothMove * 2 * Time.deltaTime);
	}
}
