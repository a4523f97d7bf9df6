/*
 * Tilts the object with mouse movement, with each axis limited to ±20° around its starting angles.
 */
using UnityEngine;

public class MazeTilt : MonoBehaviour {
    float sensitivity = 11f;
    Vector3 angles;
    Vector3 iniAngles;
    float maxAngle = 20f;

	// Use this for initialization
	void Start () {
        iniAngles = angles = transform.eulerAngles;
		
	}
	
	// Update is called once per frame
	void Update () {
        // Horizontal mouse movement drives the x angle and vertical movement drives z, at 11° per
        // unit of axis input.
        angles.x += Input.GetAxis("Mouse X") * sensitivity;
        angles.z += Input.GetAxis("Mouse Y") * sensitivity;

        angles.z = Mathf.Clamp(angles.z, iniAngles.z - maxAngle, iniAngles.z + maxAngle);
        angles.x = Mathf.Clamp(angles.x, iniAngles.x - maxAngle, iniAngles.x + maxAngle);
        
        transform.eulerAngles = angles;
       
	}
}
