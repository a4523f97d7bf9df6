/*
 * Builds ringAmount concentric rings of wedge copies around this object, each ring with two copies
 * removed as openings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircularMazeScript : MonoBehaviour
{
    public GameObject wedge;
	public int ringAmount;
	public int distance;
	float degree;
	public float angle;
	int lineDistance;
	Vector3 trans;
	public List <GameObject> boxes;
	public List <GameObject> lineBoxes;

    // Use this for initialization
    void Start ()
    {
		// degree is the turn that spaces copies about one unit apart on the circle: distance 5
		// gives about 11.5 degrees, so roughly 32 copies per ring.
		degree = 360f/((2f*Mathf.PI)*distance);
		print(degree);
		lineDistance = ringAmount*2;
		MakeRings();
	}
	
	void MakeLines()
	{
		if(lineDistance >= -ringAmount*2)
		{
			trans = new Vector3(transform.localPosition.x + lineDistance, 0, 0);
			GameObject box = Instantiate(wedge, trans, Quaternion.identity);
			lineBoxes.Add(box);
			box.transform.parent = transform;

			trans = new Vector3(0, 0, transform.localPosition.z + lineDistance);
			box = Instantiate(wedge, trans, Quaternion.identity);
			lineBoxes.Add(box);
			box.transform.parent = transform;

			lineDistance--;
			MakeLines();
		}
		else
		{
			MakeRings();
		}
	}

	void MakeRings()
	{
		while(angle < 360 && ringAmount != 0)
		{
			// Every copy is spawned at the same point and parented before this object rotates, so
			// the rotation carries the earlier copies round the circle.
			trans = new Vector3(transform.localPosition.x + distance, 0, 0);
			GameObject box = Instantiate(wedge, trans, Quaternion.identity);
			boxes.Add(box);
			box.transform.parent = transform;
			transform.Rotate(Vector3.up * degree);
			angle+=degree;
		}
		if(angle>=360 && ringAmount >= 0)
		{
			angle = 0;
			distance+=2;
			// Removes the first and middle copies, which sit about half a turn apart.
			Destroy(boxes[boxes.Count/2]);
			Destroy(boxes[0]);
			ringAmount--;
			degree = 360f/((2f*Mathf.PI)*distance);
			print(boxes.Count);
			boxes.Clear();
			MakeRings();
		}
	}
}
