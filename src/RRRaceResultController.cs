/*
 * Runs the race results screen. Initialize resolves the current track, then fills the profile,
 * buttons, record panel and stats panel from the static SESSION record and stats. It then either
 * counts up the time bonus and damage penalty or shows their final values at once. When the count
 * finishes, or when the player presses a button first, UpdateProfile credits the cash gain and
 * UpdateUserRecord shows the career medal, tournament outcome or multiplayer win/loss popup.
 * Closing those popups leads through UnlockCareerItem and OnQueuedPopupDone to an optional name
 * prompt and then SyncRaceResult, which saves and posts scores. Email, Facebook and Twitter
 * sharing disable the social buttons until a callback returns, and a share can pay a capped cash
 * reward; localPopupIsActive and m_pendingPopup decide when gamepad focus is restored after a
 * popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RRRaceResultController : UIBase
{
	/// <summary>
	/// Root of the in-screen medal and result popup. It is found in Initialize and always shown or
	/// hidden by broadcasting "Hide" to its children, never by SetActive.
	/// </summary>
	private GameObject m_popupLayer = null;

	private SpriteText m_titleText;
	private SpriteText m_addonText;

	/// <summary>
	/// Only career mode assigns this, in UpdateUserRecord, and only when the total score reaches
	/// the bronze threshold. UserCareerCongrats and UnlockCareerItem both branch on it.
	/// </summary>
	private eMedal m_currentMedal;
	/// <summary>
	/// Position of the track in the track order. It selects the row of UNLOCKING.UPGRADE_UNLOCK,
	/// feeds TRACKS unlock checks and is stored as LBDefaultIndex when leaving for course select or
	/// leaderboards.
	/// </summary>
	private int m_trackIndex;
	private eTrack m_currentTrack;

	/// <summary>
	/// True while this screen's own popup layer or name input is open. While it is set,
	/// OnItemSelect ignores confirm presses, OnBack closes the popup, and OnPopupDone does not move
	/// gamepad focus.
	/// </summary>
	private bool localPopupIsActive=false;

	private UIInputController m_inputController;

	/// <summary>
	/// Set once a Facebook share has paid a reward. OnFacebook then refuses further shares for the
	/// life of this screen.
	/// </summary>
	private bool m_userSharedFacebook=false;
	/// <summary>
	/// Set once a Twitter post has paid a reward. OnTwitter then refuses further posts on this
	/// screen.
	/// </summary>
	private bool m_userSharedTwitter=false;

	private float xOffSet = 20;

	/// <summary>
	/// Close button of the popup layer. SetNavBy is given this object so that a gamepad lands on it
	/// whenever a medal or result popup opens.
	/// </summary>
	private GameObject _popupCloseSerachGO;

	/// <summary>
	/// The Facebook, Twitter and email buttons are kept so that InActiveSocialBtns and
	/// ActiveSocialBtns can toggle all three together.
	/// </summary>
	private UIButton m_fbButton;
	private UIButton m_twButton;
	private UIButton m_emailButton;

	private float simulationTime = 1f;

	/// <summary>
	/// Navigation entry that was focused when a popup opened. OnPopupDone restores focus to it; it
	/// is cleared wherever focus should fall back to FindNextNav instead.
	/// </summary>
	private UIButtonNavigation m_lastSelectedNav = null;

	/// <summary>
	/// Handle of the rolling sound started by CalculateTotal. It is destroyed when the count-up
	/// ends.
	/// </summary>
	private GameObject rollongFX;
	private bool keepRolling = true;
	/// <summary>
	/// Used both as the count-up step in points and as the tick rate. With 100, each tick adds 100
	/// points and then waits 1/100 of a second.
	/// </summary>
	private float rollingSpeed = 100f;

	/// <summary>
	/// Share reward shown by UpdateCashGain. HideCashGain adds it to the player's money three
	/// seconds later.
	/// </summary>
	private int m_cashGainAmount;
	
	bool wasBtnCliecked = true;

	/// <summary>
	/// Set by OnTryAgain after a lost tournament battle. OnContinue then reloads the drift battle
	/// instead of advancing.
	/// </summary>
	private bool m_battleModeTryAgain = false;
    
    private static bool s_globalFacebookLock = false;

	/// <summary>
	/// True while a popup this screen asked for is still waiting for an answer. OnPopupDone leaves
	/// focus alone until the answer handler clears the flag.
	/// </summary>
	bool m_pendingPopup = false;

	#region Override
	/// <summary>
	/// prefabName is assigned before base.Awake runs. The input controller lives on its own new
	/// GameObject and must exist before OnEnableImpl and OnDisableImpl touch its events.
	/// </summary>
	public override void Awake()
	{
        prefabName = "RACE_RESULTS";
		
		base.Awake();	

		// At first, create a new GameObject for the input controller
		GameObject new_go = new GameObject("INPUT_CONTROLLER");	// Create GameObject
		// At second, add UIInputController Component to our new GameObject
		m_inputController = new_go.AddComponent<UIInputController>();
	}

	/// <summary>
	/// Resumes UI music only when a sound controller instance exists. Lite builds also show a
	/// full-screen ad on arrival.
	/// </summary>
	public override void Start()
	{
        base.Start();
        if (UISoundController.GetInstance())
        {
            UISoundController.GetInstance().PlayUIMusic();
        }

        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowFullScreenAd();
        }
	}

	/// <summary>
	/// Every later step reads m_currentTrack, m_trackIndex or m_popupLayer, so those are resolved
	/// first. ConfigButtons needs the popup layer for its close button, and InitialSimulation hides
	/// that layer before any count-up starts.
	/// </summary>
	public override void Initialize()
	{
		Debug.Log("override -> Initialize");

        base.Initialize();

        // Tournament mode takes the track from CONST.TRACK_TYPE and derives its order index. Every
        // other mode reads both values from TRACKS.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
		{
			m_currentTrack = CONST.TRACK_TYPE;
			m_trackIndex = TRACKS.GetTrackOrderIndex( m_currentTrack );
		}
		else
		{
			m_trackIndex = TRACKS.GetCurrentTrackIndex();
			m_currentTrack = TRACKS.GetCurrentTrack();
		}

		m_popupLayer = prefabGO.transform.FindChild ("UIPopupLayer").gameObject;
		
		// Order matters here: the panels are filled with placeholder text before InitialSimulation
		// overwrites the bonus, penalty and total rows or starts animating them.
		ConfigProfile ();
		ConfigButtons ();
		ConfigPanels ();
		InitialSimulation ();

        // Multiplayer connections are cleaned up only after the panels have been built from the
        // session data.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            OnlineConnectionManager.Cleanup();
            LocalConnectionManager.Cleanup();
        }
	}

	/// <summary>
	/// Subscripts to events.
	/// </summary>
	protected override void OnEnableImpl()
	{
		// Every subscription here has a matching removal in OnDisableImpl, so both lists must
		// change together. Popup-open events from PopUpController and from the name input both go
		// to OnPopupOpen.
		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;

		m_inputController.onInputDone += OnInputDone;
		m_inputController.onInputOpen += OnPopupOpen;
		
        FacebookManager.sessionOpenedEvent += facebookLogin;
        FacebookManager.loginFailedEvent += facebookLoginFailed;
        FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
        
        TwitterManager.loginSucceededEvent += loginDidSucceedEvent;
        TwitterManager.loginFailedEvent += twitterLoginFailed;
        TwitterManager.requestDidFinishEvent += requestSucceededEvent;
        TwitterManager.requestDidFailEvent += twitterPostFailed;
        
        // Gamepad navigation, confirm, update, device back and cancel are bound here. Device back
        // and cancel share OnBack.
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindDeviceBackEvent(OnBack);
        RRInput.Instance.BindCancelEvent(OnBack);
	}

    private void HidefullscreenAd()
    {
        
    }

	/// <summary>
	/// Unsubscripts from events.
	/// </summary>
	protected override void OnDisableImpl()
	{
		PopUpController.onPopupDone -= OnPopupDone;
		PopUpController.onPopupOpen -= OnPopupOpen;

		m_inputController.onInputDone -= OnInputDone;
		m_inputController.onInputOpen -= OnPopupOpen;
		
        FacebookManager.sessionOpenedEvent -= facebookLogin;
        FacebookManager.loginFailedEvent -= facebookLoginFailed;
        FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;

		TwitterManager.loginSucceededEvent -= loginDidSucceedEvent;
        TwitterManager.loginFailedEvent -= twitterLoginFailed;
        TwitterManager.requestDidFinishEvent -= requestSucceededEvent;
        TwitterManager.requestDidFailEvent -= twitterPostFailed;

        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindDeviceBackEvent(OnBack);
        RRInput.Instance.UnbindCancelEvent(OnBack);

        // On leaving the screen, lite builds switch back to the main ad.
        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }
	}
    
    /// <summary>
    /// Hands gamepad activation to the base class only when neither a PopUpController popup nor the
    /// name input is showing. This keeps focus from being placed on buttons behind a dialog.
    /// </summary>
    protected override void OnGamePadOpen()
    {
        if ( !PopUpController.INSTANCE.IsPopupActive(false) && !m_inputController.IsActive() )
        {
            base.OnGamePadOpen();
        }
    }

	/// <summary>
	/// Hanldes Gamepad KeyDown event.
	/// </summary>
	private void OnItemSelect()
	{
		if ( UIManager.instance.m_isXamlOverride || localPopupIsActive )
		{
			return;
		}

		if ( CanUseCaurrentNav && CanBeActiveNav() )
		{
			SendMessage(currentNav.callBack);
		}
	}

	/// <summary>
	/// Hanldes Gamepad KeyDown event.
	/// </summary>
	/// <param name="direction">Navigation direction</param>
	private void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		if ( CanUseCaurrentNav && CanBeActiveNav() )
		{
			if ( navButtonList.Count > 0  )
			{
				UIButtonNavigation next_nav = GetNavigationObject(currentNav.owner, direction );

                if (next_nav != null)
                {
                    UIStateToggleBtn prevBtn = null;
                    // A control that has a UIStateToggleBtn keeps its state when focus leaves it.
                    // Only plain controls get their highlight cleared.
                    UIStateToggleBtn currentBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
                    if (currentBtn)
                    {
                        prevBtn = currentBtn;
                    }
                    else
                    {
                        // Clear current state of the current GameObject
                        SetUIControlState(currentNav.owner, false);
                    }

                    currentNav = next_nav;

                    UIStateToggleBtn newBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
                    // Moving from one toggle button to another selects the new one immediately
                    // through OnItemSelect. Moving onto a plain control only highlights it.
                    if (newBtn)
                    {
                        if (prevBtn)
                        {
                            OnItemSelect();
                        }
                    }
                    else
                    {
                        // Now set state as Highlight for new selected GameObject
                        SetUIControlState(currentNav.owner, true);
                    }
                }
                else
                {
                    MonoBehaviour.print( "OnChangeNavigation -> " + direction.ToString() + " no Nav!" );
                }
			}
		}
	}

	#endregion

	#region helper
	
	/// <summary>
	/// Configs the profile.
	/// </summary>
	void ConfigProfile ()
	{
		GameObject go = null;
		SpriteText txt = null;
		
		go = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		txt = go.GetComponent<SpriteText> ();
		txt.Text = GameManager.Instance.Player.Money.ToString("N0");
		
		go = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		txt = go.GetComponent<SpriteText> ();
		txt.Text = GameManager.Instance.Player.Name;
	
		m_titleText = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/UITitleText").gameObject.GetComponent<SpriteText> ();
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			m_titleText.Text = Language.Get ("text_summary");
		} else {
			m_titleText.Text = Language.Get("raceresult");
		}

		txt = prefabGO.transform.FindChild ("UIRecordsPanel/UITextShareInfo").gameObject.GetComponent<SpriteText> ();
		// The reward wording is shown only while the accumulated share rewards are below
		// MAX_SCORE_REWARD_AMOUNT. At or above the cap the plain share text is used.
		if (GAME_SETTINGS.SharePostReward < GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT) {
			txt.Text = Language.Get ("record_share_rewardInfo");
		} else {
			txt.Text = Language.Get ("record_share_info");
		}

		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {		
			txt.Hide(true);	
		}
		
		// The "+amount" text stays hidden until CalculateTotal or UpdateCashGain has a gain to
		// show.
		m_addonText = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/UITextAddup").gameObject.GetComponent<SpriteText> ();
		m_addonText.Hide (true);
	}
	
	/// <summary>
	/// Wires each button by method name through scriptWithMethodToInvoke and methodToInvoke, then
	/// registers the same names with AddNavButton for gamepad use. Tournament mode hides car
	/// select, main menu and leaderboard; practice hides email, Facebook and Twitter. Hidden
	/// buttons still receive navigation entries.
	/// </summary>
	void ConfigButtons ()
	{
		GameObject go = prefabGO.transform.FindChild ("UIButtonLayer/UICarSelectBtn").gameObject;
		UIButton btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnCarSelection";

		if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {		
			btn.Hide (true);		
		}

		GameObject m_carSelect = go;

		go = prefabGO.transform.FindChild ("UIRecordsPanel/UIEmailBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnEmail";

		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {		
			btn.Hide (true);
		}
		
		m_emailButton = btn;

		GameObject m_email = go;

		go = prefabGO.transform.FindChild ("UIRecordsPanel/UIFacebookBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnFacebook";
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {		
			btn.Hide (true);		
		}
		
		m_fbButton = btn;

		GameObject m_share = go;

		go = prefabGO.transform.FindChild ("UIButtonLayer/UIMainMenuBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnMainMenu";

		if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {		
			btn.Hide (true);		
		}

		GameObject m_mainMenu = go;

		go = prefabGO.transform.FindChild ("UIButtonLayer/UILBBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnLBSelection";
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {		
			btn.Hide (true);		
		}

		GameObject m_leaderboard = go;

		go = prefabGO.transform.FindChild ("UIRecordsPanel/UITwitterBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnTwitter";
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {		
			btn.Hide (true);		
		}
		
		m_twButton = btn;

		GameObject m_tweet = go;

		// Remove Share Replay Button.
		if(prefabGO.transform.FindChild ("UIStatsPanel/UIShareReplayBtn") != null)
		{
			prefabGO.transform.FindChild ("UIStatsPanel/UIShareReplayBtn").gameObject.SetActive (false);
		}
		// The left arrow is hidden. OnBack stays reachable through the device back and cancel
		// bindings.
		go = prefabGO.transform.FindChild ("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		btn.Hide (true);
		
		go = prefabGO.transform.FindChild ("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";

		GameObject m_right = go;
		
		GameObject m_popup_close = m_popupLayer.transform.FindChild ("UICloseBtn").gameObject;
		_popupCloseSerachGO = m_popup_close;
		
		// Add imeplementation for navigation
		AddNavButton(m_popup_close, null, null, null, null, "OnPopupClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_right, 		null, null, new GameObject[]{ m_email, m_share, m_mainMenu }, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);		
		
		AddNavButton(m_email, 		new GameObject[]{ m_share }, null, new GameObject[]{ m_mainMenu }, new GameObject[]{ m_right }, "OnEmail", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_share, 		new GameObject[]{ m_tweet }, new GameObject[]{ m_email }, new GameObject[]{ m_mainMenu }, new GameObject[]{m_right}, "OnFacebook", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_tweet, 		null, new GameObject[]{ m_share }, new GameObject[]{ m_mainMenu }, new GameObject[]{m_right}, "OnTwitter", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

		AddNavButton(m_mainMenu, 		null, new GameObject[]{ m_carSelect }, null, new GameObject[]{ m_email, m_share, m_right }, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_carSelect, new GameObject[]{ m_mainMenu }, new GameObject[]{ m_leaderboard }, null, new GameObject[]{ m_email, m_share, m_right }, "OnCarSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_leaderboard, 	new GameObject[]{ m_carSelect }, null, null, new GameObject[]{ m_email, m_share, m_right }, "OnLBSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	/// <summary>
	/// Builds the text for every record and stats row and writes it through UpdateTextValue.
	/// Outside practice, the time bonus, damage penalty, total score, gain and career values start
	/// empty; InitialSimulation, CalculateTotal and UpdateRecord fill them in later.
	/// </summary>
	void ConfigPanels ()
	{
		// Recored Panel
		SpriteText txt = null;
		
		GameObject recordGO = prefabGO.transform.FindChild ("UIRecordsPanel").gameObject;
		GameObject statsGO  = prefabGO.transform.FindChild ("UIStatsPanel").gameObject;
		
		string m_raceResultValue = SESSION.RECORD.RACE_RESULT.ToString("N0");
		string m_timeBonusValue = string.Empty;
		string m_dmgPenaltyValue = string.Empty;
		string m_totalScoreValue = string.Empty;
		string m_gainValue = string.Empty;
		string m_careerTotalValue = string.Empty;
		
		string m_raceResultValueText = Language.Get("text_pts");
		string m_timeBonusValueText = Language.Get("text_pts");
		string m_dmgPenaltyValueText = Language.Get("text_pts");
		string m_totalScoreValueText = Language.Get("text_pts");
		string m_careerTotalValueText = Language.Get("text_pts");
		
		string m_timeLeftValue = string.Empty;
		
		// Practice shows the elapsed race time; every other mode shows the time left.
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			m_timeLeftValue = GameUtil.getFormattedTime (SESSION.STAT.RACE_TIME, true);
		} else {
			m_timeLeftValue = GameUtil.getFormattedTime (SESSION.STAT.TIME_LEFT, true);
		}
		
		string m_bestComboValueText = Language.Get("text_pts");

		string m_topSpeedValueText = string.Empty;
		
		// Only the unit label is chosen here. A unit type other than kph or mph leaves the label
		// empty.
		switch (GAME_SETTINGS.UnitType) {
		case eSpeedUnit.kph:
				m_topSpeedValueText = Language.Get("raceresultd_id_kmh");
			break;
		case eSpeedUnit.mph:
				m_topSpeedValueText = Language.Get("raceresultd_id_mph");
			break;
		}

		string m_longestDriftValueText = string.Empty;
		string m_offTrackValueText = string.Empty;

		string m_vhDmgValue = SESSION.STAT.VEHCLE_DMG + "%";
		string m_bestComboValue = SESSION.STAT.BEST_COMBO.ToString("N0");
		
		// Only the mph setting converts the speed; the result is shown without decimal
		// formatting.
		string m_topSpeedValue = (GAME_SETTINGS.UnitType == eSpeedUnit.kph ? SESSION.STAT.TOP_SPEED : GameUtil.MileToKm( SESSION.STAT.TOP_SPEED ) ).ToString();
		
		string m_longestDriftValue = SESSION.STAT.LONGEST_DRIFT.ToString();
		// Exactly 1 takes the singular seconds label. Any other value, including 0, takes the
		// plural.
		if( SESSION.STAT.LONGEST_DRIFT == 1 )
		{
			m_longestDriftValueText = Language.Get( "raceresultd_id_sec" );
		}
		else
		{
			m_longestDriftValueText = Language.Get( "raceresultd_id_secs" );
		}
		
		string m_offTrackValue = SESSION.STAT.OFF_TRACK.ToString();
		// Zero off-track incidents use the uppercased "none" label. Further down, that case also
		// writes an empty value, so only the label shows.
		if( SESSION.STAT.OFF_TRACK == 0 )
		{
			m_offTrackValueText = Language.Get( "raceresultd_id_none" ).ToUpper();
		}
		else if( SESSION.STAT.OFF_TRACK == 1 )
		{
			m_offTrackValueText = Language.Get( "raceresultd_id_time" );
		}
		else
		{
			m_offTrackValueText = Language.Get( "raceresultd_id_times" );
		}
		
		string m_oppScoreValue = SESSION.STAT.OPPONENT_SCORE.ToString("N0");

		string m_opScoreValueText = Language.Get( "text_pts");

		// Practice has no scoring, so the bonus, penalty, total and gain rows show "N/A" with
		// empty units. The career row shows SCORE.CareerTotal without number grouping.
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			m_timeBonusValue = "N/A";
			m_dmgPenaltyValue = "N/A";
			m_totalScoreValue = "N/A";
			m_gainValue = "N/A";
			m_timeBonusValueText = string.Empty;
			m_dmgPenaltyValueText = string.Empty;
			m_totalScoreValueText = string.Empty;
			m_careerTotalValueText = Language.Get ("text_pts");
			m_careerTotalValue = SCORE.CareerTotal.ToString ();
			
			UpdateTextValue (recordGO.transform.FindChild ("1_RACE_RESULT").gameObject, Language.Get ("record_raceresult"), m_raceResultValue, " " + m_raceResultValueText);
			// In practice the units are empty strings and no leading space is added, so the "N/A"
			// values are not followed by a stray gap.
			UpdateTextValue (recordGO.transform.FindChild ("2_TIME_BONUS").gameObject, Language.Get ("record_time_bonus"), m_timeBonusValue, "" + m_timeBonusValueText);
			UpdateTextValue (recordGO.transform.FindChild ("3_DMG_PENALTY").gameObject, Language.Get ("record_dmg_penalty"), m_dmgPenaltyValue, "" + m_dmgPenaltyValueText);
			UpdateTextValue (recordGO.transform.FindChild ("4_TOTAL_SCORE").gameObject, Language.Get ("record_total_score"), m_totalScoreValue, "" + m_totalScoreValueText);
			UpdateTextValue (recordGO.transform.FindChild ("5_GAIN").gameObject, Language.Get ("record_gain"), m_gainValue, "");
			UpdateTextValue (recordGO.transform.FindChild ("6_CAREER").gameObject, Language.Get ("record_career_total"), m_careerTotalValue, " " + m_careerTotalValueText);
		} else {
			UpdateTextValue (recordGO.transform.FindChild ("1_RACE_RESULT").gameObject, Language.Get ("record_raceresult"), m_raceResultValue, " " + m_raceResultValueText);
			UpdateTextValue (recordGO.transform.FindChild ("2_TIME_BONUS").gameObject, Language.Get ("record_time_bonus"), m_timeBonusValue, " " + m_timeBonusValueText);
			UpdateTextValue (recordGO.transform.FindChild ("3_DMG_PENALTY").gameObject, Language.Get ("record_dmg_penalty"), m_dmgPenaltyValue, " " + m_dmgPenaltyValueText);
			UpdateTextValue (recordGO.transform.FindChild ("4_TOTAL_SCORE").gameObject, Language.Get ("record_total_score"), m_totalScoreValue, " " + m_totalScoreValueText);
			UpdateTextValue (recordGO.transform.FindChild ("5_GAIN").gameObject, Language.Get ("record_gain"), m_gainValue, "");
			UpdateTextValue (recordGO.transform.FindChild ("6_CAREER").gameObject, Language.Get ("record_career_total"), m_careerTotalValue, " " + m_careerTotalValueText);
		}
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT").gameObject, Language.Get ("stats_practice_time"), m_timeLeftValue, string.Empty);
		} else {
			UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT").gameObject, Language.Get ("stats_time_left"), m_timeLeftValue, string.Empty);
		}
		
		UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG").gameObject, Language.Get ("stats_vehicle_dmg"), m_vhDmgValue, "");
		UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO").gameObject, Language.Get ("stats_best_combo"), m_bestComboValue, " " + m_bestComboValueText);
		UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/4_TOP_SPEED").gameObject, Language.Get ("stats_top_speed"), m_topSpeedValue, " " + m_topSpeedValueText);
		UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/5_LONGEST_DRIFT").gameObject, Language.Get ("stats_long_drift"), m_longestDriftValue, " " + m_longestDriftValueText);

		if (SESSION.STAT.OFF_TRACK == 0) {
			UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/6_OFF_TRACK").gameObject, Language.Get ("stats_off_track"), string.Empty, m_offTrackValueText);
		} else {
			UpdateTextValue (statsGO.transform.FindChild ("NORMAL_ROOT/6_OFF_TRACK").gameObject, Language.Get ("stats_off_track"), m_offTrackValue, " " + m_offTrackValueText);
		}
		
		// Versus modes show the opponent score and rearrange the stats rows. The time-left row is
		// moved to the vehicle-damage row's height, the vehicle-damage row to the best-combo row's
		// height, and the best-combo row is hidden.
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer || GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			UpdateTextValue (statsGO.transform.FindChild ("OPPT_ROOT/1_OPT_RESULT").gameObject, Language.Get ("stats_opponent"), m_oppScoreValue, " " + m_opScoreValueText);
			
			Transform attrib_1 = statsGO.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT/ATTRIB").transform;
			Transform attrib_2 = statsGO.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/ATTRIB").transform;
			attrib_1.position = new Vector3 (attrib_1.position.x, attrib_2.position.y, attrib_1.position.z);
			
			Transform value_1 = statsGO.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT/VALUE").transform;
			Transform value_2 = statsGO.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/VALUE").transform;
			value_1.position = new Vector3 (value_1.position.x, value_2.position.y, value_1.position.z);
			
			// This step must run after the time-left row has been moved. Reversing the order would
			// move the time-left row to the best-combo height instead.
			attrib_1 = statsGO.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/ATTRIB").transform;
			attrib_2 = statsGO.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO/ATTRIB").transform;
			attrib_1.position = new Vector3 (attrib_1.position.x, attrib_2.position.y, attrib_1.position.z);
			
			value_1 = statsGO.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/VALUE").transform;
			value_2 = statsGO.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO/VALUE").transform;
			value_1.position = new Vector3 (value_1.position.x, value_2.position.y, value_1.position.z);
			
			statsGO.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO").gameObject.SetActive (false);
		} else {
			// Outside the versus modes, every control under the opponent root is hidden through a
			// broadcast.
			statsGO.transform.FindChild ("OPPT_ROOT").gameObject.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
		}
		
		txt = recordGO.transform.FindChild ("UITextRecordTitle").gameObject.GetComponent<SpriteText> ();
		
		txt.Text = Language.Get ("raceresult_record");
		
		txt = statsGO.transform.FindChild ("UITextStateTitle").gameObject.GetComponent<SpriteText> ();
		
		txt.Text = Language.Get ("raceresult_stats");
	}
	
	/// <summary>
	/// Handles device back and cancel in priority order. A local popup is closed first; otherwise a
	/// query popup is cancelled; otherwise a queued popup advances; otherwise the current popup is
	/// dismissed. When nothing is open, nothing happens.
	/// </summary>
	private void OnBack()
	{
		Debug.Log("OnBack ---> " + UIManager.instance.blockInput + localPopupIsActive + PopUpController.INSTANCE.IsPopupActive(false));
		if ( localPopupIsActive )
		{
			OnPopupClose();
		}
		else if ( PopUpController.INSTANCE.IsPopupActive(false) )
		{
			if ( PopUpController.INSTANCE.currentPopUp == PopupType.QueryPopUp )
			{
				PopUpController.INSTANCE.OnCancel();
			}
			else
			{
				if ( PopUpController.INSTANCE.HasQueue() )
				{
					PopUpController.INSTANCE.OnQueuedDone();
				}
				else
				{
					PopUpController.INSTANCE.OnDone();
				}
			}
		}
	}
	
	/// <summary>
	/// While SESSION.VALID is still set, the first press does not leave the screen. It cancels the
	/// scheduled UpdateProfile and runs it at once, which credits the gain and opens the result
	/// popups; a later press navigates. An example of the tournament path follows below.
	/// </summary>
	void OnContinue ()
	{
		PlaySoundById( UISound.SELECTION_SOUND );

		if (SESSION.VALID) {
            CancelInvoke("UpdateProfile");
			UpdateProfile ();
		} 
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) 
		{
			// After a lost battle where the player accepted the retry, the same drift battle is
			// loaded again.
			if(m_battleModeTryAgain) 
			{
				StartCoroutine(LoadLevelByName(eGameState.gamestate_drift_battle ));
			}
			else if( GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.qty)
			{
                RRLocalytics.TagEventWithAttributes(
                    eLocalyticsEventTag.Congrats_Tournament.ToString(),
                    eLocalyticsKey.DifficultySettings.ToString(),
                    GAME_SETTINGS.GameDifficulty.ToString());
				GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.quater_final;
				StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations ));
			}
			else
			{
				StartCoroutine(LoadLevelByName(eGameState.gamestate_drift_battle ));
			}
		} 
        else if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            StartCoroutine( LoadLevelByName(eGameState.gamestate_multiplayer ));
        }
		else if( GameManager.Instance.PlayMode == ePlayMode.playmode_practice )
		{
			StartCoroutine( LoadLevelByName(eGameState.gamestate_select_course));
		}
		else if (GameManager.Instance.Player.Progress == 100 && GAME_SETTINGS.CongratsScreen == 0)
		{
			// Go to congrats screen if this is the first time
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Congrats_Career.ToString(),
                eLocalyticsKey.DifficultySettings.ToString(),
                GAME_SETTINGS.GameDifficulty.ToString());
			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine( LoadLevelByName(eGameState.gamestate_congratulations));
		}
		else
		{
			// Storing the track index lets the next screen start on the track just raced.
			GAME_SETTINGS.LBDefaultIndex = m_trackIndex;
			StartCoroutine( LoadLevelByName(eGameState.gamestate_select_course));
		}
	}
	
	/// <summary>
	/// Same pattern as OnContinue. The first press while SESSION.VALID is set only completes the
	/// results; otherwise the one-time career congratulations take precedence over vehicle select.
	/// </summary>
	void OnCarSelection ()
	{
        PlaySoundById( UISound.NAVIGATION_SOUND );

		if (SESSION.VALID) {
            CancelInvoke("UpdateProfile");

			UpdateProfile ();
		} 
		else if (GameManager.Instance.Player.Progress == 100 && GAME_SETTINGS.CongratsScreen == 0)
		{
			// Go to congrats screen if this is the first time
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Congrats_Career.ToString(),
                eLocalyticsKey.DifficultySettings.ToString(),
                GAME_SETTINGS.GameDifficulty.ToString());
			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine( LoadLevelByName(eGameState.gamestate_congratulations));
		}
		else
		{
			StartCoroutine(LoadLevelByName( eGameState.gamestate_select_vehicle));
		}
	}
	
    /// <summary>
    /// Builds the share text from the first comma-separated part of the track name. Multiplayer
    /// replaces it with a won or lost template that names the remote player. The composer opens
    /// with no recipient and the plain-text flag set to false.
    /// </summary>
    void OnEmail ()
    {
        PlaySoundById( UISound.EXTRA_SOUND );

		string[] trackName = TRACKS.GetTrackName(m_currentTrack, true).Split(new char[]{','});
		string emailMsg = string.Format(Language.Get("social_em_post_msg"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, trackName[0], CONST.EmailAppURL);
		if (GameManager.Instance.PlayMode==ePlayMode.playmode_multiplayer){
			if (SESSION.STAT.PLAYER_WON) {
				emailMsg = string.Format(Language.Get("social_em_post_msgwon_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.EmailAppURL);
			} else {
				emailMsg = string.Format(Language.Get("social_em_post_msglost_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.EmailAppURL);
			}
		}

       	EtceteraAndroid.showEmailComposer(
			string.Empty, 
			Language.Get("social_email_subject"), 
			emailMsg, 
			false);
	}

	/// <summary>
	/// Both analytics events are sent for every result passed in. The confirmation popup appears
	/// only when the result is exactly "Sent".
	/// </summary>
	void mailComposerFinished( string result )
	{
        RRLocalytics.TagEventWithAttributes(
            eLocalyticsEventTag.Favorite_Social_Share.ToString(),
            eLocalyticsKey.SocialShare.ToString(),
            eLocalyticsKey.EmailShare.ToString());
        RRLocalytics.TagEventWithAttributes(
            eLocalyticsEventTag.Race_Results.ToString(),
            eLocalyticsKey.EmailShare.ToString(),
            "EmailShare_Count");
		if( result == "Sent" )
		{
			// notify the user the email was successfully sent
			PopUpController.INSTANCE.ShowInfoPopup(
				Language.Get( "text_sucess" ), 
				Language.Get("EMAIL_SENT"),
				null, 
				null, 
				false);
		}
	}

	void OnFacebook ()
	{
        // The static lock is never set, so only the per-screen flag, set by a rewarded share and
        // reset with each result screen, blocks sharing again.
        if (m_userSharedFacebook || s_globalFacebookLock)
        {
            PlaySoundById(UISound.LOCKED_UPGRADE);

            return;
        }
        // All three social buttons stay disabled until a Facebook callback re-enables them. Those
        // callbacks are facebookLogin, facebookLoginFailed, the two reauthorization handlers and
        // OnFBMessagePosted.
        InActiveSocialBtns();
		
        PlaySoundById(UISound.EXTRA_SOUND);
		
        // With a valid session the post goes out directly. Otherwise the login result arrives
        // through sessionOpenedEvent or loginFailedEvent.
        if (FacebookAndroid.isSessionValid())
		{
			postFacebookMSG();
		}
        else
		{
            FacebookAndroid.login();
		}
	}
	
	/// <summary>
	/// Restores gamepad focus after a popup closes, but only when a controller is active and no
	/// follow-up or local popup is pending. The remembered entry is preferred; without one,
	/// FindNextNav picks a target.
	/// </summary>
	void OnPopupDone()
	{
		Debug.Log("--->OnPopupDone");

		if( RRInput.AnyActiveController() && !m_pendingPopup && !localPopupIsActive )
		{
			if( m_lastSelectedNav != null )
			{
				SetNavBy(m_lastSelectedNav.owner);
			}
			else
			{
				FindNextNav();
			}
		}
		else
		{
			Debug.Log("m_pendingPopup: " + m_pendingPopup + " localPopupIsActive: " + localPopupIsActive);
		}
	}

	/// <summary>
	/// Remembers the focused entry for OnPopupDone and clears its highlight while the popup is up.
	/// The remembered entry may be null, which makes OnPopupDone fall back to FindNextNav.
	/// </summary>
	void OnPopupOpen()
	{
		if ( currentNav == null )
		{
			Debug.Log("Current Nav is null!!");
		}
		else
		{
			Debug.Log(currentNav.owner.name);
		}
		m_lastSelectedNav = currentNav;
		ItemDeselect();
	}

	/// <summary>
	/// Focus is restored by name 0.1 seconds after the name input closes, not at once.
	/// </summary>
	void OnInputDone()
	{
		Invoke("OnPopupDone", 0.1f);
	}
	
	/// <summary>
    /// A post attempt has completed.  Enable the controls again.
    /// </summary>
    void facebookPost( string url )
    {
        ActiveSocialBtns();
    }


    /// <summary>
    /// A post attempt has failed. Enable the controls again and notify the user.
    /// </summary>
    void facebookPostFailed( Prime31.P31Error error )
    {
        ActiveSocialBtns();

        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this, null, false);
    }

    /// <summary>
    /// Every Facebook post result re-enables the social buttons. A non-null error shows the problem
    /// popup; success sends analytics and may pay a reward.
    /// </summary>
    private void OnFBMessagePosted(string error, object result)
    {
        ActiveSocialBtns();

        if (error != null)
        {
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this, null, false);
        }
        else
        {
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Favorite_Social_Share.ToString(),
                eLocalyticsKey.SocialShare.ToString(),
                eLocalyticsKey.FacebookShare.ToString());
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Race_Results.ToString(),
                eLocalyticsKey.FacebookShare.ToString(),
                "FacebookShare_Count");
            // The reward is drawn with GenerteRewardAmount(101). If adding it would push
            // SharePostReward past MAX_SCORE_REWARD_AMOUNT, it is redrawn with
            // GenerteRewardAmount(50).
            int reward = SCORE.GenerteRewardAmount(101);
            if (GAME_SETTINGS.SharePostReward + reward > GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT )
	        {
                reward = SCORE.GenerteRewardAmount(50);	
            }
            Debug.Log("GAME_SETTINGS.SharePostReward --> " + GAME_SETTINGS.SharePostReward + " reward: " + reward);
            // The reward is paid only while the stored total is below the cap before adding. With
            // a cap of 1000 and a stored total of 950, the redrawn reward is still paid, so the
            // total can end above the cap.
            if (GAME_SETTINGS.SharePostReward < GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT )
	        {
                m_userSharedFacebook = true;
                GAME_SETTINGS.SharePostReward += reward;

                // The "+reward" text appears now, but the money itself is added by HideCashGain
                // three seconds later.
                UpdateCashGain(reward);
                ConfigProfile();

                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_reward"), string.Format(Language.Get("record_share_reward_earn"), reward), this, null, false);
                RRLocalytics.TagEventWithAttributes(
                    eLocalyticsEventTag.Race_Results.ToString(),
                    eLocalyticsKey.Rewards.ToString(),
                    reward.ToString());
	        }
            else
            {
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("FB_POST_DONE"), this, null, false);
            }
        }
    }
	
	/// <summary>
	/// Same pattern as OnContinue. The first press while SESSION.VALID is set completes the
	/// results; otherwise the one-time career congratulations take precedence over the main menu.
	/// </summary>
	void OnMainMenu ()
	{
        PlaySoundById( UISound.NAVIGATION_SOUND );

		if (SESSION.VALID) {
            CancelInvoke("UpdateProfile");
			UpdateProfile ();
		} 
		else if (GameManager.Instance.Player.Progress == 100 && GAME_SETTINGS.CongratsScreen == 0)
		{
			// Go to congrats screen if this is the first time
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Congrats_Career.ToString(),
                eLocalyticsKey.DifficultySettings.ToString(),
                GAME_SETTINGS.GameDifficulty.ToString());
			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine( LoadLevelByName(eGameState.gamestate_congratulations));
		}
		else
		{
			StartCoroutine( LoadLevelByName(eGameState.gamestate_main_menu));
		}
	}
	
	/// <summary>
	/// Same pattern as OnContinue. On the normal path the track index is stored as LBDefaultIndex
	/// before the leaderboard scene loads.
	/// </summary>
	void OnLBSelection ()
	{
        PlaySoundById( UISound.NAVIGATION_SOUND );

		if (SESSION.VALID) {
            CancelInvoke("UpdateProfile");
			UpdateProfile ();
		} 
		else if (GameManager.Instance.Player.Progress == 100 && GAME_SETTINGS.CongratsScreen == 0)
		{
			// Go to congrats screen if this is the first time
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Congrats_Career.ToString(),
                eLocalyticsKey.DifficultySettings.ToString(),
                GAME_SETTINGS.GameDifficulty.ToString());
			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine( LoadLevelByName(eGameState.gamestate_congratulations));
		}
		else
		{
			GAME_SETTINGS.LBDefaultIndex = m_trackIndex;
			StartCoroutine( LoadLevelByName(eGameState.gamestate_leaderboards));
		}
	}

    private void OnKamcordViewAppear()
    {
        Debug.Log("OnKamcordViewAppear");

        if (QUALITY_SPECS.HasKamcord())
        {
        	UISoundController.GetInstance().StopUIMusic();
        }
    }

    private void OnKamcordViewDisappear()
    {
        Debug.Log("OnKamcordViewDisappear");

        if (QUALITY_SPECS.HasKamcord())
        {
        	UISoundController.GetInstance().PlayUIMusic();
        }
    }

	/// <summary>
	/// Refuses a second post once a Twitter reward has been paid on this screen. Otherwise the
	/// social buttons are disabled until a Twitter callback re-enables them.
	/// </summary>
	void OnTwitter ()
	{
        if (m_userSharedTwitter)
        {
            PlaySoundById(UISound.LOCKED_UPGRADE);

            return;
        }
        InActiveSocialBtns();
		
        PlaySoundById(UISound.EXTRA_SOUND);

        // Show login only if haven't logged in
        if (TwitterAndroid.isLoggedIn())
		{
            // The status text follows the same rules as email and Facebook: first part of the
            // track name, or the multiplayer won or lost template.
            string[] trackName = TRACKS.GetTrackName(m_currentTrack, true).Split(new char[] { ',' });

			string tweetMsg = string.Format(Language.Get("social_tw_post_msg"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, trackName[0], CONST.TwitterAppURL);
			if (GameManager.Instance.PlayMode==ePlayMode.playmode_multiplayer){
				if (SESSION.STAT.PLAYER_WON) {
					tweetMsg = string.Format(Language.Get("social_tw_post_msgwon_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.TwitterAppURL);
				} else {
					tweetMsg = string.Format(Language.Get("social_tw_post_msglost_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.TwitterAppURL);
				}
			}
            TwitterAndroid.postStatusUpdate(tweetMsg);
		}else{
			// Show login dialog
			TwitterAndroid.showLoginDialog();
		}
	}
	
	/// <summary>
	/// Set social buttons inactive, no more touches until done
	/// with operation.
	/// </summary>
	private void InActiveSocialBtns()
	{
		m_fbButton.controlIsEnabled = false;
		m_twButton.controlIsEnabled = false;
		m_emailButton.controlIsEnabled = false;
	}
	
	/// <summary>
	/// Set social buttons active again.
	/// </summary>
	private void ActiveSocialBtns()
	{
		m_fbButton.controlIsEnabled = true;
		m_twButton.controlIsEnabled = true;
		m_emailButton.controlIsEnabled = true;
	}
	
	/// <summary>
	/// Fired when a Facebook login attempt succeeds. Checks the publish
	/// permission and posts, or requests the permission first.
	/// </summary>
	void facebookLogin()
	{
		// Allow again, returned from FB dialog
		ActiveSocialBtns();
		
		Debug.Log("Successfully logged in to Facebook");
		
		bool m_permissionGranted = false;
        List<object> permissionsGranted = FacebookAndroid.getSessionPermissions();
        foreach( string permission in permissionsGranted )
		{
        	Debug.Log( permission );
			
			if( permission == "publish_actions" || permission == "publish_stream" )
			{
				m_permissionGranted = true;
				break;
			}
        }
		
		// Check permission is granted to post, if not then request for ones
		if( !m_permissionGranted )
		{
       		FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions", "email" }, FacebookSessionDefaultAudience.OnlyMe );
		}
		else
		{
			postFacebookMSG();
		}
	}
	
	/// <summary>
	/// Failed to login to facebook, notify user .
	/// </summary>
	void facebookLoginFailed( Prime31.P31Error error )
	{
		ActiveSocialBtns();
		
		// if the user cancels the login it comes back as an error so you may not want to show an error screen in that case
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_problem"), Language.Get("text_login_fail"), this, "OnFacebook", null, 0, false, true);
	}
	
	void facebokDialogCompleted()
	{
		Debug.Log( "facebokDialogCompleted" );
	}
    
	void facebookDialogDidntComplete()
	{
		Debug.Log( "facebookDialogDidntComplete" );
	}
    
	/// <summary>
	/// Fired when a reauthorization request succeeds.  Once reauthorization succeeds you should
	/// have all your desired permissions so you could move to sharing now
	/// </summary>
	void reauthorizationSucceededEvent()
	{
		ActiveSocialBtns();

		Debug.Log( "reauthorizationSucceededEvent" );
		
		postFacebookMSG();
	}


    /// <summary>
    /// Fired when a reauthorization request fails. Your request for additional permissions was denied.
    /// Don't re-request additional permissions or you will likely be blocked from doing so in the future.
    /// </summary>
    void reauthorizationFailedEvent( Prime31.P31Error error )
    {
		ActiveSocialBtns();
		
        Debug.Log( "reauthorizationFailedEvent: " + error );
    }
	
	/// <summary>
	/// Picks the single-player or multiplayer won or lost template, then posts it with the app
	/// link, link name and image. The result is handled by OnFBMessagePosted.
	/// </summary>
	private void postFacebookMSG()
	{
		string[] trackName = TRACKS.GetTrackName(m_currentTrack, true).Split(new char[] { ',' });
		
		string scoreMsg = string.Format(Language.Get("social_fb_post_msg"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, trackName[0], CONST.FacebookAppURL);
		if (GameManager.Instance.PlayMode==ePlayMode.playmode_multiplayer){
			if (SESSION.STAT.PLAYER_WON) {
				scoreMsg = string.Format(Language.Get("social_fb_post_msgwon_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.FacebookAppURL);
			} else {
				scoreMsg = string.Format(Language.Get("social_fb_post_msglost_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.FacebookAppURL);
			}
		}
		
		Facebook.instance.postMessageWithLinkAndLinkToImage(scoreMsg, CONST.FacebookAppURL, CONST.FB_URL_NAME, CONST.FB_IMAGE_URL, string.Empty, OnFBMessagePosted);
	}
	
	/// <summary>
    /// Fired when login was successful
    /// </summary>
    void twitterLogin(string username)
    {
		// Allow again, returned from login dialog
		ActiveSocialBtns();
		
        Debug.Log("Successfully logged in to Twitter");
		
		// Post message trigger
		string[] trackName = TRACKS.GetTrackName( m_currentTrack, true ).Split(new char[] { ',' });

		string tweetMsg = string.Format(Language.Get("social_tw_post_msg"), GameManager.Instance.Player.Name, SESSION.RECORD.TOTAL_SCORE, trackName[0], CONST.TwitterAppURL);
		if (GameManager.Instance.PlayMode==ePlayMode.playmode_multiplayer){
			if (SESSION.STAT.PLAYER_WON) {
				tweetMsg = string.Format(Language.Get("social_tw_post_msgwon_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.TwitterAppURL);
			} else {
				tweetMsg = string.Format(Language.Get("social_tw_post_msglost_mm"), GameManager.Instance.Player.Name, ConnectionManager.INSTANCE.RemotePlayerName, CONST.TwitterAppURL);
			}
		}
        TwitterAndroid.postStatusUpdate(tweetMsg);
    }
	
	/// <summary>
    /// Fired when login was successful
    /// </summary>
	void loginDidSucceedEvent(string username)
    {
		// Allow again, returned from login dialog
		ActiveSocialBtns();
		
		Debug.Log("loginDidSucceedEvent.  username: " + username);
		
        twitterLogin( username );
    }

    /// <summary>
    /// Fired when login failed
    /// </summary>
    void twitterLoginFailed( string error )
    {
		ActiveSocialBtns();
		
        Debug.Log("Twitter login failed: " + error);

        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_problem"), Language.Get("text_login_fail"), this, "OnTwitter", null, 0, false, true);
    }

    /// <summary>
    /// Fired when a twitter post is success
    /// </summary>
    void twitterPost( object result )
    {
		ActiveSocialBtns();

        RRLocalytics.TagEventWithAttributes(
            eLocalyticsEventTag.Favorite_Social_Share.ToString(),
            eLocalyticsKey.SocialShare.ToString(),
            eLocalyticsKey.TwitterShare.ToString());
        RRLocalytics.TagEventWithAttributes(
            eLocalyticsEventTag.Race_Results.ToString(),
            eLocalyticsKey.TwitterShare.ToString(),
            "TwitterShare_Count");
		
        Debug.Log("Successfully posted to Twitter");
		
		int reward = SCORE.GenerteRewardAmount(101);
		if( GAME_SETTINGS.SharePostReward + reward > GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT )
		{
			reward = SCORE.GenerteRewardAmount(50);	
		}
		
		Debug.Log("GAME_SETTINGS.SharePostReward --> " + GAME_SETTINGS.SharePostReward + " reward: " + reward);
		
		if( GAME_SETTINGS.SharePostReward <= GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT )
		{
			m_userSharedTwitter = true;

	        GAME_SETTINGS.SharePostReward += reward;
			
			Debug.Log("reward: " + reward);
			
			UpdateCashGain( reward );
			ConfigProfile();

			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_reward"), string.Format(Language.Get("record_share_reward_earn"), reward), this, null, false);
            RRLocalytics.TagEventWithAttributes(
                eLocalyticsEventTag.Race_Results.ToString(),
                eLocalyticsKey.Rewards.ToString(),
                reward.ToString());
		} else {
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("TW_POST_DONE"), this, null, false);
		}
    }

    /// <summary>
    /// Fired when a twitter post is failed
    /// </summary>
    void twitterPostFailed( string error )
    {
		ActiveSocialBtns();
		
        Debug.Log("Twitter post failed: " + error);

        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this, null, false);
    }
	
	/// <summary>
	/// Fired when Twitter respond a success 
	/// </summary>
	void requestSucceededEvent( object response )
	{
		Debug.Log( "requestSucceededEvent" );
		
		ResultLogger.logObject( response );
		
		twitterPost(string.Empty);
	}

	/// <summary>
	/// The popup layer is hidden first in every mode. Outside practice, a session that is still
	/// VALID locks input and starts the count-up; a session that is no longer VALID shows final
	/// values at once. Practice clears VALID, so its buttons navigate directly and no cash is ever
	/// credited.
	/// </summary>
	void InitialSimulation ()
	{
		GameObject go = null;

        m_popupLayer.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);

        if ( GameManager.Instance.PlayMode != ePlayMode.playmode_practice )
		{
			if (SESSION.VALID) 
			{
				UIManager.instance.LockInput ();
				
				// The career achievement update runs only when the race did not end on time-up.
				if (GameManager.Instance.PlayMode == ePlayMode.playmode_career && !SESSION.IS_TIME_UP) 
				{
	                ACHIEVEMENT.UpdateAchievement(m_currentTrack, TRACKS.GetTrackAchievement(m_currentTrack));
				}

				StartCoroutine (CalculateTotal ());
			} 
			else 
			{
				UpdateRecord ();

				GameObject recordGO = prefabGO.transform.FindChild ("UIRecordsPanel").gameObject;
				SpriteText timeText = recordGO.transform.FindChild ("2_TIME_BONUS/VALUE").gameObject.GetComponent<SpriteText> ();
				SpriteText dmgText = recordGO.transform.FindChild ("3_DMG_PENALTY/VALUE").gameObject.GetComponent<SpriteText> ();

				timeText.Text = SESSION.RECORD.TIME_BONUS.ToString ("N0");
				dmgText.Text = Mathf.Abs (SESSION.RECORD.DMG_PENALTY).ToString ("N0");
			
				// The penalty is shown as a magnitude with a leading minus when nonzero. A
				// DMG_PENALTY of -250 shows "-250"; 0 shows "0".
				if (Mathf.Abs (SESSION.RECORD.DMG_PENALTY) != 0) {	
					dmgText.Text = "-" + Mathf.Abs (SESSION.RECORD.DMG_PENALTY).ToString ("N0");			
				}

                if (RRInput.AnyActiveController())
                {
                    FindNextNav();
                }
			}
		}
		else
		{
            SESSION.VALID = false;

            if ( RRInput.AnyActiveController() )
            {
                FindNextNav();
            }
		}
	}

	/// <summary>
	/// Counts both values up by rollingSpeed per tick until either counter passes its target. The
	/// exit check that follows each step works through the example below.
	/// </summary>
	IEnumerator CalculateTotal ()
	{
		int timeBonus = 0;
		int dmgPenalty = 0;

		GameObject recordGO = prefabGO.transform.FindChild ("UIRecordsPanel").gameObject;

		SpriteText timeText = recordGO.transform.FindChild ("2_TIME_BONUS/VALUE").gameObject.GetComponent<SpriteText> ();
		SpriteText dmgText = recordGO.transform.FindChild ("3_DMG_PENALTY/VALUE").gameObject.GetComponent<SpriteText> ();
		
		rollongFX = UISoundController.GetInstance ().PlayRollingSound ();
		
		// With TIME_BONUS 250 and penalty 0, the first pass raises both counters to 100 and shows
		// "100" for time. The next check fails because 100 > 0, so the loop ends and final values
		// are written.
		while (timeBonus <= SESSION.RECORD.TIME_BONUS && dmgPenalty <= Mathf.Abs (SESSION.RECORD.DMG_PENALTY) && keepRolling) {
			timeBonus += (int)rollingSpeed;
			dmgPenalty += (int)rollingSpeed;
			
			if (timeBonus <= SESSION.RECORD.TIME_BONUS) {
				timeText.Text = timeBonus.ToString ("N0");
			} else {
				timeText.Text = SESSION.RECORD.TIME_BONUS.ToString ("N0");
			}
			
			if (dmgPenalty <= Mathf.Abs (SESSION.RECORD.DMG_PENALTY)) {	
				dmgText.Text = "-" + dmgPenalty.ToString ("N0");			
			} else {
				dmgText.Text = SESSION.RECORD.DMG_PENALTY.ToString ("N0");
			}
			
			// rollingSpeed is a float, so 1/100 gives 0.01 seconds. WaitForSeconds resumes no
			// earlier than the next frame, so the count advances at most one step per frame.
			yield return new WaitForSeconds (1 / rollingSpeed);
		}
		
		Destroy (rollongFX);
		rollongFX = null;
		
		timeText.Text = SESSION.RECORD.TIME_BONUS.ToString ("N0");
		dmgText.Text = Mathf.Abs (SESSION.RECORD.DMG_PENALTY).ToString ("N0");
		
		if (Mathf.Abs (SESSION.RECORD.DMG_PENALTY) != 0) {	
			dmgText.Text = "-" + Mathf.Abs (SESSION.RECORD.DMG_PENALTY).ToString ("N0");			
		}
		
		// The "+gain" text appears only outside multiplayer and only for a positive gain.
		if (GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer && SESSION.RECORD.GAIN>0) {
			PlaySoundById (UISound.CASH_GAIN);
			
			m_addonText.Hide (false);
			m_addonText.Text = "+" + SESSION.RECORD.GAIN.ToString ("N0");
		}
		
		// Writes the total, gain and career rows before any cash is credited.
		UpdateRecord ();

		// Input stays locked through the three-second pause; UpdateProfile is what unlocks it, so
		// the Invoke below must not be dropped.
		// The continue and navigation handlers cancel this Invoke and call UpdateProfile directly,
		// so cash is credited once whether the player waits or skips; a skip during the roll has
		// already cleared VALID, so nothing is scheduled.
		if (SESSION.VALID) {
			UIManager.instance.LockInput ();
			Invoke ("UpdateProfile", 3f);
		}
	}

	/// <summary>
	/// Runs once per result, either from the three-second Invoke or from a button that cancelled
	/// it. VALID is cleared first so later presses navigate, then input is unlocked before the
	/// result popups open.
	/// </summary>
	void UpdateProfile ()
	{
		SESSION.VALID = false;
		UIManager.instance.UnlockInput(true);

		if (GameManager.Instance.PlayMode != ePlayMode.playmode_practice) {
						m_addonText.Hide (true);
			if (GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer) {
				// Limit only to earn 6000 per very max on that particular 10th course.
                GameManager.Instance.Player.Money += Mathf.Clamp(SESSION.RECORD.GAIN,0,6000 * GAME_SETTINGS.MONEY_FACTOR);
			}
						ConfigProfile ();
				}
		
		// Medals, unlocks and popups follow only after cash has been credited.
		UpdateUserRecord ();
	}
	
	/// <summary>
	/// Update the personal gain after 
	/// tweeter / facebook share.
	/// </summary>
	void UpdateCashGain( int amount )
	{
		PlaySoundById( UISound.CASH_GAIN );
		
		m_cashGainAmount = amount;
		m_addonText.Hide (false);
		m_addonText.Text = "+" + m_cashGainAmount.ToString ("N0");
		
		Invoke("HideCashGain", 3f );
	}
	
	/// <summary>
	/// Hides the gain text and adds the stored amount to money, except in multiplayer. Then the
	/// profile display is refreshed.
	/// </summary>
	void HideCashGain()
	{
		m_addonText.Hide (true);
		
		if (GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer) {
			GameManager.Instance.Player.Money += m_cashGainAmount;	
		}

		ConfigProfile ();
	}
	
	/// <summary>
	/// Multiplayer shows "N/A" for gain. Other modes show the gain with a "$" prefix and the cash
	/// label.
	/// </summary>
	void UpdateRecord ()
	{
		GameObject recordGO = prefabGO.transform.FindChild ("UIRecordsPanel").gameObject;
		
		UpdateTextValue (recordGO.transform.FindChild ("4_TOTAL_SCORE").gameObject, Language.Get ("record_total_score"), SESSION.RECORD.TOTAL_SCORE.ToString ("N0"), " " + Language.Get ("text_pts"));
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			UpdateTextValue (recordGO.transform.FindChild ("5_GAIN").gameObject, Language.Get ("record_gain"), "N/A", string.Empty);	
		} else {
			UpdateTextValue (recordGO.transform.FindChild ("5_GAIN").gameObject, Language.Get ("record_gain"), "$" + SESSION.RECORD.GAIN.ToString ("N0"), Language.Get ("raceresultd_id_cash"));
		}
		
		UpdateTextValue (recordGO.transform.FindChild ("6_CAREER").gameObject, Language.Get ("record_career_total"), SCORE.CareerTotal.ToString ("N0"), " " + Language.Get ("text_pts"));
	}

	/// <summary>
	/// Each row must have ATTRIB and VALUE children. VALUE_TEXT is optional and skipped when
	/// absent, so the unit text is simply dropped for rows without it.
	/// </summary>
	void UpdateTextValue (GameObject go, string attibText, string valueText, string text)
	{
		SpriteText txt = go.transform.FindChild ("ATTRIB").gameObject.GetComponent<SpriteText> ();
		txt.Text = attibText;
		
		txt = go.transform.FindChild ("VALUE").gameObject.GetComponent<SpriteText> ();
		txt.Text = valueText;
		
		Transform valueTextTransform = go.transform.FindChild ("VALUE_TEXT");
		if (valueTextTransform != null) {
			txt = valueTextTransform.gameObject.GetComponent<SpriteText> ();
			txt.Text = text;
		}
	}
		
	/// <summary>
	/// Wires the popup controls to this screen and then branches on play mode. Practice falls
	/// through every branch and shows nothing.
	/// </summary>
	void UpdateUserRecord ()
	{
		UIButton medal = null;
		
		GameObject medalsGO = m_popupLayer.transform.FindChild ("UIMedals").gameObject;

		UIButton popupBtn = m_popupLayer.transform.FindChild ("UIPopupPanel").gameObject.GetComponent<UIButton> ();
		
		SpriteText title = m_popupLayer.transform.FindChild ("UITextTitle").gameObject.GetComponent<SpriteText> ();
		SpriteText goldText = m_popupLayer.transform.FindChild ("UITextBodyWinGold").gameObject.GetComponent<SpriteText> ();
		SpriteText lostText = m_popupLayer.transform.FindChild ("UITextBodyWinLost").gameObject.GetComponent<SpriteText> ();
		
		UIButton popup_close = m_popupLayer.transform.FindChild ("UICloseBtn").gameObject.GetComponent<UIButton> ();
		popup_close.scriptWithMethodToInvoke = this;
		popup_close.touchScaleFactor = new Vector3 (2, 2, 1);
		popupBtn.scriptWithMethodToInvoke = this;
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_career) 
		{
			// Below BRONZE_CUP_PTS no medal is assigned and m_currentMedal keeps its earlier
			// value. Each gold run also increments SCORE.EventWon.
			if (SESSION.RECORD.TOTAL_SCORE >= CONST.BRONZE_CUP_PTS) 
			{
				if (SESSION.RECORD.TOTAL_SCORE >= CONST.GOLDEN_CUP_PTS) 
				{
					m_currentMedal = eMedal.gold;
					
					SCORE.SetMedalByTrack (m_currentTrack, eMedal.gold);
					SCORE.EventWon++;
				}
				else if (SESSION.RECORD.TOTAL_SCORE >= CONST.SILVER_CUP_PTS) 
				{
					m_currentMedal = eMedal.silver;
					
					SCORE.SetMedalByTrack (m_currentTrack, eMedal.silver);
				} 
				else 
				{
					m_currentMedal = eMedal.bronze;
					
					SCORE.SetMedalByTrack (m_currentTrack, eMedal.bronze);
				}
			}
			
			// The best score is passed on for every career result, medal or not.
			SCORE.SetBestScoreByTrack (m_currentTrack, SESSION.RECORD.TOTAL_SCORE);
			
			UserCareerCongrats ();
		} 
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) 
		{
            PlaySoundById(UISound.POPUP_APPEAR);

            // Shows the whole popup layer, then hides the gold text and all medals so that only
            // WON or LOST reappears.
            m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
            goldText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            medalsGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			if (SESSION.STAT.PLAYER_WON) {
				lostText.Text = Language.Get ("text_you_won");
				title.Text = Language.Get ("popup_congratulation_title");
				
				medal = medalsGO.transform.FindChild ("WON").gameObject.GetComponent<UIButton> ();
                RRLocalytics.TagEventWithAttributes(
                    eLocalyticsEventTag.Mode_Multiplayer.ToString(),
                    eLocalyticsKey.MultiplayerResult.ToString(),
                    "Won");
			} else {
				lostText.Text = Language.Get ("text_you_lost");
				
				title.Text = Language.Get ("popup_try_title");
				medal = medalsGO.transform.FindChild ("LOST").gameObject.GetComponent<UIButton> ();
                RRLocalytics.TagEventWithAttributes(
                    eLocalyticsEventTag.Mode_Multiplayer.ToString(),
                    eLocalyticsKey.MultiplayerResult.ToString(),
                    "Lost");
			}

			medal.Hide(false);      
			medal.scriptWithMethodToInvoke = this;
			
			popup_close.methodToInvoke = "OnQueuedPopupDone";
			popupBtn.methodToInvoke = "OnQueuedPopupDone";
			// The close button, the panel and the medal all lead to OnQueuedPopupDone.
			medal.methodToInvoke = "OnQueuedPopupDone";
			
			if( RRInput.AnyActiveController() )
			{
				SetNavBy(_popupCloseSerachGO);
			}
		} 
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) 
		{
			PlaySoundById( UISound.POPUP_APPEAR );
			
			// A tie with the opponent counts as a win and resets TIMES_LOST.
			if (SESSION.RECORD.TOTAL_SCORE >= SESSION.STAT.OPPONENT_SCORE) 
			{
				SESSION.STAT.TIMES_LOST = 0;
				CONST.AI_HAS_COSTUME = false;

				// Before the final stage, the win is announced through PopUpController with the
				// stage number as an int. m_pendingPopup holds gamepad focus until
				// OnQueuedPopupDone.
				if (GAME_SETTINGS.TOURNAMENT_STAGE < eTournamentStage.final) 
				{
					m_pendingPopup = true;
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_you_won"), string.Format(Language.Get("text_torunament_win"), (int)GAME_SETTINGS.TOURNAMENT_STAGE).ToUpper(), this, "OnQueuedPopupDone", false);
				}
				else
				{
					// A win at the final stage uses the screen's own popup layer with the WON
					// medal instead of a PopUpController popup.
					m_popupLayer.BroadcastMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);

					goldText.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
					
					medalsGO.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
					
					title.Text = Language.Get ("popup_congratulation_title");
					lostText.Text = Language.Get ("text_you_won");
					
					medal = medalsGO.transform.FindChild ("WON").gameObject.GetComponent<UIButton> ();
					
					medal.Hide (false);
					medal.scriptWithMethodToInvoke = this;
					
					popup_close.methodToInvoke = "OnQueuedPopupDone";
					popupBtn.methodToInvoke = "OnQueuedPopupDone";
					medal.methodToInvoke = "OnQueuedPopupDone";
					
					localPopupIsActive = true;

                    if( RRInput.AnyActiveController() )
                    {
                        SetNavBy(_popupCloseSerachGO);
                    }
				}
				
				RRLocalytics.TagEventWithAttributes (eLocalyticsEventTag.Mode_Tournament.ToString (), eLocalyticsKey.TournamentResult.ToString (), "Won");
				// The stage advances after the popup text is built, so the message shows the stage
				// just won.
				GAME_SETTINGS.TOURNAMENT_STAGE++;
			} 
			else 
			{
				// A loss increments TIMES_LOST. Accepting the popup calls OnTryAgain, which makes
				// OnContinue replay the battle.
				m_pendingPopup = true;

				SESSION.STAT.TIMES_LOST += 1;
				RRLocalytics.TagEventWithAttributes (eLocalyticsEventTag.Mode_Tournament.ToString (), eLocalyticsKey.TournamentResult.ToString (), "Lost");
				PopUpController.INSTANCE.ShowInfoPopup (Language.Get ("text_you_lost"), Language.Get ("text_tournament_lost"), this, "OnTryAgain", false);
			}
		}
	}
	
	/// <summary>
	/// Reached from OnBack and from the close button's navigation entry. Career mode proceeds to
	/// the unlocks; every other mode ends the popup through OnQueuedPopupDone.
	/// </summary>
	void OnPopupClose ()
	{
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_career)
        {
		    UnlockCareerItem ();
        }
        else
        {
            OnQueuedPopupDone();
        }
	}

	/// <summary>
	/// Only sets the retry flag and clears the pending state. The battle reloads when the player
	/// presses continue.
	/// </summary>
	void OnTryAgain ()
	{
		m_pendingPopup = false;

		PlaySoundById (UISound.SELECTION_SOUND);

		m_battleModeTryAgain = true;
	}

	void OnNotTryAgain()
	{
		m_pendingPopup = false;
	}

	void OnExitTournamnet()
	{
		StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
	}
	
	/// <summary>
	/// Without a medal, the screen goes straight to UnlockCareerItem, focusing a control first if a
	/// pad is active. With a medal, the popup layer shows the matching medal, whose child name is
	/// the uppercased enum name, for example "GOLD" for eMedal.gold.
	/// </summary>
	void UserCareerCongrats ()
	{
		if (m_currentMedal == eMedal.none) 
		{
			if (RRInput.AnyActiveController()) 
			{
				FindNextNav ();
			}

			UnlockCareerItem ();
		}
		else 
		{
			m_popupLayer.BroadcastMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);
			
			UIButton medals = null;
			
			SpriteText title = m_popupLayer.transform.FindChild ("UITextTitle").gameObject.GetComponent<SpriteText> ();
			SpriteText goldText = m_popupLayer.transform.FindChild ("UITextBodyWinGold").gameObject.GetComponent<SpriteText> ();
			SpriteText lostText = m_popupLayer.transform.FindChild ("UITextBodyWinLost").gameObject.GetComponent<SpriteText> ();
			
			UIButton popup_close = m_popupLayer.transform.FindChild ("UICloseBtn").gameObject.GetComponent<UIButton> ();
			popup_close.touchScaleFactor = new Vector3 (2, 2, 1);
			popup_close.scriptWithMethodToInvoke = this;
			
			UIButton popupBtn = m_popupLayer.transform.FindChild ("UIPopupPanel").gameObject.GetComponent<UIButton> ();
			popupBtn.scriptWithMethodToInvoke = this;
			
			lostText.SendMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
			title.Text = Language.Get ("text_congrats");
			
			GameObject medalsGO = m_popupLayer.transform.FindChild ("UIMedals").gameObject;
			medalsGO.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);

			switch (m_currentMedal) 
			{
				case eMedal.gold:
					goldText.Text = Language.Get ("text_you_won_gold");
					medals = medalsGO.transform.FindChild (m_currentMedal.ToString ().ToUpper ()).gameObject.GetComponent<UIButton> ();
					break;
				case eMedal.silver:
					goldText.Text = Language.Get ("text_you_won_silver");
					medals = medalsGO.transform.FindChild (m_currentMedal.ToString ().ToUpper ()).gameObject.GetComponent<UIButton> ();
					break;
				case eMedal.bronze:
					goldText.Text = Language.Get ("text_you_won_bronze");
					medals = medalsGO.transform.FindChild (m_currentMedal.ToString ().ToUpper ()).gameObject.GetComponent<UIButton> ();
					break;
			}
			
			medals.Hide (false);
			medals.scriptWithMethodToInvoke = this;
			
			popup_close.methodToInvoke = "UnlockCareerItem";
			popupBtn.methodToInvoke = "UnlockCareerItem";
			// The close button, the panel and the medal all lead to UnlockCareerItem, which hides
			// this popup.
			medals.methodToInvoke = "UnlockCareerItem";
			
			localPopupIsActive = true;
			
			if (RRInput.AnyActiveController ()) 
			{
				SetNavBy (_popupCloseSerachGO);
			}
		}
	}
	
	/// <summary>
	/// Unlocks the lowest locked stage of the upgrade, checking Stage2, then Stage3, then Stage4.
	/// If none is locked, nothing happens.
	/// </summary>
	void UpgradeUnlock (eUpgrade upgrade)
	{
		eUpgradeStage stage = eUpgradeStage.None;
		eUpgradeCategory category = UPGRADES.GetUpgradeCategory (upgrade);
		
		bool canUnlock = false;
		
		if (UNLOCKING.IsLocked (upgrade, eUpgradeStage.Stage2)) {
			canUnlock = true;
			stage = eUpgradeStage.Stage2;
		} else if (UNLOCKING.IsLocked (upgrade, eUpgradeStage.Stage3)) {
			canUnlock = true;
			stage = eUpgradeStage.Stage3;
		} else if (UNLOCKING.IsLocked (upgrade, eUpgradeStage.Stage4)) {
			canUnlock = true;
			stage = eUpgradeStage.Stage4;
		}
		
		int amount = GameManager.Instance.Player.GetUnlockAllCount (category);
		bool unlockForced = false;
		
		// When GetUnlockAllCount for the category returns 63, the unlock and its popup are
		// skipped.
		if (amount == 63) {
			unlockForced = true;
			MonoBehaviour.print ("All Car's upgrade Unlocked by purchase!!");
		}
		
		if (canUnlock && !unlockForced) 
		{
			UNLOCKING.UnlockUpgrade (upgrade, stage);
			
			switch (category) 
			{
				case eUpgradeCategory.Performance:
					// Popups are only queued here. UnlockCareerItem shows the queue at the end.
					PopUpController.INSTANCE.AddQueuedInfoPopup (Language.Get ("unlocked_title_text"), Language.Get ("text_congrats_performance"));
					break;
				case eUpgradeCategory.DriveTrain:
					PopUpController.INSTANCE.AddQueuedInfoPopup (Language.Get ("unlocked_title_text"), Language.Get ("text_congrats_drivetrain"));
					break;
				case eUpgradeCategory.Handling:
					PopUpController.INSTANCE.AddQueuedInfoPopup (Language.Get ("unlocked_title_text"), Language.Get ("text_congrats_handling"));
					break;
			}
		}
	}

	/// <summary>
	/// Grants the medal's upgrade unlocks, then a possible next track and a possible car, and
	/// finally shows every queued popup with OnQueuedPopupDone as the callback. It is called from
	/// the medal popup, from UserCareerCongrats when there is no medal, and from OnPopupClose.
	/// </summary>
	void UnlockCareerItem ()
	{
		int currTrackIndex = m_trackIndex;
		int nextTrackIndex = currTrackIndex;
		
		int nbAchievements = ACHIEVEMENT.GetAchievementCount (m_currentTrack);
		
		localPopupIsActive = false;
	
		PlaySoundById (UISound.OVERLAY_CLOSE);

		m_popupLayer.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		// Gold grants UPGRADE_UNLOCK entries 0, 1 and 2; silver grants 1 and 2; bronze grants 2.
		// Each entry is recorded per track and given only once, so a bronze earlier followed by
		// gold now grants entries 0 and 1.
		switch (m_currentMedal) 
		{
			case eMedal.gold:
				if (SCORE.GetUpgradeUnlockByTrack (m_currentTrack, eMedal.gold) == 0) 
				{
					UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK [currTrackIndex] [0]);
					SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.gold);
				}
				
				if (SCORE.GetUpgradeUnlockByTrack (m_currentTrack, eMedal.silver) == 0) 
				{
					UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK [currTrackIndex] [1]);
					SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.silver);
				}
				
				if (SCORE.GetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze) == 0) 
				{
					UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK [currTrackIndex] [2]);
					SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze);
				}
				break;
			case eMedal.silver:
				if (SCORE.GetUpgradeUnlockByTrack (m_currentTrack, eMedal.silver) == 0) 
				{
					UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK [currTrackIndex] [1]);
					SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.silver);
				}
				
				if (SCORE.GetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze) == 0) 
				{
					UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK [currTrackIndex] [2]);
					SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze);
				}
				break;
			case eMedal.bronze:
				if (SCORE.GetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze) == 0) {
					UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK [currTrackIndex] [2]);
					SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze);
				}
				break;
		}
		
		// The next track unlocks only if this is not the last track, the next one is unlockable
		// and still locked, and this track has at least 4 achievements.
		if (currTrackIndex < TRACKS.GetNbTracks() - 1 && TRACKS.IsUnlockable (currTrackIndex + 1) && nbAchievements >= 4 && TRACKS.IsTrackLocked(currTrackIndex + 1))
		{
			bool showPopup = true;
			
			// In lite builds, reaching index 2 still unlocks the track, but the popup and
			// SetUnlockedTrackIndex are skipped.
			if (CONST.APP_TYPE == eAppType.lite && currTrackIndex == 2)
				showPopup = false;
			
			nextTrackIndex = currTrackIndex + 1;
			
			TRACKS.UnlockTrack(nextTrackIndex);
			
			if( showPopup )
			{
				TRACKS.SetUnlockedTrackIndex( nextTrackIndex );
				PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), "\n" + Language.Get("unlock_track_text"));
			}
		}
		
		bool allTrackGold = true;
		
		// The loop stops at the first track without gold. Only gold on every track unlocks the
		// car.
		for (int i = 0; i < TRACKS.GetNbTracks(); i++) 
		{
			if (SCORE.GetMedalByTrack (TRACKS.GetTrackUnlockOrder(i)) != eMedal.gold) 
			{
				allTrackGold = false;
				break;
			}
        }

		if (allTrackGold && CAR_SPECS.IsCarLocked((int)eCarType.car_namazu_gts))
		{
			CAR_SPECS.UnlockCar((int)eCarType.car_namazu_gts);
			
			PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("unlock_secret_car_text"));
		}
		
		PopUpController.INSTANCE.ShowQueuedPopup (this, "OnQueuedPopupDone");
		// Analytics records the medal for this track on every pass, including when no medal was
		// won.
		RRLocalytics.TagEventWithAttributes (UNLOCKING.TRACK_ANALYTICS_KEY [m_currentTrack], eLocalyticsKey.TrackAchievedMedal.ToString (), m_currentMedal.ToString ());
	}
	
	/// <summary>
	/// Closes the result flow and decides on leaderboard submission. Tournament restores focus and
	/// hides the popup layer, then continues to the submission step; multiplayer returns before it.
	/// </summary>
	void OnQueuedPopupDone()
	{
		localPopupIsActive = false;
	
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) 
		{
			m_pendingPopup = false;

			PlaySoundById (UISound.OVERLAY_CLOSE);
			m_lastSelectedNav = null;
			OnPopupDone ();
			m_popupLayer.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
		}
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) 
		{
			PlaySoundById (UISound.OVERLAY_CLOSE);
			m_popupLayer.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
										
			OnPopupDone ();
			
			return;
		}

		m_pendingPopup = false;

		// With auto submission enabled, a player without an updated name is asked for one first;
		// otherwise the result is synced at once. With auto submission off, the player is asked.
		if (GAME_SETTINGS.LBAutoMode == eActiveState.enabled) 
		{
			if (!GameManager.Instance.Player.IsUpdatedName) 
			{
				OnCreateProfile();
			} 
			else 
			{
				m_lastSelectedNav = null;
				OnPopupDone ();
				
				SyncRaceResult ();
			}
		} 
		else 
		{
			m_pendingPopup = true;
			PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_leaderboards"), Language.Get("text_auto_submit_score"), this, "OnAutoSubmitYes", "OnAutoSubmitCancel", 0, false, true);
		}
	}
	
	/// <summary>
	/// Accepting turns auto submission on for later results as well, then asks for a name if needed
	/// or syncs.
	/// </summary>
	void OnAutoSubmitYes()
	{
		m_pendingPopup = false;

		PlaySoundById(UISound.ACCEPT_SOUND);

	    GAME_SETTINGS.LBAutoMode = eActiveState.enabled;
		
		if (!GameManager.Instance.Player.IsUpdatedName) 
		{
			OnCreateProfile ();
		}
		else
		{
			SyncRaceResult ();
		}
	}
	
	/// <summary>
	/// Skips submission this time only. LBAutoMode is left as it was.
	/// </summary>
	void OnAutoSubmitCancel()
	{
		m_pendingPopup = false;
		m_lastSelectedNav = null;
		Debug.Log("---->OnAutoSubmitCancel");
	}
	
	/// <summary>
	/// Opens the name input with a 12-character limit. Cancel and confirm come back by method name.
	/// </summary>
	void OnCreateProfile ()
	{
		localPopupIsActive = true;
		
		m_inputController.descText = Language.Get ("profile_enter_name");
		m_inputController.titleText = Language.Get("text_submit_score");		
		m_inputController.defaultText = string.Empty;
		m_inputController.scriptToInvoke = this;
		m_inputController.cancelMethod = "OnNameEditCancel";
		m_inputController.confirmMethod = "OnNameEditConfirm";
		m_inputController.characterLimit = 12;
		m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Center;
		m_inputController.ShowInputHandler(Language.Get("cancel"), Language.Get("text_submit"));
	}
	
	/// <summary>
	/// Cancelling turns auto submission off, so the next result asks again.
	/// </summary>
	void OnNameEditCancel ()
	{
		GAME_SETTINGS.LBAutoMode = eActiveState.disabled;
		m_pendingPopup = false;
		localPopupIsActive = false;
	}

	/// <summary>
	/// The name is passed through ValidateName before it is checked. An empty or invalid name shows
	/// a popup whose close reopens the input through OnWrongNameEnterClose. localPopupIsActive is
	/// cleared on both paths.
	/// </summary>
	void OnNameEditConfirm (string name)
	{
		m_pendingPopup = false;
		name = GameUtil.ValidateName(name);

		if (!string.IsNullOrEmpty (name) && PlayerProfile.IsValidPlayerName (name.Trim ().ToUpper ()))
		{	
			GameManager.Instance.Player.Name = name;			
			ConfigProfile ();
			
			SyncRaceResult ();
		} 
		else 
		{
			
			m_pendingPopup = true;
			PopUpController.INSTANCE.ShowInfoPopup (Language.Get ("profile_name_title"), Language.Get ("text_not_valid_name"), this, "OnWrongNameEnterClose", false);
		}
		
		localPopupIsActive = false;		
	}

	void OnWrongNameEnterClose(){
		OnCreateProfile();
	}
	
	void OnNoProfile ()
	{
		SyncRaceResult();
	}

	/// <summary>
	/// Career and tournament save the local score for the track and post it when
	/// SCORE.IsValidScore, using the track number m_trackIndex + 1. They also submit to Play Games
	/// when signed in. Multiplayer saves with the flag false and posts career data instead.
	/// Practice does nothing.
	/// </summary>
	void SyncRaceResult ()
	{		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_career) 
		{
			SCORE.SaveLocalScore (GameManager.Instance.Player.Name, m_trackIndex, true);

            if (SCORE.IsValidScore)
            {
                string score_data = SCORE.FormattedPostDataForTrack(GameManager.Instance.Player.Name, m_trackIndex + 1);
                ServerManager.INSTANCE.UpdateLeaderBoard(score_data, null);
            }
            else
            {
                Debug.Log("Invalid score!");
            }

			if (PlayGameServices.isSignedIn ()) {
				// The leaderboard key comes from GC_KEYS at the track's position in the unlock
				// order.
				PlayGameServices.submitScore(UNLOCKING.GC_KEYS[TRACKS.GetTrackUnlockOrder(m_trackIndex)],SESSION.RECORD.TOTAL_SCORE);
				PlayGameServices.submitScore("YOUR_HIGHEST_COMBO_LEADERBOARD_ID",SESSION.STAT.BEST_COMBO);
				PlayGameServices.submitScore("YOUR_CAREER_RECORD_LEADERBOARD_ID",SCORE.CareerTotal);
			}
		} 
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) 
		{
			SCORE.SaveLocalScore (GameManager.Instance.Player.Name, m_trackIndex, true);

            if (SCORE.IsValidScore)
            {
                string score_data = SCORE.FormattedPostDataForTrack(GameManager.Instance.Player.Name, m_trackIndex + 1);
                ServerManager.INSTANCE.UpdateLeaderBoard(score_data, null);
            }
            else
            {
                Debug.Log("Invalid Score!");
            }

			if (PlayGameServices.isSignedIn ()) {
				PlayGameServices.submitScore(UNLOCKING.GC_KEYS[TRACKS.GetTrackUnlockOrder(m_trackIndex)],SESSION.RECORD.TOTAL_SCORE);
				PlayGameServices.submitScore("YOUR_HIGHEST_COMBO_LEADERBOARD_ID",SESSION.STAT.BEST_COMBO);
				PlayGameServices.submitScore("YOUR_CAREER_RECORD_LEADERBOARD_ID",SCORE.CareerTotal);
			}
		} 
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) 
		{
			SCORE.SaveLocalScore (GameManager.Instance.Player.Name, m_trackIndex, false);

            string score_data = SCORE.FormattedPostDataForCareer(GameManager.Instance.Player.Name);
            ServerManager.INSTANCE.UpdateLeaderBoard(score_data, null);
		}
	}
	
	void playerFailedToAuthenticate( string error )
	{
	}
	
	/// <summary>
	/// Deal with app got a pause event directly then start over again without unlocking
	/// the input, fire by some device which has been installed many roms.
	/// The occurring log would be:
	/// enableFocus = False
	/// startCalled = True
	/// Awake = True
	/// enableFocus = True
	/// UIScrollList::RefreshList
	/// </summary>
	void OnApplicationPause(bool pause) 
	{
		// On resume, any input lock is cleared, including one taken by InitialSimulation or
		// CalculateTotal during the count-up.
		if(!pause)
		{
			UIManager.instance.ClearInputLock();
		}
	}
	
	#endregion
}
