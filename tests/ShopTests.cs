/*
 * Drives the shop through the example scene: each test calls Start for an empty saves folder,
 * which builds the scene, sends Awake and plays one frame. The test then clicks, sends pickup hits
 * and reads back the widgets, the coins kept in PlayerPrefs and the .sav files. Reload builds a
 * new scene over the same folder, so it shows only what was saved. Console output is captured to
 * check played sounds and opened links.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's statics (screen, camera, prefs, saves folder) are shared.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ShopTests {
	// A new saves folder, then the scene loaded and one frame played.
	static ShopScene Start(int balls = 20){
		// A new GUID folder means no coins, no sound setting and no orb saves, so every test
		// starts at 0 coins with sound on.
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "ballshop-tests", Guid.NewGuid ().ToString ());
		return Reload (balls);
	}

	/// <summary>
	/// The folder is kept, so the shop's Awake reads the saves an earlier scene wrote.
	/// </summary>
	static ShopScene Reload(int balls = 20){
		ShopScene scene = ShopScene.Build (balls);
		scene.Load ();
		scene.Frame ();
		return scene;
	}

	/// <summary>
	/// The console is put back in finally, so a failing action does not leave later output
	/// captured.
	/// </summary>
	static string Output(Action action){
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Gives −1 when no glow is active.
	/// </summary>
	static int ShownOrb(Transform[] glows){
		return Array.FindIndex (glows, g => g.gameObject.activeSelf);
	}

	static string[] Sprites(ShopScene scene){
		return scene.panels.Select (p => p.select.sprite.name).ToArray ();
	}

	/// <summary>
	/// Player offers no setter, so the flag is set by reflection; the select and exchange tests
	/// expect their clicks to do nothing while it is true.
	/// </summary>
	static void StartRestartRun(Player player){
		typeof(Player).GetField ("runningBallForRestartGame", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (player, true);
	}

	[Fact]
	public void ShopStart_CreatesTheSevenOrbsOnce_ThenLoadsTheirSaves(){
		ShopScene scene = Start ();
		Assert.True (DataBallManager.isReady);
		Assert.Equal (new[] { "15", "30", "45", "60", "75", "82", "90" }, scene.panels.Select (p => p.cost.text));
		// Only Blue starts unlocked, and a locked orb shows no level text.
		Assert.Equal (new[] { "Level 1", "", "", "", "", "", "" }, scene.panels.Select (p => p.level.text));
		Assert.Equal (new[] { "Selected", "Select", "Select", "Select", "Select", "Select", "Select" }, Sprites (scene));
		Assert.Equal (0, ShownOrb (scene.playerGlows));
		Assert.Equal (1, ShopScene.Lit (scene.playerGlows [0]));
		Assert.Equal (7, Directory.GetFiles (Application.persistentDataPath, "*.sav").Length);

		// 20 coins pay Blue's 15, leaving 5; the next cost, 15 × 1.5 = 22.5, is expected to show
		// as 22.
		BrickUtils.AddCoins (20);
		scene.shop.BtnUpgradeClick ((int)BALLTYPE.BLUE);
		// A new scene still shows level 2, so the level came from the saved file.
		scene = Reload ();
		Assert.Equal ("Level 2", scene.panels [0].level.text);
		Assert.Equal ("22", scene.panels [0].cost.text);
		Assert.Equal (2, ShopScene.Lit (scene.playerGlows [0]));
		Assert.Equal (5, BrickUtils.GetCoins ());
	}

	[Fact]
	public void Update_TurnsUpgradeOnOnlyWhenCoinsCoverTheCostBelowLevelFive(){
		ShopScene scene = Start ();
		BrickUtils.AddCoins (14);
		// Update sets the upgrade state, so a frame must pass before each check: 14 coins is below
		// Blue's 15, and one more coin reaches it.
		scene.Frame ();
		Assert.False (scene.panels [0].upgrade.interactable);

		BrickUtils.AddCoins (1);
		scene.Frame ();
		Assert.True (scene.panels [0].upgrade.interactable);
		// Purple's 30 is still out of reach with 15 coins.
		Assert.False (scene.panels [1].upgrade.interactable);

		BrickUtils.AddCoins (1000);
		// Four upgrades take Blue from level 1 to 5, where the cost reads "Max" and the button
		// stays off.
		for (int i = 0; i < 4; i++) {
			scene.shop.BtnUpgradeClick ((int)BALLTYPE.BLUE);
		}
		scene.Frame ();
		Assert.Equal ("Max", scene.panels [0].cost.text);
		Assert.False (scene.panels [0].upgrade.interactable);
	}

	[Fact]
	public void Select_KeepsExactlyOneOrbInUse_SavesAllSeven_AndWaitsForARestartRun(){
		ShopScene scene = Start ();
		// Exactly 30 coins pay Purple's cost, unlocking it at level 1 so that it can be selected.
		BrickUtils.AddCoins (30);
		scene.shop.BtnUpgradeClick ((int)BALLTYPE.PURPLE);
		scene.shop.BtnActivePurpleClick ();
		Assert.Equal (new[] { "Select", "Selected", "Select", "Select", "Select", "Select", "Select" }, Sprites (scene));
		Assert.Equal (1, ShownOrb (scene.playerGlows));
		Assert.Equal (1, ShopScene.Lit (scene.playerGlows [1]));

		scene = Reload ();
		Assert.Equal (new[] { "Select", "Selected", "Select", "Select", "Select", "Select", "Select" }, Sprites (scene));
		Assert.Equal (1, ShownOrb (scene.playerGlows));

		// During a restart run, selecting Blue is expected to change neither the sprites nor the
		// player's orb.
		StartRestartRun (scene.player);
		scene.shop.BtnActiveBlueClick ();
		Assert.Equal ("Select", scene.panels [0].select.sprite.name);
		Assert.Equal (1, ShownOrb (scene.playerGlows));
	}

	[Fact]
	public void Upgrade_PaysTheOldCost_RaisesIt_AndNeedsTheCoins(){
		ShopScene scene = Start ();
		BrickUtils.AddCoins (20);
		string output = Output (() => scene.shop.BtnUpgradeClick ((int)BALLTYPE.BLUE));
		Assert.Contains ("PlayOneShot", output);
		Assert.Equal (5, BrickUtils.GetCoins ());
		Assert.Equal ("5", scene.hudCoins.text);
		Assert.Equal ("22", scene.panels [0].cost.text);
		Assert.Equal ("Level 2", scene.panels [0].level.text);
		Assert.Equal (2, ShopScene.Lit (scene.panels [0].glow));
		Assert.Equal (2, ShopScene.Lit (scene.playerGlows [0]));

		// 5 coins can't pay 22, so the click changes neither the coins nor the cost.
		scene.shop.BtnUpgradeClick ((int)BALLTYPE.BLUE);
		Assert.Equal (5, BrickUtils.GetCoins ());
		Assert.Equal ("22", scene.panels [0].cost.text);

		// An orb not in use is unlocked, and the player keeps showing the one in use.
		BrickUtils.AddCoins (30);
		scene.shop.BtnUpgradeClick ((int)BALLTYPE.PURPLE);
		Assert.Equal ("Level 1", scene.panels [1].level.text);
		Assert.True (scene.panels [1].selectButton.interactable);
		Assert.Equal (0, ShownOrb (scene.playerGlows));
		Assert.Equal (2, ShopScene.Lit (scene.playerGlows [0]));
	}

	[Fact]
	public void Panel_ShowsALockedOrb_AndMaxAtLevelFive(){
		ShopScene scene = Start ();
		OrbPanel purple = scene.panels [1];
		Assert.Equal ("Purple Orb", purple.name.text);
		Assert.Equal ("", purple.level.text);
		Assert.False (purple.selectButton.interactable);
		Assert.Equal ("Select", purple.select.sprite.name);

		// Slots are isActived, type, isUsing, level and cost: an unlocked Purple, in use, at level
		// 5.
		purple.manager.SetBallData (new BallData (new[] { 1, 1, 1, 5, 100 }, Constants.PURPLE_BALL_NAME));
		Assert.Equal ("Level 5", purple.level.text);
		Assert.Equal ("Max", purple.cost.text);
		Assert.False (purple.upgrade.interactable);
		Assert.True (purple.selectButton.interactable);
		Assert.Equal ("Selected", purple.select.sprite.name);
		Assert.Equal (5, ShopScene.Lit (purple.glow));
	}

	[Fact]
	public void LevelGlow_LightsTheFirstLevels_AndHidesWithoutLosingThem(){
		OrbPanel panel = Start ().panels [0];
		// Level 3 lights the first three children and leaves the last two off.
		panel.effect.SetDataEffect (3);
		Assert.Equal (new[] { true, true, true, false, false }, Enumerable.Range (0, 5).Select (i => panel.glow.GetChild (i).gameObject.activeSelf));

		// Hiding works on the glow's root alone, so its children keep their lit state for when it
		// is shown again.
		panel.effect.DisplayEffect (false);
		Assert.False (panel.glow.gameObject.activeSelf);
		panel.effect.DisplayEffect (true);
		Assert.True (panel.glow.gameObject.activeSelf);
		Assert.Equal (3, ShopScene.Lit (panel.glow));
	}

	[Fact]
	public void Exchange_TradesBallsForCoins_OnlyWithMoreBallsThanTraded(){
		// With 11 balls, trading 10 leaves 1 and adds 10 coins; trading 1 with a single ball is
		// then refused, since more balls than traded are needed.
		ShopScene scene = Start (11);
		string output = Output (scene.exchange.Exchange10_10Clicked);
		Assert.Contains ("PlayOneShot", output);
		Assert.Equal (10, BrickUtils.GetCoins ());
		Assert.Equal ("10", scene.hudCoins.text);
		Assert.Equal (1, scene.player.BallCount ());

		scene.exchange.Exchange1_1Clicked ();
		Assert.Equal (10, BrickUtils.GetCoins ());

		scene = Reload (20);
		StartRestartRun (scene.player);
		// A restart run blocks the trade, so both coins and balls are unchanged.
		scene.exchange.Exchange5_5Clicked ();
		Assert.Equal (10, BrickUtils.GetCoins ());
		Assert.Equal (20, scene.player.BallCount ());
	}

	[Fact]
	public void SoundOff_SilencesTheUpgradeAndTheExchange(){
		ShopScene scene = Start ();
		// "sound" is the key BrickUtils reads, and 0 turns the sound off.
		PlayerPrefs.SetInt ("sound", 0);
		BrickUtils.AddCoins (20);
		string output = Output (() => {
			scene.shop.BtnUpgradeClick ((int)BALLTYPE.BLUE);
			scene.exchange.Exchange1_1Clicked ();
		});
		Assert.Equal ("", output);
		// 20 − 15 for the upgrade + 1 from the trade leaves 6, with nothing printed.
		Assert.Equal (6, BrickUtils.GetCoins ());
	}

	[Fact]
	public void AddBall_ShowsTheOrbKindAndLevel_AndReportsEachHit(){
		ShopScene scene = Start ();
		scene.addBall.SetTypeActive ((int)BALLTYPE.FIRE);
		// Slots give an unlocked Fire orb (type 2), not in use, at level 3.
		scene.addBall.SetBallData (new BallData (new[] { 1, 2, 0, 3, 67 }, Constants.FIRE_BALL_NAME));
		Assert.Equal (2, ShownOrb (scene.addBallGlows));
		Assert.Equal (1, scene.addBallGlows.Count (g => g.gameObject.activeSelf));
		Assert.Equal (3, ShopScene.Lit (scene.addBallGlows [2]));

		string hits = "";
		scene.addBall.OnCollision = pickup => hits += "ball ";
		scene.addBall.OnCollisionHitFloor = pickup => hits += "floor ";
		// A hit destroys the pickup, so the floor case needs the fresh scene that Reload builds.
		scene.addBall.gameObject.SendMessage ("OnTriggerEnter2D", scene.ball);
		Assert.True (scene.addBall == null);

		scene = Reload ();
		scene.addBall.OnCollision = pickup => hits += "ball ";
		scene.addBall.OnCollisionHitFloor = pickup => hits += "floor ";
		scene.addBall.gameObject.SendMessage ("OnTriggerEnter2D", scene.floor);
		Assert.True (scene.addBall == null);
		Assert.Equal ("ball floor ", hits);
	}

	[Fact]
	public void AddCoin_ReportsEachHit(){
		string hits = "";
		// Start runs once for an empty folder; each loop then reloads, because the hit destroys
		// that scene's coin.
		Start ();
		for (int i = 0; i < 2; i++) {
			ShopScene scene = Reload ();
			scene.addCoin.OnCollision = pickup => hits += "ball ";
			scene.addCoin.OnCollisionHitFloor = pickup => hits += "floor ";
			scene.addCoin.gameObject.SendMessage ("OnTriggerEnter2D", i == 0 ? scene.ball : scene.floor);
			Assert.True (scene.addCoin == null);
		}
		Assert.Equal ("ball floor ", hits);
	}

	[Fact]
	public void CameraTools_MeasureTheScreen(){
		ShopScene scene = Start ();
		Rect rect = CameraTools.GetScreenRect ();
		// The world is 10 high and 10 × 0.5625 = 5.625 wide, centred on the origin, so it starts
		// at −2.8125, −5.
		Assert.Equal (new[] { -2.8125f, -5f, 5.625f, 10f }, new[] { rect.x, rect.y, rect.width, rect.height });
		Assert.Equal (23, CameraTools.PercentByAspectCamera ());
		Vector2 hud = CameraTools.RectTransformToScreenSpace ((RectTransform)scene.hudCoins.transform);
		Assert.Equal (new[] { 100f, 25f }, new[] { hud.x, hud.y });

		Screen.height = 960;
		// A height of 960 is half of 1920, so 100 maps to 50 pixels and 50 maps back to 100.
		Assert.Equal (50, CameraTools.FromScreenSpaceToPixelHeight (100, 1920));
		Assert.Equal (100, CameraTools.FromPixelHeightToScreenSpace (50, 1920));
	}

	[Theory]
	[InlineData (480, 800, 33)]
	[InlineData (600, 1000, 20)]
	[InlineData (1000, 1000, 22)]
	public void PercentByAspectCamera_TriesExactResolutionsBeforeAspects_ElseTwentyTwo(int width, int height, float percent){
		// Start's Build sets 1080 by 1920, so the size is overridden after it. 480 by 800 and 600
		// by 1000 share the aspect 0.6 but expect different percents, so the exact resolution is
		// matched first; a square screen expects 22.
		Start ();
		Screen.width = width;
		Screen.height = height;
		Assert.Equal (percent, CameraTools.PercentByAspectCamera ());
	}

	[Fact]
	public void MoreGames_OpensThePage(){
		ShopScene scene = Start ();
		Assert.Contains ("OpenURL http://moregames.example/", Output (scene.moreGames.OnClicked));
	}
}
