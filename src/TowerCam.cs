using UnityEngine;

//camera of the final tower: follows the player, from below the tower while worldDown, from above otherwise
public class TowerCam : MonoBehaviour {

	public bool worldDown; //set by the ChangeWorldDown/Up triggers (MoveToMouse)
	public float height = 20f;
	public float distance = 10f;
	public float damping = 3f;
	Transform target;

	void Start ()
	{
		target = GameObject.FindWithTag ("Player").transform;
	}

	void LateUpdate ()
	{
		Vector3 offset = new Vector3 (0, worldDown ? -height : height, -distance);
		transform.position = Vector3.Lerp (transform.position, target.position + offset, damping * Time.deltaTime);
		transform.LookAt (target.position);
	}
}
