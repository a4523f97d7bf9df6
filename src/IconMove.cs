/*
 * Makes an icon part follow one blend shape weight of skinMesh, limited to 0–80, each frame; num
 * picks the diagonal the part slides along from defaultPos, and the part also grows with the
 * weight.
 */
using UnityEngine;

public class IconMove : MonoBehaviour {

	public SkinnedMeshRenderer skinMesh;
	public int num; //attach to particle icon parts
	public Vector2 defaultPos;
	public float amount;
	private Vector3 defaultScale;


	void Start ()
	{
		// The scale is captured once so Update multiplies from the base instead of compounding
		// every frame.
		defaultScale = transform.localScale;
	}


	void Update ()
	{
		float value = skinMesh.GetBlendShapeWeight (num);
		if (value < 80)
		{
			amount = value;
		}
		if (value < 0)
		{
			amount = 0;
		}
		if (value > 80)
		{
			amount = 80;
		}

		//with base icon being a "cube" (centered), movement will have opposing symmetry
		if (num == 0)
		{
			// For example, amount 50 moves the part by 1 on each axis (50 × 0.02).
			transform.localPosition = new Vector3 (defaultPos.x - (amount * .02f), 0, defaultPos.y + (amount  * .02f));
		}
		if (num == 1)
		{
			transform.localPosition = new Vector3 (defaultPos.x + (amount * .02f), 0, defaultPos.y + (amount  * .02f));
		}
		if (num == 2)
		{
			transform.localPosition = new Vector3 (defaultPos.x + (amount * .02f), 0, defaultPos.y - (amount  * .02f));
		}
		if (num == 3)
		{
			transform.localPosition = new Vector3 (defaultPos.x - (amount * .02f), 0, defaultPos.y - (amount  * .02f));
		}
		
		// At the limit of 80, the scale factor is 1.4; at 0 it stays at the base scale.
		transform.localScale = defaultScale * (1 + amount * .005f); //slightly enlarge when opening wings
	}
}
