/*
 * Registers itself as GameManager's game-over object and hides itself at start. When secondLife is
 * false, OnEnable only sets it to true. After that, each enable hides the coin image and the pause
 * button, then fades the glass material to half-opaque black in 0.05 steps. It then fills in the
 * result texts and saves the game.
 */
using UnityEngine;
using System.Collections;

public class GameOverScript : MonoBehaviour {

	private GameObject coinImage;
	private GameObject pause;
	public Material glass;
	public GameObject distance, death, coins, score;
	public bool secondLife;
	// Use this for initialization
	void Start () 
	{
		GameManager.instance.GameOver = gameObject;
		gameObject.SetActive(false);
	}
	void OnEnable ()
	{
		if(secondLife)
		{
			coinImage = GameObject.Find("CoinImage");
			coinImage.SetActive(false);
			GameManager.instance.pause.SetActive(false);
			StartCoroutine(GlassBlendIn(0));
		}
		secondLife = true;
	}
	void Update()
	{
	}

	IEnumerator GlassBlendIn(float a)
	{
		while(a < 0.5f){
			// With float rounding the loop runs about ten times, ending at an alpha near 0.5.
			a += 0.05f;
			glass.color = new Color(0,0,0,a);
			yield return new WaitForSeconds(0.05f);
		}
		distance.GetComponent<TextMesh>().text = GameManager.instance.distance + "m";
		death.GetComponent<TextMesh>().text = GameManager.instance.coinsCollected.ToString();
		coins.GetComponent<TextMesh>().text = GameManager.instance.coinsCollected + "c";
		score.GetComponent<TextMesh>().text = GameManager.instance.currentScore.ToString();
		GameManager.instance.SaveGame();


	}
	
}
