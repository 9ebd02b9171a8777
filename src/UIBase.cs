/*
 * Abstract base for UI screens. Start hooks the screen-resize event and, with the Resources loader
 * type, instantiates a prefab chosen by name, resolution and language, scales it, then runs
 * Initialize. Initialize schedules loading-screen removal and points the prefab's packed sprites
 * at the camera named UICamera. Gamepad navigation works over navButtonList: entries are found by
 * owner object, currentNav holds the highlighted one, the first gamepad activity highlights the
 * first visible entry and a touch clears it. A static isLoading flag, shared by every screen, lets
 * only one level load start until some screen's Initialize resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class UIBase : MonoBehaviour
{
    /// <summary>
    /// Base name of the prefab to load, set by subclasses; a name containing INGAMEHUD selects the
    /// in-game language suffix.
    /// </summary>
    protected string prefabName = string.Empty;
    /// <summary>
    /// When non-empty, this replaces prefabName and drops the resolution part of the path.
    /// </summary>
    protected string forcedPrefabName = string.Empty;
    
    protected GameObject prefabGO = null;
    protected Camera uiCamera = null;
    
    /// <summary>
    /// Seconds between Initialize and the scheduled HideLoadingScreen call.
    /// </summary>
    protected float loadingDelay = 1.0f;
    protected bool hasInitialized = false;
    /// <summary>
    /// When false, Initialize leaves loading screens in place.
    /// </summary>
    protected bool autoDestoryLoading = true;
    /// <summary>
    /// Lower bound for the x scale, applied only on screen resize; CreateFromResources uses the raw
    /// width ratio.
    /// </summary>
    protected float minWidthRatio = 0.01f;
    
    /// <summary>
    /// Holds UIButtonNavigation entries in registration order; FindNextNav picks the first active,
    /// visible entry, and owner lookups return the first match.
    /// </summary>
    protected ArrayList navButtonList = new ArrayList();
    protected int navIndex = 0;
    protected UIButtonNavigation currentNav = null;
    /// <summary>
    /// A single saved slot: a second push before a pop overwrites the entry saved first.
    /// </summary>
    private UIButtonNavigation m_pushedNav = null;
    
	public Camera UICamera
	{
		get
		{
			return this.uiCamera;
		}
	}
	
    /// <summary>
    /// Set once Initialize has run.
    /// </summary>
    [HideInInspector]
    public bool isInit = false;
    
    /// <summary>
    /// Called at the end of OnEnable and OnDisable, after the input callbacks are bound or unbound.
    /// </summary>
    protected abstract void OnEnableImpl();
    protected abstract void OnDisableImpl();
    
    /// <summary>
    /// Static, so it is shared by every screen: once a level load starts, further LoadLevelByName
    /// calls on any screen do nothing until some screen's Initialize clears it.
    /// </summary>
    private static bool isLoading = false;
    
    public virtual void Awake()
    {
        
    }
    
    public virtual void Start()
    {
        // Subclasses overriding Start must call this base version to get the resize hook and the
        // prefab load; OnDestroy removes the hook. Other loader types create nothing here, so
        // prefabGO stays null and Initialize is not called from this path.
        RRCore.Instance.onScreenResize += OnScreenResize;
        switch (CONST.UI_LOADER_TYPE)
        {
            case eUIResourceLoader.ResourcesDirectory:
            {
                CreateFromResources();
                break;
            }
            default:
            {
                break;
            }
        }
        
        // Nothing here turns multitouch back on; PauseMenuController, which does not run this
        // Start, turns it on again.
        UIManager.instance.isMultitouchEnabled = false;
    }
    
    public void OnDestroy()
    {
        RRCore.Instance.onScreenResize -= OnScreenResize;
    }
    
    public virtual void OnScreenResize()
    {
        CONST.RefreshScreenRatio();
        // Example: with a width ratio of 0.005 and the default floor, the x scale becomes 0.01;
        // the height ratio is used as is.
        if ((this.prefabGO != null) && (this.prefabGO.transform != null))
        {
            this.prefabGO.transform.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1.0f);
        }
    }
    
    protected virtual void CreateFromResources()
    {
        string prefabPath = string.Empty;

        // The path is the base path plus the name, then, unless a forced name is used, an
        // underscore and the resolution text, then a language suffix; only names containing
        // INGAMEHUD take the in-game suffix.
        if (forcedPrefabName != string.Empty)
        {
            prefabPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + 
                            forcedPrefabName +
                            GAME_SETTINGS.PrefabLanguageSuffix;
        }
        else if (prefabName.Contains("INGAMEHUD"))
        {
            prefabPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + prefabName + "_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.IngamePrefabLanguageSuffix;
        }
        else
        {
            prefabPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + prefabName + "_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        }

        // Instantiate throws when Resources.Load finds nothing and returns null, which sends
        // control to the catch. The fallback path is built from prefabName even when
        // forcedPrefabName was set, and a failure there is not caught, so Initialize would not
        // run.
        try
        {
            prefabGO = Instantiate(Resources.Load(prefabPath)) as GameObject;
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("Exception when creating resource:[" + prefabPath + "]\nException:" + ex.Message + "\nTrying to load 960 asset...");
            prefabPath = CONST.GetPrefabNameComplete(UIType.UIRetina, prefabName);
            Debug.Log(prefabPath);
            prefabGO = Instantiate(Resources.Load(prefabPath)) as GameObject;
        }
        
        // Scales by the current ratios with no minimum, unlike OnScreenResize.
        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);

        this.Initialize();
    }
    
    protected void HideLoadingScreen()
    {
        // Every loading screen controller in the scene is handled, not just one.
        RRLoadingScreenController[] controllers = (RRLoadingScreenController[])FindObjectsOfType(typeof(RRLoadingScreenController));
        
        for (int i = 0; i < controllers.Length; i++)
        {
            Renderer[] renderers = controllers[i].GetComponentsInChildren<Renderer>();
        
            foreach (Renderer loaderRenderer in renderers)
            {
                // Only renderers on objects whose names contain UIBackground or UILoadingIcon have
                // their shared materials' main textures unloaded before the controller's object is
                // destroyed.
                if (loaderRenderer.gameObject.name.Contains("UIBackground") || loaderRenderer.gameObject.name.Contains("UILoadingIcon"))
                {
                    foreach (Material loaderMat in loaderRenderer.sharedMaterials)
                    {
                        Debug.Log("Unloading: " + loaderMat.name);
                        Resources.UnloadAsset(loaderMat.mainTexture);
                    }
                }
            }
        
            Destroy(controllers[i].gameObject);
        }
    }
    
    protected virtual void OnEnable()
    {
        // Binding is skipped when there is no RRInput instance, but OnEnableImpl still runs.
        if (RRInput.Instance)
        {
            RRInput.Instance.BindListenToActivity( OnActivity );
            RRInput.Instance.BindListenToTouch( OnTouch );
        }
        OnEnableImpl();
    }
    
    protected virtual void OnDisable()
    {
        if (RRInput.Instance)
        {
            RRInput.Instance.UnbindListenToActivity( OnActivity );
            RRInput.Instance.UnbindListenToTouch( OnTouch );
        }
        OnDisableImpl();
    }
    
    protected virtual void OnActivity(bool everHadActivity) 
    {
        // Only the first input activity opens gamepad navigation; later activity is ignored here.
        if (everHadActivity)
        {
            return;
        }//just detected gamepad
        
        OnGamePadOpen();
    }
    
    protected virtual void OnTouch()
    {
        //touch detected, lowlight buttons
        OnGamePadClose();
    }
    
    protected virtual void OnGamePadOpen()
    {
        // Navigation starts only when entries exist, no popup blocks it and the current entry is
        // missing or inactive; an active current entry is left as it is.
        if ((this.navButtonList.Count > 0) && this.CanBeActiveNav() && !(this.CanUseCaurrentNav))
        {
            this.FindNextNav();
        }
        Debug.Log(navButtonList.Count);
    }
    
    public virtual void Initialize()
    {
        UIManager.instance.dragThreshold = 999999f;

        if (autoDestoryLoading)
		{
            // Invoked by method name, so renaming HideLoadingScreen would stop the loading screen
            // from being removed.
            Invoke("HideLoadingScreen", loadingDelay);
		}
        
        isInit = true;
        // Clears the shared load guard, so a new level load can start from any screen.
        isLoading = false;

        // Only the first camera named UICamera is used, prefabGO must be set by then, and inactive
        // packed sprites are included. If no camera has that name, uiCamera stays null and the
        // sprites are untouched.
        foreach (Camera aCam in Camera.allCameras)
        {
            if (aCam.name == "UICamera")
            {
                uiCamera = aCam;
                PackedSprite[] packedSprites = prefabGO.GetComponentsInChildren<PackedSprite>(true);
                foreach (PackedSprite sprite in packedSprites)
                {
                    sprite.RenderCamera = uiCamera;
                }
                break;
            }
        }
    }
    
	public virtual void Update()
	{
	
	}
	
	public void PlaySoundById(UISound id)
    {	
        // Does nothing when no sound controller exists.
        if (UISoundController.GetInstance() != null)
        {
            UISoundController.GetInstance().PlaySoundById(id);
        }
    }
    
    public IEnumerator LoadLevelByName(eGameState mode)
    {
        // Input is locked and progress is saved and committed before the game state changes and
        // the loading coroutine runs; a call made while a load is in progress returns without
        // doing anything.
        if (!isLoading)
        {
            isLoading = true;
            UIManager.instance.LockInput();
            
            PlayerProfile player = GameManager.Instance.Player;
            
            PlayerPrefsExt.SetInt(CONST.KEY_GAME_PROGRESS, player.Progress);
            PlayerPrefsExt.Save();
            RRLocalytics.CommitChanges();
            string levelName = GameManager.GetLevelName(mode);
            
            GameManager.Instance.GameState = mode;            
    
            yield return StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(levelName));
        }
    }
    
    public IEnumerator LoadLevelByName(string levelName)
    {
        if (!isLoading)
        {
            isLoading = true;
            // This overload blocks input through blockInput instead of LockInput, and keeps the
            // current game state when the level name maps to none.
            UIManager.instance.blockInput = true;
            
            PlayerProfile player = GameManager.Instance.Player;
            
            PlayerPrefsExt.SetInt(CONST.KEY_GAME_PROGRESS, player.Progress);
            PlayerPrefsExt.Save();
            RRLocalytics.CommitChanges();
            if (GameManager.GetLevelState(levelName) != eGameState.gamestate_none)
            {
                GameManager.Instance.GameState = GameManager.GetLevelState(levelName);    
            }
            else
            {
                Debug.LogWarning("Cannot find game state for level name [" + levelName + "]");
            }
            yield return StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(levelName));
        }
    }
    
    public void AddNavButton(GameObject ownerB, GameObject[] enabledNav, GameObject[] disabledNav, GameObject[] logicNav, GameObject[] physicNav, string callback, NavigationAction onLogicSelect = NavigationAction.HighLightItem, NavigationAction onLogicUnSelect = NavigationAction.HighLightItem)
    {
        // Duplicates are not checked; lookups by owner return the first entry added.
        UIButtonNavigation newNavButton = new UIButtonNavigation(ownerB, enabledNav, disabledNav, logicNav, physicNav, callback, onLogicSelect, onLogicUnSelect);
        navButtonList.Add(newNavButton);
    }
    
    public void ChangeNavCallBack(GameObject navGo, string newMethod)
    {
        // Does nothing when obj has no entry.
        UIButtonNavigation button = this.GetNavigationObject(navGo);
        if (button != null)
        {
            button.callBack = newMethod;
        }
    }
    
    public UIButtonNavigation GetNavigationObject(GameObject obj)
    {
        foreach (UIButtonNavigation navButton in navButtonList)
        {
            if (navButton.owner == obj)
            {
                return navButton;
            }
        }
        
        return null;
    }

    public UIButtonNavigation GetNavigationObject(GameObject obj, RRInput.eInputNavigation direction)
    {
        foreach (UIButtonNavigation navButton in navButtonList)
        {
            // Every entry with this owner is searched, but only in the list for the requested
            // direction, and the first target that TryUseForNavigation accepts wins. Example:
            // upNav holding A then B, with A hidden, returns B's entry. Null direction lists and
            // no match give null.
            if (navButton.owner == obj)
            {
                if (direction == RRInput.eInputNavigation.Up)
                {
                    if (navButton.upNav != null)
                    {
                        foreach (GameObject selObj in navButton.upNav)
                        {
                            var navObj = TryUseForNavigation(selObj);
                            if (navObj != null)
                            {
                                return navObj;
                            }
                        }
                    }
                }
                else if (direction == RRInput.eInputNavigation.Down)
                {
                    if (navButton.downNav != null)
                    {
                        foreach (GameObject selObj in navButton.downNav)
                        {
                            var navObj = TryUseForNavigation(selObj);
                            if (navObj != null)
                            {
                                return navObj;
                            }
                        }
                    }
                }
                else if (direction == RRInput.eInputNavigation.Left)
                {
                    if (navButton.leftNav != null)
                    {
                        foreach (GameObject selObj in navButton.leftNav)
                        {
                            var navObj = TryUseForNavigation(selObj);
                            if (navObj != null)
                            {
                                return navObj;
                            }
                        }
                    }
                }
                else if (direction == RRInput.eInputNavigation.Right)
                {
                    if (navButton.rigthNav != null)
                    {
                        foreach (GameObject selObj in navButton.rigthNav)
                        {
                            var navObj = TryUseForNavigation(selObj);
                            if (navObj != null)
                            {
                                return navObj;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }
    
    private UIButtonNavigation TryUseForNavigation(GameObject target)
    {
        // A target qualifies only if it is active, has a visible SpriteRoot and is itself
        // registered in navButtonList.
        if (target != null)
        {
            if (target.active)
            {
                SpriteRoot sprite = target.GetComponent<SpriteRoot>();
                if (sprite != null && !sprite.IsHidden())
                {
                    foreach (UIButtonNavigation navButton in navButtonList)
                    {
                        if (target == navButton.owner)
                        {
                            return navButton;
                        }
                    }
                }
            }
        }
        return null;
    }
    
    protected bool CanUseCaurrentNav
    {
        get
        {
            if (currentNav != null && currentNav.owner != null)
            {
                // True only for a current entry whose owner exists and is active; visibility is
                // not checked here.
                if (currentNav.owner.active)
                {
                    return true;
                }
            }
            return false;
        }
    }
    
    protected bool CanUseNav(UIButtonNavigation navItem)
    {
        if (navItem != null && navItem.owner != null)
        {
            if (navItem.owner.active)
            {
                return true;
            }
        }
        return false;
    }
    
    protected void SetUIControlState(GameObject target, bool active)
    {
        // The component checks run in order: a UIButton wins over a slider, and a slider over a
        // toggle button; other controls only log a warning.
        UIButton btn = target.GetComponent<UIButton>();
        UISlider slider =  target.GetComponent<UISlider>();
        UIStateToggleBtn btnState =  target.GetComponent<UIStateToggleBtn>();
        
        if (active)
        {
            if (btn)
            {
                target.SendMessage("SetControlState", (int)UIButton.CONTROL_STATE.OVER, SendMessageOptions.DontRequireReceiver);
                target.BroadcastMessage("SetHover", SendMessageOptions.DontRequireReceiver);
            }
            else if (slider)
            {
                // A slider needs a child named after itself followed by " - Knob", and that knob,
                // not the slider, receives the state.
                GameObject btnKnob = target.transform.Find(target.name + " - Knob").gameObject;
                btnKnob.SendMessage("SetControlState", (int)UIButton.CONTROL_STATE.OVER, SendMessageOptions.DontRequireReceiver);
            }
            else if (btnState)
            {
                btnState.SetToggleState("ON");
            }
            else
            {
                Debug.LogWarning("UIButton, UISlider and UIStateToggleBtn are handled only!");
            }
        }
        else
        {
            if (btn)
            {
                target.SendMessage("SetControlState", (int)UIButton.CONTROL_STATE.NORMAL, SendMessageOptions.DontRequireReceiver);
                target.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
            }
            else if (slider)
            {
                GameObject btnKnob = target.transform.Find(target.name + " - Knob").gameObject;
                btnKnob.SendMessage("SetControlState", (int)UIButton.CONTROL_STATE.NORMAL, SendMessageOptions.DontRequireReceiver);
            }
            else if (btnState)
            {
                btnState.SetToggleState("OFF");
            }
            else
            {
                Debug.LogWarning("UIButton, UISlider and UIStateToggleBtn are handled only!");
            }   
        }
    }
    
    private void SelectNavItem(UIButtonNavigation navItem)
    {
        if (CanUseNav(navItem))
	    {
            // HighLightItem only highlights; SelectItem also sends the callback name as a message
            // to this screen's GameObject, so a method of that name must exist there.
            if (navItem.selectionAction == NavigationAction.HighLightItem)
            {
                SetUIControlState(navItem.owner, true);
            }
            else if (navItem.selectionAction == NavigationAction.SelectItem)
            {
                SetUIControlState(navItem.owner, true);
                this.SendMessage(navItem.callBack);
            }
        }        
    }
    
    private void DeSelectNavItem(UIButtonNavigation navItem)
    {
        if (CanUseNav(navItem))
	    {
            if (navItem.deSelectionAction == NavigationAction.HighLightItem)
            {
                SetUIControlState(navItem.owner, true);
            }
            else if (navItem.deSelectionAction == NavigationAction.SelectItem)
            {
                SetUIControlState(navItem.owner, true);
                this.SendMessage(navItem.callBack);
            }
        }   
    }
    
    protected void OnXperiaUpdate()
    {
        // Reapplies the highlight to the current entry when it is usable.
        if (this.CanUseCaurrentNav)
        {
            this.SetUIControlState(currentNav.owner, true);
        }
    }
    
    protected virtual void OnGamePadClose()
    {
        ItemDeselect();
    }
    
    protected void ItemDeselect()
    {
        // currentNav is cleared only when it was usable; an entry with an inactive owner stays
        // set.
        if (this.CanUseCaurrentNav)
        {
            this.SetUIControlState(currentNav.owner, false);
            this.currentNav = null;
        }
    }
    
    protected void PushNavBy(GameObject newOwner)//cant push with dissmissing last item
    {
        // An unusable current entry is not saved, so m_pushedNav keeps whatever it held before.
        if (this.CanUseCaurrentNav)
        {
            m_pushedNav = this.currentNav;
            this.SetUIControlState(m_pushedNav.owner, false);
        }
        
        if (newOwner != null)
        {
            this.SetNavBy(newOwner);
        }
    }
    
    protected void PopNav()
    {
        // Restores the saved entry when its owner is still active; otherwise the first visible
        // entry is chosen and the saved slot is kept.
        if ((m_pushedNav != null) && (m_pushedNav.owner.active))
        {
            this.currentNav = m_pushedNav;
            this.SetUIControlState(m_pushedNav.owner, true);
            this.m_pushedNav = null;
        }
        else
        {
            this.FindNextNav();
        }
    }
    
    protected void SetNavBy(GameObject obj)
    {
        // If obj is not registered, inactive or hidden, currentNav stays unchanged.
        foreach (UIButtonNavigation navButton in navButtonList)
        {
            if (navButton.owner != null)
            {
                if ((navButton.owner.active) && (navButton.owner == obj))
                {
                    SpriteRoot sprite = navButton.owner.GetComponent<SpriteRoot>();
                    if ((sprite != null) && (!sprite.IsHidden()))
                    {
                        this.currentNav = navButton;
                        this.SetUIControlState(this.currentNav.owner, true);
                        break;
                    }
                }
            }
        }
    }
    
    protected virtual void FindNextNav()
    {
        // Picks the first entry in list order whose owner is active and has a visible SpriteRoot;
        // the previous current entry is not set back to normal here.
        foreach (UIButtonNavigation navButton in navButtonList)
        {
            if (navButton.owner != null)
            {
                if (navButton.owner.active)
                {
                    SpriteRoot sprite = navButton.owner.GetComponent<SpriteRoot>();
                    if ((sprite != null) && (!sprite.IsHidden()))
                    {
                        this.currentNav = navButton;
                        this.SetUIControlState(this.currentNav.owner, true);
                        break;
                    }
                }
            }
        }
    }

    protected virtual bool CanBeActiveNav()
    {
        // Without a PopUpController instance this returns false, which keeps OnGamePadOpen from
        // selecting anything.
        if (PopUpController.INSTANCE != null)
        {
            return (!PopUpController.INSTANCE.IsPopupActive(false));
        }
        
        return false;
    }
}
