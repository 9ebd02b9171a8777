/// <summary>
/// The store's product ids of the bundles, the store pages and the social keys of this build.
/// </summary>
public static class KEYS
{
	public const string BUNDLE1 = "bundle_cash_1";
	public const string BUNDLE2 = "bundle_cash_2";
	public const string BUNDLE3 = "bundle_cash_3";
	public const string BUNDLE4 = "bundle_cash_4";
	public const string BUNDLE5 = "bundle_cash_5";
	public const string BUNDLE6 = "bundle_cash_6";
	public const string BUNDLE7 = "bundle_cash_7";
	public const string BUNDLE8 = "bundle_cash_8";
	public const string BUNDLE9 = "bundle_upgrade";

	/// <summary>
	/// The store's public key that purchases are verified with.
	/// </summary>
	public const string BASE64_PUBLIC_KEY = "STORE_PUBLIC_KEY";

	/// <summary>
	/// Mixed into the hash that signs the data sent to the game's server.
	/// </summary>
	public const string SERVER_HASH_KEY = "SERVER_HASH_KEY";

	public const string TW_KEY = "TWITTER_CONSUMER_KEY";
	public const string TW_SECRET = "TWITTER_CONSUMER_SECRET";

	/// <summary>
	/// The pages of the bands of the soundtrack.
	/// </summary>
	public const string BANDURL_1 = "https://bands.example/band1/";
	public const string BANDURL_2 = "https://bands.example/band2/";
	public const string BANDURL_3 = "https://bands.example/band3/";
	public const string BANDURL_4 = "https://bands.example/band4/";

	public const string STORE_GOOGLEPLAY_URL = "https://play.google.com/store/apps/details?id=com.example.driftgame";
	public const string STORE_AMAZON_URL = "https://www.amazon.com/gp/mas/dl/android?p=com.example.driftgame";
}
