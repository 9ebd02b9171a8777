/*
 * Runs the in-race pause menu. On Start it finds its child panels and buttons by name, connects
 * button clicks and gamepad navigation links to methods of this class, and fills the cycling
 * settings buttons from the current GAME_SETTINGS values. Four panels (game options, main
 * settings, adjust controls, change position) are shown one at a time, and m_state records which
 * one is up, so OnResume either steps back from a sub-panel or resumes the race from the top
 * level. Settings handlers store the chosen index in GAME_SETTINGS, reinitialise the affected HUD,
 * camera or car controllers and tag an analytics event. Exiting goes through a yes/no popup that
 * mutes the cars, cleans up the level and starts a scene load.
 */
using System;
using UnityEngine;

/// <summary>
///  This controller is used to set up pause menu scene
/// </summary>
public class PauseMenuController : UIBase
{
	//Private vars
	public GameObject m_pauseRoot;
	/// <summary>
	/// Tracks which of the four panels is showing. The Set*Visible methods and SetVisible keep it
	/// in step with the panels' active flags, and OnResume branches on it.
	/// </summary>
	private eGameOptionState m_state;
    /// <summary>
    /// The panel references are filled by name lookups in Start, so every method that toggles them
    /// depends on Start having run first.
    /// </summary>
    private GameObject m_adjustControlsPanel;
    private GameObject m_changePositionPanel;
	private GameObject m_gameOptionsPanel;
	private GameObject m_mainSettingsPanel;

    /// <summary>
    /// Kept so their touch input can be switched off while a gamepad is active and back on when it
    /// goes away or the race resumes.
    /// </summary>
    private UIButtonExtPauseMenu m_controlExtBtn;
    private UIButtonExtPauseMenu m_steeringTypeBtn;

    /// <summary>
    /// One-shot flag set by OnConfirmChangePosition so the next SetAdjustControlsVisible plays the
    /// selection sound instead of the toggle sound, then clears it.
    /// </summary>
    private bool playSelectionSound = false;

	//Static vars
	public static PauseMenuController INSTANCE = null;
	
	//Public funcs
    public override void Awake()
    {
        this.minWidthRatio = 0.4f;
        // Set in Awake so that other scripts can reach the menu from their own Start; if several
        // instances exist, the last one to wake overwrites the reference.
        PauseMenuController.INSTANCE = this;
    }
	
	// Use this for initialization
	public override void Start () 
	{
		// The subscription is made here and never removed in the code shown, so the handler stays
		// attached for the life of this object.
		RRCore.Instance.onScreenResize += OnScreenResize;
		
		// Only the first camera named "UICamera" is used; the loop breaks once it has been found.
		// If none exists, uiCamera and the sprites' render cameras are left unchanged.
		foreach (Camera camera in Camera.allCameras)
		{
		    if (camera.name == "UICamera")
		    {
		        this.uiCamera = camera;
					
	            // Passing true also collects sprites on inactive children, so the hidden panels
	            // render through the UI camera when they are later shown.
	            PackedSprite[] sprites = base.gameObject.GetComponentsInChildren<PackedSprite>(true);

	            foreach (PackedSprite sprite in sprites)
	            {
	                sprite.RenderCamera = this.uiCamera;
	            }

				break;
			}
		}
		
		m_pauseRoot = GameUtil.FindChildByName(base.gameObject, "UIPauseRoot");
		m_gameOptionsPanel = GameUtil.FindChildByName(base.gameObject, "UIGameOptionsPanel");
        m_adjustControlsPanel = GameUtil.FindChildByName(base.gameObject, "UIAdjustControlsPanel");
        m_changePositionPanel = GameUtil.FindChildByName(base.gameObject, "UIChangePositionPanel");
        m_mainSettingsPanel = GameUtil.FindChildByName(base.gameObject, "UIMainSettingsPanel");

        // Stretch black background
        GameObject background = m_pauseRoot.transform.FindChild("UIBackground").gameObject;
        if (background)
        {
            // Scales the background far beyond its normal size so it covers the whole screen
            // behind the menu, whatever the aspect ratio.
            background.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);
        }

        //Registering button and panel method
		RegisterButtonMethod("UI1MainMenuBtn","OnMainMenu");
		// These three are plain UIButtons whose clicks call the named method on this object.
		RegisterButtonMethod("UI2ExitRaceBtn","OnExitRace");
		RegisterButtonMethod("UI5ResumeGameBtn","OnResume");

