/*
 * Horizontal shop carousel. On enable it moves to the current selection, chosen by object name,
 * and saves the current skin values. It drags, flings and snaps like the other scrollers. TurnOff
 * fades it out, writes the saved skins back into GameManager and calls CheckSkin. Off then
 * deactivates the carousel after 0.75 s and schedules SaveGame, and OnDisable clears its position
 * and state.
 */
using UnityEngine;
using System.Collections;

public class ShopSlider : MonoBehaviour
{

	Vector3 startPosition = Vector3.zero;
	Vector3 currentPosition = Vector3.zero;
	Vector3 beginPosition = Vector3.zero;
	Vector3 endPosition = Vector3.zero;
	public float sensitivity;
	public float slideForce;
	public float timeTaken;
	public float slideLimit;
	public int snapValue;
	public GameObject defaultLight;
	public GameObject sliderLight;
	public GameObject slideCols;
	public bool finished;
	public Animator blueShade;

	void OnEnable ()
	{
		slideCols.SetActive (true);
        
        
        
		// Items are a fixed width apart, so ball index 3 with width 6 starts the slider at world x
		// -18.
		if (gameObject.name == "PlayerSlider") {
			transform.position = new Vector3 (-GameManager.instance.ball * 6, transform.position.y, transform.position.z);
			// TurnOff writes this saved value back into ball, so anything changed while browsing
			// is reverted.
			GameManager.instance.savedBallSkin = GameManager.instance.ball;
		}
        
		if (gameObject.name == "CubeSlider") {
			transform.position = new Vector3 (-GameManager.instance.skins * 6, transform.position.y, transform.position.z);
			GameManager.instance.savedCubeSkin = GameManager.instance.skins;
		}
        
		if (gameObject.name == "BackgroundSlider") {
			transform.position = new Vector3 (-GameManager.instance.backgrounds * 7, transform.position.y, transform.position.z);
			GameManager.instance.savedBackSkin = GameManager.instance.backgrounds;
		}
        
		if (gameObject.name == "RowSlider") {
			// level counts from 1, so level 1 sits at 0 and level 3 at -19.2.
			transform.position = new Vector3 (-(GameManager.instance.level - 1) * 9.6f, transform.position.y, transform.position.z);
		}

		sliderLight.SetActive (true);
		defaultLight.SetActive (false);
	}
	
	void Update ()
	{
	
		if (Mathf.Abs (slideForce) > 0.2f) {
			// The force decays at twice the frame delta and stops at 0.2, which is also the
			// threshold OnMouseUp uses for snapping.
			slideForce -= slideForce * Time.deltaTime * 2;
			transform.localPosition += new Vector3 (slideForce, 0, 0);
		} else {
			if (slideForce != 0) {
				// The coroutine is started by name so that StopCoroutine with the same name in
				// TurnOff can stop it.
				StartCoroutine ("SmoothSnap");
				slideForce = 0;
			}
		}
	

		if (transform.localPosition.x > 0) {
			transform.localPosition = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);
		}
	

	
		// The valid range is -slideLimit to 0, so slideLimit is a positive distance here.
		if (transform.localPosition.x < -slideLimit) {
			transform.localPosition = new Vector3 (-slideLimit, transform.localPosition.y, transform.localPosition.z);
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
		// Drag time counts 60 per second, so only a release within about 0.42 s (25 / 60) starts a
		// glide.
		timeTaken += Time.deltaTime * 60;
	}
	
	void OnMouseUp ()
	{
		currentPosition = Vector3.zero;
		endPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		if (timeTaken < 25 && timeTaken > 0.01f) {
			slideForce = (endPosition.x - startPosition.x) / timeTaken;

		}
		
		if (Mathf.Abs (slideForce) < 0.2f) {
			
			StartCoroutine ("SmoothSnap");
			slideForce = 0;
		}
	
		timeTaken = 0;
	}

	public void TurnOff ()
	{
		// Only an active slider fades out and restores the saved skins; the lights are swapped
		// back in either case.
		if (gameObject.activeSelf == true) {
		
			finished = true;
			Invoke ("Off", 0.75f);
			blueShade.SetBool ("FadeOut", true);
			StopCoroutine ("SmoothSnap");
			slideForce = 0;
			GameManager.instance.skins = GameManager.instance.savedCubeSkin;
			GameManager.instance.ball = GameManager.instance.savedBallSkin;
			GameManager.instance.backgrounds = GameManager.instance.savedBackSkin;
			GameManager.instance.CheckSkin ();
			
			
			
		}
		
		sliderLight.SetActive (false);
		defaultLight.SetActive (true);
		
		
	}
	
	void Off ()
	{
		// The Invoke is queued on GameManager, so it still runs 0.2 s later even though this
		// object is deactivated on the next line.
		GameManager.instance.Invoke ("SaveGame", 0.2f);
		gameObject.SetActive (false);
	}
	
	void OnDisable ()
	{
		// World x goes back to 0 here, and OnEnable sets it again from GameManager on the next
		// open.
		transform.position = new Vector3 (0, transform.position.y, transform.position.z);
		slideForce = 0;
		finished = false;
	}
	
	IEnumerator SmoothSnap ()
	{
		Vector3 oldPos = transform.localPosition;
		float newX = transform.localPosition.x;
		float time = 0;
		
		// With snapValue 6, x -13 gives -12 / 6 = -2, so it snaps to -12.
		newX += 1;
		newX /= snapValue;
		newX = Mathf.Round (newX);
		newX *= snapValue;
		
		while (time < 1)
		{
			transform.localPosition = Vector3.Lerp (oldPos, new Vector3 (newX, oldPos.y, oldPos.z), time);
			time += Time.deltaTime * 5;
			yield return new WaitForSeconds (0.02f);
		}
		// The loop ends before time reaches 1, so this line places the slider exactly on the snap
		// point.
		transform.localPosition = new Vector3 (newX, oldPos.y, oldPos.z);
	}
}
