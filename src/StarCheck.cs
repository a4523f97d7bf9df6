/*
 * At Start, turns this renderer gold if the star it stands for is earned for level levelNum. Star
 * 0 reads completedLevels, 1 reads completedTimes and 2 reads completedCoins.
 */
using UnityEngine;

public class StarCheck : MonoBehaviour
{

	public int levelNum;
	public int star;
	public Material gold;


	void Start ()
	{
		// levelNum counts from 1 and the arrays from 0, so levelNum must be at least 1.
		if (star == 0 && GameManager.instance.completedLevels [levelNum - 1] == true) {
			GetComponent <Renderer>().material = gold;
			
		}
		
		if (star == 1 && GameManager.instance.completedTimes [levelNum - 1] == true) {
			GetComponent <Renderer>().material = gold;
		}
		
		if (star == 2 && GameManager.instance.completedCoins [levelNum - 1] == true) {
			GetComponent <Renderer>().material = gold;
		}
	}

	void Update ()
	{
	}



}