        // This uses the plain-button registration even though it sits beside panel buttons, so the
        // lookup expects a UIButton component on it.
        RegisterButtonMethod("UI1ResetToDefaultBtn", "OnResetToDefaultPosition");
        // Panel buttons carry UIBtnChangePanel, which is assigned to a UIButton variable in
        // RegisterPanelButtonMethod and must therefore derive from it.
        RegisterPanelButtonMethod("UI1ChangePositionBtn", "OnChangePosition");
        RegisterPanelButtonMethod("UI2CPConfirmBtn", "OnConfirmChangePosition");
		
		// Both confirm buttons, in the adjust-controls panel and in the main-settings panel, lead
		// back to the top-level options panel.
		RegisterPanelButtonMethod("UI5ACConfirmBtn","SetGameOptionsVisible");
		RegisterPanelButtonMethod("UI5MSConfirmBtn","SetGameOptionsVisible");
		RegisterPanelButtonMethod("UI3MainSettingsBtn","SetMainSettingsVisible");
		RegisterPanelButtonMethod("UI4AdjustControlsBtn","SetAdjustControlsVisible");
		
		GameObject mainMenu =  GameUtil.FindChildByName(m_gameOptionsPanel,"UI1MainMenuBtn");
		GameObject exitRace =  GameUtil.FindChildByName(m_gameOptionsPanel,"UI2ExitRaceBtn");
		GameObject resume = GameUtil.FindChildByName(m_gameOptionsPanel,"UI5ResumeGameBtn");
		GameObject mainSettings = GameUtil.FindChildByName(m_gameOptionsPanel,"UI3MainSettingsBtn");
		GameObject adjustControls = GameUtil.FindChildByName(m_gameOptionsPanel,"UI4AdjustControlsBtn");
		
