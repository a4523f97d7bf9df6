using UnityEngine;

//cycles the colour of cube skin 1, ball 9 and background 8; GameManager sets the flags
public class HueShift : MonoBehaviour {

	public bool cubeHue;
	public bool playerHue;
	public bool backgroundHue;
	public float speed = 0.1f; //hue turns per second
	float hue;
	GameManager gm;
	Color cubeColor, ballColor, trailColor; //colours to put back on Disable

	void Awake ()
	{
		gm = GetComponent<GameManager> ();
		cubeColor = gm.cubeMaterials[1].color;
		ballColor = gm.ballMaterial.color;
		trailColor = gm.trailMaterial.color;
	}

	public void Enable ()
	{
		enabled = true;
		Shift (); //colour at once
	}

	//clears one flag ("cube", "player" or "background"); off when none is left
	public void Disable (string part)
	{
		if (part == "cube" && cubeHue)
		{
			cubeHue = false;
			gm.cubeMaterials[1].color = cubeColor;
		}
		if (part == "player" && playerHue)
		{
			playerHue = false;
			gm.ballMaterial.color = ballColor;
			gm.trailMaterial.color = trailColor;
		}
		//the background gets a fresh material from CheckBackground
		if (part == "background")
		{
			backgroundHue = false;
		}
		if (!cubeHue && !playerHue && !backgroundHue)
		{
			enabled = false;
		}
	}

	void Update ()
	{
		hue = (hue + Time.deltaTime * speed) % 1f;
		Shift ();
	}

	void Shift ()
	{
		Color c = Color.HSVToRGB (hue, 1f, 1f);
		if (cubeHue)
		{
			gm.cubeMaterials[1].color = c;
		}
		if (playerHue)
		{
			gm.ballMaterial.color = c;
			gm.trailMaterial.color = c;
		}
		if (backgroundHue && gm.backGameObject != null)
		{
			gm.backGameObject.GetComponent<Renderer> ().material.color = c;
		}
	}
}
