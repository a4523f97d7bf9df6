/*
 * Checks that the chosen cube skin, ball and background reach the scene's materials and that the
 * music follows scene loads and clip switches. Each test opens the game and loads a scene, then
 * sets GameManager fields or calls its methods. It advances the clock with Engine.Frame or
 * Engine.Run and asserts on materials, the HueShift and ScrollingUVs components, or the
 * GameManager's AudioSource. Every test ends by requiring Engine.errors to be empty.
 */
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LookAndSoundTests : GameTest
{
	static GameManager G => GameManager.instance;

	// the chosen skin, ball and background are put on, hue shifts and scrolling follow them
	[Fact]
	public void SkinsBallAndBackgroundShown ()
	{
		Open ();
		Load ("MazeRandom");
		// The wall gets no material of its own and is found only by its "Mesh" tag, so the later
		// Same checks show that the skin material was put on every tagged mesh.
		GameObject wall = new GameObject ("Wall") { tag = "Mesh" };
		wall.AddComponent<MeshRenderer> ();
		MeshRenderer back = new GameObject ("Back").AddComponent<MeshRenderer> ();
		back.gameObject.AddComponent<BackgroundUpdate> ().repeating = true;
		Material cube1 = Layout.cubeMaterials[1];
		Color cube1Color = cube1.color;
		G.skins = 1; G.ball = 9; G.backgrounds = 8;
		Engine.Frame ();
		Assert.Same (cube1, G.cubeSkin.GetComponent<Renderer> ().sharedMaterial);
		Assert.Same (cube1, wall.GetComponent<Renderer> ().sharedMaterial);
		Assert.Same (Layout.centerTextures[1], Layout.centerSkin.mainTexture);
		Assert.Same (Layout.ballTextures[9], Layout.ballMaterial.mainTexture);
		Assert.Same (Layout.ballTextures[9], Layout.trailMaterial.mainTexture);
		Renderer bg = Layout.snapCam.background.GetComponent<Renderer> ();
		Assert.StartsWith ("Background8", bg.material.name);
		Assert.StartsWith ("Background8", back.material.name);
		HueShift hue = G.GetComponent<HueShift> ();
		Assert.True (hue.enabled && hue.cubeHue && hue.playerHue && hue.backgroundHue);
		Color c = cube1.color;
		Engine.Run (1f);
		Assert.NotEqual (c, cube1.color);
		Assert.Equal (cube1.color, Layout.ballMaterial.color);
		Assert.Equal (cube1.color, bg.material.color);

		ScrollingUVs uv = GameObject.FindWithTag ("CenterBox").GetComponent<ScrollingUVs> ();
		SliderValue slider = new GameObject ("Slider").AddComponent<SliderValue> ();
		// SkinValue and BackgroundValue take floats, and the fraction is dropped: 7.9 selects cube
		// material 7 and 3.2 selects background 3, as the asserts after the run show.
		slider.SkinValue (7.9f);
		slider.BackgroundValue (3.2f);
		G.ball = 0;
		Engine.Run (1.5f);
		Assert.Same (Layout.cubeMaterials[7], wall.GetComponent<Renderer> ().sharedMaterial);
		Assert.StartsWith ("Background3", back.material.name);
		Assert.Equal (cube1Color, cube1.color);
		Assert.False (hue.enabled);
		Assert.True (uv.enabled);
		Assert.NotEqual (Vector2.zero, Layout.centerSkin.GetTextureOffset ("_MainTex"));
		// Skins 9 and 10 keep the centre box's ScrollingUVs running, while skin 0 turns it off and
		// resets the texture offset to zero.
		foreach (int skin in new[] { 9, 10, 0 })
		{
			slider.SkinValue (skin);
			Engine.Frame ();
			Assert.Equal (skin != 0, uv.enabled);
		}
		Assert.Equal (Vector2.zero, Layout.centerSkin.GetTextureOffset ("_MainTex"));
		Assert.Empty (Engine.errors);
	}

	// menu track, a random level song with the next one scheduled, fades, SwitchAudio(clip)
	[Fact]
	public void MusicFollowsScenesAndSwitches ()
	{
		Open ();
		AudioSource s = G.sound;
		Load ("Menu");
		Assert.Same (Layout.clips[0], s.clip);
		Assert.False (G.IsInvoking ("ChangeMusic"));
		Load ("MazeRandom", 1f);
		AudioClip song = G.currentClip;
		Assert.NotSame (Layout.clips[0], song);
		Assert.True (G.IsInvoking ("ChangeMusic"));
		// Right after the level loads, the menu clip still plays at a partial volume, so the new
		// song takes over only after the fade.
		Assert.Same (Layout.clips[0], s.clip);
		Assert.InRange (s.volume, 0.2f, 0.8f);
		Engine.Run (3f);
		Assert.Same (song, s.clip);
		Assert.True (s.enabled);
		Assert.Equal (0.5, s.volume, 3);

		Engine.Run (song.length - 4f);
		Assert.NotSame (song, G.currentClip);
		Assert.True (G.IsInvoking ("ChangeMusic"));
		Engine.Run (4f);
		Assert.Same (G.currentClip, s.clip);

		AudioClip tower = AudioClip.Create ("Tower", 44100 * 30, 2, 44100, false);
		G.SwitchAudio (tower);
		Engine.Run (4f);
		Assert.Same (tower, s.clip);
		Load ("Menu", 4f);
		Assert.Same (Layout.clips[0], s.clip);
		Assert.False (G.IsInvoking ("ChangeMusic"));

		// leaving a level while its song still fades in
		Load ("MazeRandom", 1.2f);
		Load ("Menu", 2f);
		Assert.Same (Layout.clips[0], s.clip);
		Assert.Equal (0.5, s.volume, 3);

		// with one level song, the next random song is that song again
		G.audioClips = new[] { Layout.clips[0], song };
		G.currentClip = song;
		Assert.True (Task.Run (() => G.SwitchAudio (null)).Wait (2000));
		Assert.Same (song, G.currentClip);
		Assert.Empty (Engine.errors);
	}
}
