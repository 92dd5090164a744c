// The start: plays one short round of the shop as the engine would, printing what the screen shows.
using System;
using UnityEngine;

public static class Program {
	public static void Main(){
		// Build only creates and wires the objects, with 60 starting balls and a 1080 by 1920
		// screen; nothing has run yet, so Load must come before any click.
		ShopScene scene = ShopScene.Build (60);
		Console.WriteLine ("Saves in " + Application.persistentDataPath);
		scene.Load ();
		Step (scene, "Loaded", () => { });
		// A frame passes after each trade, so Update runs between the five clicks.
		Step (scene, "Exchanged 10 balls five times", () => {
			for (int i = 0; i < 5; i++) {
				scene.exchange.Exchange10_10Clicked ();
				scene.Frame ();
			}
		});
		Step (scene, "Exchanged 5 balls", scene.exchange.Exchange5_5Clicked);
		Step (scene, "Exchanged 1 ball", scene.exchange.Exchange1_1Clicked);
		// Tap reads the interactable state that the last frame's Update left, so an upgrade the
		// coins can't cover is printed as not tapped instead of being clicked.
		Tap (scene, "Upgrade Blue", scene.panels [0].upgrade, () => scene.shop.BtnUpgradeClick ((int)BALLTYPE.BLUE));
		Tap (scene, "Upgrade Purple", scene.panels [1].upgrade, () => scene.shop.BtnUpgradeClick ((int)BALLTYPE.PURPLE));
		Tap (scene, "Select Purple", scene.panels [1].selectButton, scene.shop.BtnActivePurpleClick);

		// The pickup shows the orb in use, as saved.
		for (int i = 0; i < 7; i++) {
			// The file name is built from the orb name, so "SwirlingWater" reads
			// "/swirlingwaterorb.sav"; the files exist once Load has sent Awake to the shop.
			BallData orb = BrickUtils.LoadBall (ShopScene.orbs [i], "/" + ShopScene.orbs [i].ToLower () + "orb.sav");
			if (orb.isUsing == 1) {
				// The type goes in before the data, the order Player asks for, because SetBallData
				// lights the glow chosen by SetTypeActive.
				scene.addBall.SetTypeActive (i);
				scene.addBall.SetBallData (orb);
				Console.WriteLine ("+Ball pickup shows " + orb.name + " with " + ShopScene.Lit (scene.addBallGlows [i]) + " glows lit");
			}
		}
		scene.addBall.OnCollision = pickup => Console.WriteLine ("+Ball reported: hit by the ball");
		scene.addCoin.OnCollisionHitFloor = pickup => Console.WriteLine ("Coin reported: hit the floor");
		// SendMessage passes the tagged collider to the pickup's OnTriggerEnter2D as the engine
		// would on contact.
		scene.addBall.gameObject.SendMessage ("OnTriggerEnter2D", scene.ball);
		scene.addCoin.gameObject.SendMessage ("OnTriggerEnter2D", scene.floor);
		Console.WriteLine ("Pickups destroyed: " + (scene.addBall == null) + ", " + (scene.addCoin == null));

		scene.moreGames.OnClicked ();

		Rect screen = CameraTools.GetScreenRect ();
		Vector2 hud = CameraTools.RectTransformToScreenSpace ((RectTransform)scene.hudCoins.transform);
		float pixels = CameraTools.FromScreenSpaceToPixelHeight (100, 1280);
		Console.WriteLine ("Screen " + Screen.width + "x" + Screen.height + ": world rect " + screen.x + ", " + screen.y + ", " + screen.width + " by " + screen.height
			+ "; percent " + CameraTools.PercentByAspectCamera () + "; HUD size " + hud.x + " by " + hud.y
			+ "; 100 of 1280 is " + pixels + " pixels, and back " + CameraTools.FromPixelHeightToScreenSpace (pixels, 1280));
	}

	// Taps a button only while it is interactable.
	private static void Tap(ShopScene scene, string label, UnityEngine.UI.Button button, Action click){
		// An untapped step still runs a frame and prints the screen, so the output keeps one
		// section per tap.
		Step (scene, label + (button.interactable ? string.Empty : " (button off, not tapped)"), button.interactable ? click : () => { });
	}

	// Runs the action, lets a frame pass and prints the screen.
	private static void Step(ShopScene scene, string label, Action action){
		action ();
		// The frame comes after the action so that Update has refreshed the panels and HUD before
		// they are printed.
		scene.Frame ();
		Console.WriteLine ("== " + label + " ==");
		Console.WriteLine ("HUD coins: " + scene.hudCoins.text);
		foreach (OrbPanel p in scene.panels) {
			Console.WriteLine ("  " + p.name.text + " | " + p.level.text + " | cost " + p.cost.text + " | upgrade " + (p.upgrade.interactable ? "on" : "off")
				+ " | select " + (p.selectButton.interactable ? "on" : "off") + " | " + p.select.sprite.name);
		}
		// Only the glow left active by the player's orb type prints, with the number of its level
		// children that are lit.
		for (int i = 0; i < 7; i++) {
			if (scene.playerGlows [i].gameObject.activeSelf) {
				Console.WriteLine ("Player: " + scene.player.BallCount () + " balls, shows " + ShopScene.orbs [i] + " at level " + ShopScene.Lit (scene.playerGlows [i]));
			}
		}
	}
}
