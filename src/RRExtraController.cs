/*
 * Runs the extra menu, which has three tabs: credits, partners and soundtrack. One toggle button
 * selects each tab, and controller navigation moves between them. Initialize finds the tab roots
 * and wires click handlers and the navigation graph, then opens the partners tab. Every tab change
 * goes through SyncOptions. The credit rows are built from prefab placeholder rows the first time
 * the credits tab opens. While that tab is current, Update scrolls them by mouse or touch drag, or
 * automatically back and forth when idle. Logo and band clicks store a URL in m_selectedURL, and
 * the popup's named callback later opens it.
 */
using System;
using UnityEngine;

/// <summary>
/// Controller script for Extra Menu
/// </summary>
public class RRExtraController : UIBase
{
    /// <summary>
    /// Seconds without a drag before the credit list starts scrolling on its own, measured by
    /// idleTime in UpdateCredits.
    /// </summary>
    private const float idleTimeBeforeMove = 3f;
    /// <summary>
    /// Target auto-scroll speed in world units per second; curMoveSpeed eases toward it.
    /// </summary>
    private const float moveSpeed = 0.5f;

    /// <summary>
    /// Root objects of the three tabs; each SwitchTo method activates one of them and deactivates
    /// the other two.
    /// </summary>
    private GameObject m_creditGO;
    private GameObject m_partnerGO;
    private GameObject m_soundFXGO;
    /// <summary>
    /// Back arrow object, kept so navigation entries can name it as a neighbour.
    /// </summary>
    private GameObject m_backGO;

    // Top Middle
    private SpriteText m_titleText;

    // Bottom Middle 
    private UIStateToggleBtn m_creditBtn;
    /// <summary>
    /// Tab buttons; SyncOptions keeps one of them ON, matching m_currentState.
    /// </summary>
    private UIStateToggleBtn m_partnerBtn;
    private UIStateToggleBtn m_soundBtn;

    /// <summary>
    /// Tab currently shown. Only SyncOptions sets it; the On*Option handlers read it to choose
    /// between switching and re-asserting ON, and Update reads it to run credit scrolling.
    /// </summary>
    private eExtraStat m_currentState;

    // for credits
    private Vector3 m_lastCreditsCursorPos = Vector3.zero;
    /// <summary>
    /// Screen-space area where mouse or touch drags scroll the credits, computed by CalcRect during
    /// InitCredits.
    /// </summary>
    private Rect m_creditsMoveRect = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Navigation entry that had focus when a popup opened; OnPopupDone gives focus back to its
    /// owner.
    /// </summary>
    private UIButtonNavigation m_lastSelectedNav;

    #region CREDIT
    private UIButton m_termsBtn;

    /// <summary>
    /// Parent created at runtime for the generated credit rows, so moving it scrolls every row at
    /// once.
    /// </summary>
    private GameObject m_rootCredits;
    private Vector3 m_rootCreditsInitPos = Vector3.zero;
    
    /// <summary>
    /// Vertical gap between the first two placeholder rows, reused as the spacing of the generated
    /// rows.
    /// </summary>
    private float m_creditDistance;
    /// <summary>
    /// Vertical span from the first to the last placeholder row, which marks the visible window.
    /// </summary>
    private float m_creditMaxDistance;
    /// <summary>
    /// Largest scroll offset: the absolute difference between the window span and rows times
    /// spacing.
    /// </summary>
    private float m_creditMaxMoveDistance;
    /// <summary>
    /// Current upward scroll of the credit root in world units; dragging keeps it within 0 and
    /// m_creditMaxMoveDistance.
    /// </summary>
    private float m_curCreditsOffset;
    private Vector3 m_topLeftCredits = Vector3.zero;
    /// <summary>
    /// Makes InitCredits build the rows only once and makes UpdateCredits do nothing before that.
    /// </summary>
    private bool isCreditsInit;
    private float idleTime;
    /// <summary>
    /// Auto-scroll direction: true raises the offset toward the maximum, false lowers it toward
    /// zero.
    /// </summary>
    private bool creditPingPong = false;
    private float curMoveSpeed;
    #endregion

    #region PARTNER
    /// <summary>
    /// Label of the last chosen partner logo, sent as an analytics attribute.
    /// </summary>
    string sponsor = string.Empty;
    #endregion

    #region SOUND
    /// <summary>
    /// URL picked by the last logo or band click, read later by the popup callback, so a newer
    /// click replaces it before it is opened.
    /// </summary>
    string m_selectedURL = string.Empty;
    #endregion

