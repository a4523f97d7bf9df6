using UnityEngine;

//the three stars of GameManager.level in the start preview, gold or plain (as StarCheck does for one)
public class LevelStars : MonoBehaviour {

	public Renderer[] stars; //completion, time, coins
	public Material gold;
	public Material plain;

	public void SetUp ()
	{
		int i = GameManager.instance.level - 1;
		stars[0].material = GameManager.instance.completedLevels[i] ? gold : plain;
		stars[1].material = GameManager.instance.completedTimes[i] ? gold : plain;
		stars[2].material = GameManager.instance.completedCoins[i] ? gold : plain;
	}
}
