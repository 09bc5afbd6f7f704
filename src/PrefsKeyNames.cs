/// <summary>
/// PlayerPrefs keys shared between scripts, and the partner games' store ids. BOOSTER and
/// MULTIPLIER spell the names of BoosterItemConfig.ItemName, which they are compared with.
/// </summary>
public static class PrefsKeyNames
{
	public const string GAME_SCREEN_FIRST_RUN = "GameScreenFirstRun";
	public const string PLAYER_HISCORE = "PlayerHiScore";
	public const string DID_RATE = "DidRate";
	public const string FIRST_RATE = "FirstRate";
	public const string MYSTERYBOXCTR = "MysteryBoxCtr";
	public const string LONGEST_PLAY_TIME = "LongestPlayTime";
	public const string SHORTEST_PLAY_TIME = "ShortestPlayTime";
	public const string MOBILE_ID_NO = "MobileIdNo";
	public const string INITIAL_SAVED_DATA = "InitialSavedData";
	public const string SHOWN_LOAD_POPUP = "ShownLoadPopup";
	public const string GOT_GOOD_REWARD = "GotGoodReward";

	public const string BOOSTER = "BOOSTER";
	public const string MULTIPLIER = "MULTIPLIER";

	public const string BUNDLE_ID_SAFARI = "com.example.partner.safari";
	public const string BUNDLE_ID_BONVOYAGE = "com.example.partner.bonvoyage";
	public const string BUNDLE_ID_MARKET_AISLE = "com.example.partner.marketaisle";
}