    /// <summary>
    /// Initialize internal prefab instance info.
    /// </summary>
    public override void Awake()
    {
        // Set before base.Awake so the value is already in place while the base runs.
        prefabName = "EXTRA";
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Initialize()
    {
        Debug.Log("override -> Initialize");

        base.Initialize();

        // Tab roots are found first because ConfigButtons and ConfigPartners look up logos under
        // m_partnerGO and ConfigSound looks up bands under m_soundFXGO. ConfigSound also uses
        // m_backGO and m_soundBtn, which ConfigButtons sets, so this call order matters.
        m_creditGO = prefabGO.transform.FindChild("CREDITS_TAB").gameObject;
        m_partnerGO = prefabGO.transform.FindChild("PARTNERS_TAB").gameObject;
        m_soundFXGO = prefabGO.transform.FindChild("SOUND_TAB").gameObject;
        
        ConfigProfile();
        ConfigButtons();
        ConfigPartners();
        ConfigSound();

        // Each Initialize opens the partners tab; credit rows are not built until the credits tab
        // is first shown.
        SyncOptions(eExtraStat.partner);

        // Focus goes to a navigation entry only when a controller is active, so touch and mouse
        // users start with nothing highlighted.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }

    protected override void OnEnableImpl()
    {
        // Every subscription here has a matching removal in OnDisableImpl; keep the pairs in step
        // so handlers don't keep firing while the menu is disabled.
        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnBack);
        RRInput.Instance.BindDeviceBackEvent(OnBack);
    }

    protected override void OnDisableImpl()
    {
        PopUpController.onPopupDone -= OnPopupDone;
        PopUpController.onPopupOpen -= OnPopupOpen;
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindCancelEvent(OnBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnBack);
    }

    /// <summary>
    /// Gives controller focus back after a popup closes: to the entry OnPopupOpen saved, or
    /// otherwise to the one FindNextNav picks. Without an active controller nothing happens.
    /// </summary>
    private void OnPopupDone()
    {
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

    private void OnPopupOpen()
    {
        // Saved before deselecting so OnPopupDone can restore the same entry after the popup.
        m_lastSelectedNav = currentNav;
        ItemDeselect();
    }

    /// <summary>
    /// OK handler. Sliders ignore OK because left and right change them in OnChangeNavigation.
    /// Gesture buttons are told to go to their next item and hover again. Any other entry has its
    /// callback name, such as "OnPartnerOption", invoked on this component by SendMessage, so that
    /// name must be a method of this class.
    /// </summary>
    private void OnItemSelect()
    {
        // While the UI manager's override flag is set, this menu handles no controller input.
        if (UIManager.instance.m_isXamlOverride)
        {
            return;
        }

        
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            UISlider slider = currentNav.owner.GetComponent<UISlider>();
            UIButtonGesture gestureBtn = currentNav.owner.GetComponent<UIButtonGesture>();
            if (slider == null)
            {
                if (gestureBtn)
                {
                    currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
                    currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                }
                else {
                    this.SendMessage(currentNav.callBack);
                }
            }
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (UIManager.instance.m_isXamlOverride)
        {
            return;
        }

        // navButtonList is filled by the AddNavButton calls in ConfigButtons and ConfigSound;
        // while it is empty, navigation does nothing.
        if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
        {
            // Looked up before the slider check but used only when a slider has not taken the
            // input.
            UIButtonNavigation nextNav = GetNavigationObject(currentNav.owner, direction);
            
            UISlider slider = currentNav.owner.GetComponent<UISlider>();
            // Changing left right
            if(slider)
            {
                // On a slider, left and right change its value by 0.1 per press and return, so
                // focus cannot leave a slider sideways; up and down still navigate.
                if(direction == RRInput.eInputNavigation.Left || direction == RRInput.eInputNavigation.Right)
                {
                    if (direction == RRInput.eInputNavigation.Left)
                    {
                        slider.gameObject.SendMessage("ChangeSliderValueBy", -0.1f, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        slider.gameObject.SendMessage("ChangeSliderValueBy", 0.1f, SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }

            if (nextNav != null)
            {
                UIStateToggleBtn switchBtn1 = currentNav.owner.GetComponent<UIStateToggleBtn>();
                UISlider slider1 = currentNav.owner.GetComponent<UISlider>();
                // Turn OFF the current Nav
                if (switchBtn1)
                {
                    Debug.Log(currentNav.callBack);
                    // A toggle whose callback contains "switchto" in any case is switched OFF on
                    // leaving, unless its name equals Language.CurrentLanguage(), which keeps that
                    // toggle ON.
                    if (currentNav.callBack.ToLower().Contains("switchto"))
                    {
                        if (switchBtn1.name != Language.CurrentLanguage().ToString())
                        {
                            switchBtn1.SetToggleState("OFF");
                        }
                    }
                }
                else if (slider1)
                {
                    // A slider needs a child named "<slider name> - Knob", or Find gives null and
                    // .gameObject throws. State 0 is sent on leaving and 1 on arriving.
                    GameObject knobGO = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;
                    knobGO.SendMessage("SetControlState", 0, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    SetUIControlState(currentNav.owner, false);
                }
                
                // currentNav changes only after the old entry is turned off, so the turn-on code
                // below works on the new owner.
                currentNav = nextNav;

                UIStateToggleBtn switchBtn2 = currentNav.owner.GetComponent<UIStateToggleBtn>();
                UISlider slider2 = currentNav.owner.GetComponent<UISlider>();
                // Turn ON the next Nav
                if (switchBtn2)
                {
                    Debug.Log(currentNav.callBack);
                    if (currentNav.callBack.ToLower().Contains("switchto"))
                    {
                        switchBtn2.SetToggleState("ON");
                        // If the previous toggle is the one named after the current language, it
                        // is set ON again so it stays lit next to the new one.
                        if (switchBtn1 != null && switchBtn1.name == Language.CurrentLanguage().ToString())
                        {
                            switchBtn1.SetToggleState("ON");
                        }
                    }
                    else if (switchBtn1)
                    {
                        // Moving from one toggle to another whose callback lacks "switchto"
                        // selects it at once. Going from the sound tab button to the credit tab
                        // button runs OnCreditOption and switches tabs. Arriving from the back
                        // arrow, a plain button, only highlights the tab button.
                        OnItemSelect();
                    }
                }
                else if (slider2)
                {
                    GameObject knobGO = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;
                    knobGO.SendMessage("SetControlState", 1, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    SetUIControlState(currentNav.owner, true);
                }
            }
            else
            {
                print("OnChangeNavigation -> " + direction.ToString() + " no Nav!" + currentNav.owner.name);
            }
        }
    }

    /// <summary>
    /// Link data after initialization.
    /// <seealso cref="UIBase.Initialize"/> because <c>UIBase.Initialize</c> will clear all previous references.
    /// </summary>
    private void ConfigProfile()
    {
        GameObject textGO = null;
        SpriteText text = null;

        textGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
        text = textGO.GetComponent<SpriteText>();

        // "N0" adds group separators and drops decimals; under an English culture 1234567 shows as
        // "1,234,567".
        text.Text = GameManager.Instance.Player.Money.ToString("N0");

        textGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
        text = textGO.GetComponent<SpriteText>();

        text.Text = GameManager.Instance.Player.Name;

        // Title label kept so SyncOptions can set its text for each tab.
        m_titleText = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject.GetComponent<SpriteText>();
    }

    private void ConfigButtons()
    {
        GameObject controlGO = null;
        UIButton button = null;

        controlGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        button = controlGO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        // The back arrow calls OnBack by name, the same handler used by cancel and device back.
        button.methodToInvoke = "OnBack";
        m_backGO = controlGO;

        controlGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        button = controlGO.GetComponent<UIButton>();
        // The right arrow is hidden on this screen.
        button.Hide(true);

        controlGO = prefabGO.transform.FindChild("UIButtonLayer/UICreditsBtn").gameObject;
        m_creditBtn = controlGO.GetComponent<UIStateToggleBtn>();
        m_creditBtn.scriptWithMethodToInvoke = this;
        m_creditBtn.methodToInvoke = "OnCreditOption";

        controlGO = prefabGO.transform.FindChild("UIButtonLayer/UIPartnerBtn").gameObject;
        m_partnerBtn = controlGO.GetComponent<UIStateToggleBtn>();
        m_partnerBtn.scriptWithMethodToInvoke = this;
        m_partnerBtn.methodToInvoke = "OnPartnerOption";
      
        controlGO = prefabGO.transform.FindChild("UIButtonLayer/UISoundBtn").gameObject;
        m_soundBtn = controlGO.GetComponent<UIStateToggleBtn>();
        m_soundBtn.scriptWithMethodToInvoke = this;
        m_soundBtn.methodToInvoke = "OnSoundOption";
        
        // Logos and bands are looked up here only to serve as navigation neighbours;
        // ConfigPartners and ConfigSound wire their clicks.
        GameObject logo1GO = m_partnerGO.transform.FindChild("LOGOS/LOGO1").gameObject;
        GameObject logo2GO = m_partnerGO.transform.FindChild("LOGOS/LOGO2").gameObject;
        GameObject logo4GO = m_partnerGO.transform.FindChild("LOGOS/LOGO4").gameObject;
        GameObject logo6GO = m_partnerGO.transform.FindChild("LOGOS/LOGO6").gameObject;
        
        GameObject band4GO = m_soundFXGO.transform.FindChild("BANDS/BAND4").gameObject;
        GameObject band3GO = m_soundFXGO.transform.FindChild("BANDS/BAND3").gameObject;

        // These calls build the controller navigation graph. Each one registers an object, its
        // four neighbour lists in the order AddNavButton defines, and the method name OnItemSelect
        // sends on OK. Tab buttons link to each other, to the back arrow and to the partner logos,
        // and the logos link among themselves.
        AddNavButton(m_backGO, null, null, new GameObject[] { logo1GO, band3GO, m_creditBtn.gameObject }, null, "OnBack");
        AddNavButton(m_partnerBtn.gameObject, null, new GameObject[] { m_soundBtn.gameObject }, null, new GameObject[] { logo2GO }, "OnPartnerOption");
        AddNavButton(m_soundBtn.gameObject, new GameObject[] { m_partnerBtn.gameObject }, new GameObject[] { m_creditBtn.gameObject }, null, new GameObject[] { band4GO }, "OnSoundOption");
        AddNavButton(m_creditBtn.gameObject, new GameObject[] { m_soundBtn.gameObject }, null, null, new GameObject[] { m_backGO }, "OnCreditOption");
        AddNavButton(logo1GO, null, new GameObject[] { logo6GO }, new GameObject[] { logo4GO }, new GameObject[] { m_backGO }, "OnLogo1");
        AddNavButton(logo2GO, new GameObject[] { logo4GO }, null, new GameObject[] { m_partnerBtn.gameObject }, new GameObject[] { logo6GO }, "OnLogo2");
        AddNavButton(logo4GO, null, new GameObject[] { logo2GO }, new GameObject[] { m_partnerBtn.gameObject }, new GameObject[] { logo1GO }, "OnLogo4");
        AddNavButton(logo6GO, new GameObject[] { logo1GO }, null, new GameObject[] { logo2GO }, new GameObject[] { m_backGO }, "OnLogo6");
    }

    private void ConfigPartners()
    {
        // Each logo's button calls its OnLogo handler by name on this component when clicked.
        GameObject logo1GO = m_partnerGO.transform.FindChild("LOGOS/LOGO1").gameObject;
        UIButton button = logo1GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnLogo1";

        GameObject logo2GO = m_partnerGO.transform.FindChild("LOGOS/LOGO2").gameObject;
        button = logo2GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnLogo2";
        
        GameObject logo4GO = m_partnerGO.transform.FindChild("LOGOS/LOGO4").gameObject;
        button = logo4GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnLogo4";

        GameObject logo6GO = m_partnerGO.transform.FindChild("LOGOS/LOGO6").gameObject;
        button = logo6GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnLogo6";
    }

    private void ConfigSound()
    {
        // Each band button calls its OnBand handler by name. The navigation entries at the end
        // link the bands to each other, to the sound tab button and to the back arrow.
        GameObject band1GO = m_soundFXGO.transform.FindChild("BANDS/BAND1").gameObject;
        UIButton button = band1GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBand1Click";
        
        GameObject band2GO = m_soundFXGO.transform.FindChild("BANDS/BAND2").gameObject;
        button = band2GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBand2Click";
        
        GameObject band3GO = m_soundFXGO.transform.FindChild("BANDS/BAND3").gameObject;
        button = band3GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBand3Click";
        
        GameObject band4GO = m_soundFXGO.transform.FindChild("BANDS/BAND4").gameObject;
        button = band4GO.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBand4Click";
        
        AddNavButton(band1GO, new GameObject[] { band3GO }, null, new GameObject[] { band4GO }, new GameObject[] { m_backGO }, "OnBand1Click");
        AddNavButton(band2GO, null, new GameObject[] { band4GO }, new GameObject[] { m_soundBtn.gameObject }, new GameObject[] { band3GO }, "OnBand2Click");
        AddNavButton(band3GO, null, new GameObject[] { band1GO }, new GameObject[] { band2GO }, new GameObject[] { m_backGO }, "OnBand3Click");
        AddNavButton(band4GO, new GameObject[] { band2GO }, null, new GameObject[] { m_soundBtn.gameObject }, new GameObject[] { band1GO }, "OnBand4Click");
    }

    /// <summary>
    /// Builds the scrolling credit rows once, from the prefab's placeholder rows "1_CREDIT",
    /// "2_CREDIT" and so on, which give position, spacing, fonts and the visible window.
    /// GameObject.Find only returns active objects, so the credits tab must be active when this
    /// runs; SwitchToCreditOptions activates it first.
    /// </summary>
    private void InitCredits()
    {
        if (isCreditsInit)
        {
            return;
        }

        isCreditsInit = true;
        
        GameObject white1 = GameObject.Find("1_CREDIT");
        m_topLeftCredits = white1.transform.position;
        // Row spacing comes from the first two placeholders; rows at y 2.0 and 1.5 give 0.5.
        m_creditDistance = Mathf.Abs((GameObject.Find("2_CREDIT").transform.position - white1.transform.position).y);

        GameObject attributeGO = white1.transform.Find("ATTRIB").gameObject;
        TextMesh attributeMesh = attributeGO.GetComponent<TextMesh>();
        SpriteText attributeST = attributeGO.GetComponent<SpriteText>();
        RRTextController attributeCtrl = attributeGO.GetComponent<RRTextController>();

        GameObject valueGO = white1.transform.Find("VALUE").gameObject;
        TextMesh valueMesh = valueGO.GetComponent<TextMesh>();
        SpriteText valueST = valueGO.GetComponent<SpriteText>();
        RRTextController valueCtrl = valueGO.GetComponent<RRTextController>();

        // Wrap width for both columns is the horizontal gap between ATTRIB and VALUE in the first
        // placeholder row.
        float maxWidth = Mathf.Abs((valueGO.transform.position - attributeGO.transform.position).x);
        
        m_rootCredits = new GameObject("CREDITS_ROOT");
        m_rootCredits.transform.parent = m_creditGO.transform.FindChild("UIDevelopedPanel/UITextLayer");
        // Taken after parenting, because assigning transform.parent keeps the world position;
        // scrolling adds its offset to this world position.
        m_rootCreditsInitPos = m_rootCredits.transform.position;

        // The "credits_total" text holds alternating attribute and value parts split by '|'. The
        // loop runs Length/2 times, so "A|B|C|D|E" gives rows (A,B) and (C,D) and drops E.
        string creditsFull = Language.Get("credits_total");
        string[] lines = creditsFull.Split(new char[] { '|' });

        // get lines
        for (int i = 0; i < lines.Length / 2; i++)
        {
            GameObject creditGO = new GameObject("CREDIT_" + i);
            creditGO.transform.parent = m_rootCredits.transform;
            // Row i sits i spacings below the first placeholder; with spacing 0.5, row 3 is 1.5
            // lower.
            creditGO.transform.position = white1.transform.position - new Vector3(0f, m_creditDistance * i, 0f);
            creditGO.layer = white1.layer;

            GameObject attribGO = new GameObject("ATTRIB", typeof(TextMesh));
            attribGO.transform.parent = creditGO.transform;
            attribGO.transform.localPosition = attributeGO.transform.localPosition;
            attribGO.layer = attributeGO.layer;

            GameObject valGO = new GameObject("VALUE", typeof(TextMesh));
            valGO.transform.parent = creditGO.transform;
            valGO.transform.localPosition = valueGO.transform.localPosition;
            valGO.layer = valueGO.layer;

            // Font, material, size, anchor and alignment are copied from the placeholder's text so
            // the generated rows match the template.
            TextMesh attributeMesh1 = attribGO.GetComponent<TextMesh>();
            attributeMesh1.font = attributeMesh.font;
            attributeMesh1.renderer.material = attributeMesh.renderer.material;
            attributeMesh1.fontSize = attributeMesh.fontSize;
            attributeMesh1.anchor = attributeMesh.anchor;
            attributeMesh1.alignment = attributeMesh.alignment;
            attributeMesh1.characterSize = attributeMesh.characterSize;

            SpriteText attributeST1 = attribGO.AddComponent<SpriteText>();
            RRTextController attributeCtrl1 = attribGO.AddComponent<RRTextController>();

            attributeST1.maxWidth = maxWidth;
            attributeST1.Text = lines[i * 2];
            attributeCtrl1.UpdateText();


            TextMesh valueMesh1 = valGO.GetComponent<TextMesh>();
            valueMesh1.font = valueMesh.font;
            valueMesh1.renderer.material = valueMesh.renderer.material;
            valueMesh1.fontSize = valueMesh.fontSize;
            valueMesh1.anchor = valueMesh.anchor;
            valueMesh1.alignment = valueMesh.alignment;
            valueMesh1.characterSize = valueMesh.characterSize;

            SpriteText valueST1 = valGO.AddComponent<SpriteText>();
            RRTextController valueCtrl1 = valGO.AddComponent<RRTextController>();

            valueST1.maxWidth = maxWidth;
            if (i * 2 + 1 < lines.Length)
            {
                valueST1.Text = lines[i * 2 + 1];
            }
            else
            {
                valueST1.Text = string.Empty;
            }
            valueCtrl1.UpdateText();

            // Assigning transform.parent keeps world scale by adjusting localScale, so each scale
            // is reset to one to take the parent's scale instead.
            m_rootCredits.transform.localScale = Vector3.one;
            creditGO.transform.localScale = Vector3.one;
            attribGO.transform.localScale = Vector3.one;
            valGO.transform.localScale = Vector3.one;

        }

        int curWhiteText = 1;
        GameObject currentWhiteText = white1;
        
        // hide the placeholder credit entries of the prefab
        while (currentWhiteText != null)
        {
            currentWhiteText.SetActive(false);
            curWhiteText++;
            currentWhiteText = GameObject.Find(curWhiteText + "_CREDIT");

            if (currentWhiteText != null)
            {
                // Ends as the distance from row 1 to the last placeholder found; six placeholders
                // 0.5 apart give 2.5. Hiding a row does not stop the next one from being found,
                // since each has its own name.
                m_creditMaxDistance = Mathf.Abs((white1.transform.position - currentWhiteText.transform.position).y);
            }
        }

        // For example, 20 rows at 0.5 span 10; against a 2.5 window this gives 7.5 of scroll.
        m_creditMaxMoveDistance = Mathf.Abs(m_creditMaxDistance - m_rootCredits.transform.childCount * m_creditDistance);

        // The rect is computed here, while the credits panel is active.
        CalcRect();
        UpdateCredits();
    }

    /// <summary>
    /// Calculate the Credits' rect and do this any place aside from inher update because
    /// UIPanel anchor may have issue after its parent object is disabled(Unity 3.x).
    /// </summary>
    private void CalcRect()
    {
        GameObject UIDevPanelGo = m_creditGO.transform.FindChild("UIDevelopedPanel").gameObject;
        UIButton devPanelButton = UIDevPanelGo.GetComponent<UIButton>();

        // Built from the panel button's centre and size; UpdateCredits tests screen-space mouse
        // and touch positions against it.
        m_creditsMoveRect = GameUtil.CreateRectAroundUIShape(devPanelButton.GetCenterPoint(), devPanelButton.width, devPanelButton.height);
    }

    /// <summary>
    /// Per-frame credit scrolling, called from Update only while the credits tab is current. It
    /// returns at once until InitCredits has run.
    /// </summary>
    private void UpdateCredits()
    {
        if (isCreditsInit == false)
        {
            return;
        }

        Vector3 cursorScreenPos = Vector3.zero;
        bool cursorDown = false;

        // PC
        if (Input.GetMouseButton(0) && m_creditsMoveRect.Contains(Input.mousePosition))
        {
            // A mouse press inside the rect takes priority; otherwise the first touch inside the
            // rect is used, and touches outside are ignored.
            cursorScreenPos = Input.mousePosition;
            cursorDown = true;
        }
        // Device Support MULTIPLE TOUCH!!!
        else if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (m_creditsMoveRect.Contains(Input.GetTouch(i).position))
                {
                    cursorScreenPos = Input.GetTouch(i).position;
                    cursorDown = true;

                    break;
                }
            }
        }
        
        if (cursorDown) // when touching/mouse down
        {
            idleTime = 0f;

            // Vector3.zero means there is no previous sample, so the first frame of a drag only
            // records the position.
            if (m_lastCreditsCursorPos != Vector3.zero)
            {
                float diff = m_lastCreditsCursorPos.y - cursorScreenPos.y;
                // Screen movement is divided by 20. Dragging up 40 pixels gives a diff of −40 and
                // adds 2 to the offset, so the list follows the finger upward.
                m_curCreditsOffset -= (diff/20f);
                m_curCreditsOffset = Mathf.Clamp(m_curCreditsOffset, 0, m_creditMaxMoveDistance);
            }
            m_lastCreditsCursorPos = cursorScreenPos;
        }
        else
        {
            // Releasing clears the sample, so the next drag does not jump by the distance moved
            // while released.
            m_lastCreditsCursorPos = Vector3.zero;
            
        }

        // A drag resets idleTime every frame, so it reaches the threshold only after 3 seconds
        // without dragging. Because it is multiplied by timeScale, auto-scroll never starts while
        // timeScale is 0.
        idleTime += Time.deltaTime;

        if (idleTime * Time.timeScale >= idleTimeBeforeMove)
        {
            float v = 0f;
            // curMoveSpeed eases toward moveSpeed with a 0.5 second smoothing time.
            curMoveSpeed = Mathf.SmoothDamp(curMoveSpeed, moveSpeed, ref v, 0.5f);
            // creditPingPong starts false, so the offset falls. At offset 0 it drops below zero at
            // once, which flips direction and resets idleTime and speed. The list then waits
            // another 3 seconds, scrolls up until it passes the maximum, waits, and scrolls back.
            if (creditPingPong)
            {
                m_curCreditsOffset += curMoveSpeed * Time.deltaTime;
                // The offset is not clamped here, so it can pass the limit by one frame's step
                // before the direction flips.
                if (m_curCreditsOffset > m_creditMaxMoveDistance)
                {
                    creditPingPong = !creditPingPong;
                    idleTime = 0f;
                    curMoveSpeed = 0f;
                }
            }
            else
            {
                m_curCreditsOffset -= curMoveSpeed * Time.deltaTime;
                if (m_curCreditsOffset < 0)
                {
                    creditPingPong = !creditPingPong;
                    idleTime = 0f;
                    curMoveSpeed = 0f;
                }
            }
        }

        // The root moves straight up from its starting position by the current offset.
        m_rootCredits.transform.position = m_rootCreditsInitPos + Vector3.up * m_curCreditsOffset;

        // The fade band is one third of the row spacing; a spacing of 0.6 gives 0.2.
        float fadeDistance = m_creditDistance / 3;

        for (int i = 0; i < m_rootCredits.transform.childCount; i++)
        {
            GameObject parentGO = m_rootCredits.transform.GetChild(i).gameObject;
            RRTextController attr = parentGO.transform.FindChild("ATTRIB").GetComponent<RRTextController>();
            RRTextController val = parentGO.transform.FindChild("VALUE").GetComponent<RRTextController>();

            float lerp = 0f;
            // Rows at or above the top placeholder line fade over the band. With a 0.2 band, a row
            // 0.1 above gets alpha 0.5, and one 0.2 or more above gets 0.
            if (parentGO.transform.position.y >= m_topLeftCredits.y)
            {
                lerp = Mathf.Clamp01(1 - Mathf.Abs(parentGO.transform.position.y - m_topLeftCredits.y) / fadeDistance);
            }
            else if (parentGO.transform.position.y < m_topLeftCredits.y && (parentGO.transform.position.y - (attr.TextHeight) <= m_topLeftCredits.y - m_creditMaxDistance))
            {
                // A row whose bottom (y minus the attribute's TextHeight) is at or below the
                // window's bottom line fades by how far that bottom lies beyond it; with a 0.2
                // band, 0.1 beyond gives 0.5.
                lerp = Mathf.Clamp01(1 - Mathf.Abs((parentGO.transform.position.y - attr.TextHeight) - (m_topLeftCredits.y - m_creditMaxDistance)) / fadeDistance);
            }
            else if (parentGO.transform.position.y < m_topLeftCredits.y && (parentGO.transform.position.y -(attr.TextHeight) >= m_topLeftCredits.y - m_creditMaxDistance))
            {
                // Rows fully inside the window are opaque.
                lerp = 1f;
            }
            
            // Only alpha changes, and both columns get the same value.
            attr.SetColor(new Color(1f, 1f, 1f, lerp));
            val.SetColor(new Color(1f, 1f, 1f, lerp));
        }
    }

    /// <summary>
    /// Records the logo's label and URL and shows a confirm popup whose callback name,
    /// "OnCreditURL", opens m_selectedURL. It then logs a partners analytics event with the label.
    /// </summary>
    private void OnLogo1()
    {
        PlaySoundById(UISound.EXTRA_SOUND);
        sponsor = "SPONSOR A";
        m_selectedURL = "http://partners.example/partner1/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"),
                                                  Language.Get("text_leave_game"),
                                                  this, "OnCreditURL");

        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.Partners.ToString(),eLocalyticsKey.Sponsors.ToString(),sponsor);
    }

    /// <summary>
    /// Same pattern as OnLogo1, with its own label and URL.
    /// </summary>
    private void OnLogo2()
    {
        sponsor = "SPONSOR B";
        m_selectedURL = "http://partners.example/partner2/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"),
                                                  Language.Get("text_leave_game"),
                                                  this, "OnCreditURL");
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.Partners.ToString(), eLocalyticsKey.Sponsors.ToString(), sponsor);

    }

