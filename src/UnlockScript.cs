using UnityEngine;

//on the unlock prefab made by CubeStar.Unlock: hides the level-complete screen while the unlock runs
public class UnlockScript : MonoBehaviour {

	public GameObject animLeft, textstuff, otherButtons, mazeSolved, cubes; //set by CubeStar

	void Start ()
	{
		Show (false);
	}

	//back button on the dice
	public void End ()
	{
		Show (true);
		Destroy (gameObject);
	}

	//back button on the spinner's result
	public void End2 ()
	{
		End ();
	}

	void Show (bool on)
	{
		textstuff.SetActive (on);
		otherButtons.SetActive (on);
		mazeSolved.SetActive (on);
		//the stars go too, unless the unlock sits inside them
		if (!transform.IsChildOf (cubes.transform))
		{
			cubes.SetActive (on);
		}
	}
}
