/// <summary>
/// Values run 0..14 in declaration order, so a new kind must go at the end or every later stored or
/// compared value shifts. The trailing comments name the matching banner type and size.
/// </summary>
public enum eAdState
{
	None=0,				// adServeTypeNone,  //!< Default, no substitution should occur
	iAdBanner,			// adServeTypeiAdBanner,  //!< Insert an iAd banner
	AdServe320x50,		// adServeTypeAdServeBanner,  //!< Insert an AdServe (320x50) banner
	AdServe728x90,		// adServeTypeAdServeLBBanner,  //!< Insert an AdServe (728x90) banner
	AdServe468x60,		// adServeTypeAdServeFBBanner,  //!< Insert an AdServe (468x60) banner
	AdMob320x50,		// adServeTypeAdMobBanner,  //!< Insert an AdMob (320x50) banner
	AdMob728x90,		// adServeTypeAdMobLBBanner,  //!< Insert an AdMob (728x90) banner
	AdMob468x60,		// adServeTypeAdMobFBBanner,  //!< Insert an AdMob (468x60)banner
	iAdInterstitial,	// adServeTypeiAd1024x768FIS,  //!< Insert an iAd full screen interstitial (1024x768) explicit iPad
	iAdMREC,			// adservetypeiAd300x250,		//!<insert iAd300x250 banner
	AdServeInterstitialStatic,///< to serve static adsserve interstitial
	AdServeInterstitialVideo,///< to serve video adsserve interstitial
	AdServe300x250,		// adservetypeadservelb300x250, ///< To server promoted adsserbe
	AdMobInterstitial,	// add mob interstitial 
	AdMob320x250,		// to serve AdMob MREC banner
}

/// <summary>
/// None is last (3), not 0, so a zeroed field means iAd rather than no ad system.
/// </summary>
public enum eAdSystem{
	iAd=0,
	AdServe,
	AdMob,
	None
}

/// <summary>
/// None is 2. A zero default selects the banner type.
/// </summary>
public enum eAdType
{
	BannerType  = 0,
	InterstitialType,
	None
}
