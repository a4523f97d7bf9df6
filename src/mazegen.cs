using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds a random perfect maze of walls, one unit a cell, with the ball's start cell at (x - 2, z - 2)
/// of its position. The random maze gets a switch in its farthest cell and an exit on CreateExit; a
/// maze trial segment (under a ParentObject) is open toward the run and adds the next segment.
/// </summary>
public class mazegen : MonoBehaviour {
	public int width = 9;
	public int height = 9;
	public GameObject wallPrefab;
	public GameObject switchPrefab;
	public GameObject exitPrefab;
	public GameObject segmentPrefab;
	int w, h, ox, oz;
	GameObject[,] walls;
	ParentObject trial;

	void Start ()
	{
		trial = GetComponentInParent<ParentObject>();
		// A segment copied from a built one brings its walls along: drop them.
		foreach (Transform child in transform)
		{
			if (child.tag == "Wall")
			{
				Destroy(child.gameObject);
			}
		}
		// Odd sizes: rooms on odd cells, walls on even ones, the border at 0 and w - 1.
		w = Mathf.Max(3, (width - 1) / 2 * 2 + 1);
		h = Mathf.Max(3, (height - 1) / 2 * 2 + 1);
		// Cell 0 lies ox units from the position; ox is odd and at most -3, so the start cell
		// (-2, -2) is a room, and the maze sits about centred on the position.
		ox = -Mathf.Max(3, w / 2 | 1);
		oz = -Mathf.Max(3, h / 2 | 1);
		int sx = -2 - ox, sz = -2 - oz;

		// Recursive backtracker with an explicit stack of cells (x + z * w).
		bool[,] open = new bool[w, h];
		int[] dx = { 2, -2, 0, 0 };
		int[] dz = { 0, 0, 2, -2 };
		Stack<int> stack = new Stack<int>();
		open[sx, sz] = true;
		stack.Push(sx + sz * w);
		int far = stack.Peek(), depth = 1;
		while (stack.Count > 0)
		{
			int x = stack.Peek() % w, z = stack.Peek() / w;
			List<int> dirs = new List<int>();
			for (int d = 0; d < 4; d++)
			{
				int nx = x + dx[d], nz = z + dz[d];
				if (nx > 0 && nz > 0 && nx < w - 1 && nz < h - 1 && !open[nx, nz])
				{
					dirs.Add(d);
				}
			}
			if (dirs.Count == 0)
			{
				stack.Pop();
				continue;
			}
			int r = dirs[Random.Range(0, dirs.Count)];
			open[x + dx[r] / 2, z + dz[r] / 2] = true;
			open[x + dx[r], z + dz[r]] = true;
			stack.Push(x + dx[r] + (z + dz[r]) * w);
			// The stack is the path from the start, so the deepest room is the farthest one.
			if (stack.Count > depth)
			{
				depth = stack.Count;
				far = stack.Peek();
			}
		}

		// A trial segment leaves a gap in its far row (the run goes to -z) and no near row: the
		// previous segment's far row stands there.
		int gap = trial != null ? Random.Range(0, w / 2) * 2 + 1 : -1;
		walls = new GameObject[w, h];
		for (int x = 0; x < w; x++)
		{
			for (int z = 0; z < h; z++)
			{
				if (!open[x, z] && !(z == 0 && x == gap) && !(trial != null && z == h - 1))
				{
					walls[x, z] = Place(wallPrefab, x, z, "Wall");
				}
			}
		}
		if (trial == null)
		{
			Place(switchPrefab, far % w, far / w, "Switch");
		}
	}

	// A copy of prefab at cell (x, z), tagged and parented to this maze.
	GameObject Place(GameObject prefab, int x, int z, string tagName)
	{
		Vector3 p = transform.position;
		GameObject obj = Instantiate(prefab, new Vector3(p.x + ox + x, p.y, p.z + oz + z), Quaternion.identity);
		obj.tag = tagName;
		obj.transform.parent = transform;
		return obj;
	}

	/// <summary>
	/// Opens a random border wall beside a room and puts the exit trigger ("box") in its place.
	/// </summary>
	public void CreateExit ()
	{
		int x, z;
		if (Random.Range(0, 2) == 0)
		{
			x = Random.Range(0, w / 2) * 2 + 1;
			z = Random.Range(0, 2) * (h - 1);
		}
		else
		{
			x = Random.Range(0, 2) * (w - 1);
			z = Random.Range(0, h / 2) * 2 + 1;
		}
		Destroy(walls[x, z]);
		Place(exitPrefab, x, z, "box");
	}

	/// <summary>
	/// Adds the next segment on the -z side, where the wave drives the ball: its near row lands on
	/// this far row, so this gap leads into its room. Segments share one size.
	/// </summary>
	public void MazeTrial ()
	{
		Instantiate(segmentPrefab, trial.transform.position + Vector3.back * (h - 1), Quaternion.identity);
	}
}
