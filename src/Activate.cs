/*
 * When a collider tagged "Wave" enters, moves every direct child to (0, 80, 0), then switches on
 * the child animation components and the cube's renderer.
 */
using UnityEngine;

public class Activate : MonoBehaviour {
    public GameObject cube;

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Wave")
        {
            foreach(Transform boules in transform)
            {
                boules.transform.position = new Vector3(0, 80f, 0);
            }
            GetComponentInChildren<Animator>().enabled = true;
            GetComponentInChildren<PlayAnimation>().enabled = true;
            cube.GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
