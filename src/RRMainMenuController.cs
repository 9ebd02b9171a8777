/*
 * Runs the main menu screen. Initialize binds each prefab button to a handler by method name and
 * registers the same buttons for gamepad navigation. On capable devices it also spawns a 3D road
 * with a show-room car, whose engine sound, wheel spin and tire smoke Update animates. Mode
 * buttons set the play mode and play a one-shot camera animation, after which LoadCarSelect loads
 * vehicle selection; other buttons load their screens directly. Event subscriptions made in
 * OnEnableImpl are released in OnDisableImpl, and license and version checks run from Start,
 * Initialize and on resume.
 */
using System;
using UnityEngine;

public class RRMainMenuController : UIBase
{
    /// <summary>
    /// The spawned show-room car; it stays null when the 3D background is disabled, because
    /// CreateMainMenuCar is then never called.
    /// </summary>
    private GameObject m_mainMenuCar;
    /// <summary>
    /// World position of the car just after it is placed under car_ROOT; DoCarSelectionAnimation
    /// shifts the car by how far it has moved from this point.
    /// </summary>
    private Vector3 m_carOrigin = Vector3.zero;
    private Transform m_uiBackground;
    private string latest_app_version = string.Empty;

    private CarSoundController m_carSoundController;

    /// <summary>
    /// During the selection animation the engine rpm ramps from m_minRPM to m_maxRPM, and otherwise
    /// it idles at m_minRPM.
    /// </summary>
    private float m_minRPM = 4000f;
    private float m_maxRPM = 6500f;
    /// <summary>
    /// These two offsets are passed unchanged to every UpdateMotor call along with the rpm.
    /// </summary>
    private float m_rpmOffset = 110f;
    private float m_loadOffset = 6.9f;

    /// <summary>
    /// Holds one spinner per wheel, indexed by eCarWheel and filled in by CreateMainMenuCar;
    /// SetAutoRotateSpeed walks all of them.
    /// </summary>
    private AutoRotate[] m_autoRotates = new AutoRotate[(int)eCarWheel.wheel_qty];
    private ParticleSystem m_tireSmoke;

    /// <summary>
    /// Cleared on slow devices that have a low-res backdrop, or when the road prefab fails to load.
    /// While it is false no car, sound controller or smoke exists, so Update and
    /// DoCarSelectionAnimation test it before touching them.
    /// </summary>
    private bool m_3dCarEnabled = true;
    private float m_volume;
    /// <summary>
    /// Time.time when the selection animation started; 0 means no animation is running, and Update
    /// uses that to pick its idle branch.
    /// </summary>
    private float m_carSelectTime;
    /// <summary>
    /// The span over which Update maps elapsed time to t from 0 to 1; it is also the delay before
    /// the animation callback fires.
    /// </summary>
    private float m_carSelectTimeLength;
    /// <summary>
    /// Makes DoCarSelectionAnimation run at most once per instance, so a second mode press neither
    /// restarts the animation nor schedules another callback.
    /// </summary>
    private bool m_didCarSelectionAnimation = false;

	private SpriteText m_musicText;
	private bool wasBtnCliecked;
	/// <summary>
	/// The address OpenURL opens; OnMore sets it before showing its confirm popup, so the popup's
	/// callback has a target.
	/// </summary>
	private string url = string.Empty;
    public override void Awake()
    {
        // The prefab name is assigned before base.Awake runs, so it is already in place when the
        // base class starts.
        prefabName = "MAIN_MENU";
        base.Awake();
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        // The popup controller is set up first, so it is ready before any handler here shows a
        // popup.
        PopUpController.INSTANCE.Initialize();
        // Multitouch stays off on this screen; Update switches it back off on any frame where
        // something has re-enabled it.
        UIManager.instance.isMultitouchEnabled = false;

        // The version checker is created on the first visit and refreshed on later ones;
        // OnApplicationPause repeats the same choice when the app resumes.
        if (VersionCheck.GetInstance() == null)
        {
            VersionCheck.CreateVersionCheck();
        }
        else
        {
            VersionCheck.GetInstance().UpdateVersionCheck();
        }

        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.HideAd();
        }
        
