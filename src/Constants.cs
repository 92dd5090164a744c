/// <summary>
/// Holds the tags the pickups check colliders against, and the orbs' display names, such as "Purple
/// Orb", which the tests read back as panel titles.
/// </summary>
public static class Constants {
	public const string BALL_TAG = "Ball";
	public const string FLOOR_TAG = "Floor";

	public const string BLUE_BALL_NAME = "Blue Orb";
	public const string PURPLE_BALL_NAME = "Purple Orb";
	public const string FIRE_BALL_NAME = "Fire Orb";
	public const string ICENORTH_BALL_NAME = "Ice North Orb";
	public const string ICESOUTH_BALL_NAME = "Ice South Orb";
	public const string GREEN_BALL_NAME = "Green Orb";
	public const string SWIRLINGWATER_BALL_NAME = "Swirling Water Orb";

	// Each upgrade multiplies the next cost by this rate.
	public const float BALL_LEVELUP_RATE = 1.5f;
}
