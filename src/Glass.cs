using UnityEngine;
using System.Collections;

/// <summary>
/// Hides a rim outline, then fades it in after an intro delay.
/// </summary>
public class Glass : MonoBehaviour 
{
	//glass outline
	private Renderer rend;
	private Color col;
	private int renderQueuePosition = 3500;


	void OnEnable ()
	{
		rend = GetComponent<Renderer>();
		col = rend.material.GetColor ("_RimColor"); //grab rim color to manipulate
		// 3500 is in the transparent range, so the outline draws after opaque geometry.
		GetComponent<Renderer>().material.renderQueue = renderQueuePosition; //make sure renders over things
		GlassBlend ();
	}

	
	public void GlassBlend ()
	{
		col.a = 0f; //make sure alpha is 0
		rend.material.SetColor("_RimColor", col); //set color to no alpha to hide while renders
		// 2.5 s lets the opening animation finish before the outline appears.
		Invoke ("StartGlassBlend", 2.5f); //call with delay to wait for animation to complete
	}

	
	void StartGlassBlend ()
	{
		StartCoroutine (GlassBlendIn (0f)); //fade outline inside a-channel
	}


	IEnumerator GlassBlendIn (float a)
	{
		// Adds 0.05 alpha about every 0.05 s plus a frame, reaching 1 in roughly 20 steps, a
		// little over a second.
		while (a < 1f)
		{
			yield return new WaitForSeconds (0.05f);
			a += 0.05f;
			col.a = a;
			rend.material.SetColor("_RimColor", col);
			yield return null;
		}
		StopCoroutine ("GlassBlendIn");
	}
}
