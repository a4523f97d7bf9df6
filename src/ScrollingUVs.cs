/*
 * Scrolls a material's main texture offset by Scroll per second while enabled and sets it back to
 * zero on disable. Offset keeps its value, so scrolling resumes from there when the component is
 * enabled again.
 */
using UnityEngine;

public class ScrollingUVs: MonoBehaviour
{
	
	public Material mat;
	public Vector2 Scroll = new Vector2(0.05f, 0.05f);
	private Vector2 Offset = new Vector2(0f, 0f);
	

	void OnEnable()
	{
	}
	
	void Update()
	{
		Offset += Scroll * Time.deltaTime;
		mat.SetTextureOffset("_MainTex", Offset);
	}
	
	void OnDisable()
	{
		mat.SetTextureOffset("_MainTex", Vector2.zero);
	}
	
	
}
