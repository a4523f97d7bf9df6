/*
 * A shop item for a cube skin, ball skin or background, chosen by whichObject and indexed by
 * skinValue. SetUp reads unlock and purchase flags from GameManager and shows the padlock, cost
 * and glass to match. Update treats the item whose x lies inside ±size as centred, previews that
 * choice and marks it pressed. A tap on the centred, unlocked item saves it and goes back if it is
 * bought, or else opens the purchase panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubeScale : MonoBehaviour
{
	bool pressed;
	public bool unlocked, bought;
	public int skinValue;
	public float size;
	public string whichObject;
	BoxCollider box;
	public GameObject backButton, glass, padlock, cost, glassBreak;
	public int price;
	ShopSlider sliderScript;
	public bool paidFor;

	// Use this for initialization
	void Start ()
	{
		box = GetComponent<BoxCollider>();
		box.enabled = false;
		sliderScript = GetComponentInParent<ShopSlider>();
		cost.GetComponent<TextMesh>().text = price + "c";
	}

	void OnEnable()
	{
		SetUp();
	}

	public void SetUp()
	{
		// These only ever set the flags to true.
		if(whichObject == "cube" && GameManager.instance.skinUnlock[skinValue])
		{
			unlocked = true;
		}
		if(whichObject == "background" && GameManager.instance.backgroundUnlock[skinValue])
		{
			unlocked = true;
		}
		if(whichObject == "ball" && GameManager.instance.ballUnlock[skinValue])
		{
			unlocked = true;
		}

		if(whichObject == "cube" && GameManager.instance.skinBought[skinValue])
		{
			bought = true;
		}
		if(whichObject == "background" && GameManager.instance.backgroundBought[skinValue])
		{
			bought = true;
		}
		if(whichObject == "ball" && GameManager.instance.ballBought[skinValue])
		{
			bought = true;
		}

		if(unlocked)
		{
			padlock.SetActive(false);
			cost.SetActive(true);
			cost.SetActive(true);
		}

		if(bought)
		{
			padlock.SetActive(false);
			glass.SetActive(false);
			cost.SetActive(false);
			// paidFor marks a fresh purchase, so the glass-break effect plays once and is removed
			// after 2 s.
			if(paidFor)
			{
				GameObject glassParticles = Instantiate(glassBreak, transform.position, transform.rotation);
				Destroy(glassParticles, 2);
				paidFor = false;
			}
		}
	}

	void Update()
	{
		// The collider stays on for 0.1 s after each press, so only quick taps reach OnMouseOver.
		if(Input.GetMouseButtonDown(0) && !box.enabled)
		{
			box.enabled = true;
			Invoke("TimeUp", 0.1f);
		}

		if(Input.GetMouseButtonUp(0) && box.enabled && !pressed)
		{
			box.enabled = false;
		}

		// Centred means -size < x < size while the slider's finished flag is false; centred cube
		// and ball items grow to scale 5, and items off centre drop back to 3.
		if(transform.position.x < size)
		{
			if(transform.position.x > -size && !sliderScript.finished)
			{
				if(whichObject == "cube")
				{
					GameManager.instance.skins = skinValue;
					transform.localScale = Vector3.one * 5;
					pressed = true;
				}
				if(whichObject == "ball")
				{
					GameManager.instance.ball = skinValue;
					transform.localScale = Vector3.one * 5;
					pressed = true;
				}
				if(whichObject == "background")
				{
					GameManager.instance.backgrounds = skinValue;
					pressed = true;
				}
				return;
			}
		}
		pressed = false;
		if(transform.localScale != Vector3.one * 3 && whichObject != "background")
		{
			transform.localScale = Vector3.one * 3;
		}
	}
	
	void OnMouseOver()
	{
		// A slideForce under 0.1 ignores a release that ends a swipe.
		if(Input.GetMouseButtonUp(0) && pressed && Mathf.Abs(sliderScript.slideForce) < 0.1f && unlocked)
		{
			if(bought)
			{
				backButton.GetComponent<BackButton>().Invoke("Back", 0.05f);
				if(whichObject == "background")
				{				
					GameManager.instance.savedBackSkin = skinValue;
				}
				if(whichObject == "cube")
				{					
					GameManager.instance.savedCubeSkin = skinValue;
				}
				if(whichObject == "ball")
				{					
					GameManager.instance.savedBallSkin = skinValue;
				}
			}
			else
			{
				GameObject purch = GameManager.instance.purchase;
				purch.SetActive(true);
				purch.GetComponent<PurchaseScript>().SetUp(whichObject, skinValue, gameObject, price);
			}
		}
	}
	void TimeUp()
	{
		box.enabled = false;
	}
}
