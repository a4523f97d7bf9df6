// The host's part: lays out the scenes (Layout), runs the engine stand-in's frame loop and feeds it
// input, as a player would: menu, then the random maze, holding the mouse where the ball should go.
// Usage: dotnet run --project example [-- prefs-file]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

PlayerPrefs.Use (args.Length > 0 ? args[0] : null);
Console.WriteLine ($"Prefs file {(args.Length > 0 ? args[0] : "PlayerPrefs.json")}: saved progress {(PlayerPrefs.HasKey ("Coins") ? "found" : "none (first run)")}");
Layout.Register ();
Engine.Open ("LoadMenu");
Engine.Run (1f);
SceneManager.LoadScene ("Menu"); // as the loading scene does
Engine.Run (2f);

GameManager gm = GameManager.instance;
Console.WriteLine ($"Progress: coins {gm.coins}, rolls {gm.rolls}, random maze size {gm.randomMazeSize}, upgrades trail {gm.playerTrailTime} s, "
	+ $"power-up {gm.playerPowerUpTime} s, view {gm.playerFOV}; first-run swipe hint shown: {gm.swipe.activeSelf}");
Console.WriteLine ($"Menu: music {gm.currentClip.name} (playing {gm.sound.clip?.name})");

// the menu's Fade takes the player to the random maze
Layout.fade.level = "MazeRandom";
Layout.fade.FadeMe ();
RunUntil (() => SceneManager.GetActiveScene ().name == "MazeRandom" && Layout.player.gameStart, 10);
Console.WriteLine ($"MazeRandom: music {gm.currentClip.name} (playing {gm.sound.clip?.name})");
MoveToMouse ball = Layout.player;

for (int round = 1; round <= 2; round++)
{
	mazegen maze = GameObject.FindWithTag ("mazegenerator").GetComponent<mazegen> ();
	Vector3 sw = GameObject.FindWithTag ("Switch").transform.position, start = ball.transform.position;
	Console.WriteLine ($"Maze {round}: {maze.width}x{maze.height}, {maze.transform.childCount - 1} walls, switch at {sw}; ball released at {start}");
	if (round == 2) break;
	// hold the mouse on the switch until it opens the exit, then on the exit and out of it
	Input.SetMouseButton (true);
	Hold (() => sw, () => GameObject.FindWithTag ("box"), 15);
	Transform exit = GameObject.FindWithTag ("box").transform;
	Vector3 e = exit.position, c = maze.transform.Cast<Transform> ().Aggregate (Vector3.zero, (s, t) => s + t.position) / maze.transform.childCount;
	Vector3 outward = Mathf.Abs (e.x - c.x) > Mathf.Abs (e.z - c.z) ? new Vector3 (Math.Sign (e.x - c.x), 0, 0) : new Vector3 (0, 0, Math.Sign (e.z - c.z));
	Console.WriteLine ($"  switch reached at {ball.transform.position}: exit opened at {e}");
	Hold (() => e, () => Flat (ball.transform.position - e).magnitude < 0.3f, 10);
	Hold (() => e + outward * 3, () => ball.winner, 10);
	Input.SetMouseButton (false);
	Console.WriteLine ($"  ball left the maze at {ball.transform.position}: won in {ball.levelTime:0.0} s");
	RunUntil (() => !ball.winner && ball.gameStart, 10);
	Console.WriteLine ($"  next random level {gm.randomLevel}, random maze size {gm.randomMazeSize}");
}
Console.WriteLine ($"Coins {gm.coins}, rolls {gm.rolls}");

Application.Quit (); // OnApplicationQuit, PlayerPrefs saved
Console.WriteLine ($"Quit; progress saved. Engine errors: {Engine.errors.Count}");
foreach (Exception x in Engine.errors.Take (3)) Console.WriteLine ("  " + x.GetType ().Name + ": " + x.Message + x.StackTrace?.Split ('\n')[0]);
return 0;

static void RunUntil (Func<bool> done, float seconds)
{
	for (float t = 0; t < seconds && !done (); t += Engine.frameTime) Engine.Frame ();
}

// Keeps the (held) mouse over a world point, through the main camera, until done.
static void Hold (Func<Vector3> target, Func<bool> done, float seconds)
{
	for (float t = 0; t < seconds && !done (); t += Engine.frameTime)
	{
		Camera cam = Camera.main;
		Vector3 l = Quaternion.Inverse (cam.transform.rotation) * (target () - cam.transform.position);
		float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
		Input.mousePosition = new Vector3 ((l.x / w + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, 0);
		Engine.Frame ();
	}
}

static Vector3 Flat (Vector3 v) { return new Vector3 (v.x, 0, v.z); }
