/*
 * Drag-to-scroll along x with a fling glide. A drag moves the object by the pointer's x change
 * divided by sensitivity. On release, slideForce is set from the total drag distance over the
 * scaled drag time. Update then decays the glide and clamps x between slideLimit and 0.
 */
using UnityEngine;

public class ScrollHorizontal : MonoBehaviour
{

	Vector3 startPosition = Vector3.zero;
	Vector3 currentPosition = Vector3.zero;
	Vector3 beginPosition = Vector3.zero;
	Vector3 endPosition = Vector3.zero;
	public float sensitivity;
	public float slideForce;
	public float timeTaken;
	public float slideLimit;
	public int yValue;

	void Start ()
	{
	}
	
	void Update ()
	{
	
		if (Mathf.Abs (slideForce) > 0.01f) {
			// Each frame removes the fraction deltaTime of the force, about 1.7% at 60 fps, and
			// the glide stops once the force falls to 0.01 or below.
			slideForce -= slideForce * Time.deltaTime;
			transform.localPosition += new Vector3 (slideForce, 0, 0);
		}
	
		// slideLimit is the leftmost x and 0 the rightmost, so slideLimit should be zero or below.
		// Both clamps also reset y to yValue and z to 0.
		if (transform.localPosition.x < slideLimit) {
			transform.localPosition = new Vector3 (slideLimit, yValue, 0);
		}
	
		if (transform.localPosition.x > 0) {
			transform.localPosition = new Vector3 (0, yValue, 0);
		}

	
	}

	void OnMouseDown ()
	{
		startPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		beginPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
	
	
		slideForce = 0;
	}
	
	void OnMouseDrag ()
	{
		currentPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		Vector3 motion = Vector3.zero;
		motion.x = currentPosition.x - beginPosition.x;
		transform.localPosition = transform.localPosition + (motion / sensitivity);
	
		beginPosition = currentPosition;
		// Drag time counts 80 per second, so only a release within about 0.31 s (25 / 80) starts a
		// glide, and a tap with no drag frame starts none.
		timeTaken += Time.deltaTime * 80;
	}
	
	void OnMouseUp ()
	{
		currentPosition = Vector3.zero;
		endPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
	
		if (timeTaken < 25 && timeTaken > 0.01f) {
			// For example, a 3-unit drag held for 0.2 s gives timeTaken 16, so slideForce starts
			// at 0.1875 per frame.
			slideForce = (endPosition.x - startPosition.x) / timeTaken;
		}
	
	
		timeTaken = 0;
	}
}
