/*
 * Enables this object's mesh collider only while a collider tagged "Player" is inside its trigger.
 */
using UnityEngine;

public class PentaMazeTrigger : MonoBehaviour {
    MeshCollider meshCol;

	// Use this for initialization
	void Start () 
    {
        meshCol = GetComponent<MeshCollider>();
	}
	

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Player")
        {
           meshCol.enabled = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            meshCol.enabled = false;
        }
    }
}
