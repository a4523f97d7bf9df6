/*
 * Moves an enemy through maze corridors. Every 0.5 s LineCheck picks a heading from the walls
 * around it, and every 0.025 s Movement steps it 0.05 units, so each check covers one unit, the
 * same distance endPos is set ahead. GameManager.gamePause freezes it through stop and its child
 * Animator, and the next unpaused check resumes both.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	public Vector3 direction;
	public Vector3 endPos;
	public Vector3 startPos;
	public LayerMask wall;

	private	bool stop;
    private AudioSource sound;

	void Start ()
	{
		transform.rotation = Quaternion.LookRotation(direction);
		sound = GetComponent<AudioSource>();

		endPos = transform.position + direction;
		
		InvokeRepeating("LineCheck", 0f, 0.5f);
		InvokeRepeating("Movement", 0f, 0.025f);
	}

	void LineCheck ()
	{
        if (!GameManager.instance.gamePause)
        {
            if (stop)
            {
                stop = false;
                GetComponentInChildren<Animator>().enabled = true;
            }

            // Right, left, forward and back are tried in that order. The first whose 0.6-unit
            // linecast hits no wall is taken, but never the reverse of the current heading, so
            // right wins at any junction.
            if (!Physics.Linecast(transform.position, transform.position + (Vector3.right * 0.6f), wall)
                && direction != -Vector3.right)
            {
                direction = Vector3.right;
                transform.rotation = Quaternion.LookRotation(direction);
                endPos = transform.position + direction;
            }
            else if (!Physics.Linecast(transform.position, transform.position - (Vector3.right * 0.6f), wall)
                && direction != Vector3.right)
            {
                direction = -Vector3.right;
                transform.rotation = Quaternion.LookRotation(direction);
                endPos = transform.position + direction;
            }
            else if (!Physics.Linecast(transform.position, transform.position + (Vector3.forward * 0.6f), wall)
                && direction != -Vector3.forward)
            {
                direction = Vector3.forward;
                transform.rotation = Quaternion.LookRotation(direction);
                endPos = transform.position + direction;
            }
            else if (!Physics.Linecast(transform.position, transform.position - (Vector3.forward * 0.6f), wall)
                && direction != Vector3.forward)
            {
                direction = -Vector3.forward;
                transform.rotation = Quaternion.LookRotation(direction);
                endPos = transform.position + direction;
            }
            else
            {
                // Every other way is blocked, so it turns back.
                direction = -direction;
                transform.rotation = Quaternion.LookRotation(direction);
                endPos = transform.position + direction;
            }
        }
        else if(!stop)
        {
            stop = true;
            GetComponentInChildren<Animator>().enabled = false;
        }
	}

	public void Dead ()
	{
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<BoxCollider>());
        // Sound and the achievement count happen once, because the script removes itself below.
        AchievementManager.one.IncrementID("ACHIEVEMENT_ENEMY_KILLED_ID", 1);
        if (GameManager.instance.soundFX)
        {
            sound.Play();
        }

        // Destroying the component also ends its repeating invokes.
        Destroy(this);
	}

	void Movement ()
	{
		if(!stop)
		{
			transform.position = transform.position + (direction*0.05f);
		}
	}
}
