// The engine's part: builds the shop scene with the Unity stand-in, wiring the serialized fields as
// the scene file would (by reflection, as the engine does), and sends Awake and Update.
using System.Collections.Generic;
using System.Reflection;
using TalroDor.BallX;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one orb's panel widgets side by side so that Program and the tests can read them after the
/// scene has wired them into the panel manager.
/// </summary>
public class OrbPanel {
	public BallPanelManager manager;
	public Text name, level, cost;
	public Image select;
	public Button selectButton, upgrade;
	public Transform glow;
	public BallEffectManager effect;
}

public class ShopScene {
	// In BALLTYPE order; DataBallManager names its panel fields and save files after them.
	public static readonly string[] orbs = { "Blue", "Purple", "Fire", "IceNorth", "IceSouth", "Green", "SwirlingWater" };

	/// <summary>
	/// Every object the scene makes, in creation order; Send walks this list, so Awake and Update
	/// reach the objects in that order.
	/// </summary>
	private readonly List<GameObject> objects = new List<GameObject> ();
	public Player player;
	public Transform[] playerGlows = new Transform[7];
	public Text hudCoins;
	public OrbPanel[] panels = new OrbPanel[7];
	/// <summary>
	/// One sprite is shared by all seven panels, and its name "Selected" is how the output and the
	/// tests tell which orb is in use.
	/// </summary>
	public Sprite selectedSprite = new Sprite { name = "Selected" };
	public DataBallManager shop;
	public ExchangeTabManager exchange;
	public AddBall addBall;
	public Transform[] addBallGlows = new Transform[7];
	public AddCoin addCoin;
	public Collider2D ball, floor;
	public OpenMoreGames moreGames;

	public static ShopScene Build(int startBalls){
		ShopScene s = new ShopScene ();
		// Screen size lives in statics, so each Build resets it to 1080 by 1920, which gives an
		// aspect of 0.5625.
		Screen.width = 1080;
		Screen.height = 1920;
		// Camera.main picks the newest live tagged camera, so after a Reload the new scene's
		// camera is the one measured.
		Camera camera = s.Make<Camera> ("Main Camera");
		camera.gameObject.tag = "MainCamera";
		// With this size the tests expect a world rect 10 high and 10 × 0.5625 = 5.625 wide.
		camera.orthographicSize = 5;

		RectTransform canvas = s.Add ("Canvas").AddComponent<RectTransform> ();
		// Half scale on the canvas halves the HUD's lossy scale: its 200 by 50 rect measures 100
		// by 25.
		canvas.localScale = new Vector3 (0.5f, 0.5f, 1);
		GameObject hud = s.Add ("HUD Coins");
		// Adding a RectTransform makes it the object's transform, so it must happen before
		// SetParent for the parented transform to carry the rect.
		hud.AddComponent<RectTransform> ().rect = new Rect (0, 0, 200, 50);
		hud.transform.SetParent (canvas);
		s.hudCoins = hud.AddComponent<Text> ();

		AudioClip upgradeSound = new AudioClip { name = "upgrade" };
		Sprite selectSprite = new Sprite { name = "Select" };
		BallEffectManager[] playerEffects = new BallEffectManager[7];
		s.shop = s.Make<DataBallManager> ("Shop");
		s.player = s.Make<Player> ("Player");
		for (int i = 0; i < 7; i++) {
			s.playerGlows [i] = s.Glow (orbs [i] + " Player Glow");
			playerEffects [i] = s.Make<BallEffectManager> (orbs [i] + " Player Effect");
			// Each player effect gets its own glow, and the glow's index matches BALLTYPE order.
			Wire (playerEffects [i], "childrenGlow", s.playerGlows [i]);

			OrbPanel p = s.panels [i] = new OrbPanel ();
			string orb = orbs [i];
			p.manager = s.Make<BallPanelManager> (orb + " Panel");
			p.name = s.Make<Text> (orb + " Name");
			p.level = s.Make<Text> (orb + " Level");
			p.cost = s.Make<Text> (orb + " Cost");
			p.select = s.Make<Image> (orb + " Select");
			p.selectButton = s.Make<Button> (orb + " Select Button");
			p.upgrade = s.Make<Button> (orb + " Upgrade Button");
			p.glow = s.Glow (orb + " Panel Glow");
			p.effect = s.Make<BallEffectManager> (orb + " Panel Effect");
			Wire (p.effect, "childrenGlow", p.glow);
			// These strings must match BallPanelManager's field names exactly; a wrong name makes
			// GetField return null, and the SetValue call then throws a NullReferenceException.
			Wire (p.manager, "ballName", p.name, "ballLevel", p.level, "ballEffect", p.effect,
				"btnActivedSprite", s.selectedSprite, "btnInActivedSprite", selectSprite, "activeBtnImage", p.select,
				"btnActive", p.selectButton, "coinUpgradeTXT", p.cost, "btnUpgrade", p.upgrade,
				"source", s.Make<AudioSource> (orb + " Audio"), "upgradeSound", upgradeSound);
			// The field name is built from the orb, such as "panelBlueOrb" or
			// "panelSwirlingWaterOrb".
			Wire (s.shop, "panel" + orb + "Orb", p.manager);

			s.addBallGlows [i] = s.Glow (orb + " Pickup Glow");
		}
		Wire (s.player, "ballCount", startBalls, "ballEffects", playerEffects);
		Wire (s.shop, "player", s.player, "hudCoins", s.hudCoins);

		s.exchange = s.Make<ExchangeTabManager> ("Exchange Tab");
		Wire (s.exchange, "player", s.player, "hudCoins", s.hudCoins,
			"source", s.Make<AudioSource> ("Exchange Audio"), "upgradeSound", upgradeSound);

		s.addBall = s.Make<AddBall> ("+Ball");
		Wire (s.addBall, "childrenGlows", s.addBallGlows);
		s.addCoin = s.Make<AddCoin> ("Coin");
		s.ball = s.Make<Collider2D> ("Ball");
		s.ball.gameObject.tag = Constants.BALL_TAG;
		s.floor = s.Make<Collider2D> ("Floor");
		s.floor.gameObject.tag = Constants.FLOOR_TAG;
		s.moreGames = s.Make<OpenMoreGames> ("More Games");
		return s;
	}

