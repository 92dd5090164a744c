/*
 * Keeps the saved data for seven ball types, shows it on seven upgrade panels, and tells the
 * Player which ball is in use. Awake loads each ball from its own file, or builds and saves
 * defaults when the file is missing. It then hands every BallData to its panel and applies the
 * first ball flagged in use. Update turns upgrade buttons on or off every frame from the coin
 * count. The activate handlers switch the single in-use ball and rewrite all seven files, while
 * the upgrade handler spends coins, raises one ball's level and cost, and saves only that ball.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DataBallManager : MonoBehaviour {
	[SerializeField]
	Player player;
	[SerializeField]
	Text hudCoins;
	[SerializeField]
	BallPanelManager panelBlueOrb;
	[SerializeField]
	BallPanelManager panelPurpleOrb;
	[SerializeField]
	BallPanelManager panelFireOrb;
	[SerializeField]
	BallPanelManager panelIceNorthOrb;
	[SerializeField]
	BallPanelManager panelIceSouthOrb;
	[SerializeField]
	BallPanelManager panelGreenOrb;
	[SerializeField]
	BallPanelManager panelSwirlingWaterOrb;

	/// <summary>
	/// Each ball is loaded and saved through BrickUtils under its own name, which lets an upgrade
	/// rewrite a single file.
	/// </summary>
	private string fileNameBlue = "/blueorb.sav";
	private string fileNamePurple = "/purpleorb.sav";
	private string fileNameFire = "/fireorb.sav";
	private string fileNameIceNorth = "/icenorthorb.sav";
	private string fileNameIceSouth = "/icesouthorb.sav";
	private string fileNameGreen = "/greenorb.sav";
	private string fileNameSwirlingWater = "/swirlingwaterorb.sav";

	/// <summary>
	/// These seven objects are created or loaded once in Awake, and every later method reads and
	/// mutates the same instances that were handed to the panels and the player.
	/// </summary>
	private BallData currentBlueBall; //theo Enum
	private BallData currentPurpleBall;
	private BallData currentFireBall;
	private BallData currentIceNorthBall;
	private BallData currentIceSouthBall;
	private BallData currentGreenBall;
	private BallData currentSwirlingWaterBall;

	/// <summary>
	/// Static, so other scripts can poll it: it is false while Awake loads the balls and true once
	/// every ball is loaded and the in-use one is applied.
	/// </summary>
	public static bool isReady;

	/// <summary>
	/// Static, so its value survives a reload of this component. Awake sets it only when some ball
	/// is flagged in use; otherwise it keeps its prior value, which is NONE on the first load.
	/// </summary>
	public static BALLTYPE CURRENT_BALL_ACTIVED = BALLTYPE.NONE;

	/// <summary>
	/// Must finish before Update runs, because Update dereferences all seven ball fields and would
	/// fail on any that were left null.
	/// </summary>
	void Awake () {
		isReady = false;
		// A missing file means a first run for that ball. The Init method both builds the defaults
		// and saves them, so the next Awake takes the load branch instead.
		if (!BrickUtils.fileExisted (fileNameBlue)) {
			InitDataBlueFirstTime();
		}else{
			currentBlueBall = BrickUtils.LoadBall (Constants.BLUE_BALL_NAME, fileNameBlue);
		}

		if (!BrickUtils.fileExisted (fileNamePurple)) {
			InitDataPurpleFirstTime();
		}else{
			currentPurpleBall = BrickUtils.LoadBall (Constants.PURPLE_BALL_NAME, fileNamePurple);
		}

		if (!BrickUtils.fileExisted (fileNameFire)) {
			InitDataFireFirstTime();
		}else{
			currentFireBall = BrickUtils.LoadBall (Constants.FIRE_BALL_NAME, fileNameFire);
		}

		if (!BrickUtils.fileExisted (fileNameIceNorth)) {
			InitDataIceNorthFirstTime();
		}else{
			currentIceNorthBall = BrickUtils.LoadBall (Constants.ICENORTH_BALL_NAME, fileNameIceNorth);
		}

		if (!BrickUtils.fileExisted (fileNameIceSouth)) {
			InitDataIceSouthFirstTime();
		}else{
			currentIceSouthBall = BrickUtils.LoadBall (Constants.ICESOUTH_BALL_NAME, fileNameIceSouth);
		}

		if (!BrickUtils.fileExisted (fileNameGreen)) {
			InitDataGreenFirstTime();
		}else{
			currentGreenBall = BrickUtils.LoadBall (Constants.GREEN_BALL_NAME, fileNameGreen);
		}

		if (!BrickUtils.fileExisted (fileNameSwirlingWater)) {
			InitDataSwirlingWaterFirstTime();
		}else{
			currentSwirlingWaterBall = BrickUtils.LoadBall (Constants.SWIRLINGWATER_BALL_NAME, fileNameSwirlingWater);
		}

		// Panels receive the ball objects only after all seven are loaded or created, so no panel
		// is handed a null.
		panelBlueOrb.SetBallData (currentBlueBall);
		panelPurpleOrb.SetBallData (currentPurpleBall);
		panelFireOrb.SetBallData (currentFireBall);
		panelIceNorthOrb.SetBallData (currentIceNorthBall);
		panelIceSouthOrb.SetBallData (currentIceSouthBall);
		panelGreenOrb.SetBallData (currentGreenBall);
		panelSwirlingWaterOrb.SetBallData (currentSwirlingWaterBall);

		//update ball active for player
		if (currentBlueBall.isUsing == 1) {
			// The checks run in a fixed order from blue to swirling water. If several saved balls
			// are flagged in use, the earliest one wins; if none is, the player gets no ball data
			// here.
			CURRENT_BALL_ACTIVED = BALLTYPE.BLUE;
			player.SetTypeActive ((int)BALLTYPE.BLUE);
			player.SetBallData (currentBlueBall);
		} else if (currentPurpleBall.isUsing == 1) {
			CURRENT_BALL_ACTIVED = BALLTYPE.PURPLE;
			player.SetTypeActive ((int)BALLTYPE.PURPLE);
			player.SetBallData (currentPurpleBall);
		} else if (currentFireBall.isUsing == 1) {
			CURRENT_BALL_ACTIVED = BALLTYPE.FIRE;
			player.SetTypeActive ((int)BALLTYPE.FIRE);
			player.SetBallData (currentFireBall);
		} else if (currentIceNorthBall.isUsing == 1) {
			CURRENT_BALL_ACTIVED = BALLTYPE.ICE_NORTH;
			player.SetTypeActive ((int)BALLTYPE.ICE_NORTH);
			player.SetBallData (currentIceNorthBall);
		} else if (currentIceSouthBall.isUsing == 1) {
			CURRENT_BALL_ACTIVED = BALLTYPE.ICE_SOUTH;
			player.SetTypeActive ((int)BALLTYPE.ICE_SOUTH);
			player.SetBallData (currentIceSouthBall);
		} else if (currentGreenBall.isUsing == 1) {
			CURRENT_BALL_ACTIVED = BALLTYPE.GREEN;
			player.SetTypeActive ((int)BALLTYPE.GREEN);
			player.SetBallData (currentGreenBall);
		} else if (currentSwirlingWaterBall.isUsing == 1) {
			CURRENT_BALL_ACTIVED = BALLTYPE.SWIRLING_WATER;
			player.SetTypeActive ((int)BALLTYPE.SWIRLING_WATER);
			player.SetBallData (currentSwirlingWaterBall);
		}
		// Set only on this last line, so a reader that sees true knows that both the panels and
		// the player were given their data.
		isReady = true;
	}

	/// <summary>
	/// Polls the coin balance every frame, so the buttons follow coins earned or spent anywhere,
	/// not only here.
	/// </summary>
	void Update () {
		int coins = BrickUtils.GetCoins ();
		// A button is enabled only when both the next-level cost is affordable and the level is
		// below 5. For example, 40 coins against a cost of 30 at level 5 still leaves it disabled.
		if (coins >= currentBlueBall.coinUpNextLevel && currentBlueBall.level < 5) {
			panelBlueOrb.EnableButtonUpgrade (true);
		} else {
			panelBlueOrb.EnableButtonUpgrade (false);
		}

		if (coins >= currentPurpleBall.coinUpNextLevel && currentPurpleBall.level < 5) {
			panelPurpleOrb.EnableButtonUpgrade (true);
		} else {
			panelPurpleOrb.EnableButtonUpgrade (false);
		}

		if (coins >= currentFireBall.coinUpNextLevel && currentFireBall.level < 5) {
			panelFireOrb.EnableButtonUpgrade (true);
		} else {
			panelFireOrb.EnableButtonUpgrade (false);
		}

		if (coins >= currentIceNorthBall.coinUpNextLevel && currentIceNorthBall.level < 5) {
			panelIceNorthOrb.EnableButtonUpgrade (true);
		} else {
			panelIceNorthOrb.EnableButtonUpgrade (false);
		}

		if (coins >= currentIceSouthBall.coinUpNextLevel && currentIceSouthBall.level < 5) {
			panelIceSouthOrb.EnableButtonUpgrade (true);
		} else {
			panelIceSouthOrb.EnableButtonUpgrade (false);
		}

		if (coins >= currentGreenBall.coinUpNextLevel && currentGreenBall.level < 5) {
			panelGreenOrb.EnableButtonUpgrade (true);
		} else {
			panelGreenOrb.EnableButtonUpgrade (false);
		}

		if (coins >= currentSwirlingWaterBall.coinUpNextLevel && currentSwirlingWaterBall.level < 5) {
			panelSwirlingWaterOrb.EnableButtonUpgrade (true);
		} else {
			panelSwirlingWaterOrb.EnableButtonUpgrade (false);
		}
	}

	/// <summary>
	/// One parameterless handler per ball, suitable for wiring to a UI button, each forwarding a
	/// fixed BALLTYPE to the shared handler.
	/// </summary>
	public void BtnActiveBlueClick(){
		BtnActiveClicked (BALLTYPE.BLUE);
	}
	/// <summary>
	/// Switches the in-use ball. The player's type is set first, then the flags are made exclusive
	/// and the matching data is handed over.
	/// </summary>
	private void BtnActiveClicked(BALLTYPE type){
		// While this returns true, a click changes nothing: no flag, sprite or file is touched.
		if (!player.isRunningBallForRestartGame ()) {
			player.SetTypeActive ((int)type);
			if (type == BALLTYPE.BLUE) {
				CurrentBallBlueActive ();
				player.SetBallData (currentBlueBall);
			} else if (type == BALLTYPE.PURPLE) {
				CurrentBallPurpleActive ();
				player.SetBallData (currentPurpleBall);
			} else if (type == BALLTYPE.FIRE) {
				CurrentBallFireActive ();
				player.SetBallData (currentFireBall);
			} else if (type == BALLTYPE.ICE_NORTH) {
				CurrentBallIceNorthActive ();
				player.SetBallData (currentIceNorthBall);
			} else if (type == BALLTYPE.ICE_SOUTH) {
				CurrentBallIceSouthActive ();
				player.SetBallData (currentIceSouthBall);
			} else if (type == BALLTYPE.GREEN) {
				CurrentBallGreenActive ();
				player.SetBallData (currentGreenBall);
			} else if (type == BALLTYPE.SWIRLING_WATER) {
				CurrentBallSwirlingWaterActive ();
				player.SetBallData (currentSwirlingWaterBall);
			}
			// All seven sprites are refreshed because activating one ball also cleared the flag of
			// whichever ball was in use before.
			panelBlueOrb.SetButtonActiveSprite (currentBlueBall.isUsing);
			panelPurpleOrb.SetButtonActiveSprite (currentPurpleBall.isUsing);
			panelFireOrb.SetButtonActiveSprite (currentFireBall.isUsing);
			panelIceNorthOrb.SetButtonActiveSprite (currentIceNorthBall.isUsing);
			panelIceSouthOrb.SetButtonActiveSprite (currentIceSouthBall.isUsing);
			panelGreenOrb.SetButtonActiveSprite (currentGreenBall.isUsing);
			panelSwirlingWaterOrb.SetButtonActiveSprite (currentSwirlingWaterBall.isUsing);

			//save to device
			BrickUtils.SaveBall (currentBlueBall, fileNameBlue);
			// All seven files are rewritten, not just the chosen ball's, so the cleared flag of
			// the previous ball is persisted too.
			BrickUtils.SaveBall (currentPurpleBall, fileNamePurple);
			BrickUtils.SaveBall (currentFireBall, fileNameFire);
			BrickUtils.SaveBall (currentIceNorthBall, fileNameIceNorth);
			BrickUtils.SaveBall (currentIceSouthBall, fileNameIceSouth);
			BrickUtils.SaveBall (currentGreenBall, fileNameGreen);
			BrickUtils.SaveBall (currentSwirlingWaterBall, fileNameSwirlingWater);
		}
	}

	public void BtnActivePurpleClick(){
		BtnActiveClicked (BALLTYPE.PURPLE);
	}

	public void BtnActiveFireClick(){
		BtnActiveClicked (BALLTYPE.FIRE);
	}

	public void BtnActiveIceNorthClick(){
		BtnActiveClicked (BALLTYPE.ICE_NORTH);
	}

	public void BtnActiveIceSouthClick(){
		BtnActiveClicked (BALLTYPE.ICE_SOUTH);
	}

	public void BtnActiveGreenClick(){
		BtnActiveClicked (BALLTYPE.GREEN);
	}

	public void BtnActiveSwirlingWaterClick(){
		BtnActiveClicked (BALLTYPE.SWIRLING_WATER);
	}

	/// <summary>
	/// Copies the given data into the matching ball field through SetData, then redraws that ball's
	/// panel from the field.
	/// </summary>
	private void UpdatePanelOrb(int type, BallData data){
		if (type == (int)BALLTYPE.BLUE) {
			currentBlueBall.SetData (data);
			panelBlueOrb.UpdatePanel (currentBlueBall);
		} else if (type == (int)BALLTYPE.PURPLE) {
			currentPurpleBall.SetData (data);
			panelPurpleOrb.UpdatePanel (currentPurpleBall);
		} else if (type == (int)BALLTYPE.FIRE) {
			currentFireBall.SetData (data);
			panelFireOrb.UpdatePanel (currentFireBall);
		} else if (type == (int)BALLTYPE.ICE_NORTH) {
			currentIceNorthBall.SetData (data);
			panelIceNorthOrb.UpdatePanel (currentIceNorthBall);
		} else if (type == (int)BALLTYPE.ICE_SOUTH) {
			currentIceSouthBall.SetData (data);
			panelIceSouthOrb.UpdatePanel (currentIceSouthBall);
		} else if (type == (int)BALLTYPE.GREEN) {
			currentGreenBall.SetData (data);
			panelGreenOrb.UpdatePanel (currentGreenBall);
		} else if (type == (int)BALLTYPE.SWIRLING_WATER) {
			currentSwirlingWaterBall.SetData (data);
			panelSwirlingWaterOrb.UpdatePanel (currentSwirlingWaterBall);
		}
	}

	/// <summary>
	/// Takes an int so that it can be wired from a UI button, and maps it to a ball and its file
	/// through the same BALLTYPE chain.
	/// </summary>
	public void BtnUpgradeClick(int type){
		// This stays null for a value outside the seven cases, so type must be one of them or the
		// coin check below dereferences null.
		BallData data = null;
		string fileName = string.Empty;
		if (type == (int)BALLTYPE.BLUE) {
			data = currentBlueBall;
			fileName = fileNameBlue;
		} else if (type == (int)BALLTYPE.PURPLE) {
			data = currentPurpleBall;
			fileName = fileNamePurple;
		} else if (type == (int)BALLTYPE.FIRE) {
			data = currentFireBall;
			fileName = fileNameFire;
		} else if (type == (int)BALLTYPE.ICE_NORTH) {
			data = currentIceNorthBall;
			fileName = fileNameIceNorth;
		} else if (type == (int)BALLTYPE.ICE_SOUTH) {
			data = currentIceSouthBall;
			fileName = fileNameIceSouth;
		} else if (type == (int)BALLTYPE.GREEN) {
			data = currentGreenBall;
			fileName = fileNameGreen;
		} else if (type == (int)BALLTYPE.SWIRLING_WATER) {
			data = currentSwirlingWaterBall;
			fileName = fileNameSwirlingWater;
		}

		// Only the balance is checked here. The level cap of 5 exists only in Update's button
		// gating.
		if (BrickUtils.GetCoins () >= data.coinUpNextLevel) {
			// The cost is spent as a negative add, and the HUD is re-read afterwards rather than
			// computed locally.
			BrickUtils.AddCoins (-data.coinUpNextLevel);
			hudCoins.text = BrickUtils.GetCoins ().ToString ();
			// The cost grows by the rate and is truncated each time. With a rate of 1.5, a cost of
			// 15 becomes 22 (22.5 cut down), then 33.
			data.coinUpNextLevel = (int)(data.coinUpNextLevel * Constants.BALL_LEVELUP_RATE);
			data.level = data.level + 1;
			// Every successful upgrade sets isActived, whatever its earlier value.
			data.isActived = 1;
			UpdatePanelOrb (type, data);

			// Only the ball in use is re-sent to the player; an idle ball's upgrade is picked up
			// when that ball is next activated.
			if (data.isUsing == 1) {
				player.SetBallData (data);
			}
			// Only this ball's file is rewritten; the coin change went through BrickUtils.AddCoins
			// separately.
			BrickUtils.SaveBall (data, fileName);
		}
	}

	/// <summary>
	/// Each of these seven methods sets exactly one ball's isUsing to 1 and the other six to 0,
	/// which keeps at most one ball in use. Awake's first-match order relies on this.
	/// </summary>
	private void CurrentBallBlueActive(){
		currentBlueBall.isUsing = 1;
		currentPurpleBall.isUsing = 0;
		currentFireBall.isUsing = 0;
		currentIceNorthBall.isUsing = 0;
		currentIceSouthBall.isUsing = 0;
		currentGreenBall.isUsing = 0;
		currentSwirlingWaterBall.isUsing = 0;
	}

	private void CurrentBallPurpleActive(){
		currentBlueBall.isUsing = 0;
		currentPurpleBall.isUsing = 1;
		currentFireBall.isUsing = 0;
		currentIceNorthBall.isUsing = 0;
		currentIceSouthBall.isUsing = 0;
		currentGreenBall.isUsing = 0;
		currentSwirlingWaterBall.isUsing = 0;
	}

	private void CurrentBallFireActive(){
		currentBlueBall.isUsing = 0;
		currentPurpleBall.isUsing = 0;
		currentFireBall.isUsing = 1;
		currentIceNorthBall.isUsing = 0;
		currentIceSouthBall.isUsing = 0;
		currentGreenBall.isUsing = 0;
		currentSwirlingWaterBall.isUsing = 0;
	}

	private void CurrentBallIceNorthActive(){
		currentBlueBall.isUsing = 0;
		currentPurpleBall.isUsing = 0;
		currentFireBall.isUsing = 0;
		currentIceNorthBall.isUsing = 1;
		currentIceSouthBall.isUsing = 0;
		currentGreenBall.isUsing = 0;
		currentSwirlingWaterBall.isUsing = 0;
	}

	private void CurrentBallIceSouthActive(){
		currentBlueBall.isUsing = 0;
		currentPurpleBall.isUsing = 0;
		currentFireBall.isUsing = 0;
		currentIceNorthBall.isUsing = 0;
		currentIceSouthBall.isUsing = 1;
		currentGreenBall.isUsing = 0;
		currentSwirlingWaterBall.isUsing = 0;
	}

	private void CurrentBallGreenActive(){
		currentBlueBall.isUsing = 0;
		currentPurpleBall.isUsing = 0;
		currentFireBall.isUsing = 0;
		currentIceNorthBall.isUsing = 0;
		currentIceSouthBall.isUsing = 0;
		currentGreenBall.isUsing = 1;
		currentSwirlingWaterBall.isUsing = 0;
	}

	/// <summary>
	/// Same pattern as the others, with swirling water as the single ball in use.
	/// </summary>
	private void CurrentBallSwirlingWaterActive(){
		currentBlueBall.isUsing = 0;
		currentPurpleBall.isUsing = 0;
		currentFireBall.isUsing = 0;
		currentIceNorthBall.isUsing = 0;
		currentIceSouthBall.isUsing = 0;
		currentGreenBall.isUsing = 0;
		currentSwirlingWaterBall.isUsing = 1;
	}

	/// <summary>
	/// The array feeds the BallData constructor. Only blue starts at 1 in the slots that none of
	/// the others set. The second slot is the ball's BALLTYPE. The last slot is the
	/// first upgrade cost: the base times BALL_LEVELUP_RATE.
	/// </summary>
	private void InitDataSwirlingWaterFirstTime(){
		currentSwirlingWaterBall = new BallData (new int[5]{0,(int)BALLTYPE.SWIRLING_WATER,0,0,(int)(60f*Constants.BALL_LEVELUP_RATE)},Constants.SWIRLINGWATER_BALL_NAME);
		// Saved right away, so the file exists from now on and later Awake calls load it.
		BrickUtils.SaveBall (currentSwirlingWaterBall, fileNameSwirlingWater);
	}

	/// <summary>
	/// Same layout as above with a base of 55. Like the others, the first cost is truncated by the
	/// int cast.
	/// </summary>
	private void InitDataGreenFirstTime(){
		currentGreenBall = new BallData (new int[5]{0,(int)BALLTYPE.GREEN,0,0,(int)(55f*Constants.BALL_LEVELUP_RATE)},Constants.GREEN_BALL_NAME);
		BrickUtils.SaveBall (currentGreenBall, fileNameGreen);
	}

	private void InitDataIceSouthFirstTime(){
		currentIceSouthBall = new BallData (new int[5]{0,(int)BALLTYPE.ICE_SOUTH,0,0,(int)(50f*Constants.BALL_LEVELUP_RATE)},Constants.ICESOUTH_BALL_NAME);
		BrickUtils.SaveBall (currentIceSouthBall, fileNameIceSouth);
	}

	private void InitDataIceNorthFirstTime(){
		currentIceNorthBall = new BallData (new int[5]{0,(int)BALLTYPE.ICE_NORTH,0,0,(int)(40f*Constants.BALL_LEVELUP_RATE)},Constants.ICENORTH_BALL_NAME);
		BrickUtils.SaveBall (currentIceNorthBall, fileNameIceNorth);
	}

	private void InitDataFireFirstTime(){
		currentFireBall = new BallData (new int[5]{0,(int)BALLTYPE.FIRE,0,0,(int)(30f*Constants.BALL_LEVELUP_RATE)},Constants.FIRE_BALL_NAME);
		BrickUtils.SaveBall (currentFireBall, fileNameFire);
	}

	private void InitDataPurpleFirstTime(){
		currentPurpleBall = new BallData (new int[5]{0,(int)BALLTYPE.PURPLE,0,0,(int)(20f*Constants.BALL_LEVELUP_RATE)},Constants.PURPLE_BALL_NAME);
		BrickUtils.SaveBall (currentPurpleBall, fileNamePurple);
	}

	/// <summary>
	/// Built in the same way as the other six, from the lowest base cost, 10.
	/// </summary>
	private void InitDataBlueFirstTime(){
		// Unlike the other balls, blue's array has nonzero values in the first, third and fourth
		// slots.
		currentBlueBall = new BallData (new int[5]{1,(int)BALLTYPE.BLUE,1,1,(int)(10f*Constants.BALL_LEVELUP_RATE)},Constants.BLUE_BALL_NAME);
		BrickUtils.SaveBall (currentBlueBall, fileNameBlue);
	}
}
