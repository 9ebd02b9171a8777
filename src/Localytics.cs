/// <summary>
/// No explicit values, so each tag's integer is its position. Reordering changes any value stored
/// or compared as an int.
/// </summary>
public enum eLocalyticsEventTag
{
	FavoriteDriftMode,
	RatrodMoreChecked,
	Favorite_Vehicle,
	FavoriteTrack,
	Favorite_Upgrade,
	Favorite_Customization,
	ExitRaceEvent,
	InGameMainSettings,
	InGameAdjustControl,
	Favorite_Social_Share,
	Mode_Career,
	Mode_Tournament,
	Mode_Multiplayer,
	SpeedShop,
	Settings_Main,
	Settings_Audio,
	LanguageSettings,
	ProfileSettings,
	Bonus,
	Partners,
	Credits,
	Terms,
	Congrats_Tournament,
	Congrats_Career,
	Race_Results,
	Vehicle_Snapshot,
	Mode_Tutorial,
	SoundTrack,
	Tutorial
};

/// <summary>
/// No explicit values. Positions define the integer of each key, so new keys belong at the end. The
/// trailing comments note the screen or mode each key is recorded from.
/// </summary>
public enum eLocalyticsKey
{
	DriftModesUsed,			//Career, Tournaments, Multiplayer
	RatrodMoreUsed,				//Career, Tournaments, Multiplayer
	Vehicle_Used,						//Career, Tournaments, Multiplayer
	FavoriteVehicleColor,		//Customize, Upgrade
	FavoriteVehicleBodyKit,		//Customize, Upgrade
	FavoriteVehicleWheel,		//Customize, Upgrade
	FavoriteVehicleWindowTint,	//Customize, Upgrade
	FavoriteVehicleSpoiler,		//Customize, Upgrade
	VehicleTunning,				//Main Pass #5 
	VehicleGearRatioUsed,		//Upgrade
	VehicleSteeringUsed,		//Upgrade
	VehicleSuspensionUsed,		//Upgrade
	VehicleWeightDsitributionUsed,//Upgrade
	TrackUsed,					//Course
	TrackAchievedMedal,			//Course
	TrackAchievement,			//Achieve course bonus
	ExitRaceMode,				//In-game
	VehicleControlType,			//In-game
	CameraMode,					//In-game
	SteeringType,				//In-game
	SteeringSensitivity,		//In-game
	ThrottleStyleChange,		//In-game
	OppacityChange,				//In-game
	LayoutChange,				//In-game
	HUDPositionChange,			//In-game
	FacebookShare,				//Pause menu
	TwitterShare,				//Pause menu
	EmailShare,					//Pause menu
	SocialShare,				//Pause menu
	DifficultySettings,			//Settings -> Main menu
	TournamentResult,			//Tournaments
	MultiplayerResult,			//Multiplayer
	MultiplayerType,			//Multiplayer
	MMSessionType,
	MMTrack,
	IAPSelected,				//Main Pass #12 
	IAPPurchased,				//Main Pass #13 
	IAPFailed,					//Main Pass #14
	StabilizationSettings,		//Settings->Adjust Control
	UnitType,					//Settings->Adjust control
	AutoSubmitState,			//Settings->Main Setting
	LBDefaultMode,				//Settings->main setting
	HowToplay,					//Settings->Main Setting
	OurGames,					//Settings->Main Setting
	BOVState,					//Settings->Audio Setting
	CommmentState,				//Settings->Audio Setting
	CrowdState,					//Settings->Audio Setting
	EngineFXState,				//Settings->Audio Setting
	UseOwnMusic,				//Settings->Audio Setting
	SelectedLanguage,			//Settings->Languages Setting
	ProfileRename,				//Profile Settings
	EmailChanges,				//Profile Settings
	SocialConnection,			//Profile Settings
	FacebookConnected,			//Profile Settings
	TwitterConnected,			//Profile Settings
	ResetProfile,
	RestoreIAP,
	BonusPhoto,
	BonusVideo,
	Sponsors,
	CreditURL,
	TermsURL,
	Rewards,
	BandName,
	TutorialStep,
	TutorialStep1,
	TutorialStep2,
	TutorialStep3,
	TutorialStep4,
	TutorialComplete
}
