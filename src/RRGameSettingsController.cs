using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class RRGameSettingsController : UIBase
{

	private GameObject m_gameSettings;
	private GameObject m_audioSettings;
	private GameObject m_languageSettings;
	private GameObject m_profileManager;
	private GameObject m_backGO;
	private GameObject m_useOwnMusic;

	private GameObject m_restore;

	private SpriteText m_titleText;

	private eOptionState m_currentState;
	private UIStateToggleBtn m_gameBtn;
	private UIStateToggleBtn m_audioBtn;
	private UIStateToggleBtn m_profileBtn;
	private UIButton m_termsBtn;
	private UIStateToggleBtn m_languageBtn;

	//----Profile Manager
	private SpriteText m_emailId;
	private SpriteText m_fbStatus;
	private SpriteText m_twStatus;
	private SpriteText m_nameText;
	
	private UIButtonGesture m_cameraBtn;
	private UIButtonGesture m_difficultyBtn;
	private UIButtonGesture m_sensitivityBtn;
	private UIButtonGesture m_stabilizationBtn;
	private UIButtonGesture m_steeringBtn;
	private UIButtonGesture m_unitsBtn;
	
	private UIButtonGesture m_autosubmitBtn;
	private UIButtonGesture m_leaderboardDefaultBtn;

	private UISliderExtention m_sfxSlider;
	private UISliderExtention m_engineSlider;
	private UISliderExtention m_musicSlider;
	
	private GameObject m_rootCredits;
	private float m_creditDistance;
	private float m_creditMaxDistance;
	private float m_creditMaxMoveDistance;
	private float m_curCreditsOffset;
	private Vector3 m_lastCreditsCursorPos = Vector3.zero;
	private Rect m_creditsMoveRect = new Rect(0,0,0,0);
	private Vector3 m_rootCreditsInitPos = Vector3.zero;
	private Vector3 m_topLeftCredits = Vector3.zero;
	private UIInputController m_inputController;
	
	float xOffSet = 20;
	float simulationTime = 1.0f;

	string fbUserId = string.Empty;
	string url = string.Empty;

	UIStateToggleBtn stateBtn = null;
	UIToggleExtension toggleBtn = null;

	bool localPopupIsActive = false;

	private static bool m_forceLanguageSelectTab = false;

	UIButtonNavigation m_lastSelectedNav = null;
	
	public override void Awake()
	{
		prefabName = "OPTIONS";
		base.Awake();
		
		GameObject go = new GameObject("INPUT_CONTROLLER");
		m_inputController = go.AddComponent<UIInputController>();
	}

	public override void Start()
	{
		base.Start();
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlayUIMusic();	
		}
	}

	public override void Initialize()
	{
		base.Initialize();

		m_gameSettings = prefabGO.transform.FindChild("GAME_SETTINGS").gameObject;
		m_audioSettings = prefabGO.transform.FindChild("AUDIO_SETTINGS").gameObject;
		m_profileManager = prefabGO.transform.FindChild("PROFILE_MANAGER").gameObject;	
		m_languageSettings = prefabGO.transform.FindChild("LANGUAGE_SELECT").gameObject;
	
		ConfigProfile();
		ConfigButtons();	

		ConfigGameSettings();
		ConfigAudioSettings();
		ConfigProfileManager();
		ConfigLanguage();
		
		InitialSimulation();	

		if(m_forceLanguageSelectTab)
		{
			OnLanguageSelection();
			m_forceLanguageSelectTab = false;

            GameObject go = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
            SetNavBy(go);
		}
        else if (GAME_SETTINGS.ShowSettingsTip == 0)
        {
            ShowTutorialPopup();
        }
	}

    private void ShowTutorialPopup()
    {
        ItemDeselect();
        GAME_SETTINGS.ShowSettingsTip = 1;
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tips"), Language.Get("tutorial_popup_settings_tip"), this, null, false);
    }
	#region onEvents

	void OnExternalVolumeChanged()
	{
		if( m_sfxSlider != null && m_sfxSlider.Slider)
		{
			m_sfxSlider.Slider.Value = GAME_SETTINGS.SoundFxVolume;			
		}
		
		if( m_musicSlider != null && m_musicSlider.Slider)
		{
			m_musicSlider.Slider.Value = GAME_SETTINGS.MusicVolume;			
		}
		
		if( m_engineSlider != null && m_engineSlider.Slider)
		{
			m_engineSlider.Slider.Value = GAME_SETTINGS.EngineFxValue;			
		}
	}
	
	void OnExternalIngameSettingsChanged()
	{
		if(m_currentState == eOptionState.GameSettingsState)
		{
			RefreshGestureButtons();
		}
	}
	#endregion onEvents

	protected override void OnEnableImpl()
	{		
		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;

		m_inputController.onInputDone += OnInputDone;
		m_inputController.onInputOpen += OnPopupOpen;

		RRCore.Instance.onVolumeChanged += OnExternalVolumeChanged;
		RRCore.Instance.onIngameSettingsChanged += OnExternalIngameSettingsChanged;
		
		IAPController.purchaseItemDoneEvent += purchaseDone;


		//Facebook
		FacebookManager.sessionOpenedEvent += facebookLogin;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;		
		FacebookManager.loginFailedEvent += loginFailedEvent;

		//Twitter
		TwitterManager.loginSucceededEvent += loginDidSucceedEvent;
		TwitterManager.loginFailedEvent += loginFailed;

		//Amazon
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		
		/// ControllerEvent
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation); 
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.BindCancelEvent(OnBack);
		RRInput.Instance.BindDeviceBackEvent(OnBack);
	}

	public override void OnScreenResize()
	{
		base.OnScreenResize();
	}

	protected override void OnDisableImpl()
	{		
		PopUpController.onPopupDone -= OnPopupDone;
		PopUpController.onPopupOpen -= OnPopupOpen;

		m_inputController.onInputDone -= OnInputDone;
		m_inputController.onInputOpen -= OnPopupOpen;

		RRCore.Instance.onVolumeChanged -= OnExternalVolumeChanged;
		RRCore.Instance.onIngameSettingsChanged -= OnExternalIngameSettingsChanged;

		IAPController.purchaseItemDoneEvent -= purchaseDone;
		//Facebook
		FacebookManager.sessionOpenedEvent -= facebookLogin;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;		
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		
		//Twitter
		TwitterManager.loginSucceededEvent -= loginDidSucceedEvent;
		TwitterManager.loginFailedEvent -= loginFailed;
		
		//Amazon
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
		
		/// ControllerEvent
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindActiveEvent(OnGamePadOpen);
		RRInput.Instance.UnbindInactiveEvent(OnGamePadClose);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.UnbindCancelEvent(OnBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnBack);
	}

	protected override void OnGamePadOpen()
	{
		if(!PopUpController.INSTANCE.IsPopupActive() && !m_inputController.IsActive())
		{	
			base.OnGamePadOpen();
		}
	}
	
	protected override void OnGamePadClose()
	{
		if(CanUseCaurrentNav)
		{	
			UIStateToggleBtn state = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if(state == null)
			{
				base.OnGamePadClose();
				return;
			}
			if(currentNav.callBack.ToLower().Contains("switchto") && 
				state.name != Language.CurrentLanguage().ToString())
			{
				base.OnGamePadClose();	
			}
		}
	}

	void OnItemSelect()
	{			
		if(UIManager.instance.m_isXamlOverride)
		{
			return;
		}
		
		if (localPopupIsActive || PopUpController.INSTANCE.IsPopupActive())
		{
			return;
		}
	
		if(CanUseCaurrentNav && CanBeActiveNav())
		{			
			UISlider slider = currentNav.owner.GetComponent<UISlider>();
			UIButtonGesture gestureBtn = currentNav.owner.GetComponent<UIButtonGesture>();
			if(slider == null)
			{
				if(gestureBtn)
				{		
					currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
					currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);	
					return;
				}
				
				SendMessage(currentNav.callBack);

			}
		}
	}
	
	void OnChangeNavigation(RRInput.eInputNavigation direction)
	{					
		if(UIManager.instance.m_isXamlOverride)
		{
			return;
		}


		if (localPopupIsActive || PopUpController.INSTANCE.IsPopupActive())
		{
			return;
		}

		if(CanUseCaurrentNav && CanBeActiveNav() &&  navButtonList.Count > 0)
		{
			UIButtonNavigation navObj = GetNavigationObject(currentNav.owner, direction);

			if(currentNav.owner.GetComponent<UISlider>() && ( direction == RRInput.eInputNavigation.Left || direction == RRInput.eInputNavigation.Right))
			{	
				if(direction == RRInput.eInputNavigation.Left)
				{					
					currentNav.owner.gameObject.SendMessage("ChangeSliderValueBy",-0.1f, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					currentNav.owner.gameObject.SendMessage("ChangeSliderValueBy", 0.1f,SendMessageOptions.DontRequireReceiver);
				}
				return;
			}

			if(navObj!= null)
			{
				UIStateToggleBtn prevStateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				UISlider prevSlider = currentNav.owner.GetComponent<UISlider>();
#if UNITY_ANDROID	|| UNITY_IOS		
				if(prevStateBtn)
				{	
					print(currentNav.callBack);
					if(currentNav.callBack.ToLower().Contains("switchto") && prevStateBtn.name != Language.CurrentLanguage().ToString())
					{
						prevStateBtn.SetToggleState("OFF");
					}
				}
				else if(prevSlider)
				{
					GameObject knob = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;	
					knob.SendMessage("SetControlState", 0, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					SetUIControlState(currentNav.owner, false);
				}
#endif
				currentNav = navObj;
				UIStateToggleBtn nextStateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				UISlider nextSlider = currentNav.owner.GetComponent<UISlider>();
#if UNITY_ANDROID	|| UNITY_IOS					
				if(nextStateBtn)
				{
					print(currentNav.callBack);
					if(currentNav.callBack.ToLower().Contains("switchto"))
					{
						nextStateBtn.SetToggleState("ON");
						if(prevStateBtn != null && prevStateBtn.name == Language.CurrentLanguage().ToString())
						{
							prevStateBtn.SetToggleState("ON");
						}
					}
					else if(prevStateBtn)
					{
						OnItemSelect();
					}
				}
				else if(nextSlider)
				{
					GameObject knob = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;	
					knob.SendMessage("SetControlState", 1, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					SetUIControlState(currentNav.owner, true);
				}
#endif
			}
			else
			{
				print("OnChangeNavigation -> " + direction.ToString() + " no Nav!" + currentNav.owner.name);
			}
		}
	}
	
	void ConfigProfile()
	{
		GameObject go = null;
		SpriteText stext = null;

		go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		stext = go.GetComponent<SpriteText>();
		stext.Text = GameManager.Instance.Player.Money.ToString("N0");

		go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		stext = go.GetComponent<SpriteText>();
		stext.Text = GameManager.Instance.Player.Name;	
		
		m_titleText = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject.GetComponent<SpriteText>();
	}

	void ConfigButtons()
	{
		GameObject go = null;
		UIButton btn = null;

		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		m_backGO = go;

		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.Hide(true);

		go = prefabGO.transform.FindChild("UIButtonLayer/UIAudioBtn").gameObject;
		m_audioBtn = go.GetComponent<UIStateToggleBtn>();
		m_audioBtn.scriptWithMethodToInvoke = this;
		m_audioBtn.methodToInvoke = "OnAudioSettings";
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIGameProfilesBtn").gameObject;
		m_profileBtn = go.GetComponent<UIStateToggleBtn>();
		m_profileBtn.scriptWithMethodToInvoke = this;
		m_profileBtn.methodToInvoke = "OnProfile";
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIGameSettingsBtn").gameObject;
		m_gameBtn = go.GetComponent<UIStateToggleBtn>();
		m_gameBtn.scriptWithMethodToInvoke = this;
		m_gameBtn.methodToInvoke = "OnGameSettings";
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UILanguageBtn").gameObject;
		m_languageBtn = go.GetComponent<UIStateToggleBtn>();
		m_languageBtn.scriptWithMethodToInvoke = this;
		m_languageBtn.methodToInvoke = "OnLanguageSelection";
	}

	void RefreshGestureButtons()
	{
		if(m_cameraBtn != null)
		{
			m_cameraBtn.SetToggleState((int)GAME_SETTINGS.CameraMode);
			m_cameraBtn.SetNormal();
		}

		if(m_difficultyBtn != null)
		{
			m_difficultyBtn.SetToggleState((int)GAME_SETTINGS.GameDifficulty);
			m_difficultyBtn.SetNormal();
		}

		if(m_sensitivityBtn != null)
		{
			m_sensitivityBtn.SetToggleState((int)GAME_SETTINGS.SensitivitySettings);
			m_sensitivityBtn.SetNormal();
		}

		if(m_stabilizationBtn != null)
		{
			m_stabilizationBtn.SetToggleState((int)GAME_SETTINGS.StabilityState);
			m_stabilizationBtn.SetNormal();
		}

		if(m_steeringBtn != null)
		{
			m_steeringBtn.SetToggleState((int)GAME_SETTINGS.SteeringType);
			m_steeringBtn.SetNormal();
		}

		if(m_unitsBtn != null)
		{
			m_unitsBtn.SetToggleState((int)GAME_SETTINGS.UnitType);
			m_unitsBtn.SetNormal();
		}
		
		if(m_autosubmitBtn != null)
		{
			m_autosubmitBtn.SetToggleState((int)GAME_SETTINGS.LBAutoMode);
			m_autosubmitBtn.SetNormal();
		}

		if(m_leaderboardDefaultBtn != null)
		{
			m_leaderboardDefaultBtn.SetToggleState((int)GAME_SETTINGS.LBDefaultMode);
			m_leaderboardDefaultBtn.SetNormal();
		}
	}

	void ConfigGameSettings()
	{
		GameObject go =  m_gameSettings.transform.FindChild("UIOptionsLayer/UICameraMid").gameObject;
		m_cameraBtn = go.GetComponent<UIButtonGesture>();
		
		for(int i=0; i<(int)eCameraMode.qty; ++i)
		{
			eCameraMode mode = (eCameraMode)i;
			m_cameraBtn.AddState(mode.ToString().ToUpper());
		}
		
		m_cameraBtn.scriptTocall = this;
		m_cameraBtn.methodTocall = "OnCameraModeChange";
		
		m_cameraBtn.SetCurrentIndex((int)GAME_SETTINGS.CameraMode);
		
		GameObject lastCamera = go;
		
		go =  m_gameSettings.transform.FindChild("UIOptionsLayer/UIDifficultyMid").gameObject;
		m_difficultyBtn = go.GetComponent<UIButtonGesture>();

		for(int i=0; i<(int)eGameDifficulty.qty; ++i)
		{
			eGameDifficulty state = (eGameDifficulty)i;
			m_difficultyBtn.AddState(state.ToString().ToUpper());
		}
		
		m_difficultyBtn.scriptTocall = this;
		m_difficultyBtn.methodTocall = "OnDifficultyChange";
		
		m_difficultyBtn.SetCurrentIndex((int)GAME_SETTINGS.GameDifficulty);
		
		GameObject lastDifficulty = go;

		go =  m_gameSettings.transform.FindChild("UIOptionsLayer/UISensitivityMid").gameObject;
		m_sensitivityBtn = go.GetComponent<UIButtonGesture>();
		
		for(int i=0; i<(int)eSensitivitySettings.qty; ++i)
		{
			eSensitivitySettings state = (eSensitivitySettings)i;
			m_sensitivityBtn.AddState(state.ToString().ToUpper());
		}
		
		m_sensitivityBtn.scriptTocall = this;
		m_sensitivityBtn.methodTocall = "OnSensitivityChange";
		
		m_sensitivityBtn.SetCurrentIndex((int)GAME_SETTINGS.SensitivitySettings);
		
		GameObject lastSensitivity = go;

		go =  m_gameSettings.transform.FindChild("UIOptionsLayer/UIStabilizationMid").gameObject;
		m_stabilizationBtn = go.GetComponent<UIButtonGesture>();
		
		m_stabilizationBtn.AddState(eActiveState.disabled.ToString().ToUpper());
		m_stabilizationBtn.AddState(eActiveState.enabled.ToString().ToUpper());
		
		m_stabilizationBtn.scriptTocall = this;
		m_stabilizationBtn.methodTocall = "OnStabilizationChange";
		
		m_stabilizationBtn.SetCurrentIndex((int)GAME_SETTINGS.StabilityState);
		
		GameObject lastStabilization = go;

		go =  m_gameSettings.transform.FindChild("UIOptionsLayer/UISteeringMid").gameObject;
		m_steeringBtn = go.GetComponent<UIButtonGesture>();
		
		m_steeringBtn.AddState(eSteeringType.accelerometer.ToString().ToUpper());
		m_steeringBtn.AddState(eSteeringType.virtual_wheel.ToString().ToUpper());
		
		m_steeringBtn.scriptTocall = this;
		m_steeringBtn.methodTocall = "OnSteeringChange";
		
		m_steeringBtn.SetCurrentIndex((int)GAME_SETTINGS.SteeringType);
		
		GameObject lastSteering = go;
		
		go =  m_gameSettings.transform.FindChild("UIOptionsLayer/UIUnitsMid").gameObject;
		m_unitsBtn = go.GetComponent<UIButtonGesture>();
		
		m_unitsBtn.AddState(eSpeedUnit.mph.ToString().ToUpper());
		m_unitsBtn.AddState(eSpeedUnit.kph.ToString().ToUpper());
		
		m_unitsBtn.scriptTocall = this;
		m_unitsBtn.methodTocall = "OnUnitChange";
		
		m_unitsBtn.SetCurrentIndex((int)GAME_SETTINGS.UnitType);
		
		GameObject lastUnit = go;
		
		go =  m_gameSettings.transform.FindChild("UILeaderboardsLayer/UIAutoSubmitMid").gameObject;
		m_autosubmitBtn = go.GetComponent<UIButtonGesture>();
		
		m_autosubmitBtn.AddState(eActiveState.disabled.ToString().ToUpper());
		m_autosubmitBtn.AddState(eActiveState.enabled.ToString().ToUpper());
		
		m_autosubmitBtn.scriptTocall = this;
		m_autosubmitBtn.methodTocall = "OnLBAutoModeChange";
		
		m_autosubmitBtn.SetCurrentIndex((int)GAME_SETTINGS.LBAutoMode);
		
		GameObject lastAutoLeaderboard = go;
		
		go =  m_gameSettings.transform.FindChild("UILeaderboardsLayer/UILeaderboardDefaultMid").gameObject;
		m_leaderboardDefaultBtn = go.GetComponent<UIButtonGesture>();
		
		m_leaderboardDefaultBtn.AddState(eLBType.local.ToString().ToUpper());
		m_leaderboardDefaultBtn.AddState(eLBType.online.ToString().ToUpper());
		
		m_leaderboardDefaultBtn.scriptTocall = this;
		m_leaderboardDefaultBtn.methodTocall = "OnLBTypeChange";
		
		m_leaderboardDefaultBtn.SetCurrentIndex((int)GAME_SETTINGS.LBDefaultMode);
		
		GameObject lastDefaultLeaderboard = go;
		
		go =  m_gameSettings.transform.FindChild("UIHowToPlayBtn").gameObject;
		UIButton btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnHowtoPlay";
		
		GameObject lastHowToPlay = go;
		
		go =  m_gameSettings.transform.FindChild("UITermsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnTermsSite";
		
		GameObject lastTerms = go;
		
		go =  m_gameSettings.transform.FindChild("UIOurGamesBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnOurGames";
		
		GameObject lastMoreGame = go;

		//AUDIO
		GameObject crowdOption = m_audioSettings.transform.FindChild("UIAudioLayer/UICrowdOpt").gameObject;

		//PROFILE
		GameObject progress = m_profileManager.transform.FindChild("UIGameProgressLayer/UIResetBtn").gameObject;

		//LANGUAGE
		GameObject en = m_languageSettings.transform.FindChild("EN").gameObject;
		GameObject fr = m_languageSettings.transform.FindChild("FR").gameObject;

		//Add final Nav.
		AddNavButton(m_backGO, null,null,new GameObject[]{ lastDifficulty }, null, "OnBack");
		//Vertical
		AddNavButton(m_gameBtn.gameObject, null, new GameObject[]{m_audioBtn.gameObject}, null, new GameObject[]{lastDefaultLeaderboard},"OnGameSettings");
		AddNavButton(m_audioBtn.gameObject, new GameObject[]{m_gameBtn.gameObject}, new GameObject[]{m_profileBtn.gameObject}, null, new GameObject[]{crowdOption},"OnAudioSettings");
		AddNavButton(m_profileBtn.gameObject, new GameObject[]{m_audioBtn.gameObject}, new GameObject[]{m_languageBtn.gameObject}, null, new GameObject[]{progress},"OnProfile");
		AddNavButton(m_languageBtn.gameObject, new GameObject[]{m_profileBtn.gameObject}, null, null, new GameObject[]{en, fr},"OnLanguageSelection");

		AddNavButton(lastDefaultLeaderboard, new GameObject[]{ lastSteering	},null, new GameObject[]{ m_gameBtn.gameObject }, new GameObject[]{ lastAutoLeaderboard},"OnLBTypeChange");
		AddNavButton(lastAutoLeaderboard, new GameObject[]{ lastSensitivity	},null, new GameObject[]{ lastDefaultLeaderboard }, new GameObject[]{ lastHowToPlay},"OnLBAutoModeChange");

		AddNavButton(lastHowToPlay, new GameObject[]{ lastCamera	},null, new GameObject[]{ lastAutoLeaderboard }, new GameObject[]{ lastTerms},"OnHowtoPlay");
		AddNavButton(lastTerms, new GameObject[]{ lastCamera	},null, new GameObject[]{ lastHowToPlay }, new GameObject[]{ lastMoreGame}, "OnTermsSite");
		AddNavButton(lastMoreGame, new GameObject[]{ lastDifficulty }, null, new GameObject[]{ lastTerms }, new GameObject[]{ m_backGO }, "OnOurGames");



		//GameSettings
		AddNavButton(lastSteering, null, new GameObject[]{ lastDefaultLeaderboard }, new GameObject[]{ m_gameBtn.gameObject }, new GameObject[]{ lastSensitivity},"OnSteeringChange");
		AddNavButton(lastSensitivity, null,  new GameObject[]{ lastAutoLeaderboard }, new GameObject[]{ lastSteering },new GameObject[]{ lastUnit }, "OnSensitivityChange");
		AddNavButton(lastUnit, null,  new GameObject[]{ lastHowToPlay }, new GameObject[]{ lastSensitivity	},new GameObject[]{ lastCamera}, "OnUnitChange");
		AddNavButton(lastCamera, null,  new GameObject[]{ lastHowToPlay }, new GameObject[]{ lastUnit	},new GameObject[]{ lastStabilization},"OnCameraModeChange");
		AddNavButton(lastStabilization, null,  new GameObject[]{ lastMoreGame	},  new GameObject[]{ lastCamera }, new GameObject[]{ lastDifficulty},"OnStabilizationChange");
		AddNavButton(lastDifficulty, null,  new GameObject[]{ lastMoreGame	},  new GameObject[]{ lastStabilization }, new GameObject[]{ m_backGO }, "OnDifficultyChange");
	}

	void ConfigAudioSettings()
	{
		GameObject go = m_audioSettings.transform.FindChild("UIAudioLayer/UIBOVSoundOpt").gameObject;
		UIButtonGesture gesture = go.GetComponent<UIButtonGesture>();
		
		gesture.AddState(eActiveState.disabled.ToString().ToUpper());
		gesture.AddState(eActiveState.enabled.ToString().ToUpper());
		
		gesture.scriptTocall = this;
		gesture.methodTocall = "OnBOVFxChange";
		
		gesture.SetCurrentIndex((int)GAME_SETTINGS.BOVSound);
		
		GameObject lastBOVOpt = go;
		
		go = m_audioSettings.transform.FindChild("UIAudioLayer/UICrowdOpt").gameObject;
		gesture = go.GetComponent<UIButtonGesture>();
		
		gesture.AddState(eActiveState.disabled.ToString().ToUpper());
		gesture.AddState(eActiveState.enabled.ToString().ToUpper());
		
		gesture.scriptTocall = this;
		gesture.methodTocall = "OnCrowdChange";
		
		gesture.SetCurrentIndex((int)GAME_SETTINGS.CrowSound);
		
		GameObject lastCrowOpt = go;
		
		m_useOwnMusic = go = m_audioSettings.transform.FindChild("UIAudioLayer/UIUseOwnMusicBtn").gameObject;
		stateBtn = go.GetComponent<UIStateToggleBtn>();
		toggleBtn = go.GetComponent<UIToggleExtension>();
		stateBtn.scriptWithMethodToInvoke = this;
		stateBtn.methodToInvoke = "OnListenToOwnMusic";
		
		go = m_audioSettings.transform.FindChild("UIVolumeLayer/UIEngineSoundSlider").gameObject;
		m_engineSlider = go.GetComponent<UISliderExtention>();
		m_engineSlider.ScriptTocall = this;
		m_engineSlider.CallbackOnBegan = "OnSliderBegan";
		m_engineSlider.CallbackOnRelease = "OnEngineFXValueChange";
		m_engineSlider.Slider.defaultValue = GAME_SETTINGS.EngineFxValue;
		m_engineSlider.Slider.Value = GAME_SETTINGS.EngineFxValue;
		
		GameObject lastEngine = go;
		
		go = m_audioSettings.transform.FindChild("UIVolumeLayer/UIMusicSlider").gameObject;
		m_musicSlider = go.GetComponent<UISliderExtention>();
		m_musicSlider.ScriptTocall = this;
		m_musicSlider.CallbackOnBegan = "OnSliderBegan";
		m_musicSlider.CallbackOnRelease = "OnMusicValueChange";
		m_musicSlider.Slider.defaultValue = GAME_SETTINGS.MusicVolume;
		m_musicSlider.Slider.Value = GAME_SETTINGS.MusicVolume;
		
		GameObject lastMusic = go;
		
		go = m_audioSettings.transform.FindChild("UIVolumeLayer/UISoundFXSlider").gameObject;
		m_sfxSlider = go.GetComponent<UISliderExtention>();
		m_sfxSlider.ScriptTocall = this;
		m_sfxSlider.CallbackOnBegan = "OnSliderBegan";
		m_sfxSlider.CallbackOnRelease = "OnSoundFXValueChange";
		m_sfxSlider.Slider.defaultValue = GAME_SETTINGS.SoundFxVolume;
		m_sfxSlider.Slider.Value = GAME_SETTINGS.SoundFxVolume;
		
		GameObject lastSoundFx = go;
		
		//Audio
		AddNavButton(m_backGO, null, null, new GameObject[]{ lastEngine }, null, "OnBack");
		AddNavButton(lastCrowOpt, new GameObject[]{ lastMusic }, null, new GameObject[]{ m_audioBtn.gameObject }, new GameObject[]{ lastBOVOpt },"OnCrowdChange");
		AddNavButton(lastBOVOpt, new GameObject[]{ lastMusic }, null, new GameObject[]{ lastCrowOpt }, new GameObject[]{ m_backGO },"OnBOVFxChange");
		AddNavButton(lastMusic, null, null, new GameObject[]{ m_audioBtn.gameObject }, new GameObject[]{ lastSoundFx },"OnMusicValueChange");
		AddNavButton(lastSoundFx, null, new GameObject[]{ lastBOVOpt }, new GameObject[]{ lastMusic }, new GameObject[]{ lastEngine }, "OnSoundFXValueChange");
		AddNavButton(lastEngine, null, null, new GameObject[]{ lastSoundFx }, new GameObject[]{ m_backGO },"OnEngineFXValueChange");
	}

	void ConfigProfileManager()
	{
		m_emailId = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UIEmailAddText").gameObject.GetComponent<SpriteText>();
		m_fbStatus = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UIFBStatusText").gameObject.GetComponent<SpriteText>();
		m_nameText = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UINameText").gameObject.GetComponent<SpriteText>();
		m_twStatus = m_profileManager.transform.FindChild("UIEditProfileLayer/UITextLayer/UITWStatusText").gameObject.GetComponent<SpriteText>();
		
		GameObject go = null;
		UIButton btn = null;
		
		go = m_profileManager.transform.FindChild("UIEditProfileLayer/UIEmailBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnEmail";
		GameObject lastEmailEdit = go;
		
		go = m_profileManager.transform.FindChild("UIEditProfileLayer/UIFacebookBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnFaceBook";
		GameObject lastFacebook = go;
		
		go = m_profileManager.transform.FindChild("UIEditProfileLayer/UINameBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnNameChange";
		GameObject lastNameChange = go;
		
		go = m_profileManager.transform.FindChild("UIEditProfileLayer/UITwitterBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnTwitter";
		GameObject lastTwitter = go;
		
		go = m_profileManager.transform.FindChild("UIGameProgressLayer/UIResetBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnRestProfile";
		GameObject lastReset = go;
		
		m_restore = go = m_profileManager.transform.FindChild("UIGameProgressLayer/UIRestoreBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnRestorePurchases";
		GameObject lastRestore = go;
		
		//PROFILE MANAGER
		AddNavButton(m_backGO, null,null,new GameObject[]{lastTwitter}, null, "OnBack");
		AddNavButton(lastEmailEdit, null, null, new GameObject[]{lastNameChange}, new GameObject[]{lastFacebook},"OnEmail");
		AddNavButton(lastFacebook, null, new GameObject[]{lastRestore, lastReset}, new GameObject[]{lastEmailEdit}, new GameObject[]{lastTwitter},"OnFaceBook");
		AddNavButton(lastNameChange, null, null, new GameObject[]{m_profileBtn.gameObject}, new GameObject[]{lastEmailEdit},"OnNameChange");
		AddNavButton(lastTwitter, null, new GameObject[]{lastRestore, lastReset}, new GameObject[]{lastFacebook}, new GameObject[]{m_backGO},"OnTwitter");
		AddNavButton(lastReset, new GameObject[]{lastRestore, lastTwitter}, null, new GameObject[]{m_profileBtn.gameObject}, new GameObject[]{m_backGO},"OnRestProfile");
		AddNavButton(lastRestore, new GameObject[]{lastTwitter}, new GameObject[]{lastReset}, new GameObject[]{m_profileBtn.gameObject}, new GameObject[]{m_backGO},"OnRestorePurchases");
		
		m_nameText.Text = GameManager.Instance.Player.Name.ToUpper();
		
		string emailText = GameManager.Instance.Player.Email.ToUpper();
		if(emailText == string.Empty)
		{
			emailText = Language.Get("profile_email_info");
		}
		else if(emailText.Length > 26)
		{
			emailText = emailText.Substring(0,26);
			emailText += "...";
		}
		
		m_emailId.Text = emailText;
		m_fbStatus.Text = Language.Get("text_not_connected");
		if(FacebookAndroid.isSessionValid())
		{
			m_fbStatus.Text = Language.Get("text_connected");
			UpdateFaceBookID();
		}

		m_twStatus.Text = Language.Get("text_not_connected");
		if(TwitterAndroid.isLoggedIn())
		{
			m_twStatus.Text = Language.Get("text_connected");
		}
		
		UpdateProfile();
	}

	void ConfigLanguage()
	{
		GameObject go = m_languageSettings.transform.FindChild("RU").gameObject;
		UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToRussian";
		GameObject lastRussian = go;
		
		go = m_languageSettings.transform.FindChild("ZH").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToChinese";
		GameObject lastChinese = go;
		
		go = m_languageSettings.transform.FindChild("DE").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToDutch";
		GameObject lastDutch = go;
		
		go = m_languageSettings.transform.FindChild("EN").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToEnglish";
		GameObject lastEnglish = go;
		
		go = m_languageSettings.transform.FindChild("ES").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToEspano";
		GameObject lastEspano = go;
		
		go = m_languageSettings.transform.FindChild("FR").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToFrench";
		GameObject lastFrench = go;
		
		go = m_languageSettings.transform.FindChild("IT").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToItalian";
		GameObject lastItalian = go;
		
		go = m_languageSettings.transform.FindChild("JA").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToJap";
		GameObject lastJapan = go;
		
		go = m_languageSettings.transform.FindChild("KO").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToKorean";
		GameObject lastKorean = go;
		
		go = m_languageSettings.transform.FindChild("PT").gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "SwitchToPortugues";
		GameObject lastPort = go;

		AddNavButton(m_backGO, null, null, new GameObject[]{ lastChinese }, null, "OnBack");

		//LeftRight
		AddNavButton(lastEnglish, null, new GameObject[]{lastFrench}, new GameObject[]{m_languageBtn.gameObject}, new GameObject[]{lastDutch},"SwitchToEnglish");
		AddNavButton(lastFrench, new GameObject[]{lastEnglish}, null, new GameObject[]{ m_languageBtn.gameObject },new GameObject[]{ lastEspano }, "SwitchToFrench");
		AddNavButton(lastEspano, new GameObject[]{lastDutch}, null, new GameObject[]{ lastFrench },new GameObject[]{ lastRussian }, "SwitchToEspano");
		AddNavButton(lastDutch, null, new GameObject[]{ lastEspano }, new GameObject[]{ lastEnglish }, new GameObject[]{ lastItalian}, "SwitchToDutch");
		//TopDown
		AddNavButton(lastRussian, new GameObject[]{ lastItalian}, null, new GameObject[]{ lastEspano }, new GameObject[]{ lastKorean },"SwitchToRussian");
		AddNavButton(lastItalian, null, new GameObject[]{ lastRussian}, new GameObject[]{ lastDutch }, new GameObject[]{ lastPort}, "SwitchToItalian");

		AddNavButton(lastKorean, new GameObject[]{ lastPort}, null, new GameObject[]{ lastRussian }, new GameObject[]{ lastJapan }, "SwitchToKorean");
		AddNavButton(lastPort, null, new GameObject[]{ lastKorean }, new GameObject[]{lastItalian }, new GameObject[]{ lastChinese}, "SwitchToPortugues");

		AddNavButton(lastChinese, null, new GameObject[]{ lastJapan }, new GameObject[]{ lastPort }, new GameObject[]{ m_backGO}, "SwitchToChinese");
		AddNavButton(lastJapan, new GameObject[]{ lastChinese }, null, new GameObject[]{ lastKorean }, new GameObject[]{ m_backGO }, "SwitchToJap");

		go = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
		btn = go.GetComponent<UIStateToggleBtn>();
		btn.SetToggleState("ON");
		UIToggleExtension toggle = go.GetComponent<UIToggleExtension>();
		toggle.SetHover();
	}

	void OnBack()
	{
		if(PopUpController.INSTANCE.IsPopupActive())
		{
			PopupType type = PopUpController.INSTANCE.currentPopUp;
			switch(type)
			{
				case PopupType.InfoPopup:
					PopUpController.INSTANCE.OnDone();
					break;
				default:
					PopUpController.INSTANCE.OnCancel();
					break;
			}
		}
		else if(m_inputController.IsActive())
		{
			m_inputController.OnCancel();
		}
		else if(!PopUpController.INSTANCE.IsPopupActive())
		{
			PlaySoundById(UISound.BACK_SOUND);
			StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));	
		}else{
			PlaySoundById(UISound.LOCKED_UPGRADE);
		}
	}

	void OnContinue()
	{
		PlaySoundById(UISound.SELECTION_SOUND);
		StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));		
	}

	void OnAudioSettings()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eOptionState.AudioSettingsState)
		{
			SyncSettingsState(eOptionState.AudioSettingsState);
		}
		else
		{
			m_audioBtn.SetToggleState("ON");
		}
	}

	void OnProfile()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eOptionState.ProfileState)
		{
			SyncSettingsState(eOptionState.ProfileState);
		}
		else
		{
			m_profileBtn.SetToggleState("ON");
		}
	}

	void OnGameSettings()
	{
        if (GAME_SETTINGS.ShowSettingsTip == 0)
        {
            ShowTutorialPopup();
        }
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eOptionState.GameSettingsState)
		{
			SyncSettingsState(eOptionState.GameSettingsState);
		}
		else
		{
			m_gameBtn.SetToggleState("ON");
		}
	}
	
	void OnLanguageSelection()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eOptionState.LanguageState)
		{
			SyncSettingsState(eOptionState.LanguageState);
		}
		else
		{
			m_languageBtn.SetToggleState("ON");
		}
	}

	void OnCameraModeChange()
	{
		int curIndex = (int)GAME_SETTINGS.CameraMode;
		int toState = (curIndex + 1) % (int)eCameraMode.qty;
		
		OnCameraModeChange(toState);
	}

	void OnCameraModeChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.CameraMode = (eCameraMode)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.CameraMode.ToString(), GAME_SETTINGS.CameraMode.ToString());
	}


	void OnDifficultyChange()
	{
		int curIndex = (int)GAME_SETTINGS.GameDifficulty;
		int toState = (curIndex + 1) % (int)eGameDifficulty.qty;

		OnDifficultyChange(toState);
	}

	void OnDifficultyChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.GameDifficulty = (eGameDifficulty)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
	}

	void OnSensitivityChange()
	{
		int curIndex = (int)GAME_SETTINGS.SensitivitySettings;
		int toState = (curIndex + 1) % (int)eSensitivitySettings.qty;
		
		OnSensitivityChange(toState);
	}

	void OnSensitivityChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.SensitivitySettings = (eSensitivitySettings)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.SteeringSensitivity.ToString(), GAME_SETTINGS.SensitivitySettings.ToString());
	}

	void OnStabilizationChange()
	{
		int curIndex = (int)GAME_SETTINGS.StabilityState;
		int toState = (curIndex + 1) % (int)eActiveState.qty;
		
		OnStabilizationChange(toState);
	}

	void OnStabilizationChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.StabilityState = (eActiveState)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.StabilizationSettings.ToString(), GAME_SETTINGS.StabilityState.ToString());
	}

	void OnSteeringChange()
	{
		int curIndex = (int)GAME_SETTINGS.SteeringType;
		int toState = (curIndex + 1) % (int)eSteeringType.qty;
		
		OnSteeringChange(toState);
	}

	void OnSteeringChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.SteeringType = (eSteeringType)index;
		GAME_SETTINGS.ResetUILayout = 1;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.SteeringType.ToString(), GAME_SETTINGS.SteeringType.ToString());
	}

	void OnUnitChange()
	{
		int curIndex = (int)GAME_SETTINGS.UnitType;
		int toState = (curIndex + 1) % (int)eSpeedUnit.qty;
		
		OnUnitChange(toState);		
	}

	void OnUnitChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.UnitType = (eSpeedUnit)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.UnitType.ToString(), GAME_SETTINGS.UnitType.ToString());
	}

	void OnLBAutoModeChange()
	{
		int curIndex = (int)GAME_SETTINGS.LBAutoMode;
		int toState = (curIndex + 1) % (int)eActiveState.qty;
		
		OnLBAutoModeChange(toState);
	}
	
	void OnLBAutoModeChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.LBAutoMode = (eActiveState)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.AutoSubmitState.ToString(), GAME_SETTINGS.LBAutoMode.ToString());
	}

	void OnLBTypeChange()
	{
		int curIndex = (int)GAME_SETTINGS.LBDefaultMode;
		int toState = (curIndex + 1) % (int)eLBType.qty;
		
		OnLBTypeChange(toState);
	}
	
	void OnLBTypeChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.LBDefaultMode = (eLBType)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.LBDefaultMode.ToString(), GAME_SETTINGS.LBDefaultMode.ToString());
	}

	void OnHowtoPlay()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.HowToplay.ToString(), "HowToplay");
		PlaySoundById(UISound.EXTRA_SOUND);
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_title"), Language.Get("text_tutorial_info"),this,"OnOpenTutorial");				
	}

	void OnOpenTutorial() 
	{
		PlaySoundById(UISound.SELECTION_SOUND);
		TutorialController.LOADED_FROM = Application.loadedLevelName;
		GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_tutorial));
	}

	void OnTermsSite()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Terms.ToString(), eLocalyticsKey.TermsURL.ToString(), "terms");
		PlaySoundById(UISound.EXTRA_SOUND);
		url = "http://en.publisher.example/terms/";
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"),this,"OpenURL");		
	}

	void OnOurGames()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Main.ToString(), eLocalyticsKey.OurGames.ToString(),"OurGames");
		PlaySoundById(UISound.EXTRA_SOUND);
		url = CONST.RRPanelURL;
		PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"),this,"OpenURL");		
	}

	void OpenURL()
	{
		Application.OpenURL(url);
	}

	void OnBOVFxChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.BOVSound = (eActiveState)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Audio.ToString(), eLocalyticsKey.BOVState.ToString(), GAME_SETTINGS.BOVSound.ToString());
	}
	
	void OnCommmentChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.CommentrySound = (eActiveState)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Audio.ToString(), eLocalyticsKey.CommmentState.ToString(), GAME_SETTINGS.CommentrySound.ToString());
	}
	
	void OnCrowdChange(int index)
	{
		PlaySoundById(UISound.TOGGLE_SOUND);
		GAME_SETTINGS.CrowSound = (eActiveState)index;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Audio.ToString(), eLocalyticsKey.CrowdState.ToString(), GAME_SETTINGS.CrowSound.ToString());
	}
	
	void OnSliderBegan(float value)
	{
		PlaySoundById(UISound.SLIDER_CHANGE);
	}
	
	void OnEngineFXValueChange(float value)
	{
		GAME_SETTINGS.EngineFxValue = (value < 0.1f) ? 0 : value;
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Audio.ToString(), eLocalyticsKey.EngineFXState.ToString(), GAME_SETTINGS.EngineFxValue.ToString());
	}
	
	void OnMusicValueChange(float value)
	{
		print(value);
		GAME_SETTINGS.MusicVolume = (value < 0.1f) ? 0 : value;		
		UISoundController.GetInstance().AdjustUIMusicVolume();		
	}
	
	void OnSoundFXValueChange(float value)
	{
		GAME_SETTINGS.SoundFxVolume = (value < 0.1f) ? 0 : value;
	}

	void OnListenToOwnMusic()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.Settings_Audio.ToString(), eLocalyticsKey.UseOwnMusic.ToString(), "UseOwnMusic_Selected");
		PlaySoundById(UISound.EXTRA_SOUND);
	}

	void mediaPlayerFinished(int count)
	{
		
	}
	
	void mediaPlayerCancelled()
	{
		
	}


	void SwitchToRussian()
	{
		SwitchLanguage(LanguageCode.RU);
	}
	
	void SwitchToChinese()
	{
		SwitchLanguage(LanguageCode.ZH);
	}

	void SwitchToDutch()
	{
		SwitchLanguage(LanguageCode.DE);
	}

	void SwitchToEnglish()
	{
		SwitchLanguage(LanguageCode.EN);
	}

	void SwitchToEspano()
	{
		SwitchLanguage(LanguageCode.ES);
	}

	void SwitchToFrench()
	{
		SwitchLanguage(LanguageCode.FR);
	}

	void SwitchToItalian()
	{
		SwitchLanguage(LanguageCode.IT);
	}

	void SwitchToJap()
	{
		SwitchLanguage(LanguageCode.JA);
	}

	void SwitchToKorean()
	{
		SwitchLanguage(LanguageCode.KO);
	}

	void SwitchToPortugues()
	{
		SwitchLanguage(LanguageCode.PT);
	}


	void SwitchLanguage(LanguageCode code)
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.LanguageSettings.ToString(), eLocalyticsKey.SelectedLanguage.ToString(), code.ToString());
		PlaySoundById(UISound.TOGGLE_SOUND);
		GameObject go = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
		UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
		UIToggleExtension toggle = go.GetComponent<UIToggleExtension>();

		if(Language.CurrentLanguage() != code)
		{
			btn.SetToggleState("OFF");
			toggle.SetNormal();


			Language.SwitchLanguage(code);			
			
			GAME_SETTINGS.Language = code;
			GAME_SETTINGS.UnitType = GAME_SETTINGS.GetUnitTypeLanguage();

			go = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
			btn = go.GetComponent<UIStateToggleBtn>();
			toggle = go.GetComponent<UIToggleExtension>();
			toggle.SetHover();

			RRCore.Instance.OnLanguageChange();
			ReloadLanguagePrefabs();
		}
		else
		{
			btn.SetToggleState("ON");
			toggle.SetHover();
		}
	}

	void ReloadLanguagePrefabs()
	{
	
		m_forceLanguageSelectTab = true;
		
		PopUpController.INSTANCE.RemakePrefab();
		
		StartCoroutine(LoadLevelByName(eGameState.gamestate_game_options));
	}
	
	void OnNameChange()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.ProfileSettings.ToString(), eLocalyticsKey.ProfileRename.ToString(),"Rename");
		PlaySoundById(UISound.EXTRA_SOUND);	
		m_inputController.descText =  Language.Get("profile_enter_name");
		m_inputController.titleText = Language.Get("profile_name_title");
		m_inputController.defaultText = PlayerProfile.IsValidPlayerName(GameManager.Instance.Player.Name) ? GameManager.Instance.Player.Name : string.Empty;
		m_inputController.scriptToInvoke = this;
		m_inputController.cancelMethod = "OnNameEditCancel";
		m_inputController.confirmMethod = "OnNameEditConfirm";
		m_inputController.characterLimit = 12;
		m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Center;
		m_inputController.ShowInputHandler(Language.Get("cancel"), Language.Get("confirm"));
	}

	void OnEmail()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.ProfileSettings.ToString(), eLocalyticsKey.EmailChanges.ToString(),"Email");
		PlaySoundById(UISound.EXTRA_SOUND);
		m_inputController.descText = Language.Get("profile_email_desc");
		m_inputController.titleText = Language.Get("profile_email_title");
		m_inputController.defaultText = GameManager.Instance.Player.Email;
		m_inputController.scriptToInvoke = this;
		m_inputController.cancelMethod = "OnEmailEditCancel";
		m_inputController.confirmMethod = "OnEmailEditConfirm";
		m_inputController.characterLimit = 100;
		m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Left;
		m_inputController.ShowInputHandler(Language.Get("cancel"), Language.Get("confirm"));
	}
	
	void UpdateFaceBookID()
	{
		fbUserId = GameManager.Instance.Player.FBemail;
		if(fbUserId == string.Empty)
		{
			Facebook.instance.graphRequest( "me", HTTPVerb.GET, ( string error, object result ) =>
			                               {
				if( error == null )
				{
					var fbResult = result as Hashtable;
					if( fbResult != null && fbResult.ContainsKey("email"))
					{
						fbUserId = fbResult["email"].ToString();
						string data = FormatEmailData(string.Empty,fbUserId);
						ServerManager.INSTANCE.UpdateEmail(data, UpdateFBCallback);
					}
				}
			} );
		}
	}
	
	void UpdateFBCallback(sServerResponse serverResp)
	{
		Debug.Log(serverResp.m_responseTime);
		WWW www =serverResp.m_resuestedWWW;
		if(www.error == null || www.error == string.Empty)
		{	
			//valid email
			GameManager.Instance.Player.FBemail = fbUserId;
		}
		else
		{
			Debug.Log("ERROR:\n-------------------------\n" + www.error);
		}
	}
	
	void OnFaceBook()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.ProfileSettings.ToString(), eLocalyticsKey.SocialConnection.ToString(),eLocalyticsKey.FacebookConnected.ToString());
		PlaySoundById(UISound.EXTRA_SOUND);
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("NOT CONNECTED", "Please connect your device to the internet and try again.", "OK");
			return;
		}		
		
		if(FacebookAndroid.isSessionValid())
		{
			FacebookAndroid.logout();
			m_fbStatus.Text = Language.Get("text_not_connected");
		}
		else
		{
			// Show a login dialog
			FacebookAndroid.login();
		}
	}

	void loginFailedEvent( Prime31.P31Error error )
	{
		Debug.Log( "Facebook login failed: " + error );
		m_fbStatus.Text = Language.Get("text_not_connected");
    }
	
	void facebookLogin()
	{
		m_fbStatus.Text = Language.Get("text_connected");
		UpdateFaceBookID();
		
		// if we don't have a "publish_actions" permission ask for it now
		bool hasPublishPermission = false;
		List<object> permissions = FacebookAndroid.getSessionPermissions();
		foreach( string permission in permissions )
		{
			Debug.Log (permission);
			if( permission == "publish_actions" || permission == "publish_stream" )
			{
				hasPublishPermission = true;
				break;
			}
		}
		
		if( !hasPublishPermission )
		{
			FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions" }, FacebookSessionDefaultAudience.Friends );
			
        }    
	}
	
	void reauthorizationSucceededEvent()
	{
		Debug.Log( "reauthorizationSucceededEvent" );
	}
	
	
	void reauthorizationFailedEvent( Prime31.P31Error error )
	{
		Debug.Log( "reauthorizationFailedEvent: " + error );
	}

	//------TWITTER
	void OnTwitter()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.ProfileSettings.ToString(), eLocalyticsKey.SocialConnection.ToString(),eLocalyticsKey.TwitterConnected.ToString());
		PlaySoundById(UISound.EXTRA_SOUND);
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("NOT CONNECTED", "Please connect your device to the internet and try again.", "OK");
			return;
		}		
		
		if(TwitterAndroid.isLoggedIn())
		{			
			TwitterAndroid.logout();			
			m_twStatus.Text = Language.Get("text_not_connected");
		}
		else
		{
			TwitterAndroid.showLoginDialog();		
		}
	}

	void twitterLogin(string username)
	{
		m_twStatus.Text = Language.Get("text_connected");
	}

	void loginFailed( string error )
	{
		Debug.Log( "Twitter login failed: " + error );
		m_twStatus.Text = Language.Get("text_not_connected");
	}

	void loginDidSucceedEvent( string username )
	{
		Debug.Log( "loginDidSucceedEvent.  username: " + username );
		m_twStatus.Text = Language.Get("text_connected");
	}
	
	void OnRestProfile()
	{
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.ProfileSettings.ToString(), eLocalyticsKey.ResetProfile.ToString(),"ResetProfile");
		PlaySoundById(UISound.EXTRA_SOUND);
		
		PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("text_reset_data"),Language.Get("text_reset_profile").ToUpper(),this,"ResetProfile");		
	}
	
	void OnRestorePurchases()
	{	
		RRLocalytics.TagEventWithAttributes( eLocalyticsEventTag.ProfileSettings.ToString(), eLocalyticsKey.RestoreIAP.ToString(),"RestoreIAP");
		PlaySoundById(UISound.EXTRA_SOUND);

		PluginsController.Activepopup = false;
		StartPurchase();
		PluginsController.INSTANCE.RestoreIAP();
	}

	void StartPurchase()
	{

	}
	
	void EndPurchase()
	{

	}
	
	void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{
		Invoke("ConfigProfile", 1.0f);
		EndPurchase();
	}
	
	
	void purchaseFailed(string error)
	{
		Debug.Log ("purchase failed with error: " + error);
		EndPurchase();
	}
	
	
	void purchaseCancelled(string error)
	{
		Debug.Log ("purchase canceled with error: " + error);
		EndPurchase();
	}
	
	
	void purchaseSucceededEvent(string productId, string developerPayload)
	{
		Debug.Log( "purchaseSucceededEvent: " + productId + ", payload: " + developerPayload );
		purchaseSuccessful(productId,string.Empty, 1);
	}
	
	
	void purchaseCancelledEvent(string productId, string developerPayload)
	{
		Debug.Log( "purchaseCancelledEvent: " + productId + ", payload: " + developerPayload );
		EndPurchase();
	}
	
	
	void purchaseFailedEvent(string productId, string developerPayload)
	{
		Debug.Log( "purchaseFailedEvent: " + productId + ", payload: " + developerPayload );
		EndPurchase();
	}


	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log( "purchaseUpdatesRequestFailedEvent" );
	}
	
	
	void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		Debug.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count );
		
		foreach( AmazonReceipt r in receipts )
		{
			Debug.Log(r);
			purchaseSuccessful(r.sku, r.token, 1);
		}
	}

	void purchaseDone(string productId)
	{
		purchaseSuccessful(productId,string.Empty, 1);
	}


	void OnNameEditCancel()
	{
		
	}
	
	void OnNameEditConfirm(string name)
	{	
		name = GameUtil.ValidateName(name);
		if(!string.IsNullOrEmpty(name) && PlayerProfile.IsValidPlayerName(name.Trim().ToUpper()))
		{
			GameManager.Instance.Player.Name = name;
			ConfigProfile();
			m_nameText.Text = GameManager.Instance.Player.Name;
		}
		else
		{
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("profile_name_title"),Language.Get("text_not_valid_name"),this, null, false);
		}
	}

	void OnPopupDone()
	{
		//--For Controller!
		if(RRInput.AnyActiveController())
		{						
			if(m_lastSelectedNav != null)
			{
				SetNavBy(m_lastSelectedNav.owner);
			}
			else
			{
				FindNextNav();
			}
		}
	}
	
	protected override void FindNextNav()
	{	
		if(UIManager.instance.m_isXamlOverride)
		{
			return;
		}
	
	
		if(localPopupIsActive || PopUpController.INSTANCE.IsPopupActive())
		{	
			return;
		}
		base.FindNextNav();
	}
	
	private void OnPopupOpen()
	{
		m_lastSelectedNav = currentNav;
		ItemDeselect();
	}
	
	private void OnInputDone()
	{
		Invoke("OnPopupDone",0.1f);
	}
	
	void OnEmailEditCancel()
	{

	}
	
	void OnEmailEditConfirm(string email)
	{
		//REMOVING "|"
		if(email.EndsWith("|"))
		{
			email = email.Substring(0,email.Length-1);
		}
		
		print ("Email: " + email);
		
		bool isValid = GameUtil.IsValidEmail(email);
		if(isValid)
		{
			GameManager.Instance.Player.Email = email;
			string data = FormatEmailData(email.ToLower(),string.Empty);
			ServerManager.INSTANCE.UpdateEmail(data, null);			
			
			if(email.Length > 26)
			{
				email = email.Substring(0,26);
				email += "...";
			}
			m_emailId.Text = email.ToUpper();
		}
		else
		{
			PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_invalid"), Language.Get("text_invalid_email"),this,"OnEmail");
		}
	}

	void ResetProfile()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		GameManager.Instance.Player.Reset();
		
		ConfigProfile();
		
		ConfigGameSettings();
		ConfigAudioSettings();
		ConfigProfileManager();

		UISoundController.GetInstance().AdjustUIMusicVolume();

		UpdateProfile();
		GAME_SETTINGS.Language = Language.CurrentLanguage();
	}
		     
	void InitialSimulation()
	{
		SyncSettingsState(eOptionState.GameSettingsState);
		
		if(RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	void SyncSettingsState(eOptionState state)
	{
		switch(state)
		{
			case eOptionState.GameSettingsState:
				m_gameBtn.SetToggleState("ON");
				m_audioBtn.SetToggleState("OFF");
				m_profileBtn.SetToggleState("OFF");				
				m_languageBtn.SetToggleState("OFF");
				SwitchToGameSettings();
				m_titleText.Text = Language.Get("game_settings");
				break;	
			
			case eOptionState.AudioSettingsState:
				m_gameBtn.SetToggleState("OFF");
				m_audioBtn.SetToggleState("ON");
				m_profileBtn.SetToggleState("OFF");
				m_languageBtn.SetToggleState("OFF");
				SwitchToAudioSettings();
				m_titleText.Text = Language.Get("option_audio_settings");
				break;	
				
			case eOptionState.ProfileState:
				m_gameBtn.SetToggleState("OFF");
				m_audioBtn.SetToggleState("OFF");
				m_profileBtn.SetToggleState("ON");
				m_languageBtn.SetToggleState("OFF");
				SwitchToProfile();
				m_titleText.Text = Language.Get("text_profile_manager");
				break;	
			
			case eOptionState.LanguageState:
				m_gameBtn.SetToggleState("OFF");
				m_audioBtn.SetToggleState("OFF");
				m_profileBtn.SetToggleState("OFF");
				m_languageBtn.SetToggleState("ON");
				SwitchToLanguageSelection();
				m_titleText.Text = Language.Get("text_language_selection");
				break;	
		}
		
		m_currentState = state;
	}
	
	void SwitchToGameSettings()
	{
		m_gameSettings.SetActive(true);
		m_audioSettings.SetActive(false);
		m_profileManager.SetActive(false);
		m_languageSettings.SetActive(false);
		
		if(RRInput.AnyActiveController())
		{
			PushNavBy(m_gameBtn.gameObject);
		}	
	}
	
	void SwitchToAudioSettings()
	{
		m_gameSettings.SetActive(false);
		m_audioSettings.SetActive(true);
		m_profileManager.SetActive(false);
		m_languageSettings.SetActive(false);
		
		GameObject go = m_audioSettings.transform.FindChild("UIAudioLayer/UIUseOwnMusicBtn").gameObject;
		go.SetActive(false);
		
		if(RRInput.AnyActiveController())
		{
			PushNavBy(m_audioBtn.gameObject);
		}	
	}
	
	void SwitchToProfile()
	{
		m_gameSettings.SetActive(false);
		m_audioSettings.SetActive(false);
		m_profileManager.SetActive(true);
		m_languageSettings.SetActive(false);

		if(RRInput.AnyActiveController())
		{
			PushNavBy(m_profileBtn.gameObject);
		}	
	}

	void SwitchToCredits()
	{
		m_gameSettings.SetActive(false);
		m_audioSettings.SetActive(false);
		m_profileManager.SetActive(false);			
		m_languageSettings.SetActive(false);
		
	}

	void SwitchToLanguageSelection()
	{
		m_gameSettings.SetActive(false);
		m_audioSettings.SetActive(false);
		m_profileManager.SetActive(false);			
		m_languageSettings.SetActive(true);
		
		if(RRInput.AnyActiveController())
		{
			PushNavBy(m_languageBtn.gameObject);
		}	
		
		GameObject go = m_languageSettings.transform.FindChild(Language.CurrentLanguage().ToString()).gameObject;
		UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
		UIToggleExtension toggle = go.GetComponent<UIToggleExtension>();
		
		btn.SetToggleState("ON");
		toggle.SetHover();
	}

	void UpdateTextValue(GameObject go, string attibText, string valueText)
	{
		SpriteText text = go.transform.FindChild("ATTRIB").gameObject.GetComponent<SpriteText>();
		text.Text = attibText;
		
		text = go.transform.FindChild("VALUE").gameObject.GetComponent<SpriteText>();
		text.Text = valueText;
	}

	void UpdateProfile()
	{
		PlayerProfile player = GameManager.Instance.Player;
		
		GameObject gameProgressGO = m_profileManager.transform.FindChild("UIGameProgressLayer").gameObject;
		
		int carTotal = CAR_SPECS.GetProgressTotal()-1;
		int tracksTotal = TRACKS.GetProgressTotal()-1;
		int achievementTotal = (tracksTotal + 1) * 5;
		int upgradeTotal = 36;
		
		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/1_CAREER_TOTAL").gameObject,
		                Language.Get("profile_career_total").ToUpper(),
		                player.CareerTotal.ToString() + " " + Language.Get("text_pts")
		                );
		
		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/2_CASH").gameObject,
		                Language.Get("profile_cash").ToUpper(),
		                "$" + player.Money.ToString("N0")
		                );
		
		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/3_EVENTS_WON").gameObject,
		                Language.Get("profile_event_won").ToUpper(),
		                player.EventWon.ToString()
		                );

		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/4_ACHIEVEMENTS").gameObject,
		                Language.Get("profile_achiv").ToUpper(),
		                player.TotalAchievement + "/" + achievementTotal
		                );
		
		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/5_TRACK_UNLOCKED").gameObject,
		                Language.Get("profile_tracks_unlocked").ToUpper(),
		                player.TotalUnlockedTrack + "/" + tracksTotal
		                );
		
		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/6_CAR_UNLOCKED").gameObject,
		                Language.Get("profile_car_unlocked").ToUpper(),
		                player.TotalUnlockedCar + "/" + carTotal
		                );

		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/7_UPGRADES").gameObject,
		                Language.Get("profile_upgrades").ToUpper(),
		                player.GetTotalUpgradeCount() + "/" + upgradeTotal
		                );
		
		UpdateTextValue(gameProgressGO.transform.FindChild("UITextLayer/8_GAME_PROGRESS").gameObject,
		                Language.Get("profile_game_progress").ToUpper(),
		                player.Progress + "%"
		                );
	}

	#region RestKit
	private static string FormatEmailData(string email, string fbemail)
	{
		string uuid = GameUtil.GetUUID();
		string Email = email.Replace("#", "");
		string FBemail = fbemail.Replace("#", "");
		string _hash = Encription.Md5Sum(uuid + KEYS.SERVER_HASH_KEY);
		
		DateTime now = DateTime.Now;
		
		string rep =
			uuid + "#" +
				Email + "#" +
				FBemail + "#" +
				_hash  + "#" +
				now.ToShortDateString(); 
		
		return rep;	
	}
	
	void Callback(sServerResponse serverResp)
	{
		Debug.Log (serverResp.m_responseTime);		
		WWW www =serverResp.m_resuestedWWW;
		if(www.error == null || www.error == string.Empty)
		{			
			string txt = www.text;
			Debug.Log (txt);
		}
		else
		{
			Debug.Log ("ERROR:\n---------------\n" + www.error);
		}
	}
	#endregion RestKit
}