    private void OnLogo3()
    {
        sponsor = "SPONSOR C";
        m_selectedURL = "http://partners.example/partner3/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"),
                                                  Language.Get("text_leave_game"),
                                                  this, "OnCreditURL");
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.Partners.ToString(), eLocalyticsKey.Sponsors.ToString(), sponsor);

    }

    private void OnLogo4()
    {
        sponsor = "SPONSOR D";
        m_selectedURL = "http://partners.example/partner4/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"),
                                                  Language.Get("text_leave_game"),
                                                  this, "OnCreditURL");
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.Partners.ToString(), eLocalyticsKey.Sponsors.ToString(), sponsor);

    }

    private void OnLogo5()
    {
        sponsor = "SPONSOR E";
        m_selectedURL = "http://partners.example/partner5/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"),
                                                  Language.Get("text_leave_game"),
                                                  this, "OnCreditURL");
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.Partners.ToString(), eLocalyticsKey.Sponsors.ToString(), sponsor);

    }

    private void OnLogo6()
    {
        sponsor = "SPONSOR F";
        m_selectedURL = "http://partners.example/partner6/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"),
                                                  Language.Get("text_leave_game"),                               
                                                  this, "OnCreditURL");
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.Partners.ToString(), eLocalyticsKey.Sponsors.ToString(), sponsor);

    }

    /// <summary>
    /// Reached from the cancel binding, device back and the back arrow. With a popup active, back
    /// closes it: a confirm popup through OnDone, any other through OnCancel. Otherwise it plays
    /// the back sound and loads the main menu in a coroutine.
    /// </summary>
    private void OnBack()
    {
        if (PopUpController.INSTANCE.IsPopupActive(false))
        {
            switch (PopUpController.INSTANCE.currentPopUp)
            {
                case PopupType.RoadRage_ConfirmPopup:
                    PopUpController.INSTANCE.OnDone();
                    break;
                default:
                    PopUpController.INSTANCE.OnCancel();
                    break;
            }
        }
        else if (PopUpController.INSTANCE.IsPopupActive(false) == false)
        {
            PlaySoundById(UISound.BACK_SOUND);
            StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
        }
    }

    /// <summary>
    /// Pressing the tab that is already shown only sets its button ON again; any other tab switches
    /// through SyncOptions.
    /// </summary>
    private void OnCreditOption()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);

        if (m_currentState != eExtraStat.credit)
        {
            SyncOptions(eExtraStat.credit);
        }
        else
        {
            m_creditBtn.SetToggleState("ON");
        }
    }

    private void OnPartnerOption()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);

        if (m_currentState != eExtraStat.partner)
        {
            SyncOptions(eExtraStat.partner);
        }
        else
        {
            m_partnerBtn.SetToggleState("ON");
        }
    }


    private void OnSoundOption()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);

        if (m_currentState != eExtraStat.sound)
        {
            SyncOptions(eExtraStat.sound); 
        }
        else
        {
            m_soundBtn.SetToggleState("ON");
        }
    }

    /// <summary>
    /// Popup callback named by the logo handlers; it opens whichever URL was chosen last.
    /// </summary>
    private void OnCreditURL()
    {
        Application.OpenURL(m_selectedURL);
    }

    /// <summary>
    /// Logs the band name as an analytics event, plays the extra sound and picks the URL from KEYS.
    /// It then shows a yes/no popup whose callback name, "OpenAtBrowser", opens that URL.
    /// </summary>
    private void OnBand1Click()
    {
        
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SoundTrack.ToString(), eLocalyticsKey.BandName.ToString(), "Band One");
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_1;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null, 0, false, true);
    }

    private void OnBand2Click()
    {
        
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SoundTrack.ToString(), eLocalyticsKey.BandName.ToString(), "Band Two");
       
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_2;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null, 0, false, true);
    }

    private void OnBand3Click()
    {
      
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SoundTrack.ToString(), eLocalyticsKey.BandName.ToString(), "Band Three");
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_3;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null, 0, false, true);
    }

    private void OnBand4Click()
    {
        
        RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SoundTrack.ToString(), eLocalyticsKey.BandName.ToString(), "Band Four");
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_4;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null, 0, false, true);
    }

    /// <summary>
    /// Popup callback named by the band handlers; it opens whichever URL was chosen last.
    /// </summary>
    private void OpenAtBrowser()
    {
        Application.OpenURL(m_selectedURL);
    }

    /// <summary>
    /// The only place the tab changes. It stores the state, sets one tab button ON and the other
    /// two OFF, activates that tab's root and sets the title from its language key. A value outside
    /// the three cases changes only m_currentState.
    /// </summary>
    private void SyncOptions(eExtraStat state)
    {
        m_currentState = state;
        switch (state)
        {
            case eExtraStat.credit:
                m_creditBtn.SetToggleState("ON");
                m_partnerBtn.SetToggleState("OFF");
                m_soundBtn.SetToggleState("OFF");
                SwitchToCreditOptions();
                m_titleText.Text = Language.Get("text_credit");
                break;
            case eExtraStat.partner:
                m_creditBtn.SetToggleState("OFF");
                m_partnerBtn.SetToggleState("ON");
                m_soundBtn.SetToggleState("OFF");
                SwitchToPartnerOptions();
                m_titleText.Text = Language.Get("text_partners");
                break;
            case eExtraStat.sound:
                m_creditBtn.SetToggleState("OFF");
                m_partnerBtn.SetToggleState("OFF");
                m_soundBtn.SetToggleState("ON");
                SwitchToSoundOptions();
                m_titleText.Text = Language.Get("soundtrack_title");
                break;
            default:
                break;
        }
    }

    private void SwitchToCreditOptions()
    {
        // Activated before InitCredits because GameObject.Find inside it only sees active objects;
        // on later visits InitCredits returns at once.
        m_creditGO.SetActive(true);
        InitCredits();
        m_partnerGO.SetActive(false);
        m_soundFXGO.SetActive(false);
    }

    private void SwitchToPartnerOptions()
    {
        m_creditGO.SetActive(false);
        m_partnerGO.SetActive(true);    
        m_soundFXGO.SetActive(false);
    }

    private void SwitchToSoundOptions()
    {
        m_creditGO.SetActive(false);
        m_partnerGO.SetActive(false);
        m_soundFXGO.SetActive(true);
    }

    protected void Update()
    {
        // Only the credits tab needs per-frame work.
        switch (m_currentState)
        {
            case eExtraStat.credit:
                UpdateCredits();
                break;
            default:
                break;
        }
    }

}
