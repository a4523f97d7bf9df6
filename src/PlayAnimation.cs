/*
 * Plays a cube's fall animation. Without triggerEnabled it falls after a random delay and takes
 * its parent's material; otherwise it waits for the Ball to enter. A Wave plays the reverse
 * animation. The animator is switched off 3 s after each start, and a disabled animator is what
 * lets the Ball trigger a fall.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour {
	public GameObject cube;
	public Animator cubeAnim;
	int time;
	public float from;
	public float to = 1;
	float t;
	public bool triggerEnabled;
	// Use this for initialization
	void Start () {
		if (cubeAnim == null)
		{
		cubeAnim = cube.GetComponent<Animator>();
		}
		
		
		if (triggerEnabled == false)
		{
		Invoke("StartFall", Random.Range(0.1f, 1.0f));
		}
		
	}
	void TurnOffAnim()
	{
		cubeAnim.enabled = false;
	}
	void StartFall()
	{
		cubeAnim.enabled = true;
		cube.GetComponent<Animator>().SetBool("Fall", true);
		if (triggerEnabled == false)
		{
		cube.GetComponent<Renderer>().sharedMaterial = transform.parent.GetComponent<Renderer>().sharedMaterial;
		}
		Invoke("TurnOffAnim", 3.0f);
	}
	void StartDrop()
	{
		cubeAnim.enabled = true;
		cube.GetComponent<Animator>().SetBool("FallReverse", true);
		Invoke("TurnOffAnim", 3.0f);
	}
	void Destroy()
	{
		Destroy(gameObject);
	}
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Wave")
		{
			Invoke("StartDrop", Random.Range(0.0f, 1.0f));
		}
		if (col.gameObject.tag == "Ball" && cubeAnim.enabled == false)
		{
			Invoke("StartFall", Random.Range(0.0f, 1.0f));
		}
	}
}
