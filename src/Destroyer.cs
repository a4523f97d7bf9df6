/*
 * Lives for 0.05 seconds and destroys any object tagged Wall that enters its trigger in that time.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {
	
	void Start()
	{
		Invoke("Die",0.05f);
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Wall")
		{
			Destroy(col.gameObject);
		}
	}
	void Die()
	{
		Destroy(this.gameObject);
	}
}
