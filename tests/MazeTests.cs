/*
 * Builds mazes with mazegen, CircularMazeScript and colorscript, plays them, and checks their
 * layout and the game flow around them. Walls are read back as whole (x, z) cells relative to the
 * maze transform. Perfect checks the border and counts open cells and links. It then runs the
 * breadth-first Flood from the start cell (-2, -2) to prove the maze is one connected tree with
 * the switch in the deepest cell. Win steers the ball by holding the simulated mouse over world
 * points projected through the main camera, so input, movement, exit opening and the step to the
 * next maze are all exercised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Cell = System.ValueTuple<int, int>;

public class MazeTests : GameTest
{
	static GameObject G (string n, Vector3 p = default, string tag = "Untagged", GameObject parent = null)
	{
		GameObject g = new GameObject (n) { tag = tag };
		if (parent) g.transform.SetParent (parent.transform);
		g.transform.position = p;
		return g;
	}

	static Transform Tag (string t) { return GameObject.FindWithTag (t)?.transform; }
	static float Flat (Vector3 v) { return new Vector2 (v.x, v.z).magnitude; }
	/// <summary>
	/// Rounds the offset from the maze origin to whole units on x and z; y is ignored.
	/// </summary>
	static Cell At (Transform t, mazegen m) { Vector3 d = t.position - m.transform.position; return (Mathf.RoundToInt (d.x), Mathf.RoundToInt (d.z)); }
	/// <summary>
	/// Stops after 600 frames even if done never becomes true, so a stuck test fails at its next
	/// assert instead of hanging.
	/// </summary>
	static void Until (Func<bool> done) { for (int i = 0; i < 600 && !done (); i++) Engine.Frame (); }

	// Holds the mouse over a world point, through the main camera, until done.
	static void Hold (Vector3 at, Func<bool> done)
	{
		Input.SetMouseButton (true);
		for (int i = 0; i < 600 && !done (); i++)
		{
			Camera c = Camera.main;
			// An orthographic camera shows local y from -size to size across Screen.height pixels.
			// Scaling by Screen.height / size, then adding the screen size and halving, maps local
			// (0, 0) to the screen centre and local y = size to the top edge. The same scale
			// serves x, because orthographic pixels are square.
			Vector3 l = Quaternion.Inverse (c.transform.rotation) * (at - c.transform.position) * (Screen.height / c.orthographicSize);
			Input.mousePosition = new Vector3 (l.x + Screen.width, l.y + Screen.height) / 2;
			Engine.Frame ();
		}
	}

	// Plays a random maze: to the switch, to the exit it opens, out; returns the next maze once it starts.
	static mazegen Win ()
	{
		MoveToMouse b = Layout.player;
		Until (() => b.gameStart);
		// The hold over the switch ends as soon as an object tagged "box", the opened exit, can be
		// found.
		Hold (Tag ("Switch").position, () => Tag ("box"));
		Vector3 e = Tag ("box").position;
		Hold (e, () => Flat (b.transform.position - e) < 0.3f);
		// e * 2 points outward from the world origin through the exit, so the ball keeps moving
		// out of the maze until it is flagged winner.
		Hold (e * 2, () => b.winner);
		Input.SetMouseButton (false);
		Until (() => !b.winner && b.gameStart);
		return Tag ("mazegenerator").GetComponent<mazegen> ();
	}

	// Asserts a perfect w x h maze: full border, every open cell reached from the start cell (-2, -2),
	// cells - 1 links, walls tagged "Wall", the switch in the farthest cell. Returns walls and distances.
	static (HashSet<Cell>, Dictionary<Cell, int>) Perfect (mazegen m, int w, int h)
	{
		HashSet<Cell> walls = new HashSet<Cell> ();
		Cell sw = (99, 99);
		// Every child is either the switch or a wall; if no switch is found, sw stays (99, 99) and
		// the later dist[sw] lookup fails.
		foreach (Transform t in m.transform)
			if (t.tag == "Switch") sw = At (t, m); else { Assert.Equal ("Wall", t.tag); walls.Add (At (t, m)); }
		// x0 and z0 are the lowest wall cells, the maze's corner, so the grid spans x0 to x0 + w -
		// 1 and z0 to z0 + h - 1.
		int x0 = walls.Min (c => c.Item1), z0 = walls.Min (c => c.Item2), cells = 0, links = 0;
		Assert.Equal ((w - 1, h - 1), (walls.Max (c => c.Item1) - x0, walls.Max (c => c.Item2) - z0));
		for (int x = x0; x < x0 + w; x++)
			for (int z = z0; z < z0 + h; z++)
				if (!walls.Contains ((x, z)))
				{
					Assert.True (x > x0 && z > z0 && x < x0 + w - 1 && z < z0 + h - 1);
					cells++;
					// Each open cell counts only its links to the right and up, so every open pair
					// is counted once. A tree on n cells has n - 1 links, so with every cell
					// reached this rules out loops; for example, three open cells in an L give 2
					// links.
					links += (walls.Contains ((x + 1, z)) ? 0 : 1) + (walls.Contains ((x, z + 1)) ? 0 : 1);
				}
		Dictionary<Cell, int> dist = Flood (walls, c => true);
		Assert.Equal (cells, dist.Count);
		Assert.Equal (cells - 1, links);
		// The switch must sit at the largest path distance from the start; ties are allowed.
		Assert.Equal (dist.Values.Max (), dist[sw]);
		return (walls, dist);
	}

	// Path distances from the start cell (-2, -2) through open cells inside.
	static Dictionary<Cell, int> Flood (HashSet<Cell> walls, Func<Cell, bool> inside)
	{
		// Breadth-first order makes each stored distance the fewest steps; inside bounds the
		// search where walls leave it open.
		Dictionary<Cell, int> dist = new Dictionary<Cell, int> { [(-2, -2)] = 0 };
		Queue<Cell> q = new Queue<Cell> (dist.Keys);
		while (q.Count > 0)
		{
			var (x, z) = q.Dequeue ();
			foreach (Cell n in new[] { (x + 1, z), (x - 1, z), (x, z + 1), (x, z - 1) })
				if (inside (n) && !walls.Contains (n) && !dist.ContainsKey (n)) { dist[n] = dist[(x, z)] + 1; q.Enqueue (n); }
		}
		return dist;
	}

	[Fact]
	public void RandomMazeShowsSwitchOpensExitWinsIntoBiggerMazeAndSaves ()
	{
		Open ();
		GameManager gm = GameManager.instance;
		gm.randomLevel = 9;
		Load ("MazeRandom", 2.5f);
		MoveToMouse b = Layout.player;
		Assert.True (Flat (Layout.snapCam.transform.position - Tag ("Switch").position) < 0.1f);
		Assert.False (b.gameStart);
		Engine.Run (1);
		Assert.True (b.gameStart);
		Assert.Same (b.transform, Layout.snapCam.follow);
		mazegen m = Win ();
		// The first maze has been destroyed, so it compares false, and only the new generator
		// carries the tag.
		Assert.False (Layout.maze);
		Assert.Single (GameObject.FindGameObjectsWithTag ("mazegenerator"));
		Assert.Equal ((11, 11), (m.width, m.height));
		Assert.Equal (new Vector3 (-2, -0.1f, -2), b.transform.position);
		Assert.Equal ((10, 3), (gm.randomLevel, gm.randomMazeSize));
		Assert.True (AchievementManager.one.ach.Find (a => a.name == "Random 10").achieved);
		PlayerPrefs.Use (prefs); // read back from the file: the size the win grew to
		Assert.Equal (3, PlayerPrefs.GetInt ("RandomMazeLevel"));
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void MazeTrialAddsSegmentsDropsPassedOnesUntilTheWaveEndsTheRun ()
	{
		Open ();
		GameManager gm = GameManager.instance;
		GameObject p = G ("Player", new Vector3 (-2, -0.1f, -2), "Player");
		p.AddComponent<SphereCollider> ();
		p.AddComponent<Rigidbody> ();
		MoveToMouse mm = p.AddComponent<MoveToMouse> ();
		(mm.ball = G ("Ball", p.transform.position, "Ball", p)).AddComponent<SphereCollider> ();
		Wave wave = G ("Wave", new Vector3 (0, 0, 10), "Wave").AddComponent<Wave> ();
		wave.speed = 2;
		wave.gameObject.AddComponent<Rigidbody> ();
		BoxCollider wb = wave.gameObject.AddComponent<BoxCollider> ();
		wb.isTrigger = true;
		wb.size = new Vector3 (20, 2, 1);
		G ("DeadBar", wave.transform.position, "DeadBar", wave.gameObject);
		GameObject cg = G ("EscapeCam", new Vector3 (0, 20, 0));
		cg.SetActive (false);
		Camera cam = cg.AddComponent<Camera> ();
		SmoothLookAt look = cg.AddComponent<SmoothLookAt> ();
		look.escape = true; look.duration = 1; look.smoothZoom = 1;
		cg.SetActive (true);
		GameObject tile = G ("Tile", new Vector3 (-6, 0, 0));
		tile.AddComponent<MeshRenderer> ().sharedMaterial = Layout.powerGold;
		tile.AddComponent<BoxCollider> ().isTrigger = true;
		GameObject cube = tile.AddComponent<Activate> ().cube = G ("Cube", tile.transform.position, parent: tile);
		cube.AddComponent<MeshRenderer> ().enabled = false;
		Animator an = cube.AddComponent<Animator> ();
		an.enabled = false;
		PlayAnimation pa = cube.AddComponent<PlayAnimation> ();
		pa.cube = cube; pa.enabled = false;
		GameOverScript over = G ("GameOver").AddComponent<GameOverScript> ();
		over.glass = new Material ();
		TextMesh[] t = new TextMesh[4];
		for (int i = 0; i < 4; i++) t[i] = G ("T" + i, parent: over.gameObject).AddComponent<TextMesh> ();
		over.distance = t[0].gameObject; over.death = t[1].gameObject; over.coins = t[2].gameObject; over.score = t[3].gameObject;
		GameObject coinImage = G ("CoinImage");
		GameObject seg = G ("Segment", default, "Segment");
		ParentObject po = seg.AddComponent<ParentObject> ();
		po.box = seg.AddComponent<BoxCollider> ();
		po.box.isTrigger = true; po.box.enabled = false;
		po.box.center = new Vector3 (-1, 0, -1.5f); po.box.size = new Vector3 (9, 2, 8);
		mazegen mg = G ("Maze", default, "Untagged", seg).AddComponent<mazegen> ();
		mg.wallPrefab = Layout.wallPrefab; mg.segmentPrefab = seg;

		// After 1.5 seconds there should be two segments, the newer one 8 units further along
		// negative z.
		Engine.Run (1.5f);
		GameObject[] s = GameObject.FindGameObjectsWithTag ("Segment");
		Assert.Equal (-8, s.Last ().transform.position.z);
		Assert.Equal (2, s.Length);
		// the gap in the first segment's far row leads on to the next one's start cell
		HashSet<Cell> wl = new HashSet<Cell> (GameObject.FindGameObjectsWithTag ("Wall").Select (g => At (g.transform, mg)));
		// Flooding within a box that covers both segments must reach (-2, -10), the cell the
		// player is moved to next; the bounds keep the search from escaping through open edges.
		Assert.Contains ((-2, -10), Flood (wl, c => c.Item1 > -6 && c.Item1 < 4 && c.Item2 > -14 && c.Item2 < 3).Keys);
		p.transform.position = new Vector3 (-2, -0.1f, -10);
		Engine.Run (6);
		s = GameObject.FindGameObjectsWithTag ("Segment");
		// Reaching the second segment destroys the first one, which is the template itself, and a
		// third segment is added at z -16.
		Assert.False (seg);
		Assert.Equal (-16, s.Last ().transform.position.z);
		Assert.Equal (2, s.Length);
		Engine.Run (4);
		// The wave has passed z -8.5 near the player at z -10, and its speed has grown from 2 to
		// 2.05.
		Assert.True (wave.transform.position.z < -8.5f);
		Assert.Equal (2.05f, wave.speed, 3);
		Assert.True (over.gameObject.activeSelf);
		Assert.False (coinImage.activeSelf);
		Assert.Equal ((40, 200, 200), (gm.distance, gm.currentScore, gm.highScore));
		Assert.Equal ("40m|200", t[0].text + "|" + t[3].text);
		Assert.Equal (200, PlayerPrefs.GetInt ("HighScore"));
		gm.MazeTrialEnd (1);
		Assert.Equal (200, gm.highScore);
		Assert.InRange (cam.orthographicSize, 2, 13.9f);
		// The Activate tile's cube is lifted to y 80, visible with Fall set, and keeps the tile's
		// gold material.
		Assert.Equal (80, cube.transform.position.y);
		Assert.True (an.GetBool ("Fall") && cube.GetComponent<MeshRenderer> ().enabled);
		Assert.Same (Layout.powerGold, cube.GetComponent<MeshRenderer> ().sharedMaterial);
		Assert.Empty (Engine.errors);
	}

	static GameObject Block (string tag)
	{
		GameObject g = Engine.Prefab (tag);
		g.tag = tag;
		g.AddComponent<BoxCollider> ();
		return g;
	}

	[Fact]
	public void RingsWithGapsBlocksFromImageAndDestroyerClearsWalls ()
	{
		CircularMazeScript c = G ("Rings").AddComponent<CircularMazeScript> ();
		c.wedge = Engine.Prefab ("Wedge"); c.ringAmount = 2; c.distance = 3; c.boxes = new List<GameObject> ();
		Color blue = new Color (0, 0, 1), yellow = new Color (1, 1, 0);
		Texture2D img = new Texture2D (3, 2);
		// SetPixels fills rows from the bottom, so with xSize 3 the bottom row is blue, red, white
		// and the top row yellow, blue, black.
		img.SetPixels (new[] { blue, Color.red, Color.white, yellow, blue, Color.black });
		colorscript cs = G ("Image", new Vector3 (10, 0, 0)).AddComponent<colorscript> ();
		cs.xSize = 3; cs.imageToRead = img;
		cs.blue = blue; cs.red = Color.red; cs.green = new Color (0, 1, 0); cs.yellow = yellow;
		cs.blueCube = Block ("Wall"); cs.redCube = Block ("Red"); cs.greenCube = Block ("Green"); cs.yellowCube = Block ("Yellow");
		Engine.Frame ();
		// 2 pi r wedges a ring (19 at radius 3, 32 at 5), two taken out
		var rings = c.transform.Cast<Transform> ().GroupBy (t => Mathf.Round (t.position.magnitude * 100) / 100).ToDictionary (g => g.Key, g => g.Count ());
		Assert.Equal (new Dictionary<float, int> { [3] = 17, [5] = 30 }, rings);
		Func<string, string> pos = tag => string.Join (" ", GameObject.FindGameObjectsWithTag (tag).Select (g => g.transform.position));
		// Pixel 0 (blue) lands at (8, -2) and pixel 4 (blue) at (9, -1), one unit per pixel with
		// rows along z; white and black match no set colour and add no block.
		Assert.Equal ("(8.0, 0.5, -2.0) (9.0, 0.5, -1.0)", pos ("Wall"));
		// The 1.2-wide box centred on x 8.5 touches the wall at (8, -2) and the red block at (9,
		// -2), but only the wall is removed, and the destroyer is gone itself after 0.2 seconds.
		GameObject d = G ("Destroyer", new Vector3 (8.5f, 0.5f, -2));
		d.AddComponent<Rigidbody> ();
		BoxCollider db = d.AddComponent<BoxCollider> ();
		db.isTrigger = true; db.size = new Vector3 (1.2f, 1, 0.5f);
		d.AddComponent<Destroyer> ();
		Engine.Run (0.2f);
		Assert.False (d);
		Assert.Equal ("(9.0, 0.5, -1.0)", pos ("Wall"));
		Assert.Equal ("(9.0, 0.5, -2.0)|(8.0, 0.5, -1.0)|", pos ("Red") + "|" + pos ("Yellow") + "|" + pos ("Green"));
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void MazeIsPerfectWithSwitchFarthestAndExitOpensTheBorder ()
	{
		Open ();
		Load ("MazeRandom");
		// A second maze from the prefab, placed at x 40 away from the level's maze; its even sizes
		// 14 and 6 are expected to come out as a 13 by 5 grid, while the level maze's 9 stays 9.
		mazegen wide = UnityEngine.Object.Instantiate (Layout.mazePrefab, new Vector3 (40, 0, 0), Quaternion.identity).GetComponent<mazegen> ();
		wide.width = 14; wide.height = 6;
		Engine.Frame ();
		foreach (var (m, w, h) in new[] { (Layout.maze, 9, 9), (wide, 13, 5) })
		{
			var (walls, dist) = Perfect (m, w, h);
			// CreateExit turns one border wall into the exit tagged "box", so the wall count drops
			// by one and the exit cell was a wall cell.
			m.CreateExit ();
			Engine.Frame ();
			Cell e = At (m.transform.Cast<Transform> ().Single (t => t.tag == "box"), m);
			Assert.Equal (walls.Count - 1, m.transform.Cast<Transform> ().Count (t => t.tag == "Wall"));
			Assert.Contains (e, walls);
			// a border cell: open maze on one side, outside on the other
			Assert.Contains (new Cell[] { (1, 0), (-1, 0), (0, 1), (0, -1) }, d => dist.ContainsKey ((e.Item1 + d.Item1, e.Item2 + d.Item2))
				&& !walls.Contains ((e.Item1 - d.Item1, e.Item2 - d.Item2)) && !dist.ContainsKey ((e.Item1 - d.Item1, e.Item2 - d.Item2)));
		}
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void EachWonMazeIsTwoBiggerPerfectAndRandomSizeGrows ()
	{
		Open ();
		Load ("MazeRandom");
		GameManager gm = GameManager.instance;
		// Each win adds two per side to the prefab's 9, and the prefab itself stays unchanged.
		// After win i, upScale is 2i + 2, randomLevel is i and randomMazeSize is 2i - 1; win 3,
		// for example, gives a 15 by 15 maze, upScale 8 and size 5.
		for (int i = 1; i <= 3; i++)
		{
			Perfect (Win (), 9 + 2 * i, 9 + 2 * i);
			Assert.Equal (9, Layout.mazePrefab.GetComponent<mazegen> ().width);
			Assert.Equal ((2 * i + 2, i, 2 * i - 1), (Layout.player.upScale, gm.randomLevel, gm.randomMazeSize));
		}
		gm.randomMazeSize = 9; // ahead of level 4 (7): no growth
		gm.NextRandomLevel ();
		Assert.Equal (9, gm.randomMazeSize);
		Assert.Empty (Engine.errors);
	}
}
