using UnityEngine;

public class WorldCamera : MonoBehaviour {

    public Transform target;
    public float rotateSpeed;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position, transform.up);
        // Slerp clamps t to 1, so rotateSpeed × deltaTime of 1 or more snaps straight to the
        // target.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotateSpeed * Time.deltaTime);
    }
}
