/*
 * Shows every object in levels while a collider tagged RowTrigger overlaps this one, and hides
 * them all again when it leaves.
 */
using UnityEngine;

public class SliderRow : MonoBehaviour
{
	public GameObject[] levels;
//SHOP TRIGGERS
	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "RowTrigger") {
			for (int i = 0; i < levels.Length; i++) {
				levels [i].SetActive (true);
			}
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.tag == "RowTrigger") {
			for (int i = 0; i < levels.Length; i++) {
				levels [i].SetActive (false);
			}
		}
	}
}