	public void Load(){
		// Awake reaches all objects, the shop included; a first start in an empty folder leaves
		// seven .sav files.
		Send ("Awake");
	}

	public void Frame(){
		Send ("Update");
	}

	private void Send(string message){
		// The loop walks a copy of the list, so a handler that adds objects can't break it.
		foreach (GameObject go in objects.ToArray ()) {
			go.SendMessage (message);
		}
	}

	/// <summary>
	/// How many of a glow's five level children are lit.
	/// </summary>
	public static int Lit(Transform glow){
		// Counts children 0 to 4, which hold levels 1 to 5; a transform with fewer than five
		// children throws.
		int lit = 0;
		for (int i = 0; i < 5; i++) {
			if (glow.GetChild (i).gameObject.activeSelf) {
				lit++;
			}
		}
		return lit;
	}

	private GameObject Add(string name, Transform parent = null){
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent);
		objects.Add (go);
		return go;
	}

	private T Make<T>(string name) where T : Component, new(){
		return Add (name).AddComponent<T> ();
	}

	private Transform Glow(string name){
		Transform glow = Add (name).transform;
		// Child index i − 1 holds level i, the order Lit relies on.
		for (int i = 1; i <= 5; i++) {
			Add (name + " Level " + i, glow);
		}
		return glow;
	}

	// Sets serialized fields, given as name and value pairs.
	private static void Wire(object target, params object[] fields){
		// Takes name and value pairs, so ("ballCount", 60) sets ballCount to 60.
		for (int i = 0; i < fields.Length; i += 2) {
			// NonPublic reaches the private [SerializeField] fields, but only those declared on
			// the target's own type.
			target.GetType ().GetField ((string)fields [i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.SetValue (target, fields [i + 1]);
		}
	}
}