		// Links the five option buttons into one chain, in the order main menu, exit race, main
		// settings, adjust controls, resume. Each entry names its neighbour before and after, and
		// the ends have null in place of the missing neighbour.
		AddNavButton(mainMenu,null,null,null,new GameObject[]{exitRace},"OnMainMenu",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(exitRace,null,null,new GameObject[]{mainMenu},new GameObject[]{mainSettings},"OnExitRace",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(mainSettings,null,null,new GameObject[]{exitRace},new GameObject[]{adjustControls},"SetMainSettingsVisible",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		// No callback is given, so selecting this entry with a gamepad plays the locked sound in
		// OnItemSelect instead of opening the panel, which matches the gamepad guard in
		// SetAdjustControlsVisible.
		AddNavButton(adjustControls,null,null,new GameObject[]{mainSettings},new GameObject[]{resume},null,NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(resume,null,null,new GameObject[]{adjustControls},null,"OnResume",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		
		//Init Main Panel
		ConfigMainPanel();
		
		//Init Adjust Panel
		ConfigAdjustPanel();

        // The root is hidden only after every lookup and configuration step, so the menu starts
        // closed until SetVisible(true) is called.
        m_pauseRoot.SetActive(false);

        // for touch HUD update
        UIManager.instance.isMultitouchEnabled = true;

    }

	/// <summary>
	/// Configures the four cycling buttons of the main settings panel. Each button gets one state
	/// per enum value, in enum order, so the index the button reports can be cast straight back to
	/// the enum in its handler. It also starts at the index of the current setting.
	/// </summary>
	private void ConfigMainPanel()
	{
		//Controls button
		GameObject controlsBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI1ControlsBtn").gameObject;
		UIButtonExtPauseMenu buttonExt = controlsBtn.GetComponent<UIButtonExtPauseMenu>();
		// The states must stay in the same order as the enum's values; for example, index 1 here
		// is cast to eControlType in OnControlTypeChange, and reordering the states would store
		// the wrong type.
		buttonExt.AddState(eControlType.throttle.ToString().ToUpper());
		buttonExt.AddState(eControlType.pedal.ToString().ToUpper());
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnControlTypeChange";
		// Because SetCurrentIndex is called after scriptTocall and methodTocall are assigned, any
		// callback it raises would reach this object.
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.ControlType);
        this.m_controlExtBtn = buttonExt;
		
		//Camera button
		GameObject cameraBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI2CameraBtn").gameObject;
		buttonExt = cameraBtn.GetComponent<UIButtonExtPauseMenu>();
		
		// Relies on eCameraMode numbering its modes contiguously from 0 and on qty being the
		// count; qty itself is never added as a state.
		for(int i = 0 ; i < (int)eCameraMode.qty; i ++)
		{
			eCameraMode state = (eCameraMode)i;
			buttonExt.AddState(state.ToString().ToUpper());
		}
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnCameraModeChange";
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.CameraMode);
		
		//Steering button
		GameObject steeringBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI3SteeringBtn").gameObject;
		buttonExt = steeringBtn.GetComponent<UIButtonExtPauseMenu>();
		buttonExt.AddState(eSteeringType.accelerometer.ToString().ToUpper());
		buttonExt.AddState(eSteeringType.virtual_wheel.ToString().ToUpper());
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnSteeringChange";
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.SteeringType);
        this.m_steeringTypeBtn = buttonExt;
		
		//Steering sensitivity button
		GameObject sensitivityBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI4SteerSensitivityBtn").gameObject;
		buttonExt = sensitivityBtn.GetComponent<UIButtonExtPauseMenu>();
		
		for(int i = 0 ; i < (int)eSensitivitySettings.qty; i ++)
		{
			eSensitivitySettings state = (eSensitivitySettings)i;
			buttonExt.AddState(state.ToString().ToUpper());
		}
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnSensitivityChange";
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.SensitivitySettings);
		
		GameObject  mainConfirmButton = GameUtil.FindChildByName(m_mainSettingsPanel,"UI5MSConfirmBtn");
		
		// Main-settings navigation chain: controls, camera, steering, sensitivity, confirm. The
		// controls and steering entries have null callbacks, so the gamepad cannot change them,
		// matching the guards in their handlers.
		AddNavButton(controlsBtn,null,null,null,new GameObject[]{cameraBtn},null,NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(cameraBtn,null,null,new GameObject[]{controlsBtn},new GameObject[]{steeringBtn},"OnCameraModeChange",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(steeringBtn,null,null,new GameObject[]{cameraBtn},new GameObject[]{sensitivityBtn},null,NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(sensitivityBtn,null,null,new GameObject[]{steeringBtn},new GameObject[]{mainConfirmButton},"OnSensitivityChange",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(mainConfirmButton,null,null,new GameObject[]{sensitivityBtn},null,"SetGameOptionsVisible",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
	}

    /// <summary>
    /// Polls the start and select joystick buttons directly while the game is paused, because this
    /// input is not reported through RRInput.
    /// </summary>
    public override void Update()
    {
        // press pad start resume
        // Cannot get this input from RRInput
        if (GameController.GetInstance().GameCurrentState == GameState.GamePaused)
        {
            // Skips the check in the frame whose number HUDController reports for the pause, so a
            // key release in that same frame does not resume at once.
            if (HUDController.GetInstance().PausedFrameCount() != Time.frameCount)
            {
                if (Input.GetKeyUp("joystick button 8") || Input.GetKeyUp("joystick button 9")) // KEYCODE_BUTTON_START, KEYCODE_BUTTON_SELECT both start and select play for emulator support on Windows
                {
                    OnResume();
                }
            }
        }
    }

	/// <summary>
	/// Sets up the three cycling buttons of the adjust-controls panel in the same way as
	/// ConfigMainPanel, but without gamepad navigation links.
	/// </summary>
	private void ConfigAdjustPanel()
	{
		//Throttle style button
		GameObject throttleStyleBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI2ThrottleStyleBtn").gameObject;
		UIButtonExtPauseMenu buttonExt = throttleStyleBtn.GetComponent<UIButtonExtPauseMenu>();
		buttonExt.AddState(eThrottleStyle.style_a.ToString().ToUpper());
		buttonExt.AddState(eThrottleStyle.style_b.ToString().ToUpper());
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnThrottleStyleChange";
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.ThrottleStyle);
		
		//Throttle & steer opacity button
		GameObject opacityBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI3SetOpacityBtn").gameObject;
		buttonExt = opacityBtn.GetComponent<UIButtonExtPauseMenu>();
		for(int i = 0 ; i < (int)eOpacitySettings.qty; i ++)
		{
			eOpacitySettings state = (eOpacitySettings)i;
			buttonExt.AddState(state.ToString().ToUpper());
		}
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnOpacityChange";
		// The setting's name is spelled this way in GAME_SETTINGS and is used as it stands.
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.HUDOpcacity);
		
		//Layout button
		GameObject layoutBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI4LayoutBtn").gameObject;
		buttonExt = layoutBtn.GetComponent<UIButtonExtPauseMenu>();
		buttonExt.AddState(eHUDLayout.layout_right.ToString().ToUpper());
		buttonExt.AddState(eHUDLayout.layout_left.ToString().ToUpper());
		buttonExt.scriptTocall = this;
		buttonExt.methodTocall = "OnLayoutChange";
		buttonExt.SetCurrentIndex((int)GAME_SETTINGS.HUDLayout);
	}
	
	/// <summary>
	/// Finds a button anywhere under this object by name and points its click at the named method
	/// of this class. A name that is not found or has no UIButton fails on the next dereference.
	/// </summary>
	private void RegisterButtonMethod(string btnName,string methodName)
	{
		GameObject btnObj = GameUtil.FindChildByName(base.gameObject,btnName);
		UIButton button = btnObj.GetComponent<UIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = methodName;
	}
	
	/// <summary>
	/// Same as RegisterButtonMethod, but it reads the UIBtnChangePanel component, so it only works
	/// on panel-switching buttons.
	/// </summary>
	private void RegisterPanelButtonMethod(string btnName,string methodName)
	{
		GameObject btnObj = GameUtil.FindChildByName(base.gameObject,btnName);
		UIButton button = btnObj.GetComponent<UIBtnChangePanel>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = methodName;
	}
	
	/// <summary>
	/// Shows only the top-level options panel. It is reached from both confirm buttons, from
	/// OnItemSelect and from OnResume when backing out of a sub-panel.
	/// </summary>
	private void SetGameOptionsVisible()
	{
		m_state = eGameOptionState.gameoptions;
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
		}

        m_adjustControlsPanel.SetActive(false);
        m_changePositionPanel.SetActive(false);
		m_gameOptionsPanel.SetActive(true);
		m_mainSettingsPanel.SetActive(false);
	}

    /// <summary>
    /// Set status changing change position
    /// </summary>
    private void SetChangePositionVisible()
    {
        // Shown only through OnChangePosition, which sets up HUD edit mode right after this call.
        m_state = eGameOptionState.changePosition;
        if (UISoundController.GetInstance())
        {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        m_adjustControlsPanel.SetActive(false);
        m_changePositionPanel.SetActive(true);
        m_gameOptionsPanel.SetActive(false);
        m_mainSettingsPanel.SetActive(false);
    }
	
	private void SetMainSettingsVisible()
	{
		m_state = eGameOptionState.mainsettings;
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}

        m_adjustControlsPanel.SetActive(false);
        m_changePositionPanel.SetActive(false);
		m_gameOptionsPanel.SetActive(false);
		m_mainSettingsPanel.SetActive(true);
	}
	
	private void SetAdjustControlsVisible()
	{
		// With a gamepad active, the panel does not open and a locked sound plays instead; m_state
		// and the panels are left unchanged.
		if( RRInput.AnyActiveController() ) //disable for XPERIA
		{
			PlaySoundById(UISound.LOCKED_UPGRADE) ;
			return ;
		}

		m_state = eGameOptionState.adjustControls;

		// Chooses the selection sound only once, right after a change-position confirm; all other
		// openings use the toggle sound.
		if(this.playSelectionSound)
		{
			this.playSelectionSound = false;
			if(UISoundController.GetInstance())
			{
				UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
			}
		}
		else
		{
			if(UISoundController.GetInstance())
			{
				UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
			}
		}
		
		m_adjustControlsPanel.SetActive(true);
        m_changePositionPanel.SetActive(false);
		m_gameOptionsPanel.SetActive(false);
		m_mainSettingsPanel.SetActive(false);
		
	}
	
	/// <summary>
	/// Showing the menu always resets it to the top-level options panel, whatever panel was open
	/// when it was last hidden. Hiding affects only the root.
	/// </summary>
	public void SetVisible(bool isVisible)
	{
		m_pauseRoot.SetActive(isVisible);
		if (isVisible)
		{
            m_adjustControlsPanel.SetActive(false);
            m_changePositionPanel.SetActive(false);
	        m_gameOptionsPanel.SetActive (true);
	        m_mainSettingsPanel.SetActive (false);
	        
	        // Sent to every child of the options panel so that any leftover highlight or pressed
	        // look is cleared; children without the handler are ignored.
	        m_gameOptionsPanel.BroadcastMessage("SetNormal",SendMessageOptions.DontRequireReceiver);
			
			m_state = eGameOptionState.gameoptions;
		}
	}
	
	//UI event functions
	private void OnControlTypeChange(int index)
	{
		// With a gamepad active, the control type cannot change and only the locked sound plays.
		if( RRInput.AnyActiveController() ) //disable for XPERIA
		{
			PlaySoundById(UISound.LOCKED_UPGRADE) ;
			return ;
		}

		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		// The setting is stored first because the pedal, throttle, hand-position and HUD calls
		// that follow reinitialise from the new value.
		GAME_SETTINGS.ControlType = (eControlType)index;
		PedalController.INSTANCE.InitPedal();
		ThrottleController.INSTANCE.InitThrottleBar();
		UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
		HUDController.GetInstance().UpdateUIControllers();
		
		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameMainSettings.ToString(), eLocalyticsKey.VehicleControlType.ToString(), GAME_SETTINGS.ControlType.ToString());
	}
	
	
	private void OnCameraModeChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		GAME_SETTINGS.CameraMode = (eCameraMode)index;
		// The index is cast directly to the enum, so it must be within 0 to qty-1. ConfigMainPanel
		// and ChangeCameraMode both produce indices in that range.
		CONST.InitCameraProperty((eCameraMode)index);
		CameraFollow.INSTANCE.InitializeCamera((eCameraMode)index, false, true);

		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameMainSettings.ToString(), eLocalyticsKey.CameraMode.ToString(), GAME_SETTINGS.CameraMode.ToString());
	}

    //Called from widget for change camera view
    public void ChangeCameraMode()
    {
        // Steps to the next camera mode and wraps around; with three modes, for example, index 2
        // becomes (2 + 1) % 3 = 0. The result then goes through the same handler as the menu
        // button.
        int curIndex = (int)GAME_SETTINGS.CameraMode;

        int maxIndex = (int)eCameraMode.qty;
        int nextIndex = (curIndex + 1) % maxIndex;
        this.OnCameraModeChange(nextIndex);
    }
	
	private void OnSteeringChange(int index)
	{
		if( RRInput.AnyActiveController() ) //disable for XPERIA
		{
			PlaySoundById(UISound.LOCKED_UPGRADE) ;
			return ;
		}

		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		GAME_SETTINGS.SteeringType = (eSteeringType)index;
		// Order matters: the player's steering is updated from the new setting before the wheel,
		// camera, hand position and HUD are rebuilt. The camera keeps its current mode.
		GameController.GetInstance().GetPlayer().UpdateSteering();
		SteeringWheelController.INSTANCE.InitSteering();
		CameraFollow.INSTANCE.InitializeCamera(GAME_SETTINGS.CameraMode,false,false);
		UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
		HUDController.GetInstance().UpdateUIControllers();
		
		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameMainSettings.ToString(), eLocalyticsKey.SteeringType.ToString(), GAME_SETTINGS.SteeringType.ToString());
	}

	/// <summary>
	/// Parameterless overload that advances the sensitivity by one with wraparound, in the same way
	/// as ChangeCameraMode, and then applies it through the indexed overload.
	/// </summary>
	private void OnSensitivityChange()
	{
		int curIndex = (int)GAME_SETTINGS.SensitivitySettings ;

		int maxIndex = (int)eSensitivitySettings.qty ;
		int nextIndex = (curIndex+1)%maxIndex ;
		this.OnSensitivityChange(nextIndex) ;
	}
	
	private void OnSensitivityChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		GAME_SETTINGS.SensitivitySettings = (eSensitivitySettings)index;
		// The player re-reads the sensitivity from GAME_SETTINGS, so the value must be stored
		// before this call.
		GameController.GetInstance().GetPlayer().SetSteerSensitivity();

		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameMainSettings.ToString(), eLocalyticsKey.SteeringSensitivity.ToString(), GAME_SETTINGS.SensitivitySettings.ToString());
	}
		
	private void OnThrottleStyleChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		GAME_SETTINGS.ThrottleStyle = (eThrottleStyle)index;
		// The edit-mode UI is rebuilt before the throttle bar is reinitialised for the new style.
		UIEditModeHandler.INSTANCE.InitializeUI();
		ThrottleController.INSTANCE.InitThrottleBar();

		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameAdjustControl.ToString(), eLocalyticsKey.ThrottleStyleChange.ToString(), GAME_SETTINGS.ThrottleStyle.ToString());
	}

	private void OnOpacityChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		GAME_SETTINGS.HUDOpcacity = (eOpacitySettings)index;
		UIEditModeHandler.INSTANCE.SetOpacity(GAME_SETTINGS.HUDOpcacity);

		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameAdjustControl.ToString(), eLocalyticsKey.OppacityChange.ToString(), GAME_SETTINGS.HUDOpcacity.ToString());
	}
	
	private void OnLayoutChange(int index)
	{
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		
		GAME_SETTINGS.HUDLayout = (eHUDLayout)index;
		// Moves the on-screen controls to the chosen side, then refreshes the HUD controllers and
		// tells the HUD that the hand changed.
		UIEditModeHandler.INSTANCE.ChangeHandPosition();
		HUDController.GetInstance().UpdateUIControllers();
        HUDController.GetInstance().OnChangeHand();

		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameAdjustControl.ToString(), eLocalyticsKey.LayoutChange.ToString(), GAME_SETTINGS.HUDLayout.ToString());
	}
	
	private void OnMainMenu()
	{
		// The gamepad OK event is unbound while the confirmation popup is open so presses do not
		// reach this menu; OnGoToMainMenuNo binds it again.
		if (RRInput.AnyActiveController())
		{
			RRInput.Instance.UnbindOkEvent(OnItemSelect);			
		}
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		// If no popup controller exists, the click only plays the sound and nothing else happens.
		if ( PopUpController.INSTANCE )
			PopUpController.INSTANCE.ShowYesNoPopup( Language.Get("pause_confirm"),Language.Get("text_do_you_want_exit").ToUpper() ,this,"OnGoToMainMenu","OnGoToMainMenuNo", 0, false, true );
	}
	
	/// <summary>
	/// Popup "yes" handler. It mutes every car that exists, ends and cleans up the level, restores
	/// normal time scale, sets the stop-music preference and starts loading the next scene.
	/// </summary>
	private void OnGoToMainMenu()
	{
		GameController.GetInstance().GetPlayer().carSounds.ForceMute( true ) ;
		// The AI and remote cars are optional and are muted only when present; the player car is
		// assumed to exist.
		if( GameController.GetInstance().GetAI() )
			GameController.GetInstance().GetAI().carSounds.ForceMute( true ) ;

		if (GameController.GetInstance().GetRemoteCar())
			GameController.GetInstance().GetRemoteCar().carSounds.ForceMute( true ) ;
		
		//Play button sound
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
		}
		
		GameController.GetInstance().GameCurrentState = GameState.GameEnding;
		GameController.GetInstance().CleanUpLevel();
		Time.timeScale = 1.0f;
		
		//Prepare loading to main menu
		PlayerPrefsExt.SetInt("_stop_music", 1);

        // In the lite build, the main menu is stored as the pending destination and the upgrade
        // scene is loaded first, with ads resumed if an ad controller exists.
        if (CONST.APP_TYPE == eAppType.lite)
        {
            if (RRAndroidAdController.Instance != null) RRAndroidAdController.Instance.ResumeAd();

        	CONST.NEXT_LOADING = GameManager.GetLevelName(eGameState.gamestate_main_menu);
			
	        //progress if needed
	        StartCoroutine(LoadLevelByName(eGameState.gamestate_upgrade));
        }
        else
        {
			//progress if needed
	        StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));   
        }
	}
	
	/// <summary>
	/// Popup "no" handler. For gamepad users it restores the OK binding and picks a navigation
	/// target again; for touch users nothing needs undoing.
	/// </summary>
	private void OnGoToMainMenuNo()
	{
		if (RRInput.AnyActiveController())
		{
			RRInput.Instance.BindOkEvent(OnItemSelect);			
			FindNextNav();
		}
	}

	
	/// <summary>
	/// Same flow as OnMainMenu but with the exit-race popup handlers, and without a null check on
	/// the popup controller.
	/// </summary>
	private void OnExitRace()
	{
		print ("OnExitRace->");
		if (RRInput.AnyActiveController())
		{
			RRInput.Instance.UnbindOkEvent(OnItemSelect);			
		}
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
		}
		PopUpController.INSTANCE.ShowYesNoPopup( Language.Get("pause_confirm"),Language.Get("text_do_you_want_exit").ToUpper() ,this,"OnExitRaceYes","OnExitRaceNo", 0, false, true );
	}
	
	private void OnExitRaceYes()
	{
		GameController.GetInstance().GetPlayer().carSounds.ForceMute( true ) ;
		if( GameController.GetInstance().GetAI() )
			GameController.GetInstance().GetAI().carSounds.ForceMute( true ) ;
		
		if (GameController.GetInstance().GetRemoteCar())
		{
			GameController.GetInstance().GetRemoteCar().carSounds.ForceMute( true ) ;
		}
		
		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.ExitRaceEvent.ToString(),eLocalyticsKey.ExitRaceMode.ToString(),GameManager.Instance.PlayMode.ToString());
		
		//Play button sound
		if(UISoundController.GetInstance())
		{
			UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
		}
		
		
		GameController.GetInstance().GameCurrentState = GameState.GameEnding;
		GameController.GetInstance().CleanUpLevel();
		Time.timeScale = 1.0f;
		
		// This placeholder is replaced in every branch below, except the tutorial one, which
		// returns before using it.
		eGameState nextScreen = eGameState.gamestate_none;
		
		// Practice goes to race results and records the practice end score; multiplayer and
		// tournament return to their own screens; anything else, other than the tutorial, returns
		// to course selection.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			nextScreen = eGameState.gamestate_race_results;
			//upadate practice end
			GameController.GetInstance().UpdateScore(GameEvent.PRACTICE_END);
		}
		else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			nextScreen = eGameState.gamestate_multiplayer;
		}
		else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
		{
			nextScreen = eGameState.gamestate_drift_battle;
		}
		else
		{
			if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
			{
				// The tutorial loads the scene stored in CONST.TUTORIAL_LOADED_BY and returns
				// early, so it skips the lite-build ad and upgrade-scene path.
				StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(CONST.TUTORIAL_LOADED_BY));
				return;
			}
			nextScreen = eGameState.gamestate_select_course;
		}

        if (CONST.APP_TYPE == eAppType.lite)
        {
            if (RRAndroidAdController.Instance != null) RRAndroidAdController.Instance.ResumeAd();

        	// The lite build always passes through the upgrade scene, with the chosen screen
        	// stored as the next level to load.
        	CONST.NEXT_LOADING = GameManager.GetLevelName(nextScreen);
			
	        //progress if needed
	        StartCoroutine(LoadLevelByName(eGameState.gamestate_upgrade));
        }
        else
        {
			//progress if needed
	        StartCoroutine(LoadLevelByName(nextScreen));
        }
	}
	
	/// <summary>
	/// Popup "no" handler for exit race. It rebinds OK and puts gamepad focus back on the exit-race
	/// button, where the user was.
	/// </summary>
	private void OnExitRaceNo()
	{
		if (RRInput.AnyActiveController())
		{
			RRInput.Instance.BindOkEvent(OnItemSelect);			
			GameObject exitRace =  GameUtil.FindChildByName(m_gameOptionsPanel,"UI2ExitRaceBtn");
			SetNavBy(exitRace);
		}
	}

	/// <summary>
	/// Binds the gamepad navigate, OK and update handlers. OnResume unbinds them only when it
	/// resumes from the top-level panel. With a gamepad active, it also picks a navigation target
	/// and disables touch on the two locked buttons.
	/// </summary>
	public void OnPause()
	{
		print ("OnPause---->PauseMenu");
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
			this.m_controlExtBtn.touchEnable = false;
			this.m_steeringTypeBtn.touchEnable = false;

		}
		
		// Re-runs the resize handler so the menu layout matches the current screen each time the
		// game pauses.
		OnScreenResize();
	}
	
	/// <summary>
	/// Acts as a back action as well as resume, handling one level per call: an open popup is
	/// closed; from the top-level panel the race resumes; from any sub-panel the menu returns to
	/// the top-level panel.
	/// </summary>
	public void OnResume()
	{
		print ("OnResume---->PauseMenu");

        if (PopUpController.INSTANCE && PopUpController.INSTANCE.IsPopupActive(false))
        {
            PopupType currPopup = PopUpController.INSTANCE.currentPopUp;
            switch (currPopup)
            {
                // A user time-out popup is completed with OnDone; any other popup is cancelled.
                // The menu stays paused in both cases.
                case PopupType.User_Time_Out:
                    {
                        PopUpController.INSTANCE.OnDone();
                    }
                    break;
                default:
                    {
                        PopUpController.INSTANCE.OnCancel();
                    }
                    break;
            }

        }

        else if (m_state == eGameOptionState.gameoptions)
		{

			// These unbinds mirror the binds in OnPause, so the menu stops reacting to gamepad
			// input once the race runs again.
			RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
			RRInput.Instance.UnbindOkEvent(OnItemSelect);			
			RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
			
			this.m_controlExtBtn.touchEnable = true;
			this.m_steeringTypeBtn.touchEnable = true;

			//Play sound
			if(UISoundController.GetInstance())
			{
				UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
			}
			
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
			{
				// In multiplayer, the resume is also requested from the other side through
				// GameController.
				GameController.GetInstance().SendResumeRequest();
			}

			GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));

		}
		else
		{
            // Leaving the change-position panel through resume confirms the edit first, so edit
            // mode is switched off before returning to the top-level panel.
            if (m_state == eGameOptionState.changePosition)
                OnConfirmChangePosition();
			SetGameOptionsVisible();
		}

		// Runs after every branch, including the popup branch, so gamepad focus is picked again
		// for whatever is now showing.
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
		
	}

    /// <summary>
    /// Called when "Change position of race controls" button is clicked.
    /// </summary>
    private void OnChangePosition()
    {
        if (UISoundController.GetInstance())
        {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        this.SetChangePositionVisible();

        // Turns on HUD edit mode and brings the editable controls to the front so they can be
        // dragged while this panel is shown.
        UIEditModeHandler.INSTANCE.uiEditState = true;
        UIEditModeHandler.INSTANCE.SetFrontUI();

        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.InGameAdjustControl.ToString(), eLocalyticsKey.HUDPositionChange.ToString(), "ChangePosition");
    }

    /// <summary>
    ///  Called when "Confirm" button of "Change position" page is clicked
    /// </summary>
    private void OnConfirmChangePosition()
    {
        // Ends edit mode, unlocks UI input, refreshes the HUD controllers, sends the edited
        // controls back and then returns to the adjust-controls panel. OnResume also calls it when
        // leaving the change-position panel.
        this.playSelectionSound = true;
        UIEditModeHandler.INSTANCE.uiEditState = false;
        UIManager.instance.UnlockInput(false);
        HUDController.GetInstance().UpdateUIControllers();
        UIEditModeHandler.INSTANCE.SetBackUI();

        // Set status to "adjust controls"
        this.SetAdjustControlsVisible();
    }

    private void OnResetToDefaultPosition()
    {
        if (UISoundController.GetInstance())
        {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        // Unlocks UI input before the hand positions are reset to their defaults.
        UIManager.instance.UnlockInput(false);

        UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
    }

    /// <summary>
    /// Subscribes to gamepad connect and disconnect while enabled; OnDisableImpl removes the same
    /// handlers.
    /// </summary>
    protected override void OnEnableImpl()
    {
        RRInput.Instance.BindActiveEvent(OnGamePadOpen);
        RRInput.Instance.BindInactiveEvent(OnGamePadClose);		
    }

	protected override void OnDisableImpl()
	{
        RRInput.Instance.UnbindActiveEvent(OnGamePadOpen);
        RRInput.Instance.UnbindInactiveEvent(OnGamePadClose);			
	}	
	
    protected override void OnGamePadOpen()
    {
        base.OnGamePadOpen();

        // The two buttons are assigned only in ConfigMainPanel during Start, and enable handlers
        // can run before Start, so the check covers events that arrive before setup.
        if(this.m_controlExtBtn && this.m_steeringTypeBtn)
        {
            this.m_controlExtBtn.touchEnable = false;
            this.m_steeringTypeBtn.touchEnable = false;
        }
    }

    protected override void OnGamePadClose()
    {
        base.OnGamePadClose();
        if (this.m_controlExtBtn && this.m_steeringTypeBtn)
        {
            this.m_controlExtBtn.touchEnable = true;
            this.m_steeringTypeBtn.touchEnable = true;
        }
    }

	/// <summary>
	/// Gamepad navigation works only when a popup controller exists, no popup is open and the game
	/// is in the paused state.
	/// </summary>
	protected override bool CanBeActiveNav ()
	{
		if( PopUpController.INSTANCE == null ) return false ;

		return ( PopUpController.INSTANCE.IsPopupActive( false ) == false && GameController.GetInstance().GameCurrentState == GameState.GamePaused); 
	}

	private void OnItemSelect()
	{
		if( CanBeActiveNav() && CanUseCaurrentNav)
		{
			print("OnItemSelect -> currentNav.callBack");
            // A null callback marks an entry that gamepad users may not activate, so it gives the
            // locked sound.
            if (currentNav.callBack == null)
            {
                PlaySoundById(UISound.LOCKED_UPGRADE);
            }
            else
            {
                // Cycling buttons are advanced with NextItem and kept highlighted; their callback
                // name is never invoked, it only needs to be non-null.
                UIButtonExtPauseMenu buttonExt = currentNav.owner.GetComponent<UIButtonExtPauseMenu>();
                //if this is a UIButtonExtPauseMenu
                if (buttonExt)
                {
                    currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
                    currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    SetUIControlState(currentNav.owner, false);
                    // For other buttons, the highlight is cleared and the callback is invoked by
                    // name on this object.
                    base.SendMessage(currentNav.callBack);

                    // These callbacks switch panels, so the old navigation target is no longer
                    // visible and a new one is picked.
                    if (currentNav.callBack == "SetAdjustControlsVisible" ||
                        currentNav.callBack == "SetMainSettingsVisible" ||
                        currentNav.callBack == "SetGameOptionsVisible")
                        FindNextNav();
                }
            }
		}
	}

	/// <summary>
	/// Moves the highlight to the neighbour in the given direction; if there is none, the current
	/// item stays highlighted.
	/// </summary>
	private void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		if( navButtonList.Count > 0 && CanBeActiveNav() && CanUseCaurrentNav)
		{
			UIButtonNavigation nav = GetNavigationObject(currentNav.owner,direction);
			if( nav != null)
			{
				SetUIControlState(currentNav.owner,false);
				currentNav = nav;
				SetUIControlState(currentNav.owner,true);
			}
			else
			{
				MonoBehaviour.print("OnChangeNavigation -> "+direction +" no Nav!" + navButtonList.Count);
			}
		}
	}
	
    /// <summary>
    /// Order of these values is not used for indexing; only equality checks are made against
    /// m_state.
    /// </summary>
    private enum eGameOptionState
	{
		gameoptions,
		adjustControls,
        changePosition,
		mainsettings,
	};

}
