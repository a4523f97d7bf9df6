/*
 * Picks which of three unlock spinners to show: Start notes whether every flag in skinUnlock,
 * ballUnlock and backgroundUnlock is already true, then DoSpin turns this wheel in 120-degree
 * steps while cycling unlockNum through 1, 2, 3. Once spinning is false, the current step
 * finishes, one category's spinner is switched on and the picker deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnlockPicker : MonoBehaviour {
	public GameObject cubeSpinner, ballSpinner, backgroundSpinner;

	private bool cubeTrue = true, ballTrue = true, backgroundTrue = true;

	public bool spinning = true;
	public int unlockNum = 1;

	// Use this for initialization
	void Start () {
		// An empty array leaves its flag true, so that category counts as complete.
		for(int i = 0; i < GameManager.instance.skinUnlock.Length; i++) {
			if(GameManager.instance.skinUnlock[i] != true){
				cubeTrue = false;
				break;
			}
		}
		for(int i = 0; i < GameManager.instance.ballUnlock.Length; i++) {
			if(GameManager.instance.ballUnlock[i] != true){
				ballTrue = false;
				break;
			}
		}
		for(int i = 0; i < GameManager.instance.backgroundUnlock.Length; i++) {
			if(GameManager.instance.backgroundUnlock[i] != true){
				backgroundTrue = false;
				break;
			}
		}

		StartCoroutine (DoSpin ());
	}

	public IEnumerator DoSpin(){
		int degree = 0;
		while (degree < 120) {
			// Three 40-degree turns 0.01 s apart make one step; spinning is read only after a
			// whole step.
			yield return new WaitForSeconds (0.01f);
			transform.Rotate (0, 0, 40);
			degree += 40;
		}
		if (spinning) {
			unlockNum++;

			if (unlockNum > 3)
				unlockNum = 1;
			StartCoroutine (DoSpin ());
		} else {
			// A complete category hands over to the next one; a complete 3 to the first still locked.
			if (unlockNum == 1) {
					if(cubeTrue!=true) {
						cubeSpinner.SetActive (true);
					} else {
						unlockNum = 2;
					}
			} 
			if (unlockNum == 2) {
					if(ballTrue!=true) {
						ballSpinner.SetActive (true);
					} else {
						unlockNum = 3;
					}
			} 
			// With all three flags true, no spinner is activated, but the picker still hides
			// itself.
			if (unlockNum == 3) {
					if(backgroundTrue!=true){
						backgroundSpinner.SetActive (true);
					} else if (cubeTrue!=true) {
						cubeSpinner.SetActive (true);
					} else if (ballTrue!=true) {
						ballSpinner.SetActive (true);
					}
			} 

			gameObject.SetActive (false);
		}
		yield return null;
	}
}
