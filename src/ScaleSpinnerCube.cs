/*
 * A selectable cube on a spinner that grows and drops one unit while a trigger overlaps it. During
 * that overlap it writes its skinValue and itself into the parent's UnlockSpinner. ChildActivate
 * reveals the child with its Unlock animation and cancels Fall. Otherwise Fall reveals the child
 * by itself 5.2 s after Start.
 */
using UnityEngine;

public class ScaleSpinnerCube : MonoBehaviour
{

	private GameObject spinner;
	public int skinValue;
	public Vector3 defaultScale;
	public GameObject child;
	public GameObject model;
	public Animator theAnimation;

	void Start ()
	{
		spinner = transform.parent.gameObject;
		// defaultScale is added to one, so a zero defaultScale gives unit scale, and (0.2, 0.2,
		// 0.2) gives 1.2.
		transform.localScale = Vector3.one + defaultScale;
		Invoke ("Fall", 5.2f);
	}
	
	void OnTriggerEnter ()
	{
		// Only defaultScale is multiplied by 1.5, so (0.2, 0.2, 0.2) grows to 1.3, not 1.8.
		transform.localScale = Vector3.one + defaultScale * 1.5f;
		// This one-unit drop is undone by OnTriggerExit, so the position is restored only when
		// enter and exit come in pairs.
		transform.localPosition -= new Vector3 (0, 1, 0);
		spinner.GetComponent <UnlockSpinner> ().unlockValue = skinValue;
		spinner.GetComponent <UnlockSpinner> ().unlockedObject = gameObject;
	}
	
	void OnTriggerExit ()
	{
		transform.localScale = Vector3.one + defaultScale;
		transform.localPosition += new Vector3 (0, 1, 0);
	}
	
	public void ChildActivate ()
	{
		child.SetActive (true);
        
		// The Animator can sit on the child or lower down; the first one GetComponentInChildren
		// finds receives Unlock.
		if (child.GetComponent<Animator>() != null) {
			child.GetComponent <Animator> ().SetBool ("Unlock", true);
		} else {
			child.GetComponentInChildren <Animator> ().SetBool ("Unlock", true);
		}
        
		//custom model
		if (model == null) {
			// With no custom model, the child takes this cube's material and the cube's own mesh
			// is hidden. With a model, the model is hidden and its animation stopped instead.
			child.GetComponent <Renderer> ().sharedMaterial =
                gameObject.GetComponent <Renderer> ().sharedMaterial;
			GetComponent <MeshRenderer> ().enabled = false;
		} else {
			model.SetActive (false);
			theAnimation.enabled = false;
		}
        
		// Once ChildActivate has run, the pending Fall from Start no longer fires.
		CancelInvoke ("Fall");
	}
	
	void Fall ()
	{
		child.SetActive (true);
		if (model == null) {
			child.GetComponent <Renderer> ().material = gameObject.GetComponent <Renderer> ().material;
		}
		
		if (model == null) {
			GetComponent <MeshRenderer> ().enabled = false;
		} else {
			model.SetActive (false);
		}
	}
	
	
}
