/*
 * Activates the maze for GameManager's level, counted from one.
 */
using UnityEngine;
 
public class CheckLevel : MonoBehaviour
{
	public GameObject[] mazes;

	void OnEnable()
	{
		mazes[GameManager.instance.level-1].SetActive(true);
	}

}
