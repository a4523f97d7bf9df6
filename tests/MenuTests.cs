/*
 * Builds the level menu from bare GameObjects and drives it with simulated taps and drags to check
 * level previews, locks and list scrolling. Menu wires a StartButton to its preview, stars, fade
 * and a ScrollUp list. Level adds ClickLevel boxes to that list, and Tap presses and releases over
 * a box. Tests then read GameManager fields, texts, button state and renderer materials.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	StartButton sb;
	GameObject beforeMaze;
	Transform list;
	int levels;
	/// <summary>
	/// Renderers' sharedMaterial is compared with these by reference to see which levels and stars
	/// were marked.
	/// </summary>
	readonly Material unlocked = new Material (), gold = new Material (), plain = new Material ();

	static GameObject Go (string n, Transform p = null, bool active = true)
	{
		GameObject g = new GameObject (n);
		if (p) g.transform.SetParent (p, false);
		g.SetActive (active);
		return g;
	}

	static T Add<T> (string n, Transform p = null) where T : Component => Go (n, p).AddComponent<T> ();

	// the menu with the level list (ScrollUp), the start preview (StartButton, MazePreview, LevelStars)
	void Menu ()
	{
		Open ();
		list = Add<ScrollUp> ("Levels").transform;
		list.GetComponent<ScrollUp> ().list = list;
		sb = Add<StartButton> ("Start");
		sb.gameObject.AddComponent<Image> ();
		sb.gameObject.AddComponent<Button> ();
		sb.fade = Layout.fade.gameObject;
		sb.title = Add<Text> ("Title"); sb.bestTime = Add<Text> ("Best");
		sb.submitTimeButton = Go ("Submit", null, false);
		sb.sliderCol = Add<BoxCollider> ("RowCol"); sb.sliderCol.enabled = false;
		sb.transBlack = Go ("TransBlack", null, false);
		sb.beforeMaze = beforeMaze = Go ("BeforeMaze", null, false);
		sb.sliderScript = Go ("RowSlider", null, false).AddComponent<ShopSlider> ();
		sb.mazePreview = Go ("Preview", null, false);
		MazePreview p = sb.previewScript = sb.mazePreview.AddComponent<MazePreview> ();
		p.slider = list.gameObject; p.startScript = sb; p.cubeNum = Add<Text> ("CubeNum");
		for (int i = 1; i <= Layout.Levels; i++) p.listOfNames.Add ("Maze " + i);
		LevelStars ls = sb.levelStars = Add<LevelStars> ("Stars");
		ls.gold = gold; ls.plain = plain;
		ls.stars = new Renderer[] { Add<MeshRenderer> ("S0"), Add<MeshRenderer> ("S1"), Add<MeshRenderer> ("S2") };
	}

	// a level box on the list, in front of the camera, one above another
	ClickLevel Level (int n, bool cube = false, bool sphere = false)
	{
		GameObject g = Go ("Level" + n, list);
		// levels counts the boxes placed so far: the first sits at local y -3, the next at -1.8,
		// then -0.6, all at z -5 in front of the camera.
		g.transform.localPosition = new Vector3 (0, levels++ * 1.2f - 3, -5);
		g.AddComponent<BoxCollider> ();
		g.AddComponent<MeshRenderer> ();
		g.AddComponent<AllStarsComplete> ().levelNum = n;
		ClickLevel c = g.AddComponent<ClickLevel> ();
		c.cubeMaze = cube; c.sphereMaze = sphere; c.unlocked = unlocked;
		c.fade = Layout.fade.gameObject; c.startButton = sb; c.beforeMaze = beforeMaze;
		return c;
	}

	static void Tap (Component c)
	{
		Engine.Run (0.3f);
		// Screen y is 640 + 128 * world y at centre x 360, so a box at y -3 is tapped at pixel
		// height 256.
		Input.mousePosition = new Vector3 (360, 640 + 128 * c.transform.position.y);
		Input.SetMouseButton (true);
		Engine.Frame (); Engine.Frame ();
		Input.SetMouseButton (false);
		Engine.Frame ();
	}

	[Fact] // a tap on an open level shows its preview (title, record, stars, submit); Start fades into its scene
	public void TapLevelPreviewThenStartLoadsIt ()
	{
		Menu ();
		GameManager gm = GameManager.instance;
		gm.totalStars = 3; gm.completedLevels[2] = gm.completedTimes[2] = true; gm.bestTimes[2] = 62;
		gm.pause.SetActive (true);
		PlayGamesPlatform.Instance.Authenticate (null);
		ClickLevel l = Level (3);
		l.scene = "Level3";
		Tap (l);
		Assert.True (beforeMaze.activeSelf && sb.mazePreview.activeSelf && sb.transBlack.activeSelf && sb.submitTimeButton.activeSelf && sb.sliderCol.enabled);
		Assert.False (gm.pause.activeSelf);
		Assert.Equal (3, gm.level);
		Assert.Equal ("Maze 3", sb.title.text);
		Assert.Equal ("Record Time: 12.4s", sb.bestTime.text);
		// One digit per star, 1 where the star got the gold material; with completion and a best
		// time marked at index 2, level 3 shows two gold stars out of three.
		Assert.Equal ("110", string.Concat (sb.levelStars.stars.Select (s => s.sharedMaterial == gold ? 1 : 0)));
		Engine.Run (0.6f);
		Assert.Equal ("3/108", sb.previewScript.cubeNum.text);
		Assert.False (list.gameObject.activeSelf);
		Engine.AddScene ("Level3", () =>
		{
			GameObject c = Go ("C"), b = Go ("B");
			c.tag = "CenterBox"; b.tag = "Background";
			c.AddComponent<ScrollingUVs> ().mat = Layout.centerSkin;
			b.AddComponent<MeshRenderer> ();
		});
		sb.StartLevel ();
		Engine.Run (1.5f);
		Assert.Equal ("Level3", SceneManager.GetActiveScene ().name);
		Assert.Empty (Engine.errors);
	}

	[Fact] // a flick that starts on an open level moves the list and opens nothing while it glides
	public void FlickFromOpenLevelOpensNothing ()
	{
		Menu ();
		ScrollUp su = list.GetComponent<ScrollUp> ();
		(su.sensitivity, su.slideLimit, su.sliderStop, su.snapValue) = (1, 100, 0.1f, 1);
		// A large collider on the list itself lets the press land on the list as well as on the
		// level box.
		list.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (100, 100, 1);
		ClickLevel l = Level (1);
		Tap (l); // a tap opens it
		Assert.True (beforeMaze.activeSelf);
		beforeMaze.SetActive (false);
		Engine.Run (0.3f);
		Input.mousePosition = new Vector3 (360, 640 + 128 * l.transform.position.y);
		Input.SetMouseButton (true);
		// Moving 64 pixels a frame over three frames is a flick: after release the list still has
		// slideForce above sliderStop, and the level the flick began on stays closed.
		for (int i = 0; i < 3; i++) { Engine.Frame (); Input.mousePosition += new Vector3 (0, 64); }
		Input.SetMouseButton (false);
		Engine.Frame ();
		Assert.True (su.slideForce > 0.1f);
		Assert.False (beforeMaze.activeSelf);
		Assert.Empty (Engine.errors);
	}

	[Fact] // a quick tap on the horizontal row, with no drag frame, leaves it in place; a flick glides it
	public void HorizontalRowTapStaysFlickGlides ()
	{
		Open ();
		ScrollHorizontal row = Add<ScrollHorizontal> ("Row");
		row.transform.localPosition = new Vector3 (0, 0, -5);
		row.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (100, 1, 1);
		(row.sensitivity, row.slideLimit) = (1, -100);
		Engine.Frame ();
		Input.mousePosition = new Vector3 (360, 640);
		Input.SetMouseButton (true); Engine.Frame ();
		// Press and release are one frame apart with an 8-pixel move between them, so no frame
		// sees a drag and the row must stay where it started.
		Input.mousePosition += new Vector3 (8, 0);
		Input.SetMouseButton (false); Engine.Run (0.5f);
		Assert.Equal (new Vector3 (0, 0, -5), row.transform.localPosition);
		Input.SetMouseButton (true);
		for (int i = 0; i < 3; i++) { Engine.Frame (); Input.mousePosition -= new Vector3 (64, 0); }
		Input.SetMouseButton (false); Engine.Run (0.5f);
		Assert.InRange (row.transform.localPosition.x, -100, -2);
	}

	[Fact] // levels open by kind and stars, on the list (ClickLevel) and in the preview row (ScalePreviewMaze)
	public void LevelsLockedByStars ()
	{
		Menu ();
		GameManager gm = GameManager.instance;
		gm.cubeStars = 2; gm.sphereStars = 1; gm.totalStars = 3;
		// Levels 4 and 5 alternate across the plain, cube and sphere kinds, except that the sphere
		// pair is 21 and 22; with these star counts, only the first of each pair gets the unlocked
		// material.
		ClickLevel[] l = { Level (4), Level (5), Level (4, true), Level (5, true), Level (21, false, true), Level (22, false, true) };
		GameObject name = Go ("NameTrigger");
		name.tag = "NameTrigger";
		name.transform.position = new Vector3 (0, 50, 0);
		name.AddComponent<BoxCollider> ().isTrigger = true;
		name.AddComponent<Rigidbody> ();
		ScalePreviewMaze[] row = { Preview (4, 20), Preview (5, 0) };
		Engine.Run (0.2f);
		Assert.Equal ("101010", string.Concat (l.Select (c => c.GetComponent<Renderer> ().sharedMaterial == unlocked ? 1 : 0)));
		Tap (l[3]);
		Assert.False (beforeMaze.activeSelf);
		Tap (l[2]);
		Assert.True (beforeMaze.activeSelf);
		// Tapping unlocked cube level 4 opens the preview, but the row item for level 5 already
		// sits on the NameTrigger at (0, 50, 0), so level 5 is shown, locked, with a grey,
		// disabled Start.
		Engine.Run (0.1f);
		Assert.Equal (5, gm.level);
		Assert.Equal ("Maze 5", sb.title.text);
		Assert.False (sb.GetComponent<Button> ().enabled);
		Assert.Equal (Color.grey, sb.GetComponent<Image> ().color);
		// Swapping the two row items puts level 4 on the NameTrigger, which selects it and enables
		// Start.
		row[1].transform.position = row[0].transform.position;
		row[0].transform.position = name.transform.position;
		Engine.Run (0.1f);
		Assert.Equal (4, gm.level);
		Assert.True (sb.GetComponent<Button> ().enabled);
		Assert.Equal (Color.white, sb.GetComponent<Image> ().color);
		Assert.Empty (Engine.errors);
	}

	/// <summary>
	/// Row items are cube mazes at height 50 under the preview, the NameTrigger's height, so moving
	/// one in x decides which level it selects.
	/// </summary>
	ScalePreviewMaze Preview (int n, float x)
	{
		ScalePreviewMaze s = Add<ScalePreviewMaze> ("Row" + n, sb.mazePreview.transform);
		s.gameObject.AddComponent<BoxCollider> ();
		s.glass = s.gameObject.AddComponent<MeshRenderer> ();
		s.levelNum = n; s.cubeMaze = true; s.unlocked = unlocked;
		s.transform.position = new Vector3 (x, 50, 0);
		return s;
	}
}
