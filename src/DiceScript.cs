/*
 * Rolls a six-faced prize die. Start gives the faces materials from the unlock kinds still
 * available. FixedUpdate spins the die until a click or ButtonPress releases it, and CheckFace
 * then polls until it settles. DiceFace reads which local axis points most toward the camera's
 * up-and-back direction, and Complete opens the spinner that matches that face's material. The
 * face numbers 1 to 6 index faces as face - 1, so the Renderer order in faces must follow the
 * numbering in DiceFace.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DiceScript : MonoBehaviour {

	public int speed;
	private Rigidbody rigid;
	private Camera cam;
	public int face;
	public Renderer[] faces;
    public Material[] faceTextures;
    public GameObject cubeSpinner, ballSpinner, backgroundSpinner, coinSpinner;
    public GameObject blueStrip, rollText;
    private int points;
    public int backgroundNum, cubeNum, ballNum;
    public Material diceColour;
	
	private bool spin = true;
	public List<string> faceValues = new List<string>();

    bool faceCheck;

    static Dictionary<string, int> qr;

    void Start()
	{
		rigid = GetComponent<Rigidbody>();
		// Raises the cap on angular speed so the torques below can spin the die fast.
		rigid.maxAngularVelocity = 40f;
	
		cam = Camera.main;

        GameManager.instance.CheckUnlocks();

        rollText.SetActive(true);
        
        // Each fully unlocked kind is dropped from faceValues, and its face count moves into
        // points.
        if(GameManager.instance.allBallsUnlocked)
        {
            faceValues.Remove("Ball");
            points += ballNum;
            ballNum = 0;
        }

        if(GameManager.instance.allBackgroundsUnlocked)
        {
            faceValues.Remove("Background");
            points += backgroundNum;
            backgroundNum = 0;
        }

        if (GameManager.instance.allSkinsUnlocked)
        {
            faceValues.Remove("Cube");
            points += cubeNum;
            cubeNum = 0;
        }

        // Pooled points go round-robin to kinds that still have faces; with ball, background and
        // cube at 2 each and balls all unlocked, points is 2, background becomes 3 and cube
        // becomes 3.
        while (points > 0)
        {
            // When no kind keeps a face, the leftover points are discarded.
            if(cubeNum == 0 && ballNum == 0 && backgroundNum == 0)
            { break; }
                
            if (ballNum > 0)
            {
                ballNum++;
                points--;
                if (points == 0)
                { break; }
            }

            if (backgroundNum > 0)
            {
                backgroundNum++;
                points--;
                if (points == 0)
                { break; }
            }

            if (cubeNum > 0)
            {
                cubeNum++;
                points--;
                if (points == 0)
                { break; }
            }
        }


        for (int i = 0; i < 6; i++)
        {
            // Once every kind is used up, the remaining faces keep the materials they already
            // have.
            if (faceValues.Count == 0)
            {
                break;
            }

            string kind = faceValues[Random.Range(0, faceValues.Count)];

            if (kind == "Background")
            {
                if (backgroundNum > 0)
                {
                    // faceTextures holds background at 0, cube at 1 and ball at 2.
                    faces[i].material = faceTextures[0];
                    backgroundNum--;
                }
                else
                {
                    faceValues.Remove("Background");
                    // Dropping an exhausted kind and stepping i back retries the same face; each
                    // retry removes a kind, so the loop still ends.
                    i -= 1;
                    continue;
                }
            }

            if (kind == "Cube")
            {
                if (cubeNum > 0)
                {
                    faces[i].material = faceTextures[1];
                    cubeNum--;
                }
                else
                {
                    faceValues.Remove("Cube");
                    i -= 1;
                    continue;
                }
            }    

            if (kind == "Ball")
            {
                if (ballNum > 0)
                {
                    faces[i].material = faceTextures[2];
                    ballNum--;
                }
                else
                {
                    faceValues.Remove("Ball");
                    i -= 1;
                    continue;
                }
            }
        }
	}
	
	void FixedUpdate()
	{
		// While spinning, torque about three local axes keeps it tumbling; after release it is
		// pushed down the screen and away from the camera.
		if(spin)
		{
			rigid.AddTorque(-transform.right * speed * Time.deltaTime);
			rigid.AddTorque(transform.up * (speed * 0.5f) * Time.deltaTime);
			rigid.AddTorque(-transform.forward * (speed * 0.5f) * Time.deltaTime);
		}
		else
		{
			rigid.AddForce(-cam.transform.up * 600f * Time.deltaTime);
			rigid.AddForce(cam.transform.forward * 600f * Time.deltaTime);
		}
		// Scale shrinks with height: y 0 gives 2 and y 10 gives 1.5.
		transform.localScale = Vector3.one * (2.0f - transform.localPosition.y*0.05f);
	}

	void OnMouseOver()
	{	
		if(Input.GetMouseButtonDown(0))
		{
			spin = false;
            // Both release paths wait 2 s, then poll every 0.1 s.
            InvokeRepeating("CheckFace", 2.0f, 0.1f);
            rollText.SetActive(false);
        }
    }

    public void ButtonPress ()
    {
        spin = false;
        InvokeRepeating("CheckFace", 2.0f, 0.1f);
        rollText.SetActive(false);
    }

    void CheckFace()
	{
		// Treated as settled once the angular speed drops below 0.1.
		if(rigid.angularVelocity.magnitude < 0.1f)
		{
			face = DiceFace();
			CancelInvoke("CheckFace");
            Invoke("Complete", 1f);
            rigid.mass = 10;
            // Lights the Light under the chosen face.
            faces[face-1].gameObject.GetComponentInChildren<Light>().enabled = true;
		}
	}

    void Complete ()
    {
        Debug.Log(faces[face - 1].material.name);
        // Reading Renderer.material returns a per-renderer copy named with " (Instance)", hence
        // the case labels.
        switch (faces[face - 1].material.name)
        {
            case "DiceBackground (Instance)" :
                backgroundSpinner.SetActive(true);
                break;
            case "DiceBall (Instance)" :
                ballSpinner.SetActive(true);
                break;
            case "DiceCube (Instance)" :
                cubeSpinner.SetActive(true);
                break;
            case "DiceCoin (Instance)":
                coinSpinner.SetActive(true);
                break;
        }
        blueStrip.SetActive(true);
        AchievementManager.one.IncrementID("ACHIEVEMENT_DICE_ROLLED_ID", 1);
        // Hiding the parent ends the die scene.
        transform.parent.gameObject.SetActive(false);
    }

	int DiceFace()
	{
		// dir points up and back toward the camera.
		Vector3 dir = cam.transform.up - cam.transform.forward;

        float skewRight = Vector3.Dot(transform.right, dir);
        float skewUp = Vector3.Dot(transform.up, dir);
		float skewForward = Vector3.Dot(transform.forward, dir);
		float skewRightAbs = Mathf.Abs(skewRight);
		float skewUpAbs = Mathf.Abs(skewUp);
		float skewForwardAbs = Mathf.Abs(skewForward);

		// The axis with the largest absolute alignment wins, and ties go to the later branch; its
		// sign chooses between opposite faces 1/6, 2/5 or 3/4. For example, a transform.up
		// matching dir gives skewUp about 1.41 and face 3.
		if(skewRightAbs > skewUpAbs)
		{
			if(skewRightAbs > skewForwardAbs)
			{	
				if(skewRight > 0.0f)
					return 1;
				else
					return 6;
			}
			else
			{
				if(skewForward > 0.0f)
					return 2;
				else
					return 5;
			}
		}
		else
		{
			if(skewUpAbs > skewForwardAbs)
			{
				if(skewUp > 0.0f)
					return 3;
				else
					return 4;
			}
			else
			{
				if(skewForward > 0.0f)
					return 2;
				else
					return 5;
			}
		}
	}
}
