/*
 * Maze chunk that generates its maze the first time the ball enters it and destroys itself 5
 * seconds after the ball leaves, unless the ball returns first.
 */
using UnityEngine;

public class ParentObject : MonoBehaviour {
    public BoxCollider box;
    bool hit = false;

	void Start () 
    {
        // The box collider is switched on one second after Start.
        Invoke("Collide", 1f);
	}

    void Collide()
    {
        box.enabled = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Ball")
        {
            // hit limits MazeTrial to the first entry.
            if(!hit)
            {
                GetComponentInChildren<mazegen>().MazeTrial();
                hit = true;
            }
            CancelInvoke("Destroy");
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Ball")
        {
            Invoke("Destroy", 5f);
        }
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
