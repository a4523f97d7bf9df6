/*
 * On each physics step, moves this object part of the way toward CubeMaze's point and, if lookAt
 * is set, faces the player; Start applies one such step.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    Transform target;
	GameObject maze;
    public float smooth;
	public bool lookAt;
	CubeMaze cubeMaze;

    // Use this for initialization
    void Start ()
    {
        target = GameObject.FindWithTag("Player").transform;
		maze = GameObject.FindWithTag("CubeMaze");
		cubeMaze = maze.GetComponent<CubeMaze>();
		transform.position = Vector3.Lerp(transform.position, cubeMaze.point, smooth * Time.deltaTime);

	}
	
    void FixedUpdate()
    {
		if(lookAt)
		{
        	transform.LookAt(target.position);
		}
		transform.position = Vector3.Lerp(transform.position, cubeMaze.point, smooth * Time.deltaTime);
    }
}
