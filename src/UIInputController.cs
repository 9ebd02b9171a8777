/*
 * A text-entry dialog built from a prefab. Setup loads and scales the prefab, wires the cancel,
 * confirm and input-bar buttons to this component's methods by name, then leaves the dialog hidden
 * with isInit false until ShowInputHandler reactivates it. On the first LateUpdate after it is
 * shown, a MobileKeyboardController is added and the keyboard opens; typed text comes back through
 * OnKeyboardDone into m_givenValue. Confirm sends that value to scriptToInvoke, while cancel sends
 * its message with no argument. Both then hide the prefab and raise onInputDone.
 */
using UnityEngine;


public class UIInputController : UIBase
{

    public delegate void InputEventHandler();

    /// <summary>
    /// Raised by OnCancel and OnConfirm after the prefab has been deactivated.
    /// </summary>
    public event  UIInputController.InputEventHandler onInputDone;

    /// <summary>
    /// Raised by ShowInputHandler before ReInitialize resets the texts, so handlers run while the
    /// dialog is still inactive.
    /// </summary>
    public event  UIInputController.InputEventHandler onInputOpen;
	
    /// <summary>
    /// Static, so every instance sees it. The first initialized instance whose Update runs clears
    /// it and confirms, and other instances then see false.
    /// </summary>
    public static bool  doConfirm =  false;
	
    public MonoBehaviour scriptToInvoke;
    /// <summary>
    /// Method names sent to scriptToInvoke by SendMessage; an empty name skips the message. The
    /// confirm method receives m_givenValue as its argument, and the cancel method receives
    /// nothing.
    /// </summary>
    public string confirmMethod = string.Empty;
    public string cancelMethod = string.Empty;
    public string titleText = string.Empty;
    public string descText = string.Empty;
    /// <summary>
    /// Shown upper-cased in the input text but stored unchanged as the starting m_givenValue.
    /// Confirming without typing therefore sends this exact text, e.g. "NAME".
    /// </summary>
    public  string defaultText = "NAME";
	
    public SpriteText.Anchor_Pos anchor = SpriteText.Anchor_Pos.Middle_Left;
    public  int characterLimit = 100;
	
    private SpriteText m_titleText;
    private SpriteText m_descText;
    private SpriteText m_inputText;
    private UIButton m_cancelBtn;
    private UIButton m_confirmBtn;
	
    private UIButtonExtention m_cancelBtnExt;
    private UIButtonExtention m_confirmBtnExt;
	
    /// <summary>
    /// Latest text from the keyboard; reset to defaultText by Initialize and ReInitialize.
    /// </summary>
    string m_givenValue = string.Empty;
    MobileKeyboardController keyBoardController;
    /// <summary>
    /// Set once and never cleared, so the keyboard component is added at most once per instance.
    /// </summary>
    bool m_titleInitialized = false;


    public override void Start ()
    {
        RRCore.Instance.onScreenResize += OnScreenResize;
    }

    public override void Awake ()
    {
        InitPrefab();
        minWidthRatio = 0.5f;
    }
   
    void InitPrefab ()
    {
        // Builds the prefab only when none exists yet; with any other loader type prefabGO stays
        // null here.
        if (prefabGO == null)
        {
            eUIResourceLoader loader = CONST.UI_LOADER_TYPE;

            // Only the ResourcesDirectory loader type builds the prefab here.
            switch (loader)
            {
                case eUIResourceLoader.ResourcesDirectory:
                    CreateFromResources();
                    break;
            }
        }
    }
	
