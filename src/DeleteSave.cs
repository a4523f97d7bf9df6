/*
 * Button handlers that erase the save, set randomMazeSize to 200 and toggle the accelerometer on
 * GameManager.
 */
using UnityEngine;

public class DeleteSave : MonoBehaviour {

	public void DeleteSaveData()
	{
		GameManager.instance.DeleteSave();
	}

	public void Maze50()
	{
		GameManager.instance.randomMazeSize = 200;
	}

    public void Accellorometer ()
    {
        GameManager.instance.accelerometer = !GameManager.instance.accelerometer;
    }
}
