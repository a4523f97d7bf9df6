/*
 * Fire clones this object as a new firework, destroys the clone after 4 seconds and schedules
 * itself again. Start clears shoot, so clones copy false and do not start their own loop.
 */
using UnityEngine;

public class FireWorkRepeat : MonoBehaviour {
	
	public ParticleSystem par;
	public float startDelay;
	public bool noScale;
	public Transform child;
	public bool shoot;
	// Use this for initialization
	void Start () 
	{
		if(shoot)
			{Invoke("Fire",startDelay);}
		shoot = false;
	}
	
	void Fire()
	{
		if(!noScale)
		{
			float random = Random.Range(0.8f,1.2f);
			transform.localScale = Vector3.one * random;
			child.localScale = transform.localScale;
		}
		GetComponent<ParticleSystem>().playOnAwake = true;
		if(GameManager.instance.soundFX)
		{
			GetComponent<AudioSource>().playOnAwake = true;
		}
		GameObject go = Instantiate(gameObject,transform.position,transform.rotation);
		Destroy(go,4f);
		// Random.Range with int arguments excludes the maximum, so the next shot comes after 2 or
		// 3 seconds.
		Invoke("Fire",Random.Range(2,4));
		
	}
	
}
