/*
 * Runs a menu chosen by dragging from the screen centre. Enabling it pauses the game and the
 * player, stops the wave and fades in a dark glass tint. While the button is held, FixedUpdate
 * eases the pointer offset into four blend-shape weights, one per diagonal. On release, Update
 * acts on any weight above 150: shop or menu, menu, scene reload, or closing through BlendOut.
 * OnDisable lifts the pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class BlendShapeScript : MonoBehaviour
{
    RaycastHit hit;
    public SkinnedMeshRenderer skinMesh;
    public Material glass;
    public GameObject text;
	public GameObject wave;
	public Animator anim;
	public Upgrades upgradeScript;
	Vector3 mousePos, smoothPos;
	float extraValue;
	GameObject player, fade;
	float blend;
	Vector3 startPos;
	float beforeSpeed;
	Wave waveScript;
	public float newScale;
	public bool lastMaze;

	void OnEnable()
	{
		if(!lastMaze)
		{
			// Scale follows the camera size, so orthographicSize 6 gives 0.5; the last maze uses a
			// fixed 0.06 instead.
			newScale = Camera.main.orthographicSize / 12;
			transform.localScale = Vector3.one * newScale;
		}
		else
		{
			transform.localScale = Vector3.one * 0.06f;
		}
		player = GameObject.FindWithTag("Player");
		player.GetComponent<MoveToMouse>().gameStart = false;
		GameManager.instance.gamePause = true;
		StartCoroutine(GlassBlendIn(0));
		fade = GameObject.Find("Fade");
		if(upgradeScript != null)
		{
			upgradeScript.Exit();
			upgradeScript.button.SetActive(false);
		}
		text.transform.localScale = new Vector3(0.4f, 1, 0.4f);
		if(wave != null)
		{
			waveScript = wave.GetComponent<Wave>();
			beforeSpeed = waveScript.speed;
			waveScript.speed = 0;
		}
		if(GameManager.instance.menu == null)
		{
			// With no menu registered yet, this object becomes the menu and is deactivated at
			// once; that runs OnDisable, which undoes the pause set above.
			GameManager.instance.menu = gameObject;
			gameObject.SetActive(false);
		}
	}

    // Update is called once per frame
    void Update()
	{
		if(Input.GetMouseButton(0))
		{
		   	mousePos = Input.mousePosition;
		   	mousePos.x -= Screen.width/2;
		   	mousePos.y -= Screen.height/2;
		}
		if(!Input.GetMouseButton(0))
		{
			mousePos = Vector3.zero;

			if(skinMesh.GetBlendShapeWeight(0) > 150)
			{
				// Weight 0 also sets the shop flag before the menu scene loads.
				GameManager.instance.shop = true;
				fade.GetComponent<Fade>().FadeMe();
				fade.GetComponent<Fade>().level = "Menu";
				GameManager.instance.SaveGame();
			}
			if(skinMesh.GetBlendShapeWeight(1) > 150)
			{
				fade.GetComponent<Fade>().FadeMe();
				fade.GetComponent<Fade>().level = "Menu";
				GameManager.instance.SaveGame();
			}
			if(skinMesh.GetBlendShapeWeight(2) > 150)
			{
				fade.GetComponent<Fade>().FadeMe();
				fade.GetComponent<Fade>().level = SceneManager.GetActiveScene().name;
				GameManager.instance.SaveGame();
			}
			if(skinMesh.GetBlendShapeWeight(3) > 150)
			{
				BlendOut();
			}
		}
    }

	void FixedUpdate()
	{
		// extraValue is the larger of |x| and |y| from the previous step, so only the diagonal
		// matching the drag stays positive: smoothPos (100, 90) with extraValue 100 gives weight 3
		// = (190-100)*2 = 180, past 150, and negative values for the other three.
		smoothPos = Vector3.Lerp(smoothPos, mousePos, Time.deltaTime * 4);
		skinMesh.SetBlendShapeWeight(0, (smoothPos.x + -smoothPos.y - extraValue) * 2);
		skinMesh.SetBlendShapeWeight(1, (-smoothPos.x + -smoothPos.y - extraValue) * 2 );
		skinMesh.SetBlendShapeWeight(2, (-smoothPos.x + smoothPos.y - extraValue) * 2 );
		skinMesh.SetBlendShapeWeight(3, (smoothPos.x + smoothPos.y - extraValue) * 2);

		if(Mathf.Abs(smoothPos.x) < Mathf.Abs(smoothPos.y))
		{
			extraValue = Mathf.Abs(smoothPos.y);
		}
		if(Mathf.Abs(smoothPos.y) < Mathf.Abs(smoothPos.x))
		{
			extraValue = Mathf.Abs(smoothPos.x);
		}
	}

	public void BlendOut()
	{
		StartCoroutine(GlassBlendOut(0.5f));
		anim.SetBool("Exit", true);
	}

	IEnumerator GlassBlendIn(float a)
	{
	    // Alpha climbs 0.05 every 0.05 s and reaches 0.5 in ten steps.
	    while(a < 0.5f)
	    {
			a += 0.05f;
		    glass.color = new Color(0f,0f,0f,a);
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator GlassBlendOut(float a)
	{
	    while(a > 0)
	    {
		    a -= 0.05f;
		    glass.color = new Color(0f,0f,0f,a);
			yield return new WaitForSeconds(0.02f);
		}
		if(a<0)
		{
			gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		if(player != null)
		{
			player.GetComponent<MoveToMouse>().gameStart = true;
			GameManager.instance.gamePause = false;
		}
		if(wave != null)
		{
			waveScript.speed = beforeSpeed;
		}
		if(upgradeScript != null)
		{
			upgradeScript.button.SetActive(true);
		}
	}
}
