/*
 * Tests the menu's cube skin shop and a level's pause-menu upgrades. LayoutKit gives short
 * builders for objects and components. Shop puts three CubeScale tiles priced 250 on a ShopSlider
 * and wires a BackButton and a PurchaseScript to them, and Drag moves the simulated mouse along
 * the slider's row. Upgrades builds an Upgrades panel over the level's SnapCam. Tests spend coins
 * through GameManager and check the texts, player values and saved PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LayoutKit;

// Layout helpers of ShopTests and UnlockTests.
static class LayoutKit
{
	/// <summary>
	/// The parent is set with worldPositionStays false, so the object keeps an identity local
	/// transform under p; it is then switched on or off.
	/// </summary>
	public static GameObject O (string n, Transform p = null, bool on = true)
	{
		var g = new GameObject (n);
		if (p) g.transform.SetParent (p, false);
		g.SetActive (on);
		return g;
	}
	public static T C<T> (string n, Transform p = null, bool on = true) where T : Component => O (n, p, on).AddComponent<T> ();
	public static GameObject Off (Transform p = null) => O ("x", p, false);
	public static GameObject F (string n) => GameObject.Find (n);
	public static GameManager gm => GameManager.instance;
}

public class ShopTests : GameTest
{
	ShopSlider slider;
	CubeScale[] tiles = new CubeScale[3];
	PurchaseScript buy;
	BackButton back;

	// The menu's cube shop: a slider at y 3 holding three skin tiles 6 apart.
	void Shop ()
	{
		Open ();
		slider = C<ShopSlider> ("CubeSlider", null, false);
		slider.transform.position = new Vector3 (0, 3, 0);
		slider.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (100, 2, 1);
		(slider.sensitivity, slider.slideLimit, slider.snapValue) = (0.5f, 12, 6);
		slider.defaultLight = O ("x"); slider.sliderLight = Off ();
		slider.slideCols = Off (); slider.blueShade = C<Animator> ("x");
		back = C<BackButton> ("Back");
		back.playerSliderAnim = back.cubeSliderAnim = back.backgroundSliderAnim = back.buttonParent = slider.blueShade;
		back.playerSlider = back.cubeSlider = back.backgroundSlider = slider;
		back.levelSelectWheel = F ("LevelSelectWheel"); back.levelSelect = F ("LevelSelect");
		back.cubeMaze = F ("3DMaze"); back.title = back.shopTitle = F ("Title");
		back.menuButtons = F ("MenuButtons"); back.slideCols = slider.slideCols;
		back.miniBackground = C<MeshRenderer> ("x");
		GameObject glassBreak = Engine.Prefab ("GlassBreak");
		for (int i = 0; i < 3; i++)
		{
			CubeScale t = tiles[i] = C<CubeScale> ("x", slider.transform);
			// Tiles 0, 1 and 2 sit at local x 0, 6 and 12, one snapValue apart, so centring tile i
			// means sliding to x -6i.
			t.transform.localPosition = new Vector3 (6 * i, 0, -1);
			t.gameObject.AddComponent<BoxCollider> ();
			(t.whichObject, t.skinValue, t.size, t.price, t.backButton) = ("cube", i, 1, 250, back.gameObject);
			t.glass = O ("x", t.transform); t.padlock = O ("x", t.transform);
			t.cost = C<TextMesh> ("x", t.transform).gameObject; t.glassBreak = glassBreak;
		}
		buy = C<PurchaseScript> ("x");
		buy.priceText = C<Text> ("x", buy.transform).gameObject;
		buy.notEnough = Off (buy.transform);
		buy.purchaseStuff = O ("x", buy.transform);
		Engine.Run (0.1f);
	}

	// Press on the slider row, move px a frame for frames, release.
	static void Drag (int frames, float px)
	{
		// 1024 = 640 + 128 * 3, the screen height of the slider at world y 3.
		Input.mousePosition = new Vector3 (360, 1024);
		Input.SetMouseButton (true);
		Engine.Frame ();
		for (int i = 0; i < frames; i++) { Input.mousePosition += new Vector3 (px, 0); Engine.Frame (); }
		Input.SetMouseButton (false);
		// The 1.5-second run after release lets any glide and snap finish before the asserts.
		Engine.Run (1.5f);
	}

	static Material Skin => gm.cubeSkin.GetComponent<Renderer> ().sharedMaterial;

	[Fact]
	public void FlickGlidesSnapsPreviewsBuysAndBackRestores ()
	{
		Shop ();
		gm.skinUnlock[2] = true;
		slider.gameObject.SetActive (true);
		Drag (3, -128); // a quick flick of 3 units: 6 by drag, the rest by glide
		Assert.Equal (-12, slider.transform.localPosition.x, 3); // on its slot
		// Centring tile 2 sets gm.skins to 2 and shows its material even though it is not bought
		// yet.
		Assert.Equal (2, gm.skins);
		Assert.Same (Layout.cubeMaterials[2], Skin);

		Drag (0, 0); // tap the centred tile
		Assert.True (buy.gameObject.activeSelf);
		Assert.Equal ("250c", buy.priceText.GetComponent<Text> ().text);
		buy.Purchase ();
		Assert.True (buy.notEnough.activeSelf);
		Assert.False (buy.purchaseStuff.activeSelf || gm.skinBought[2]);

		// Paying the 250 price out of 300 coins leaves 50, which is saved along with SkinBought2 =
		// 1.
		gm.AddCoin (300, false);
		buy.Purchase ();
		Assert.True (gm.skinBought[2]);
		Assert.False (buy.gameObject.activeSelf || tiles[2].glass.activeSelf || tiles[2].cost.activeSelf);
		Assert.NotNull (F ("GlassBreak(Clone)"));
		Assert.Equal ((50, 50, 1), (gm.coins, PlayerPrefs.GetInt ("Coins"), PlayerPrefs.GetInt ("SkinBought2")));

		back.Back (); // leaves without choosing: the saved skin comes back
		Assert.Equal (0, gm.skins);
		Assert.Same (Layout.cubeMaterials[0], Skin);
		Engine.Run (1);
		Assert.False (slider.gameObject.activeSelf || back.gameObject.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("CurrentSkin"));
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void SlowDragSnapsAndTapOnBoughtSkinChoosesIt ()
	{
		Shop ();
		// Tile 1 is already bought, so tapping it chooses it instead of opening the purchase
		// panel.
		gm.skinUnlock[1] = gm.skinBought[1] = true;
		slider.gameObject.SetActive (true);
		Drag (15, -25.6f); // 3 units in half a second
		// Moved slowly over the same 3 units, the slider snaps to the nearer slot at -6 with no
		// glide, unlike the flick.
		Assert.Equal (-6, slider.transform.localPosition.x, 3);
		Assert.Equal (1, gm.skins);
		Drag (0, 0);
		Assert.False (buy.gameObject.activeSelf || slider.gameObject.activeSelf);
		Assert.Equal ((1, 1, 1), (gm.skins, gm.savedCubeSkin, PlayerPrefs.GetInt ("CurrentSkin")));
		Assert.Empty (Engine.errors);
	}

	Upgrades upg;

	// A level's pause-menu upgrades, with the level's SnapCam.
	void Upgrades ()
	{
		Open ();
		Load ("MazeRandom");
		upg = C<Upgrades> ("x", null, false);
		upg.button = O ("x"); upg.camScript = Layout.snapCam; upg.anim = upg.gameObject.AddComponent<Animator> ();
		upg.maxRank = Off ();
		upg.cost = new int[3]; upg.notEnough = new GameObject[3];
		upg.actualText = new Text[3]; upg.price = new Text[3]; upg.rank = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			upg.notEnough[i] = Off ();
			(upg.actualText[i], upg.price[i], upg.rank[i]) = (C<Text> ("x"), C<Text> ("x"), C<Text> ("x"));
		}
	}

	/// <summary>
	/// Row i's shown value, price and rank texts: row 0 is the trail, 1 the power-up and 2 the view
	/// size.
	/// </summary>
	void Shows (int i, string value, string price, string rank)
	{
		Assert.Equal ((value, price, rank), (upg.actualText[i].text, upg.price[i].text, upg.rank[i].text));
	}

	[Fact]
	public void UpgradesAndZoom ()
	{
		Upgrades ();
		gm.AddCoin (200, false);
		upg.gameObject.SetActive (true);
		Engine.Frame ();
		Assert.False (Layout.player.gameStart);
		Shows (0, "4 Meters", "1c", "Rank 1");
		Shows (1, "10 Seconds", "5c", "Rank 1");
		Shows (2, "12 x 12", "100c", "Rank 1");

		upg.UpgradeTrail ();
		upg.UpgradePowerUp ();
		upg.UpgradeFOV ();
		Shows (0, "6 Meters", "3c", "Rank 2");
		Shows (1, "10.5 Seconds", "7c", "Rank 2");
		Shows (2, "14 x 14", "125c", "Rank 2");
		// Coins: 200 - 1 - 5 - 100 = 94, each upgrade paid at the price shown before it.
		Assert.Equal ((94, 6f, 10.5f, 14f), (gm.coins, Layout.player.trailTime, Layout.player.powerUpTime, Layout.camera.orthographicSize));
		Assert.Equal ((6, 10.5f, 14, 94), (PlayerPrefs.GetInt ("TrailTime"), PlayerPrefs.GetFloat ("PowerTime"), PlayerPrefs.GetInt ("FOV"), PlayerPrefs.GetInt ("Coins")));

		SnapCam cam = Layout.snapCam;
		// Two LowerFOV steps take the view from 14 to 12 and rescale the background to 2.4; two
		// RaiseFOV steps bring it back to 14.
		cam.LowerFOV (); cam.LowerFOV ();
		Assert.Equal ((12, 12f), (gm.currentFOV, Layout.camera.orthographicSize));
		Assert.Equal (Vector3.one * 2.4f, cam.background.transform.localScale);
		cam.RaiseFOV (); cam.RaiseFOV ();
		Assert.Equal (14, gm.currentFOV);
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void UpgradeRanksNotEnoughAndTopView ()
	{
		Upgrades ();
		gm.playerTrailTime = 8; gm.playerPowerUpTime = 11; gm.playerFOV = gm.currentFOV = 28;
		upg.gameObject.SetActive (true);
		Engine.Frame ();
		Shows (0, "8 Meters", "5c", "Rank 3");
		Shows (1, "11 Seconds", "9c", "Rank 3");
		Shows (2, "28 x 28", "300c", "Rank 9");

		gm.AddCoin (8, false);
		// Only the trail upgrade at 5c fits the 8 coins, leaving 3; the power-up at 9c and the
		// view at 300c fail and show notEnough, which is hidden again within 2.1 seconds.
		upg.UpgradeTrail (); upg.UpgradePowerUp (); upg.UpgradeFOV ();
		Assert.Equal ((10, 11f, 28, 3), (gm.playerTrailTime, gm.playerPowerUpTime, gm.playerFOV, gm.coins));
		Assert.False (upg.notEnough[0].activeSelf);
		Assert.True (upg.notEnough[1].activeSelf && upg.notEnough[2].activeSelf);
		Engine.Run (2.1f);
		Assert.False (upg.notEnough[1].activeSelf || upg.notEnough[2].activeSelf);

		gm.AddCoin (997, false);
		// 3 + 997 - 300 leaves 700; the view reaches 30, the top rank, so maxRank shows and the
		// price text is hidden.
		upg.UpgradeFOV ();
		Assert.Equal ((30, 700), (gm.playerFOV, gm.coins));
		Assert.True (upg.maxRank.activeSelf);
		Assert.False (upg.price[2].gameObject.activeSelf);
		upg.UpgradeFOV (); // at the top rank a click does nothing
		Assert.Equal ((30, 30, 700), (gm.playerFOV, gm.currentFOV, gm.coins));
		Assert.Empty (Engine.errors);
	}
}
