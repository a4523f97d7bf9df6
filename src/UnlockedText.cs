/*
 * Text copies GameManager.instance.lastUnlock into this object's TextMesh.
 */
using UnityEngine;

public class UnlockedText : MonoBehaviour {

	public void Text () {
		GetComponent<TextMesh>().text = GameManager.instance.lastUnlock;
	}
}