        EtceteraAndroid.hideProgressDialog();
        PluginsController.Initialize();
    }

    public override void Update()
    {
        if (UIManager.instance.isMultitouchEnabled)
        {
            Debug.Log("Still multiTouchEnabled");
            UIManager.instance.isMultitouchEnabled = false;
        }

        // Without the 3D car there is no sound controller, so the rest of Update is skipped.
        if (!m_3dCarEnabled)
        {
            return;
        }

        if (m_carSelectTime != 0.0f)
        {
            // t runs from 0 at the start of the animation to 1 when the callback is due. Squaring
            // it (interp) makes the rpm climb slowly and then fast: t = 0.5 gives interp 0.25 and
            // rpm 0.25 × 6500 + 0.75 × 4000 = 4625.
            float t = (Time.time - m_carSelectTime) / m_carSelectTimeLength;
            float interp = t * t;
            float rpm = interp * m_maxRPM + (1.0f - interp) * m_minRPM;

            m_carSoundController.UpdateMotor(rpm, m_rpmOffset, m_loadOffset);

            // Engine volume follows a tent over t that peaks mid-animation: t = 0 or t = 1 gives
            // 0.2, and t = 0.5 gives 1.2.
            m_carSoundController.VolumeEngineMult = 1.0f - Mathf.Abs((t * 2.0f) - 1.0f) + 0.2f;
            // Wheel spin blends linearly from the idle 0.06 up to 0.4, reaching 0.23 at t = 0.5.
            SetAutoRotateSpeed(t * 0.4f + (1.0f - t) * 0.06f);
            if (m_tireSmoke != null)
            {
                // Smoke fades in at twice interp, so its alpha reaches 1 when interp is 0.5, at t
                // of about 0.71.
                m_tireSmoke.startColor = new Color(1.0f, 1.0f, 1.0f, interp * 2.0f);
            }

            // Any key or controller activity skips the rest of the animation. The scheduled
            // LoadCarSelect is cancelled first, so vehicle selection is not started a second time
            // when the timer ends.
            if ((RRInput.Instance.CurrentController != null && RRInput.Instance.CurrentController.HasKeyActivity()) || Input.anyKey)
            {
                CancelInvoke("LoadCarSelect");
                this.LoadCarSelect();
            }
        }
        else
        {
            // In the idle branch the engine keeps running at minimum rpm but with a volume
            // multiplier of 0, so it is updated yet silent.
            m_carSoundController.UpdateMotor(m_minRPM, m_rpmOffset, m_loadOffset);
            m_carSoundController.VolumeEngineMult = 0;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        GameObject go = null;
        UIButton uiButtom = null;

        m_uiBackground = prefabGO.transform.FindChild("UIBackground");
        if (m_uiBackground != null)
        {
            // The x scale takes the larger of minWidthRatio and WIDTH_RATIO, so the background is
            // never narrower than minWidthRatio; OnScreenResize applies the same rule.
            m_uiBackground.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1.0f);
        }

        // Every button path must exist in the prefab, because FindChild returns null for a missing
        // child and reading .gameObject then throws. Each methodToInvoke string must match a
        // method of this class, since the button calls its handler by name.
        go = prefabGO.transform.FindChild("UIButtonLayer/UICareerBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnCareer";
        GameObject careerButton = go;

		go = prefabGO.transform.FindChild("UIButtonLayer/UIGameCircleBtn").gameObject;
		// The game-circle button is hidden and is left out of navigation.
		go.SetActive(false);

        go = prefabGO.transform.FindChild("UIButtonLayer/UIGameCenterBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnGameCenter";
        GameObject gameCenterButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIExitBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnExitGame";
        GameObject exitButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIGetCashBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnGetCash";
        GameObject getCashButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UILeaderboardsBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnLeaderBoard";
        GameObject leaderBoardButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIMoreRRBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnMore";
        GameObject moreButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIMultiplayerBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnMultiplayer";
        // In the lite build the multiplayer button shows an upgrade label instead;
        // purchaseSuccessful restores the multiplayer text after the matching purchase.
        if(CONST.APP_TYPE == eAppType.lite){
        	UIButtonExtention uiExt = go.GetComponent<UIButtonExtention>();
        	uiExt.localizedText = "mode_btn_upgrade";
        }
        GameObject mutiButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIOptionsBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnOptionManu";
        GameObject optionButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIPracticeBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnPractice";
        GameObject practiceButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UITournamentBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnTournament";
        GameObject tournamentButton = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIBonusBtn").gameObject;
        uiButtom = go.GetComponent<UIButton>();
        uiButtom.scriptWithMethodToInvoke = this;
        uiButtom.methodToInvoke = "OnBonus";
        GameObject bonusButton = go;

        UISoundController.GetInstance().PlayUIMusic();

        // The resize is forced after the buttons are wired and before navigation and the camera
        // are set up below.
        RRCore.Instance.ForceResize();

        // Each button is registered for gamepad navigation under the same callback name its touch
        // handler uses. OnItemSelect later fires that name through SendMessage, and
        // OnChangeNavigation looks up neighbours from the arrays given here.
        AddNavButton(careerButton, enabledNav: new GameObject[] { getCashButton }, disabledNav: null, logicNav: null, physicNav: new GameObject[] { tournamentButton },
                     callback: "OnCareer", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(tournamentButton, enabledNav: new GameObject[] { getCashButton }, disabledNav: null, logicNav: new GameObject[] { careerButton }, physicNav: new GameObject[] { mutiButton },
                     callback: "OnTournament", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(mutiButton, enabledNav: new GameObject[] { getCashButton }, disabledNav: null, logicNav: new GameObject[] { tournamentButton }, physicNav: new GameObject[] { practiceButton },
                     callback: "OnMultiplayer", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(practiceButton, enabledNav: new GameObject[] { getCashButton }, disabledNav: null, logicNav: new GameObject[] { mutiButton }, physicNav: new GameObject[] { exitButton, gameCenterButton, leaderBoardButton }, 
                     callback: "OnPractice", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(gameCenterButton, enabledNav: new GameObject[]{ exitButton }, disabledNav: new GameObject[] { leaderBoardButton }, 
            logicNav: new GameObject[] { practiceButton }, physicNav: null, callback: "OnGameCenter", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(exitButton, enabledNav: new GameObject[] { moreButton }, disabledNav: new GameObject[] { gameCenterButton }, 
                     logicNav: new GameObject[] { practiceButton }, physicNav: null, callback: "OnExitGame", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(getCashButton, enabledNav: null, disabledNav: new GameObject[] { practiceButton}, logicNav: null, physicNav: new GameObject[] { moreButton }, 
                     callback: "OnGetCash", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(moreButton, enabledNav: null, disabledNav: new GameObject[] { gameCenterButton, exitButton, leaderBoardButton }, logicNav: new GameObject[] { getCashButton }, physicNav: null,
                     callback: "OnMore", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(leaderBoardButton, enabledNav: new GameObject[] { exitButton, gameCenterButton, moreButton }, disabledNav: new GameObject[] { optionButton },
            logicNav: new GameObject[] { practiceButton }, physicNav: null, callback: "OnLeaderBoard", onLogicSelect: NavigationAction.HighLightItem, 
            onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(optionButton, enabledNav: new GameObject[] { leaderBoardButton }, disabledNav: new GameObject[] { bonusButton }, logicNav: new GameObject[] { practiceButton }, physicNav: null, 
                     callback: "OnOptionManu", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        AddNavButton(bonusButton, enabledNav: new GameObject[] { optionButton }, disabledNav: null, logicNav: new GameObject[] { practiceButton }, physicNav: null, 
                     callback: "OnBonus", onLogicSelect: NavigationAction.HighLightItem, onLogicUnSelect: NavigationAction.HighLightItem);

        // If a controller is already connected, gamepad focus is set up after half a second;
        // OnPopupDone does the same whenever a popup closes.
        if (RRInput.AnyActiveController())
        {
            Invoke("OnGamePadOpen", 0.5f);
        }

        // The license check runs only when level checking is enabled; its result events call
        // CheckGooglePlayLicense again.
        if (CONST.ENABLE_LVL_CHECK)
        {
            CheckGooglePlayLicense();
        }


        
        
        
        /* Road + Car Lite-Version*/

        
        		Transform lowResBack = prefabGO.transform.FindChild("UILowresback");
		// Slow device classes fall back to the flat low-res backdrop, but only when the prefab has
		// one; without it the 3D scene still loads.
		if (CONST.DEVICE_CLASS == eDeviceClass.SlowDevice || CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice ||
		    CONST.DEVICE_CLASS == eDeviceClass.WP8LowDevice) {
			if (lowResBack != null) {
				m_3dCarEnabled = false;
			}
		}
		
		if (m_3dCarEnabled) {
			// When the 3D road is used, the low-res backdrop is hidden because the road takes its
			// place.
			if (lowResBack) {
				lowResBack.gameObject.SetActive(false);
			}
			// If the road prefab cannot be loaded, 3D is switched off, so Update and
			// DoCarSelectionAnimation skip the car. The backdrop choice and the car both look up
			// scene objects by name, which is why they run after the road is instantiated.
			UnityEngine.Object buffer = Resources.Load ("Prefabs/UI/Effects/road_mainmenu");
			if (buffer) {
				go = Instantiate (buffer) as GameObject;

				Update3DBackground ();

				// Add in the 3D car
				CreateMainMenuCar ();
			} else {
				m_3dCarEnabled = false;
			}
		}
        
        

        go = prefabGO.transform.FindChild("UICamera").gameObject;
        // The UI camera's orthographic size is divided by DELTA_RATIO; for example, a ratio of 2
        // halves the size, which makes the UI appear twice as large.
        go.camera.orthographicSize /= CONST.DELTA_RATIO;


		// The music label must exist at this path; its text comes from the localized song name.
		m_musicText = prefabGO.transform.FindChild("UICommonLayer/UIMusic/MusicText").GetComponent<SpriteText>();
		m_musicText.Text = Language.Get("music_ui_music_song");
    }
	
	private void OnPopupInitialized() {
		// A ShowTutorial value of 0 means the tutorial has not been offered yet. It is set to 1
		// before the prompt is shown, so the prompt appears once whether the player accepts or
		// declines; only the yes button has a callback.
		if(GAME_SETTINGS.ShowTutorial == 0) {
			GAME_SETTINGS.ShowTutorial = 1;
			PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_title"), Language.Get("text_tutorial_body"), this, "OnStartTutorial", null, 0, false, true);
		}
	}
	
	private void OnStartTutorial() {
		GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;
		string tutorialLevelName = "tutorial";
		// The level name is "tutorial" plus the track-quality suffix, so the scene that loads
		// matches the device's quality setting.
		tutorialLevelName += QUALITY_SPECS.GetTrackQualitySuffix();
		Application.LoadLevel(tutorialLevelName);
	}

    public override void OnScreenResize()
    {
        // Repeats the background scaling from Initialize so it follows the new screen size.
        base.OnScreenResize();

        if (m_uiBackground != null)
        {
            m_uiBackground.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1.0f);
        }
    }

    /// <summary>
    /// The same speed is written to every wheel spinner; this relies on CreateMainMenuCar having
    /// filled m_autoRotates.
    /// </summary>
    private void SetAutoRotateSpeed(float speed)
    {
        foreach (AutoRotate ar in m_autoRotates)
        {
            ar.m_rotationSpeed = speed;
        }
    }

    private void Update3DBackground()
    {
        // Each backdrop is shown only when the ratio matches exactly: 960x640 gives 1.5 and
        // selects BG_960, and 1136x640 gives 1.775 and selects BG_1136. Any ratio that matches
        // none of the three named values falls through to BG_1280.
        float cameraRatio = (float)Screen.width / (float)Screen.height;

        // Main-Menu Background image depend on ratio way mangling
        if (GameObject.Find("BG_960") != null)
        {
            GameObject.Find("BG_960").SetActive(cameraRatio == 1.5f);
        }

        if (GameObject.Find("BG_1024") != null)
        {
            GameObject.Find("BG_1024").SetActive(cameraRatio == 4.0f / 3.0f);
        }

        if (GameObject.Find("BG_1136") != null)
        {
            GameObject.Find("BG_1136").SetActive(cameraRatio == 1.775f);
        }

        if (GameObject.Find("BG_1280") != null)
        {
            GameObject.Find("BG_1280").SetActive(cameraRatio != 1.5f && cameraRatio != 4.0f / 3.0f && cameraRatio != 1.775f);
        }
    }

    private void CreateMainMenuCar()
    {
        // Get the current car settings
        eCarType chosenCarType;
        // The costume starts as a new default and is either filled in field by field or replaced
        // by the player's saved costume.
        CarCostume chosenCarCostume = new CarCostume();
        int chosenColorIndex = 0;
        if (!GameManager.Instance.Player.GetHasCar())
        {
            // Force Tomahawk with a fixed costume
            chosenCarType = eCarType.car_tomahawk_600gt;
            // A player who owns no car sees a fixed Tomahawk with the costume values set here and
            // color index 16.
            chosenCarCostume.bodyKit = 0;
            chosenCarCostume.spoiler = 1;
            chosenCarCostume.wheel = 10;
            chosenCarCostume.windowColor = 0;
            
            // Force paint job index 16
            chosenColorIndex = 16;
        }
        else
        {
            // The current car is also written into CONST.CAR_TYPE, which the color lookup two
            // lines down reads back.
            CONST.CAR_TYPE = GameManager.Instance.Player.GetCurrentCar();
            chosenCarType = CONST.CAR_TYPE;
            chosenCarCostume = CAR_CUSTOMIZATION.GetCarCostume(chosenCarType);
            chosenColorIndex = CAR_CUSTOMIZATION.GetPlayerCarColorIndex(CONST.CAR_TYPE);
        }

        m_mainMenuCar = CAR_SPECS.CreateShowRoomCar(chosenCarType, chosenCarCostume, true, chosenColorIndex);

        //Add colider to car
        GameObject carCol = m_mainMenuCar.transform.FindChild("car_col").gameObject;
        // The car must have a car_col child; it is put on layer 11 and given a mesh collider.
        carCol.layer = 11;
        carCol.AddComponent<MeshCollider>();

        // Setup Auto-Rotation on wheels
        for (int i = 0; i < (int)eCarWheel.wheel_qty; ++i)
        {
            // Each wheel is found by its name from CAR_SPECS and gets a spinner; a missing wheel
            // makes AddComponent throw on null.
            GameObject wheel = GameUtil.FindChildByName(m_mainMenuCar, CAR_SPECS.GetWheelName((eCarWheel)i));
            m_autoRotates[i] = wheel.AddComponent<AutoRotate>();
        }
        // The idle spin of 0.06 is the same value Update blends from at t = 0.
        SetAutoRotateSpeed(0.06f);

        // Move car to main menu
        GameObject mm = GameObject.Find("car_ROOT");
        // The car is parented under car_ROOT with x set to 0, so it is centred on the root while
        // keeping its own y and z offsets.
        m_mainMenuCar.transform.parent = mm.transform;
        m_mainMenuCar.transform.localPosition = new Vector3(0.0f, m_mainMenuCar.transform.localPosition.y, m_mainMenuCar.transform.localPosition.z);

        // The origin is recorded after reparenting, so it is the car's show position.
        m_carOrigin = m_mainMenuCar.transform.position;

        //Setup Car Sound
        m_carSoundController = CAR_SPECS.SetupSound(ref m_mainMenuCar, eCarDriver.ai);
        // The sound is set up as an AI-driven car, silent through a 0 multiplier but unmuted so
        // Update can raise the volume, with no Doppler effect.
        m_carSoundController.Init(CAR_SPECS.GetCarSpecs(chosenCarType).CarSoundType, true);
        m_carSoundController.VolumeEngineMult = 0.0f;
        m_carSoundController.SetMute(false);
        m_carSoundController.SetDopplerEffect(0.0f);

        // Setup Particles
        m_tireSmoke = CAR_SPECS.SetupMainMenuParticles(ref m_mainMenuCar);
        // The smoke is created stopped and only starts when DoCarSelectionAnimation plays it.
        m_tireSmoke.Stop();
    }

    private void DoCarSelectionAnimation(String animationCallbackName)
    {
        if ( m_didCarSelectionAnimation == true )
        {
            return;
        }
        m_didCarSelectionAnimation = true;
        
        // Without 3D it goes straight to vehicle selection, calling LoadCarSelect whatever
        // callback name was passed in.
        if (!m_3dCarEnabled)
        {
            LoadCarSelect();
            return;
        }

        GameObject mainMenuCarRoot = GameObject.Find("car_ROOT");
        // The animation plays on the parent of car_ROOT, so the car and the camera rig move
        // together.
        GameObject goCameraMainMenuObject = mainMenuCarRoot.transform.parent.gameObject;
        goCameraMainMenuObject.animation.Play("Selection_mainmenu");
        goCameraMainMenuObject.animation.wrapMode = WrapMode.Once;
        goCameraMainMenuObject.animation["Selection_mainmenu"].speed = 0.5f;
        m_carSelectTime = Time.time;
        // At half speed the clip takes twice its length; one second is added on top. For example,
        // a 1.5 s clip gives 1.5 × 2 + 1 = 4 s, which Update uses for t and Invoke uses as the
        // callback delay.
        m_carSelectTimeLength = goCameraMainMenuObject.animation["Selection_mainmenu"].length * 2 + 1.0f;

        // Random.Range with ints excludes the upper bound, so this draws 0 to 49 and the tire
        // sound plays on roughly 1 press in 50.
        if (UnityEngine.Random.Range(0, 50) == 33)
        {
            m_carSoundController.DoTireStart();
        }

        if (m_tireSmoke != null)
        {
            m_tireSmoke.Play();
            // The smoke starts fully transparent, and Update fades it in.
            m_tireSmoke.startColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        // The callback fires once t reaches 1; input handled in Update can cancel it and run
        // LoadCarSelect early.
        Invoke(animationCallbackName, m_carSelectTimeLength);

        // The local position is shifted by the car's world displacement since m_carOrigin; if the
        // car has not moved, this adds zero.
        m_mainMenuCar.transform.localPosition = m_mainMenuCar.transform.localPosition + (m_mainMenuCar.transform.position - m_carOrigin);
    }

	private void OnMore()
	{
		// The press is tagged for analytics and the store link is stored in url; OpenURL then runs
		// only when the player confirms the leave-game popup.
		RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.RatrodMoreChecked.ToString(), eLocalyticsKey.RatrodMoreUsed.ToString(),"Ratrod_more");
		PlaySoundById(UISound.NAVIGATION_SOUND);
		url = CONST.RRPanelURL;

		PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenURL", null, null);
	}

    private void OnExitGame()
    {
        // This handler is also bound to the device back button. If a popup is already open, back
        // closes it instead of stacking a second confirm.
        if (!PopUpController.INSTANCE.IsPopupActive(false))
        {
            PlaySoundById(UISound.SELECTION_SOUND);

			PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_do_you_want"), this, "OnExit", null, null);
        }
        else
        {
			PopUpController.INSTANCE.OnBack();
        }
    }

    private void OnExit()
    {
        // Confirming exit ends the app by killing the current process.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
	
	private void OpenURL()
	{
		Application.OpenURL(url);
	}

    private void OnBonus()
    {
        // In the lite build an ad is shown before each screen change.
        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        PlaySoundById(UISound.NAVIGATION_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_extra));
    }

    private void OnCareer()
    {
        // block additional Inputs
        UIManager.instance.blockInput = true;

        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        // The play mode is set before the animation, so vehicle selection already sees the chosen
        // mode when it loads.
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.FavoriteDriftMode.ToString(), eLocalyticsKey.DriftModesUsed.ToString(), "Career_Mode");
        PlaySoundById(UISound.SELECTION_SOUND);
        GameManager.Instance.PlayMode = ePlayMode.playmode_career;
        DoCarSelectionAnimation("LoadCarSelect");
    }

    private void LoadCarSelect()
    {
        // Clearing m_carSelectTime sends Update back to its idle branch; this only happens when a
        // sound controller exists, that is, with the 3D car.
        if (m_carSoundController != null) 
        {
            m_carSoundController.VolumeEngineMult = 0.0f;
            m_carSelectTime = 0.0f;
        }
        StartCoroutine(LoadLevelByName(eGameState.gamestate_select_vehicle));
    }

	private void OnGameCenter() 
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);


		Debug.Log("OnGameCenter");
		// The first press signs the player in, and later presses show achievements.
		if (PlayGameServices.isSignedIn() == false) {		
			PlayGameServices.authenticate();
		} else {
			PlayGameServices.showAchievements();
			}
	}

    private void OnGetCash() 
    {
        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        PlaySoundById(UISound.EXTRA_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_shop));
    }

    private void OnLeaderBoard()
    {
        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        PlaySoundById(UISound.NAVIGATION_SOUND);
        // The leaderboard index is stored before loading, so the leaderboard screen can read it;
        // the value is one more than the track count.
        GAME_SETTINGS.LBDefaultIndex = TRACKS.GetNbTracks() + 1;

        StartCoroutine(LoadLevelByName(eGameState.gamestate_leaderboards));
    }

    private void OnMultiplayer() 
    {
        // block additional Inputs
        UIManager.instance.blockInput = true;

        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.FavoriteDriftMode.ToString(), eLocalyticsKey.DriftModesUsed.ToString(), "Multiplayer_Mode");
        PlaySoundById(UISound.SELECTION_SOUND);

        // In the lite build the multiplayer press opens the upgrade screen and records the main
        // menu as NEXT_LOADING. No play mode is set and no animation plays.
        if(CONST.APP_TYPE == eAppType.lite){
            CONST.NEXT_LOADING = GameManager.GetLevelName(eGameState.gamestate_main_menu);
             StartCoroutine(LoadLevelByName(eGameState.gamestate_upgrade));
        }else{
            GameManager.Instance.PlayMode = ePlayMode.playmode_multiplayer;
            DoCarSelectionAnimation("LoadCarSelect");
        }

    }

    private void OnOptionManu()
    {
        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        PlaySoundById(UISound.NAVIGATION_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_game_options));
    }

    private void OnPractice()
    {
        // block additional Inputs
        UIManager.instance.blockInput = true;

        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.FavoriteDriftMode.ToString(), eLocalyticsKey.DriftModesUsed.ToString(), "Practice_Mode");
        PlaySoundById(UISound.SELECTION_SOUND);
        GameManager.Instance.PlayMode = ePlayMode.playmode_practice;
        DoCarSelectionAnimation("LoadCarSelect");
    }

    private void OnTournament()
    {
        // block additional Inputs
        UIManager.instance.blockInput = true;

        if (CONST.APP_TYPE == eAppType.lite)
        {
            RRAndroidAdController.Instance.ShowMainAd();
        }

        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.FavoriteDriftMode.ToString(), eLocalyticsKey.DriftModesUsed.ToString(), "Tournament_Mode");
        PlaySoundById(UISound.SELECTION_SOUND);
        GameManager.Instance.PlayMode = ePlayMode.playmode_tournament;
        // Tournament state is reset before the animation: the run starts at the quarter final, the
        // loss counter goes to 0 and AI costumes are turned off.
        GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.quater_final;
        SESSION.STAT.TIMES_LOST = 0;
        CONST.AI_HAS_COSTUME = false;
        DoCarSelectionAnimation("LoadCarSelect");
    }
	
    protected override void OnEnableImpl() 
    {
		// Every subscription here is undone in OnDisableImpl; without that, these static events
		// would keep calling into a disabled menu.
		PopUpController.onInitialize += OnPopupInitialized;
		PopUpController.onPopupDone += OnPopupDone;
        IAPController.purchaseItemDoneEvent += purchaseSuccessful;
        RRInput.Instance.BindDeviceBackEvent(OnExitGame);
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
        // License events are bound only for the Google target, which matches the condition in
        // CheckGooglePlayLicense.
        if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Google)
        {
            CheckLVL.licenseCheckedSuccessfulEvent += licenseCheckedSuccessfully;
            CheckLVL.licenseCheckedFailed += licenseCheckedFailed;
        }

        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
    }

    protected override void OnDisableImpl() 
    {
		// These removals mirror OnEnableImpl one for one; adding a binding there means adding its
		// removal here.
		PopUpController.onInitialize -= OnPopupInitialized;
		PopUpController.onPopupDone -= OnPopupDone;
        IAPController.purchaseItemDoneEvent -= purchaseSuccessful;
        RRInput.Instance.UnbindDeviceBackEvent(OnExitGame);
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
        if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Google)
        {
            CheckLVL.licenseCheckedSuccessfulEvent -= licenseCheckedSuccessfully;
            CheckLVL.licenseCheckedFailed -= licenseCheckedFailed;
        }
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
    }

    #region event listeners

    private void alertButtonClicked(string text)
    {
        Debug.Log("alert button clicked: " + text);

        // Every alert button click received while the menu is enabled opens the store page for the
        // build's target and then quits the app. The only alerts this class shows are the license
        // ones.
        if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Amazon)
            Application.OpenURL(KEYS.STORE_AMAZON_URL);
        else
            Application.OpenURL(KEYS.STORE_GOOGLEPLAY_URL);

        Application.Quit();
    }

    private void purchaseSuccessful(string productIdentifier)
    {
        // Only the BUNDLE9 purchase changes the menu: it restores the multiplayer label and, with
        // a controller connected, calls FindNextNav.
        if (productIdentifier == KEYS.BUNDLE9)
        {
            GameObject go = prefabGO.transform.FindChild("UIButtonLayer/UIMultiplayerBtn").gameObject;
            UIButtonExtention uiExt = go.GetComponent<UIButtonExtention>();
            uiExt.SetTextByForce(Language.Get("multiplayer").ToUpper());

            if (RRInput.AnyActiveController())
            {
                FindNextNav();
            }
        }
    }

    private void openAppStoreURL(string url)
    {
        Application.OpenURL(url);
    }

    private void ResetNativepopup()
    {
    }

    private void playerFailedToAuthenticate(string error)
    {
        if (wasBtnCliecked)
        {
            wasBtnCliecked = false;
            CancelInvoke("ResetNativepopup");
        }
    }

    private void OnPopupDone()
    {
        if (RRInput.AnyActiveController())
        {
            OnGamePadOpen();
        }
    }

    private void OnItemSelect()
    {
        // SendMessage calls the stored callback by name on this GameObject, reaching the same
        // handler a touch would.
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            SendMessage(currentNav.callBack);
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // A null result means there is no neighbour in that direction, and the current
            // selection stays as it is.
            UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
            if (nav != null)
            {
                // The old button is unhighlighted before currentNav changes, so only one button
                // stays highlighted.
                SetUIControlState(currentNav.owner, false);
                currentNav = nav;
                SetUIControlState(currentNav.owner, true);
            }
            else
            {
                Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }

    private void licenseCheckedFailed(string error)
    {
        Debug.Log("licenseChecked: " + error);
        // Both the success and the failure event re-run the check, so the license state they
        // produced is acted on.
        CheckGooglePlayLicense();
    }

    private void licenseCheckedSuccessfully(string result)
    {
        Debug.Log("licenseChecked: " + result);

        CheckGooglePlayLicense();
    }

    private void CheckGooglePlayLicense()
    {
        // The check only acts for the Google target, when the cache has expired and no check is
        // already running; otherwise it only logs.
        if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Google && GameUtil.IsCacheExpire() && !CheckLVL.isChecking)
        {
            Debug.Log("Cache Exipre Looking for license! " + CheckLVL.INSTANCE.GetLicenseState().ToString());
            // The live license state is checked first, and the cached state is consulted only when
            // the live state is none of the three tested values. For example, notInitialize starts
            // a check; when the result event arrives this runs again and licensed leads to
            // MarkGreen and UpdateCache.
            if (CheckLVL.INSTANCE.GetLicenseState() == eLicenseState.licensed)
            {
                Debug.Log("It's a Licensed Version!");
                GameUtil.MarkGreen();
                GameUtil.UpdateCache();
            }
            else if (CheckLVL.INSTANCE.GetLicenseState() == eLicenseState.nonLicensed)
            {
                Debug.Log("It's NOT_LICENSED Version!");
                GameUtil.MarkLocked();
                EtceteraAndroid.showAlert(Language.Get("licensing_title_popup"), Language.Get("licensing_msg_popup"), "OK");
            }
            else if (CheckLVL.INSTANCE.GetLicenseState() == eLicenseState.notInitialize)
            {
                Debug.Log("Starting License checking!");
                CheckLVL.INSTANCE.StartChecking();
            }
            else if (GameUtil.CacheLicense() == eLicenseState.nonLicensed)
            {
                // A cached non-licensed result shows the alert without starting a new check.
                EtceteraAndroid.showAlert(Language.Get("licensing_title_popup"), Language.Get("licensing_msg_popup"), "OK");
            }
            else if (GameUtil.CacheLicense() == eLicenseState.licensed)
            {
                // A user who was licensed before gets a fresh check to renew the cache.
                Debug.Log("User was licensed before, go for renew!");
                CheckLVL.INSTANCE.StartChecking();
            }
            else
            {
                // With no usable cached result, the license alert is shown.
                Debug.Log("You have to check your license for one time!");
                EtceteraAndroid.showAlert(Language.Get("licensing_title_popup"), Language.Get("licensing_msg_popup"), "OK");
            }
        }
        else
        {
            Debug.Log("Cache upto dated: " + CONST.ANDROID_TARGET + "-" + GameUtil.IsCacheExpire() + "-" + CheckLVL.isChecking);

        }
    }
    #endregion

    void OnApplicationPause(bool pause)
    {
        // On resume (pause is false) the version check is created or refreshed, the same choice
        // Start makes.
        if (!pause)
        {
            if (VersionCheck.GetInstance() == null)
            {
                VersionCheck.CreateVersionCheck();
            }
            else
            {
                VersionCheck.GetInstance().UpdateVersionCheck();
            }
        }    
    }
}
