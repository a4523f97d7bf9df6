/*
 * Moves this object along its local -z every physics step. Every 5 s, starting at 5 s, speed rises
 * by 0.05 until it is no longer below 3.5.
 */
using UnityEngine;

public class Wave : MonoBehaviour {

    public float speed = 10f;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("IncreaseSpeed", 5, 5);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        transform.Translate(-Vector3.forward * Time.deltaTime * speed);
    }

    void IncreaseSpeed()
    {
        if (speed < 3.5f)
        {
            speed = speed + 0.05f;
        } else {
            CancelInvoke ("IncreaseSpeed");
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            // Ten seconds after the player touches it, Stop begins lowering speed by 0.05 every
            // 0.1 s until it is no longer positive.
            Invoke("Stop", 10.0f);
            CancelInvoke("IncreaseSpeed");
        }
    }

    void Stop()
    {
        if (speed > 0)
        {
            speed = speed - 0.05f;
            Invoke("Stop", 0.1f);
        }
    }
 }
