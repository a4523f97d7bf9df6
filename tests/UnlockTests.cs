/*
 * Exercises the dice-roll unlock, the menu present paid out after an ad, and in-app purchases.
 * Unlocked builds a dice-and-spinner prefab in code. Dice wires a DiceManager to that prefab and
 * to a shared menu object. Present wires PresentUnlock, ClaimReward and LoadingAdText to one
 * another and to that DiceManager. Each test calls the components' public methods, steers physics
 * and input by hand, and checks GameManager fields against PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static LayoutKit;

public class UnlockTests : GameTest
{
	/// <summary>
	/// A material carrying only a name, which is how Faces later tells the face types apart.
	/// </summary>
	static Material M (string n) => new Material { name = n };

	// DiceManager's prefab; CreateDice's pose puts the stage of spinners at the world origin.
	static GameObject Unlocked (int bg, int cube, int ball)
	{
		GameObject root = Engine.Prefab ("Unlocked");
		DiceScript d = C<DiceScript> ("Dice", O ("Holder", root.transform).transform);
		d.gameObject.AddComponent<Rigidbody> (); d.gameObject.AddComponent<BoxCollider> ();
		d.speed = 100;
		d.faces = new Renderer[6];
		// All six faces start as DiceCoin with a disabled light child; the light on the face that
		// lands up is expected to switch on.
		for (int i = 0; i < 6; i++)
		{
			(d.faces[i] = C<MeshRenderer> ("Face", d.transform)).sharedMaterial = M ("DiceCoin");
			C<Light> ("Light", d.faces[i].transform).enabled = false;
		}
		d.faceTextures = new[] { M ("DiceBackground"), M ("DiceCube"), M ("DiceBall") };
		// The value order here is Ball, Background, Cube, unlike the texture order above.
		d.faceValues = new () { "Ball", "Background", "Cube" };
		(d.backgroundNum, d.cubeNum, d.ballNum) = (bg, cube, ball);
		d.rollText = O ("x", root.transform); d.blueStrip = Off (root.transform);
		Quaternion r = Quaternion.Inverse (Quaternion.Euler (0, 90, 125));
		Transform st = O ("Stage", root.transform).transform;
		st.localRotation = r; st.localPosition = r * new Vector3 (0, -1, 18);
		d.ballSpinner = Off (st); d.backgroundSpinner = Off (st); d.coinSpinner = Off (st);
		UnlockSpinner s = C<UnlockSpinner> ("CubeSpinner", st, false);
		d.cubeSpinner = s.gameObject;
		(s.whichObject, s.maxItems, s.spacing, s.yPos, s.spinLength) = ("Cube", 1, 2, 0, 20);
		// Indexed by unlock value, so the shown name must match cubeNames[v].
		s.cubeNames = new[] { "A", "B", "C", "D", "E" };
		(s.textScript = C<UnlockedText> ("x", st)).gameObject.AddComponent<TextMesh> ();
		s.unlockText1 = Off (st); s.unlockText2 = Off (st); s.backButton = Off (st);
		GameObject item = s.cube = Engine.Prefab ("Item");
		item.AddComponent<MeshRenderer> (); item.AddComponent<BoxCollider> ().isTrigger = true; item.AddComponent<Animator> ();
		GameObject child = item.AddComponent<ScaleSpinnerCube> ().child = Off (item.transform);
		child.AddComponent<MeshRenderer> (); child.AddComponent<Animator> ();
		GameObject sel = O ("Selector", st);
		sel.transform.localPosition = new Vector3 (0, 0, 120);
		sel.AddComponent<Rigidbody> (); sel.AddComponent<BoxCollider> ().size = new Vector3 (1, 4, 1);
		return root;
	}

	/// <summary>
	/// Set by Dice and read by the tests afterwards.
	/// </summary>
	DiceManager dm;
	GameObject menu;

	DiceManager Dice (GameObject prefab, GameObject present = null)
	{
		dm = C<DiceManager> ("DiceManager", null, false);
		dm.diceDark = O ("x"); dm.diceLight = Off (); dm.diceAmount = C<Text> ("x");
		dm.UnlockedPrefab = prefab; dm.transparentBlack = Off ();
		// One object fills four roles, so hiding any of them hides the menu the test watches.
		dm.buttonParent = dm.shopLight = dm.helpButton = dm.cartButton = menu = O ("Menu");
		dm.levelSelectWheel = F ("LevelSelectWheel").GetComponent<LevelSelectScript> ();
		dm.presentButton = Off (); dm.presentUnlock = present;
		dm.gameObject.SetActive (true);
		// A tenth of a second lets DiceManager start and refresh its display.
		Engine.Run (0.1f);
		return dm;
	}

	[Fact]
	public void RollReadsFaceAndUnlocksSkinUnderSelector ()
	{
		Open ();
		gm.AddRoll (2);
		// Six cubes make every face DiceCube, as asserted below.
		Dice (Unlocked (0, 6, 0));
		Assert.Equal ((true, false, "2"), (dm.diceLight.activeSelf, dm.diceDark.activeSelf, dm.diceAmount.text));
		dm.CreateDice ();
		Assert.Equal (1, gm.rolls);
		Assert.False (menu.activeSelf || dm.levelSelectWheel.enabled);
		Engine.Frame ();
		DiceScript d = F ("Dice").GetComponent<DiceScript> ();
		Assert.All (d.faces, f => Assert.Equal ("DiceCube (Instance)", f.material.name));

		Layout.camera.transform.position = new Vector3 (0, 1, -30);
		Input.mousePosition = new Vector3 (360, 640);
		// Held for one frame to start the roll; the die is then stopped by hand.
		Input.SetMouseButton (true);
		Engine.Frame ();
		Input.SetMouseButton (false);
		d.GetComponent<Rigidbody> ().angularVelocity = Vector3.zero; // it comes to rest
		d.transform.rotation = Quaternion.Euler (-45, 0, 0); // with face 3 up
		Engine.Run (3.2f);
		Assert.Equal (3, d.face);
		Assert.True (d.faces[2].transform.GetChild (0).GetComponent<Light> ().enabled);
		Assert.False (d.transform.parent.gameObject.activeSelf);
		UnlockSpinner s = F ("CubeSpinner").GetComponent<UnlockSpinner> ();
		Engine.Frame ();
		// Five names minus the owned skin 0 leaves four locked skins to spin through.
		Assert.Equal (4, s.objectList.Count); // skins 1-4 are locked
		Engine.Run (6);
		int v = s.unlockValue;
		Assert.True (gm.skinUnlock[v] && v > 0);
		// Two skins are owned: index 0 and the newly won v.
		Assert.Equal (2, gm.skinUnlock.Count (u => u));
		// The won item ends at x 0, in line with the selector.
		Assert.Equal (0, s.unlockedObject.transform.position.x, 3);
		Assert.Equal (s.cubeNames[v], s.textScript.GetComponent<TextMesh> ().text);
		Assert.True (s.backButton.activeSelf);
		Assert.Equal ((1, 1), (PlayerPrefs.GetInt ("SkinUnlock" + v), PlayerPrefs.GetInt ("Rolls")));

		dm.DestroyDice ();
		Engine.Frame ();
		Assert.Null (F ("Dice"));
		Assert.Equal ((true, true, "1"), (menu.activeSelf, dm.diceLight.activeSelf, dm.diceAmount.text));
		Assert.Empty (Engine.errors);
	}

	static string Faces (GameObject prefab)
	{
		DiceScript d = UnityEngine.Object.Instantiate (prefab).GetComponentInChildren<DiceScript> ();
		Engine.Frame ();
		// [4..^11] strips "Dice" and " (Instance)", so "DiceCube (Instance)" becomes "Cube".
		// Sorting makes the face order irrelevant.
		return string.Join (",", d.faces.Select (f => f.material.name[4..^11]).OrderBy (n => n));
	}

	[Fact]
	public void FullyUnlockedKindsFacesShared ()
	{
		Open ();
		GameObject p = Unlocked (2, 2, 2);
		// With two of each kind the faces split 2/2/2. Each fully unlocked kind passes its faces
		// to the rest, and once all three are complete every face shows Coin.
		Assert.Equal ("Background,Background,Ball,Ball,Cube,Cube", Faces (p));
		Array.Fill (gm.ballUnlock, true);
		Assert.Equal ("Background,Background,Background,Cube,Cube,Cube", Faces (p));
		Array.Fill (gm.backgroundUnlock, true);
		Assert.Equal ("Cube,Cube,Cube,Cube,Cube,Cube", Faces (p));
		Array.Fill (gm.skinUnlock, true);
		Assert.Equal ("Coin,Coin,Coin,Coin,Coin,Coin", Faces (p));
		Assert.Empty (Engine.errors);
	}

	// stops the picker on a kind and tells which spinner it opened
	static string Stop (int kind)
	{
		// Created inactive so the spinners are assigned before it starts.
		UnlockPicker k = C<UnlockPicker> ("Picker", null, false);
		k.cubeSpinner = Off (); k.ballSpinner = Off (); k.backgroundSpinner = Off ();
		k.gameObject.SetActive (true);
		Engine.Run (0.5f);
		(k.unlockNum, k.spinning) = (kind, false);
		Engine.Run (0.2f);
		Assert.False (k.gameObject.activeSelf);
		return (k.cubeSpinner.activeSelf ? "Cube" : "") + (k.ballSpinner.activeSelf ? "Ball" : "") + (k.backgroundSpinner.activeSelf ? "Background" : "");
	}

	[Fact]
	public void PickerHandsCompleteKindOn ()
	{
		Open ();
		Array.Fill (gm.skinUnlock, true);
		// With skins complete, kind 1 opens the ball spinner. With skins and backgrounds complete,
		// kind 3 also gives Ball. Re-locking one skin makes it give Cube.
		Assert.Equal ("Ball", Stop (1));
		Array.Fill (gm.backgroundUnlock, true);
		Assert.Equal ("Ball", Stop (3));
		gm.skinUnlock[2] = false;
		Assert.Equal ("Cube", Stop (3));
		Assert.Empty (Engine.errors);
	}

	PresentUnlock pu;
	ClaimReward claim;
	LoadingAdText load;

	// The menu's present: DiceManager opens it, ClaimReward pays it out after an ad.
	void Present ()
	{
		Open ();
		gm.presentActive = true; // the inspector's start value
		pu = C<PresentUnlock> ("x", null, false);
		pu.animationTime = 1; pu.can = Off (); pu.dice = Off ();
		pu.chest = Off (); pu.boxLight = Off (); pu.unlockText = C<Text> ("x");
		claim = pu.adScript = C<ClaimReward> ("x");
		load = C<LoadingAdText> ("x", null, false);
		load.tex = load.gameObject.AddComponent<TextMesh> ();
		load.presentUnlock = claim.presentUnlock = pu.gameObject;
		load.animLeft = load.otherButtons = Off ();
		claim.loadingAd = pu.loadingAd = load.gameObject;
		(claim.treasureChestOpen = Off ()).AddComponent<TreasureAddMoney> ().coins = 500;
		// No dice prefab is needed here; the present object is handed to DiceManager instead.
		claim.diceScript = Dice (null, pu.gameObject);
		Assert.True (dm.presentButton.activeSelf);
		dm.CreatePresent ();
	}

	[Fact]
	public void PresentChestByAdThenCooldown ()
	{
		Present ();
		// A roll of 0.9 yields the chest, and 0.2 yields an extra dice roll.
		pu.roll = 0.9f;
		Engine.Run (1.1f);
		Assert.Equal ((true, false, "Treasure Chest"), (pu.chest.activeSelf, pu.dice.activeSelf, pu.unlockText.text));
		claim.ShowRewardAd ();
		Assert.False (load.gameObject.activeSelf || gm.presentActive);
		Assert.True (claim.treasureChestOpen.activeSelf);
		Engine.Run (2.1f);
		Assert.Equal ((500, 500), (gm.coins, PlayerPrefs.GetInt ("Coins")));
		// At 119.1 s after the claim the present is still off; at 120.1 s SetUp brings it back.
		Engine.Run (117);
		Assert.False (gm.presentActive);
		Engine.Run (1);
		dm.SetUp ();
		Assert.True (gm.presentActive && dm.presentButton.activeSelf);
		Assert.Empty (Engine.errors);
	}

	[Fact]
	public void AdFailsToMenuThenExtraRoll ()
	{
		Present ();
		pu.roll = 0.2f;
		Engine.Run (1.1f);
		Assert.Equal ("Extra Dice Roll", pu.unlockText.text);
		Advertisement.isInitialized = false;
		UnityEngine.Random.InitState (1); // picks Unity Ads, which is not ready
		// finally restores the flag even if ShowRewardAd throws, so the retry below is unaffected.
		try { claim.ShowRewardAd (); } finally { Advertisement.isInitialized = true; }
		Assert.Equal ("Loading Advertisement...", load.tex.text);
		// After 6.1 s the text reads Failed to Load, and 2 s later the game is back at the menu
		// with the present still available and no roll given.
		Engine.Run (6.1f);
		Assert.Equal ("Failed to Load", load.tex.text);
		Engine.Run (2);
		Assert.False (pu.gameObject.activeSelf || load.gameObject.activeSelf);
		Assert.True (load.otherButtons.activeSelf && gm.presentActive);
		Assert.Equal (0, gm.rolls);

		// The retry with ads ready grants the roll and saves it.
		dm.CreatePresent ();
		pu.roll = 0.2f;
		Engine.Run (1.1f);
		claim.ShowRewardAd ();
		Assert.False (pu.gameObject.activeSelf || gm.presentActive);
		Assert.Equal ((1, 1, "1"), (gm.rolls, PlayerPrefs.GetInt ("Rolls"), dm.diceAmount.text));
		Assert.Empty (Engine.errors);
	}

	/// <summary>
	/// Looked up again on every access, so it finds the IAP object in the menu that is loaded at
	/// the time.
	/// </summary>
	static IAP iap => F ("IAP").GetComponent<IAP> ();

	[Fact]
	public void StorePricesRefusalAndPaidRolls ()
	{
		// The price is set before the store is set up, so the price text can show it.
		StandInStore.SetPrice ("rolls_10", "$0.99");
		Open ();
		Load ("Menu"); // a later menu's IAP sets up the store for itself
		Assert.Equal (("$0.99", false), (iap.priceText[0].text, iap.initializerGUI.activeSelf));
		// An unpaid purchase grants nothing and shows no success panel.
		iap.BuyProduct (0);
		Assert.Equal ((0, false), (gm.rolls, iap.purchaseSuccessGUI.activeSelf));
		StandInStore.MarkPaid ("rolls_10");
		iap.BuyProduct (0);
		Assert.Equal ((10, 10, true, "Unlocked 10 rolls"), (gm.rolls, PlayerPrefs.GetInt ("Rolls"), iap.purchaseSuccessGUI.activeSelf, iap.purchaseInfo.text));
	}

	[Fact]
	public void EachProductGrantsOnlyWhenPaid ()
	{
		Open ();
		// r and c are the rolls and coins expected for each product index. Product 6 grants
		// neither, yet every unlock array is all true after the loop, and skin 1 was still locked
		// before each payment.
		int[] r = { 0, 25, 50, 0, 0, 0, 0 }, c = { 0, 0, 0, 2000, 5000, 10000, 0 };
		for (int i = 1; i < 7; i++)
		{
			var was = (gm.rolls, gm.coins);
			iap.BuyProduct (i);
			Assert.Equal (was, (gm.rolls, gm.coins));
			Assert.False (gm.skinUnlock[1]);
			StandInStore.MarkPaid (Layout.ProductIds[i]);
			iap.BuyProduct (i);
			Assert.Equal ((was.rolls + r[i], was.coins + c[i]), (gm.rolls, gm.coins));
			Assert.Equal ((gm.rolls, gm.coins), (PlayerPrefs.GetInt ("Rolls"), PlayerPrefs.GetInt ("Coins")));
		}
		Assert.True (gm.skinUnlock.All (u => u) && gm.ballUnlock.All (u => u) && gm.backgroundUnlock.All (u => u));
		// The top saved indices confirm the unlock reached PlayerPrefs.
		Assert.Equal ((1, 1), (PlayerPrefs.GetInt ("BallUnlock14"), PlayerPrefs.GetInt ("BackgroundUnlock16")));
	}
}
