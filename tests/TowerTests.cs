/*
 * Plays the final level through to the credits in a Tower scene. The lambda given to Lv.hook adds
 * a TowerCam, two world-change markers, a FinalTunnel with its credits, and a firework. Locals
 * captured by that lambda let the assertions reach those objects afterwards. A FinalLevelClick tap
 * loads level 36, and timed Engine.Run calls then step through the camera flips, the save, the
 * flight and the credit pages in order.
 */
using UnityEngine;
using Xunit;

public class TowerTests : GameTest
{
	public TowerTests () { Lv.Scene ("Tower"); }

	[Fact]
	public void FinalLevelOpensTowerWhoseTunnelEndsInCredits ()
	{
		TowerCam tc = null; FinalTunnel ft = null; GameObject c0 = null, c1 = null, next = null;
		// One-sample clips are enough because only their identity is compared.
		AudioClip tower = AudioClip.Create ("T", 1, 1, 1, false), fin = AudioClip.Create ("F", 1, 1, 1, false);
		Lv.hook = () => {
			GameObject U (string n, bool on = true, Transform t = null) { return Lv.O (n, parent: t, on: on); }
			tc = Lv.cam.gameObject.AddComponent<TowerCam> (); Lv.p.towerCamScript = tc;
			// The markers sit at x 0 and 3 on the way to x 9, and the tunnel is at x 6.
			Lv.Tagged ("ChangeWorldDown", new Vector3 (0, -0.1f, -2));
			Lv.Tagged ("ChangeWorldUp", new Vector3 (3, -0.1f, -2));
			ft = Lv.O ("Tunnel", new Vector3 (6, -0.1f, -2), box: true).AddComponent<FinalTunnel> ();
			ft.fakePlayer = U ("Fake", false); ft.anim = U ("Anim").AddComponent<Animator> (); ft.camScript = tc;
			ft.coins = U ("Coins"); ft.pause = U ("Pause"); ft.lightz = U ("Lights", false); ft.finalMusic = fin; ft.towerMusic = tower;
			ft.credits = U ("Credits", false);
			FlowOutScript f = ft.credits.AddComponent<FlowOutScript> ();
			// The two credit pages are children of credits and start hidden, and they are shown
			// one at a time.
			f.credits = new[] { c0 = U ("C0", false, ft.credits.transform), c1 = U ("C1", false, ft.credits.transform) };
			f.timer = 3; f.anim = ft.credits.AddComponent<Animator> (); f.nextTitle = next = U ("Next", false);
			GameObject w = Lv.O ("Firework", tag: "Firework");
			w.AddComponent<ParticleSystem> ().playOnAwake = false; w.AddComponent<AudioSource> ();
			FireWorkRepeat fw = w.AddComponent<FireWorkRepeat> ();
			// With shoot set and a one-second start delay, the firework is expected to spawn
			// clones while the credits play.
			fw.shoot = true; fw.startDelay = 1; fw.child = U ("Spark", true, w.transform).transform;
		};
		Open ();
		GameObject b = new GameObject ("Final");
		b.transform.position = new Vector3 (2, 0, -5);
		b.AddComponent<BoxCollider> ();
		b.AddComponent<ScrollUp> ().list = b.transform;
		FinalLevelClick fl = b.AddComponent<FinalLevelClick> ();
		fl.scene = "Tower"; fl.level = 36; fl.fade = Layout.fade.gameObject;
		// One frame lets the new components start before the click.
		Engine.Frame ();
		Lv.Click (b.transform.position);
		Engine.Run (2f);
		GameManager g = GameManager.instance;
		// Entering the level is expected to turn the tunnel lights on and hide the coins, as
		// FinalTunnel's startup does in StartTests.
		Assert.True (Lv.Now == "Tower" && g.level == 36 && ft.lightz.activeSelf && !ft.coins.activeSelf);
		Assert.True (g.currentClip == tower && !g.IsInvoking ("ChangeMusic"));
		Vector3 end = new Vector3 (9, -0.1f, -2);
		Transform p = Lv.p.transform, cam = tc.transform;
		// Past ChangeWorldDown the camera is expected below the player; past ChangeWorldUp it is
		// expected above.
		Lv.Hold (end, () => tc.worldDown);
		Engine.Run (1f);
		Assert.True (cam.position.y < p.position.y);
		Lv.Hold (end, () => !tc.worldDown);
		Engine.Run (1f);
		Assert.True (cam.position.y > p.position.y);
		Lv.Hold (end, () => !ft.pause.activeSelf);
		Assert.True (g.finalMazeComplete);
		// Reopening the file shows SaveGame wrote FinalMazeComplete and BestTime35 to disk, not
		// only to memory.
		PlayerPrefs.Use (prefs); // read back from the file
		Assert.Equal ((1, g.bestTimes[35]), (PlayerPrefs.GetInt ("FinalMazeComplete"), PlayerPrefs.GetFloat ("BestTime35")));
		// lastTime falls within one second below levelTime × 5, for example 39 to 40 for a level
		// time of 8.
		Assert.InRange (g.lastTime, Lv.p.levelTime * 5 - 1, Lv.p.levelTime * 5);
		Engine.Run (0.6f);
		Assert.False (p.gameObject.activeSelf || tc.enabled);
		Assert.True (ft.fakePlayer.activeSelf && ft.anim.GetBool ("Fly") && g.currentClip == fin);
		Engine.Run (2f);
		Assert.True (ft.credits.activeSelf);
		Engine.Run (1.1f);
		// 1.1 s into the credits only the first page is showing.
		Assert.True (c0.activeSelf && !c1.activeSelf);
		Engine.Run (5.5f);
		Assert.True (next.activeSelf && !ft.credits.activeSelf);
		// The firework is expected to have spawned one or two clones, each set to play on awake.
		Assert.InRange (GameObject.FindGameObjectsWithTag ("Firework").Length, 2, 3);
		Assert.True (GameObject.Find ("Firework(Clone)").GetComponent<ParticleSystem> ().playOnAwake);
		Assert.Empty (Engine.errors);
	}
}
