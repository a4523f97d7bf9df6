using UnityEngine;

public class SliderValue : MonoBehaviour
{
	//called from a switch - update menu cubes with their new skin
	public void SkinValue (float newValue)
	{
		// The cast truncates, so a slider value of 2.9 selects skin 2.
		GameManager.instance.skins = (int)newValue;
	}
    
	public void BackgroundValue (float newValue)
	{
		GameManager.instance.backgrounds = (int)newValue;
	}

}
