using UnityEngine;

//the menu wheel: a drag turns it; endPosition is where the last press on it was released
public class LevelSelectScript : MonoBehaviour {

	public Vector3 endPosition; //zero until the first release (ClickedOn waits for it)
	public float sensitivity = 10f; //degrees per world unit dragged
	bool pressed;
	float lastX;

	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			pressed = true;
			lastX = MousePoint ().x;
		}
		else if (pressed && Input.GetMouseButton (0))
		{
			float x = MousePoint ().x;
			//a drag to the right turns the front of the wheel right
			transform.Rotate (Vector3.up * (lastX - x) * sensitivity);
			lastX = x;
		}
		if (pressed && Input.GetMouseButtonUp (0))
		{
			pressed = false;
			endPosition = MousePoint ();
		}
	}

	void OnDisable ()
	{
		pressed = false; //a press held while disabled doesn't drag on return
	}

	Vector3 MousePoint ()
	{
		return Camera.main.ScreenToWorldPoint (Input.mousePosition);
	}
}
