/*
 * Vertical list scroller that drags the list transform, flings it on release, and snaps it to
 * multiples of snapValue when it slows. The negative flag chooses whether the list ranges upward
 * from 0 or downward to slideLimit. Check, run once 0.1 s after Start, sets the range to 140 when
 * limitSlideLimit is on and the player has fewer than 50 stars. Down plays the closing animations
 * and deactivates the object one second later.
 */
using UnityEngine;
using System.Collections;

public class ScrollUp : MonoBehaviour
{

	Vector3 startPosition = Vector3.zero;
	Vector3 currentPosition = Vector3.zero;
	Vector3 beginPosition = Vector3.zero;
	Vector3 endPosition = Vector3.zero;
	public float sensitivity;
	public float slideForce;
	public float timeTaken;
	public float slideLimit;
	public float sliderStop;
	public int snapValue;
	public bool negative;
	public Transform list;
	public bool limitSlideLimit;
	public Animator anim;
	public Animator black;
	public GameObject visibleTriggers;

    void Start()
    {
		Invoke ("Check", 0.1f);
    }
	

	void OnEnable ()
	{
		if (visibleTriggers != null) {
			visibleTriggers.SetActive (true);
		} 
	}

	void Check ()
	{

		if (limitSlideLimit == true && GameManager.instance.totalStars < 50) {
			// Check runs only once per Start, so stars earned afterwards do not lift this cap
			// until the component starts again.
			slideLimit = 140;
		}
	}
	
	void Update ()
	{
	
	
	
		// Once the force drops to sliderStop or below, a nonzero force starts one snap and is
		// zeroed so that the snap is not started again.
		if (Mathf.Abs (slideForce) > (sliderStop)) {
			slideForce -= slideForce * Time.deltaTime;
			list.localPosition += new Vector3 (0, slideForce, 0);
		} else {
			if (slideForce != 0) {
				StartCoroutine (SmoothSnap ());
				slideForce = 0;
			}
		}
	
	
	
		// With negative false, y stays between 0 and slideLimit. With negative true, slideLimit is
		// the lower bound and 0 the upper.
		if (negative == false) {
			if (list.localPosition.y > slideLimit) {
				list.localPosition = new Vector3 (0, slideLimit, 0);
			}
	
			if (list.localPosition.y < 0) {
				list.localPosition = new Vector3 (0, 0, 0);
			}
		} else {
			if (list.localPosition.y < slideLimit) {
				list.localPosition = new Vector3 (0, slideLimit, 0);
			}
	
			if (list.localPosition.y > 0) {
				list.localPosition = new Vector3 (0, 0, 0);
			}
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
		motion.y = currentPosition.y - beginPosition.y;
		list.localPosition = list.localPosition + (motion / sensitivity);
	
		beginPosition = currentPosition;
		timeTaken += Time.deltaTime * 50;
	}
	
	void OnMouseUp ()
	{
		currentPosition = Vector3.zero;
		endPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		if (timeTaken < 25 && timeTaken > 0.01f) {
			// The fling is also divided by sensitivity here, so it scales the same way as the drag
			// itself.
			slideForce = ((endPosition.y - startPosition.y) / timeTaken) / sensitivity;
		} 
		
		// A slow release snaps at once. This includes a release outside the time window, because
		// OnMouseDown left the force at 0.
		if (Mathf.Abs (slideForce) < 0.2f) {
			
			StartCoroutine (SmoothSnap ());
			slideForce = 0;
		}
	
	
		timeTaken = 0;

	
	}
	
	public void Down ()
	{
		anim.SetBool ("Down", true);
		// The triggers are hidden here and shown again by OnEnable the next time the object is
		// activated.
		visibleTriggers.SetActive (false);
		black.SetBool ("FadeOut", true);
		Invoke ("ShutDown", 1);
	}
	
	void ShutDown ()
	{
		gameObject.SetActive (false);
	}
	
	IEnumerator SmoothSnap ()
	{
		Vector3 oldPos = list.localPosition;
		float newY = list.localPosition.y;
		float time = 0;
		
		// The +1 moves the rounding point. With snapValue 10, y 14.5 gives 1.55, which rounds to
		// 2, so the target is 20 rather than 10. snapValue must not be zero.
		newY += 1;
		newY /= snapValue;
		newY = Mathf.Round (newY);
		newY *= snapValue;
		
		// time advances by three times the frame delta at each 0.02 s wait. No exact assignment
		// follows the loop, so the last Lerp step decides where the list rests.
		while (time < 1)
		{
			list.localPosition = Vector3.Lerp (oldPos, new Vector3 (oldPos.x, newY, oldPos.z), time);
			time += Time.deltaTime * 3;
			yield return new WaitForSeconds (0.02f);
		}
		
	}
}
