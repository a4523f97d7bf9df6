/*
 * Camera helper that finds the Player-tagged object on Awake. FixedUpdate zooms the orthographic
 * size from fromFov to toFov over duration seconds. With escape on, it also eases the size toward
 * the distance between the DeadBar-tagged wave and the player. LateUpdate turns the camera toward
 * the player, either eased or instantly.
 */
using UnityEngine;

[AddComponentMenu ("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour
{
	
	private Transform  target;
	public float damping = 6.0f;
	public bool smooth = true;
	public int fromFov = 42;
	public int toFov = 14;
	public bool escape;
	private Transform _myTransform;
	private float t;
	public float duration;
	private Transform wave;
	public float waveDistance;
	public float smoothZoom;
	
	void Awake ()
	{
		_myTransform = transform;
		target = GameObject.FindWithTag ("Player").transform;
		
		if (escape == true) {
			wave = GameObject.FindWithTag ("DeadBar").transform;
            
		}
		
	}
	
	void FixedUpdate ()
	{
		if (t < 1) {
			// duration must be above zero. t can pass 1 on the last step, but Mathf.Lerp clamps
			// it, so the size ends at toFov.
			t += Time.deltaTime / duration;
			GetComponent <Camera> ().orthographicSize = Mathf.Lerp (fromFov, toFov, t);
		}
		
		if (escape == true) {
			waveDistance = Vector3.Distance (wave.position, target.position);
			// Under 24 units, the size eases toward the distance itself, so the view tightens as
			// the wave closes in. When both blocks run, this one comes last and adjusts the intro
			// zoom's value.
			if (waveDistance < 24) {
				GetComponent <Camera> ().orthographicSize =
                    Mathf.Lerp (GetComponent <Camera> ().orthographicSize, waveDistance, smoothZoom * 2 * Time.deltaTime);
			}
		}
		

    }
	
	void LateUpdate ()
	{
		if (target) {
        
			if (smooth) {
				Quaternion rotation = Quaternion.LookRotation (target.position - _myTransform.position);
				// Slerp by deltaTime times damping covers part of the remaining turn each frame
				// instead of snapping.
				_myTransform.rotation = Quaternion.Slerp (_myTransform.rotation, rotation, Time.deltaTime * damping);
			} else {
				_myTransform.rotation = Quaternion.FromToRotation (Vector3.forward,
                    (new Vector3 (target.position.x, target.position.y, target.position.z) - _myTransform.position).normalized);
			}

        }
	
	}
}
