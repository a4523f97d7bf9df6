/*
 * Moves the player ball through a maze and runs each level from start to finish. While the mouse
 * button is held, a raycast against `mask` sets the target point `pos`. With `randomMaze` and a
 * joystick, the joystick direction is turned by the camera's yaw to set `pos` instead. FixedUpdate
 * then moves the ball toward `pos` and also runs the screen fade and the `countDown` timer, which
 * calls End. The trigger and collision handlers deal with finishing, dying, coins, power-ups,
 * enemies and tipping the cube maze. End then respawns the ball, builds a larger maze through
 * CreateMaze, or reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class MoveToMouse : MonoBehaviour {
	[Header ("Bools")]
	[Tooltip ("THIS IS A Test")]
	public bool accelerometerActive;
	public bool gameStart;
	public bool randomMaze;
	public bool wave;
	public bool powerUp;
	public bool trailPause;
	/// <summary>
	/// Seconds the trail has been paused since the button was released, added to the trail's time
	/// on the next press.
	/// </summary>
	public float trailInbetween;
	public float trailTime;
	public float powerUpTime;
	/// <summary>
	/// Added to the maze's width and height for the next level, and raised by 2 after each win.
	/// </summary>
	public int upScale = 2;
	public Material powerGold;
	public Material trailMat;
	public Material defaultMat;
	public GameObject ball;
	Renderer ballRend;
	public Vector3 pos;
	Vector3 moveDirection;
	public float speed;
	public Vector3 scale;
	Vector3 startPos;
	public float shrinkRate;
	/// <summary>
	/// Seconds left before End runs. A win or a death sets it to 1.8, and FixedUpdate counts it
	/// down.
	/// </summary>
	public float countDown;
	public bool winner;
	public float alphaAmount;
	public float alphaAmount2;
	public float alphaAmount3;
	public GameObject maze;
	RaycastHit hit;
	TrailRenderer trail;
	public Image fade;
	bool fadIn;
	Vector3 mazeCentre = new Vector3(0.0f, 3.9f, 0.0f);
	GameObject cubeMaze;
	/// <summary>
	/// While true, no further rotation triggers fire, and FixedUpdate pushes the ball along
	/// forwardDir instead of following input.
	/// </summary>
	public bool cantTrigger;
	CubeMaze mazeRot;
	public float rotateValue = 3.3f;
	public float levelTime;
	public LayerMask mask;
	AccelerometerScript accelScript;
	SphereCollider sphereCol;
	Rigidbody rigid;
	public GameObject camSnap;
	public TowerCam towerCamScript;
	Vector3 beginPos;
	int score;
	bool off;
	bool joystick;
	Renderer rend;
	/// <summary>
	/// Set by Movement: under 2 the ball eases in with Lerp, otherwise it moves toward the target
	/// at a constant rate.
	/// </summary>
	float distance = 5.0f;
	Transform camPiv;
    public GameObject plusOne;
	Vector3 forwardDir;
	void Start () 
	{
		joystick = GameManager.instance.joystick;
		camPiv = Camera.main.transform;
		trailTime = GameManager.instance.playerTrailTime;
		powerUpTime = GameManager.instance.playerPowerUpTime;
		trail = GetComponent<TrailRenderer>();
		rigid = GetComponent<Rigidbody>();
		sphereCol = GetComponent<SphereCollider>();
		accelScript = GetComponent<AccelerometerScript>();
		ballRend = ball.GetComponent<Renderer>();
		rend = GetComponent<Renderer>();
		startPos = new Vector3(-2,-0.1f,-2);
		beginPos = startPos;
		
		cubeMaze = GameObject.FindWithTag("CubeMaze");
		if (cubeMaze != null)
		{
			mazeRot = cubeMaze.GetComponent<CubeMaze>();
		}
		// && binds tighter than ||, so this reads accelerometer || (joystick && !randomMaze). A
		// joystick player in a random maze therefore stays on the Movement path.
		if (GameManager.instance.accelerometer == true || joystick == true && randomMaze == false)
		{
			accelScript.enabled = true;
			accelerometerActive = true;
		}
		// Heavy drag damps the rigidbody's velocity, so the ball's position comes from the direct
		// moves in FixedUpdate.
		rigid.drag = 100.0f;
		
	}
	void Update () 
	{
		// A press starts Movement only once, and Movement then keeps itself running with Invoke
		// while the button is held.
		if (Input.GetMouseButtonDown(0) && accelerometerActive == false)
		{
			Movement();
			if (trail != null)
			{
				trailPause = false;
				// Trail time grows by the paused gap so the trail drawn before the pause stays
				// visible; ResetTrailInBetween restores the normal length after trailTime seconds
				// unless the trail is paused again by then.
				trail.time = trailTime+trailInbetween;
				trailInbetween = 0.0f;
				StartCoroutine(ResetTrailInBetween(trailTime));
			}
		}
		if (trailPause == true)
		{
			// Example: with trailTime 2, a 1.5 s release makes the next press set trail.time to
			// 3.5, which falls back to 2 after 2 s.
			trailInbetween += Time.deltaTime;
		}
		if (gameStart == true)
		{
			levelTime += Time.deltaTime;
		}
	}
	void FixedUpdate()
	{
		if (fadIn == true)
		{
			// The fade rises 0.0105 per fixed step, so it passes 1 after 96 steps. It then falls
			// 0.02 per step until it is no longer above 0.
			alphaAmount3 += 0.0105f;
			fade.color = new Color(0, 0, 0, alphaAmount3);
			
		}
		if (alphaAmount3 > 1.0f)
		{
			fadIn = false;
		}
		
		if (fadIn == false && alphaAmount3 > 0.0f)
		{
			alphaAmount3 -= 0.02f;
			fade.color = new Color(0, 0, 0, alphaAmount3);
		}
		
		if(countDown > 0.0f)
		{
			countDown -= Time.fixedDeltaTime;
		}
		// End runs once when the timer crosses below zero, and resetting to 0 keeps it from
		// running again.
		if(countDown < 0.0f)
		{
			End();
			countDown = 0.0f;
		}
		if (cantTrigger == true)
		{
			// During a maze rotation the ball is pushed away from the centre at four times its
			// speed, regardless of input.
			transform.position = Vector3.MoveTowards(transform.position, transform.position + forwardDir, speed*4.0f * Time.deltaTime);
		}
		if(Input.GetMouseButton(0) && scale.x > 0.1f && winner == false && gameStart == true && cantTrigger == false)
		{
		    if (distance < 2.0f)
			{
				transform.position = Vector3.Lerp(transform.position, pos, speed * 2.0f * Time.deltaTime);
			}
			else
			{
				transform.position = Vector3.MoveTowards(transform.position, pos, speed * 8.0f * Time.deltaTime);
			}
		}
	}
	
	void Movement()
    {
        if (joystick == false && accelerometerActive == false)
		{
			if (Input.GetMouseButton(0))
			{
				if (scale.x > 0.1f && winner == false && gameStart == true && cantTrigger == false)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray, out hit,200, mask) && winner == false) 
					{
						
							pos = hit.point;
						
					}
				distance = Vector3.Distance(transform.position, hit.point);
				}
				// Rescheduling every 0.05 s keeps `pos` following the pointer for as long as the
				// button stays down.
				Invoke("Movement", 0.05f);
			}
			else 
			{
				if (trail != null)
				{
					// An infinite time stops the existing trail from fading while no input is
					// given.
					trail.time = Mathf.Infinity;
					trailPause = true;
				}
			}
		}
		else if (randomMaze == true)
		{
			if (Input.GetMouseButton(0))
			{
				Invoke("Movement", 0.05f);
				Vector2 j_dir = JoystickScript.Jnormals; 
 
				// Example: at a yaw of 90 this gives (jy, -jx), so pushing the stick up (0,1)
				// moves the target half a unit along +x.
				float x2 = - Mathf.Sin(Mathf.PI / 180 * camPiv.transform.rotation.eulerAngles.y);
       			float y2 = Mathf.Cos(Mathf.PI / 180 * camPiv.transform.rotation.eulerAngles.y);
 
       			j_dir = new Vector2(j_dir.x * y2 - j_dir.y * x2, j_dir.y * y2 + j_dir.x * x2);
				pos = new Vector3(transform.position.x + (j_dir.x*0.5f), 0.0f, transform.position.z  + (j_dir.y*0.5f));
				// A fixed distance of 5 means joystick movement always uses MoveTowards, never the
				// Lerp.
				distance = 5.0f;
			}
			else 
			{
				if (trail != null)
				{
					trail.time = Mathf.Infinity;
					trailPause = true;
				}
			}
		}
    }
	IEnumerator ResetTrailInBetween(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (!trailPause)
			trail.time = trailTime;
	}
	void OnTriggerExit(Collider col)
    {
		if (col.tag == "box")
		{
			winner = true;
			countDown = 1.8f;
			fadIn = true;
			
			// Turning off the goal's collider stops the win from firing twice.
			col.GetComponent<Collider>().enabled = false;
			
			camSnap.GetComponent<BoxCollider>().enabled = false;
			
		}
		// Leaving a trigger past rotateValue from mazeCentre tips the cube 90 degrees
		// toward that side; cantTrigger blocks further rotations until it is cleared elsewhere.
		if (col.tag == "Trigger" && cantTrigger == false)
		{
			if (transform.position.z < mazeCentre.z - rotateValue)
			{
				mazeRot.rotate = new Vector3(mazeRot.rotate.x + 90.0f, 0.0f, 0.0f);
				mazeRot.StartCoroutine("LerpRotate");
				mazeRot.PlayAudio();
				cantTrigger = true;
				forwardDir = Vector3.back;
			}
			if (transform.position.z > mazeCentre.z + rotateValue)
			{
				mazeRot.rotate = new Vector3(mazeRot.rotate.x - 90.0f, 0.0f, 0.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				forwardDir = Vector3.forward;
			}
			if (transform.position.x < mazeCentre.x - rotateValue)
			{
				mazeRot.rotate = new Vector3(0.0f, 0.0f, mazeRot.rotate.z - 90.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				forwardDir = Vector3.left;
			}
			if (transform.position.x > mazeCentre.x + rotateValue)
			{
				mazeRot.rotate = new Vector3(0.0f, 0.0f, mazeRot.rotate.z + 90.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				forwardDir = Vector3.right;
			}
		}
	}
	void OnTriggerEnter(Collider col)
    {
		
		if (col.tag == "DeadBar")
		{
			
			trail.time = -trailTime;
			countDown = 1.8f;
			fadIn = true;
			// With gameStart false, End reloads the scene instead of respawning the ball.
			gameStart = false;
			
		}
		// The Spin flag marks a coin as collected, so each coin is counted once.
		if (col.tag == "Coin" && col.GetComponentInChildren<Animator>().GetBool("Spin") == false)
		{
			GameManager.instance.AddCoin(1, true);
			col.GetComponentInChildren<Animator>().SetBool("Spin", true);
		}
		if (col.tag == "Switch")
		{
			GameObject.FindGameObjectWithTag("mazegenerator").GetComponent<mazegen>().CreateExit();
			Destroy(col.gameObject);
		}
		if (col.tag == "DiceRoll")
		{
			GameManager.instance.rolls+=1;
            plusOne.SetActive(true);
            Invoke("TurnOfPlusOne", 1.0f);
			Destroy(col.gameObject);
		}
		if (col.tag == "Wave")
		{
			gameStart = false;
			// Example: ending 7.9 units from startPos gives floor(7.9) = 7, times 5 = 35.
			GameManager.instance.MazeTrialEnd(Mathf.FloorToInt(Vector3.Distance(startPos, transform.position))*5);
		}
		if (col.tag == "PowerOrb")
		{
			// Speed is raised only when not already powered, so a second orb extends the timer
			// without adding more speed.
			if (!powerUp)
			{
				powerUp = true;
				speed = speed * 1.2f;
			}
			CancelInvoke("PowerDown");
			CancelInvoke("Flash");
			StopCoroutine("Flashing");
			Invoke ("PowerDown", powerUpTime);
			// Flashing starts 3 s before PowerDown as a warning.
			Invoke ("Flash", powerUpTime-3.0f);
			ballRend.material = powerGold;
			rend.material = powerGold;
			Destroy(col.gameObject);
		}
		if (col.tag == "TriggerUp" && cantTrigger == false)
		{
			// The TriggerUp checks use a threshold 2 smaller; the +4 in two branches raises it
			// for the checks after them, and rotateValue is put back once all are done.
			float oldRotateValue = rotateValue;
			// Example: with rotateValue 3.3 the checks use 1.3, and after a branch adds 4 the
			// later x checks use 5.3.
			rotateValue -= 2.0f;
			if (transform.position.z < mazeCentre.z - rotateValue)
			{
				mazeRot.rotate = new Vector3(mazeRot.rotate.x + 90.0f, 0.0f, 0.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				forwardDir = Vector3.forward;
			}
			if (transform.position.z > mazeCentre.z + rotateValue)
			{
				mazeRot.rotate = new Vector3(mazeRot.rotate.x - 90.0f, 0.0f, 0.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				rotateValue += 4.0f;
				forwardDir = Vector3.back;
			}
			if (transform.position.x < mazeCentre.x - rotateValue)
			{
				mazeRot.rotate = new Vector3(0.0f, 0.0f, mazeRot.rotate.z - 90.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				forwardDir = Vector3.right;
			}
			if (transform.position.x > mazeCentre.x + rotateValue)
			{
				mazeRot.rotate = new Vector3(0.0f, 0.0f, mazeRot.rotate.z + 90.0f);
				mazeRot.PlayAudio();
				mazeRot.StartCoroutine("LerpRotate");
				cantTrigger = true;
				rotateValue += 4.0f;
				forwardDir = Vector3.left;
			}
			rotateValue = oldRotateValue;
		}
		if (col.tag == "ChangeWorldDown")
		{
			towerCamScript.worldDown = true;
		}
		if (col.tag == "ChangeWorldUp")
		{
			towerCamScript.worldDown = false;
		}
	}
	void TurnOfPlusOne()
	{
	    plusOne.SetActive(false);
	}
	void OnCollisionEnter(Collision col)
    {
		if (col.gameObject.tag == "Enemy")
		{
			if (!powerUp)
			{
				powerUp = true;
				Flash();
				// Hitting an enemy while unpowered respawns the ball through End and gives 3 s of
				// power-up afterwards.
				Invoke ("PowerDown", 3.0f);
				End();
				ballRend.material = powerGold;
				rend.material = powerGold;
				speed = speed * 1.2f;
			}
			else 
			{
				// While powered, the enemy is killed instead, and its object is removed after 4 s.
				col.gameObject.GetComponent<EnemyScript>().Dead();
				col.gameObject.GetComponentInChildren<Animator>().SetBool("Explode", true);
				Destroy(col.gameObject, 4.0f);
			}
		}
	}
	void Flash()
	{
		StartCoroutine("Flashing");
	}
	/// <summary>
	/// Restarting by name lets StopCoroutine("Flashing") stop the loop. The materials swap every
	/// 0.2 s until powerUp is cleared.
	/// </summary>
	IEnumerator Flashing()
	{
		yield return new WaitForSeconds(0.2f);
		if (powerUp == true)
		{
			if (off)
			{
				ballRend.material = defaultMat;
				rend.material = trailMat;
				off = false;
				StartCoroutine("Flashing");
			}
			else 
			{
				ballRend.material = powerGold;
				rend.material = powerGold;
				off = true;
				StartCoroutine("Flashing");
			}
		}
	}
	void PowerDown()
	{
		ballRend.material = defaultMat;
		rend.material = trailMat;
		powerUp = false;
		// Dividing by 1.2 undoes the boost from the orb or the enemy hit.
		speed = speed / 1.2f;
	}
	public void GameStart()
	{
		if (GameManager.instance.gamePause == false)
		{
			gameStart = true;
		}
		BoxCollider boxCol;
		boxCol = GetComponent<BoxCollider>();
		// The ball's current position becomes the point End respawns it at.
		startPos = transform.position;
		if (trail != null)
		{
			trail.time = trailTime;
		}
		
		if (boxCol != null)
		{
			boxCol.enabled = true;
		}
		winner = false;
		
		if (GameManager.instance.randomLevel == 10)
	{
		AchievementManager.one.AchieveID("ACHIEVEMENT_LEVEL_10_ID");
		
	}
	if (GameManager.instance.randomLevel == 20)
	{
		AchievementManager.one.AchieveID("ACHIEVEMENT_LEVEL_20_ID");
		
	}
	if (GameManager.instance.randomLevel == 30)
	{
		AchievementManager.one.AchieveID("ACHIEVEMENT_LEVEL_30_ID");
		
	}
	}
	void End()
    {
		// If not won and still playing, End respawns the ball. A win builds the next maze. If play
		// has stopped, as after a DeadBar, the scene reloads.
		if (winner == false && gameStart == true)
		{
		trail.time = -trailTime;
		transform.position = startPos;
		alphaAmount2= 1.0f;
		Invoke("GameStart", 0.1f);
		}
		if (winner == true)
		{
			Destroy(GameObject.FindGameObjectWithTag("mazegenerator"));
			StartCoroutine(CreateMaze());
			// Example: with upScale 2, a w-wide template is raised to w+2 for this level.
			// CreateMaze lowers it back to w and sets upScale to 4, so the next level is w+4.
			maze.GetComponent<mazegen>().width +=upScale;
			maze.GetComponent<mazegen>().height +=upScale;
			transform.position = beginPos;
		}
		if(gameStart == false)
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		
    }
	IEnumerator CreateMaze()
	{
		yield return new WaitForSeconds(0.1f);
		GameManager.instance.NextRandomLevel();
		GameManager.instance.SaveGame();
		// This runs after End's gameStart check, so a win does not also reload the scene.
		gameStart = false;
		Instantiate(maze, new Vector3(0,0,0), Quaternion.identity);
		maze.GetComponent<mazegen>().width -=upScale;
		maze.GetComponent<mazegen>().height -=upScale;
		alphaAmount2= 1.0f;
		upScale+=2;
		Invoke("GameStart", 2.5f);
		GameManager.instance.levelDisplay.SetActive(true);
		camSnap.GetComponent<SnapCam>().Invoke("ShowExit", 0.05f);	
		trail.time = -trailTime;
		
	}
	
}