    protected override void CreateFromResources ()
    {
        string prefabPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "PROFILE_INPUT_" +
		                    CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
		
        prefabGO = Instantiate(Resources.Load(prefabPath)) as GameObject;
        // Scales x and y by the resolution ratios and keeps z at 1.
        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO,CONST.HEIGHT_RATIO,1);
        Initialize();
    }

    public override void Initialize ()
    {
        // HideInputHandler at the end clears isInit, so a second call would repeat the child
        // lookups and navigation registration.
        if (isInit)	{ return; }

        GameObject controlGO = null;

        controlGO = prefabGO.transform.FindChild("UIButtonLayer/UICancelBtn").gameObject;
        m_cancelBtn = controlGO.GetComponent<UIButton>();
        m_cancelBtnExt = controlGO.GetComponent<UIButtonExtention>();
        // The buttons call this component by method name, so these strings must match OnCancel,
        // OnConfirm and OnOpenKeyboard.
        m_cancelBtn.scriptWithMethodToInvoke = this;
        m_cancelBtn.methodToInvoke = "OnCancel";
        GameObject cancelBtnGO = controlGO;

        controlGO = prefabGO.transform.FindChild("UIButtonLayer/UIConfirmBtn").gameObject;
        m_confirmBtn = controlGO.GetComponent<UIButton>();
        m_confirmBtnExt = controlGO.GetComponent<UIButtonExtention>();
        m_confirmBtn.scriptWithMethodToInvoke = this;
        m_confirmBtn.methodToInvoke = "OnConfirm";
        GameObject confirmBtnGO = controlGO;

        controlGO = prefabGO.transform.FindChild("UICommonLayer/UIInputBar").gameObject;
        UIButton inputButton = controlGO.GetComponent<UIButton>();
        inputButton.scriptWithMethodToInvoke = this;
        inputButton.methodToInvoke = "OnOpenKeyboard";

        controlGO = prefabGO.transform.FindChild("UITextLayer/UITextInput").gameObject;
        m_inputText = controlGO.GetComponent<SpriteText>();
        m_inputText.Text = string.Empty;

        controlGO = prefabGO.transform.FindChild("UITextLayer/UITextTitle").gameObject;
        m_titleText = controlGO.GetComponent<SpriteText>();
        m_titleText.Text = titleText.ToUpper();

        controlGO = prefabGO.transform.FindChild("UITextLayer/UITextDesc").gameObject;
        m_descText = controlGO.GetComponent<SpriteText>();
        m_descText.Text = descText.ToUpper();

        m_givenValue = defaultText;
        
        isInit = true;

        // Registers the two buttons as each other's navigation neighbour, each with its own
        // callback name; OnItemSelect later sends that name to this object.
        AddNavButton(confirmBtnGO, new GameObject[]{cancelBtnGO}, null, null, null, "OnConfirm",NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(cancelBtnGO, null, new GameObject[]{confirmBtnGO}, null, null, "OnCancel", NavigationAction.HighLightItem,NavigationAction.HighLightItem);
        // Picks initial navigation focus only when a controller is active.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }
        
        prefabGO.transform.parent = transform;
        
        // Ends hidden with isInit false, so Update and LateUpdate do nothing until
        // ShowInputHandler runs.
        HideInputHandler();
    }

    public bool IsActive ()
    {
        return prefabGO.activeSelf;
    }
	
    /// <summary>
    /// Reopens the keyboard only if LateUpdate has already created its controller; on the first
    /// show, LateUpdate opens it instead, once isInit is true again.
    /// </summary>
    void ReInitialize ()
    {
        isInit = true;
        prefabGO.SetActive(true);
        m_titleText.Text = titleText.ToUpper();
        m_descText.Text = descText.ToUpper();
        m_inputText.Text = defaultText.ToUpper();
        m_givenValue = defaultText;

        if (keyBoardController != null)
        {
            keyBoardController.ShowKeyBoard(m_inputText, this, "OnKeyboardDone", characterLimit, m_givenValue, "TITLE");
        }
    }
	
    protected override void OnEnableImpl ()
    {
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
    }

    protected override void OnDisableImpl ()
    {
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
    }
    
    void OnItemSelect()
    {
        // Sends the focused item's callback name to this GameObject, e.g. "OnConfirm" when the
        // confirm button has focus.
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            SendMessage(currentNav.callBack);
        }
    }
    void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        // Moves the highlight by switching the old owner off and the new one on; with no neighbour
        // in that direction, focus stays and a message is logged.
        if (navButtonList.Count> 0 && CanUseCaurrentNav && CanBeActiveNav())
        {
            UIButtonNavigation newNav = GetNavigationObject(currentNav.owner,direction);
            if(newNav != null)
            {
                SetUIControlState(currentNav.owner, false);
                currentNav = newNav;
                SetUIControlState(currentNav.owner, true);
            }
            else
            {
                print("OnChangeNavigation -> " + direction + " no Nav!");
            }
        }
    }
    public override void Update ()
    {
        if (!isInit)
            return;
        
        if (doConfirm)
        {
            // Cleared before OnConfirm runs.
            doConfirm = false;
            OnConfirm();
        }
    }
    void LateUpdate()
    {
        if (!isInit)
            return;
		
        // Runs once, on the first LateUpdate after the dialog is first shown, because isInit is
        // false until then.
        if (!m_titleInitialized)
        {
            m_titleInitialized = true;
			
            m_inputText.Text = defaultText.ToUpper();
            keyBoardController = gameObject.AddComponent(typeof(MobileKeyboardController)) as MobileKeyboardController;
            keyBoardController.ShowKeyBoard(m_inputText, this, "OnKeyboardDone", characterLimit, defaultText, "TITLE");
        }
    }
	
    public void OnCancel()
    {
        // Closing turns off arrow-only navigation on the keyboard controller, if there is one.
        RRControllerKeyboard kyb = RRInput.Instance.GetController(eControllerType.Keyboard) as RRControllerKeyboard;
        if(kyb != null)
        {
            kyb.OnlyNavWithArrows = false;
        }
        
        UISoundController.GetInstance().PlaySoundById(UISound.BACK_SOUND);
        if (scriptToInvoke != null && cancelMethod != string.Empty)
        {
            scriptToInvoke.SendMessage(cancelMethod, SendMessageOptions.DontRequireReceiver);
        }
        
		// Clearing isInit stops Update from reacting to doConfirm while the dialog is hidden.
		isInit = false;
		
        prefabGO.SetActive(false);
		
        if (this.onInputDone != null)
        {
            this.onInputDone();
        }
    }
	
    void OnConfirm()
    {
        RRControllerKeyboard kyb = RRInput.Instance.GetController(eControllerType.Keyboard) as RRControllerKeyboard;
        if(kyb != null)
        {
            kyb.OnlyNavWithArrows = false;
        }
        
        // Also cleared on a button confirm, so a still-pending request does not confirm a second
        // time.
        doConfirm = false;
        UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
        if (scriptToInvoke != null && confirmMethod != string.Empty)
        {
            scriptToInvoke.SendMessage(confirmMethod, m_givenValue, SendMessageOptions.DontRequireReceiver);
        }
		
		isInit = false;
		
        prefabGO.SetActive(false);
		
        if (this.onInputDone != null)
        {
            this.onInputDone();
        }
    }
	
    void OnOpenKeyboard()
    {
        UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        // Reopens the keyboard with the current value, so editing continues from the last input.
        keyBoardController.ShowKeyBoard(m_inputText, this, "OnKeyboardDone", characterLimit, m_givenValue, "TITLE");
    }
	
    /// <summary>
    /// Callback named in every ShowKeyBoard call here; stores the text and enables both buttons.
    /// </summary>
    void OnKeyboardDone(string inputValue)
    {
        m_givenValue = inputValue;
        
        m_cancelBtn.controlIsEnabled = true;
        m_confirmBtn.controlIsEnabled = true;
    }

    /// <summary>
    /// Sets the button labels, raises onInputOpen, then ReInitialize activates the dialog, and
    /// navigation focus is reset when a controller is active.
    /// </summary>
    public void ShowInputHandler(string cancelText, string confirmText)
    {
        m_cancelBtnExt.SetTextByForce(cancelText.ToUpper());
        m_confirmBtnExt.SetTextByForce(confirmText.ToUpper());
		
        if (this.onInputOpen != null)
        {
            this.onInputOpen();
        }
		
        ReInitialize();
        if (RRInput.AnyActiveController())
        {
            ItemDeselect();
            FindNextNav();
        }
    }
	
    public void HideInputHandler()
    {
        // Hides without sending messages or raising onInputDone, unlike cancel and confirm.
        isInit = false;
        prefabGO.SetActive(false);
    }
}
