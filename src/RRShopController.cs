/*
 * Runs the cash shop screen. It loads the SHOP prefab, shows the player's money and name, and
 * hooks eight bundle buttons and a back button into a grid for gamepad navigation. Each bundle
 * handler records its product key in m_lastSelected, and ProcessPurchase then sends that key to
 * the store plugin chosen by CONST.ANDROID_TARGET. Store results come back through static events,
 * which OnEnableImpl subscribes and OnDisableImpl removes. A success refreshes the profile text
 * one second later with a cash sound, and a failure is logged and reported to analytics.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Groups three string keys for a bundle's title, description and item list. The constructor stores
/// them as given, with no checks for null or empty values.
/// </summary>
public struct sBundleInfo
{
	public string m_itemTitleKey;
	public string m_itemDescKey;
	public string m_itemListKey;

	public sBundleInfo(string titleKey, string descKey, string listKey)
	{
		m_itemTitleKey = titleKey;
		m_itemDescKey = descKey;
		m_itemListKey = listKey;
	}
}

public class RRShopController : UIBase
{
	float xOffSet = 20f;
  float simulationTime = 1.0f;

  private GameObject m_cashPanel = null;
  private GameObject m_backGO = null;
  private GameObject m_continueGO = null;
  private int m_itemIndex = 0;
  /// <summary>
  /// Becomes true after a successful purchase so that ConfigProfile plays the cash-gain sound.
  /// Nothing here sets it back to false, so every later ConfigProfile call on this screen also
  /// plays the sound.
  /// </summary>
  private bool m_playSound = false;

  /// <summary>
  /// Product key of the bundle most recently chosen, and empty until one is picked. ProcessPurchase
  /// sends it to the store and purchaseFailed reports it, so each handler must set it before
  /// calling ProcessPurchase.
  /// </summary>
  private string m_lastSelected = string.Empty;

  public override void Awake()
  {
    // Assigned before base.Awake runs, so the name is already set for any base setup that reads
    // it.
    prefabName = "SHOP";
    base.Awake();
  }

	// Use this for initialization
	public override void Start ()
  {
    base.Start();
	}

  public override void Initialize()
	{
    Debug.Log("override -> Initialize");

    base.Initialize();

    // ConfigButtons searches for the bundle buttons under this panel, so the panel must be found
    // first. FindChild returns null for a missing path, and reading .gameObject from that null
    // throws.
    m_cashPanel = prefabGO.transform.FindChild( "UIGetmorecashPanel" ).gameObject;

    // initialise profile
    ConfigProfile();

    // initialise buttons
    ConfigButtons();

    // Runs after ConfigButtons, so the navigation grid is already registered when gamepad mode may
    // be entered.
    InitialSimulation();
	}

  protected override void OnEnableImpl()
  {
    // Each subscription here is removed one-for-one in OnDisableImpl. A handler added here without
    // a matching removal there keeps the static event pointing at this screen after it is
    // disabled.
    IAPController.purchaseItemDoneEvent += purchaseDone;
    AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
    AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
    GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;

    // Navigate moves the focus, OK activates the focused entry, and both cancel and the device
    // back key go to OnBack.
    RRInput.Instance.BindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
    RRInput.Instance.BindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
    RRInput.Instance.BindUpdateEvent(new RRControllerBase.RRControllerEvent(OnXperiaUpdate));
    RRInput.Instance.BindCancelEvent(new RRControllerBase.RRControllerEvent(OnBack));

    // for xperia play
    RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnBack));
  }

  protected override void OnDisableImpl()
  {
    IAPController.purchaseItemDoneEvent -= purchaseDone;
    AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
    AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
    GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;

    RRInput.Instance.UnbindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
    RRInput.Instance.UnbindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
    RRInput.Instance.UnbindUpdateEvent(new RRControllerBase.RRControllerEvent(OnXperiaUpdate));
    RRInput.Instance.UnbindCancelEvent(new RRControllerBase.RRControllerEvent(OnBack));

    // for xperia play
    RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnBack));
  }

  private void OnItemSelect()
  {
    if (CanUseCaurrentNav && CanBeActiveNav())
    {
      // Sends the callBack name as a Unity message to this GameObject. The name must match a
      // method such as OnPackage3 on one of its components.
      SendMessage(currentNav.callBack);
    }
  }

  private void OnChangeNavigation(RRInput.eInputNavigation direction)
  {
    if (CanUseCaurrentNav && CanBeActiveNav() && (navButtonList.Count > 0))
    {
      // Looks up the neighbour that AddNavButton registered for this direction. When there is
      // none, the else branch logs it and the focus stays where it is.
      UIButtonNavigation newNav = GetNavigationObject(currentNav.owner, direction);

      if (newNav != null)
      {
        // Toggle buttons keep their own visual state, so only a plain button is unhighlighted when
        // the focus leaves it.
        UIStateToggleBtn isToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();

        if (isToggle != null)
        {
        }
        else
        {
          SetUIControlState(currentNav.owner, false);
        }

        currentNav = newNav;

        UIStateToggleBtn isCurrentToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();

        // Moving from one toggle to another also activates the new one. A plain button only gets
        // highlighted.
        if (isCurrentToggle != null)
        {
          if (isToggle != null)
          {
            OnItemSelect();
          }
        }
        else
        {
          SetUIControlState(currentNav.owner, true);
        }
      }
      else
      {
        print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
      }
    }
  }

  private void ConfigProfile()
  {
    GameObject objTemp = null;
    SpriteText visualComponent = null;

    objTemp = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
    visualComponent = objTemp.GetComponent<SpriteText>();
    // N0 writes whole numbers with group separators, so 1234567 appears as 1,234,567 under an
    // English culture.
    visualComponent.Text = GameManager.Instance.Player.Money.ToString("N0");

    objTemp = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
    visualComponent = objTemp.GetComponent<SpriteText>();
    visualComponent.Text = GameManager.Instance.Player.Name;

    if (m_playSound)
    {
      PlaySoundById(UISound.CASH_GAIN);
    }
  }

  /// <summary>
  /// Each bundle button is told to call its OnPackageN method by name when clicked. The back button
  /// and the eight bundles are then registered as a navigation grid.
  /// </summary>
  private void ConfigButtons()
  {

    GameObject temp = null;
    UIButton tempScript = null;

    // PACKAGE 1
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/1_UIInAppSparechangeBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage1";
    GameObject myPackage1 = temp;

    // PACKAGE 2
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/2_UIInAppPiggybankBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage2";
    GameObject myPackage2 = temp;

    // PACKAGE 3
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/3_UIInAppPocketmoneyBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage3";
    GameObject myPackage3 = temp;

    // PACKAGE 4
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/4_UIInAppStockofcashBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage4";
    GameObject myPackage4 = temp;

    // PACKAGE 5
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/5_UIInAppBagofcashBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage5";
    GameObject myPackage5 = temp;

    // PACKAGE 6
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/6_UIInAppBrifcaseBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage6";
    GameObject myPackage6 = temp;

    // PACKAGE 7
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/7_UIInAppBankvaultBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage7";
    GameObject myPackage7 = temp;

    // PACKAGE 8
    temp = m_cashPanel.transform.FindChild("UIButtonLayer/8_UIInAppUnlimitedcashBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnPackage8";
    GameObject myPackage8 = temp;

    // BACK BUTTON
    temp = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    tempScript.scriptWithMethodToInvoke = this;
    tempScript.methodToInvoke = "OnBack";
    m_backGO = temp;
    GameObject myBack = temp;

    // FORWARD BUTTON
    temp = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;

    tempScript = temp.GetComponent<UIButton>();
    // The forward arrow is hidden and never passed to AddNavButton, so navigation can't reach it.
    tempScript.Hide(true);

    // From the neighbour pattern, the arguments after the owner read as left, right, up and down.
    // Bundles 1 to 4 form the top row and bundles 5 to 8 the bottom row. Every bottom bundle leads
    // down to back, and up from back always goes to bundle 5.
    AddNavButton(myBack, 
                 null,null,
                 new GameObject[]{myPackage5},
                 null , "OnBack");

    AddNavButton(myPackage1,
                  null,new GameObject[]{myPackage2},
                  null  , new GameObject[]{myPackage5},"OnPackage1");

    AddNavButton(myPackage2, 
                 new GameObject[]{myPackage1},new GameObject[]{myPackage3},
                 null , new GameObject[]{myPackage6}, "OnPackage2");

    AddNavButton(myPackage3, 
                 new GameObject[]{myPackage2},new GameObject[]{myPackage4},
                 null , new GameObject[]{myPackage7},"OnPackage3" );

    AddNavButton(myPackage4, 
                 new GameObject[]{myPackage3},null,
                 null , new GameObject[]{myPackage8},"OnPackage4" );

    AddNavButton(myPackage5, 
                 null,new GameObject[]{myPackage6},
                 new GameObject[]{myPackage1} , new GameObject[]{myBack},"OnPackage5" );

    AddNavButton(myPackage6, 
                 new GameObject[]{myPackage5}, new GameObject[]{myPackage7},
                 new GameObject[]{myPackage2} , new GameObject[]{myBack},"OnPackage6" );

    AddNavButton(myPackage7, 
                 new GameObject[]{myPackage6}, new GameObject[]{myPackage8},
                 new GameObject[]{myPackage3} , new GameObject[]{myBack}, "OnPackage7" );

    AddNavButton(myPackage8, 
                 new GameObject[]{myPackage7}, null,
                 new GameObject[]{myPackage4} , new GameObject[]{myBack},"OnPackage8" );
  }

  private void OnBack()
  {
    // When a popup is open, back closes it: a FIRST_POPUP is confirmed with OnDone, and any other
    // type is cancelled.
    if (PopUpController.INSTANCE.IsPopupActive())
    {
      PopupType type = PopUpController.INSTANCE.currentPopUp;

      switch (type)
      {
        case PopupType.FIRST_POPUP:
          PopUpController.INSTANCE.OnDone();
          break;

        default:
          PopUpController.INSTANCE.OnCancel();
          break;
      }
    }
    else
    {
      if (!PopUpController.INSTANCE.IsPopupActive())
      {
        PlaySoundById( UISound.BACK_SOUND );

        // Returns to the scene saved under KEY_PREV_SCENE. If no scene was saved, it falls back to
        // the current scene, which reloads this one.
        string tmpLevelName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
        StartCoroutine(LoadLevelByName(tmpLevelName));
      }
      else
      {
        PlaySoundById(UISound.LOCKED_UPGRADE);
      }
    }
  }

  /// <summary>
  /// Each bundle handler follows the same steps: a click sound, recording the bundle key, then the
  /// purchase calls. Only the key differs between them.
  /// </summary>
  private void OnPackage1()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    m_lastSelected = KEYS.BUNDLE1;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage2()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    m_lastSelected = KEYS.BUNDLE2;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage3()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    m_lastSelected = KEYS.BUNDLE3;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage4()
  {
    PlaySoundById(UISound.EXTRA_SOUND);
    
    m_lastSelected = KEYS.BUNDLE4;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage5()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    m_lastSelected = KEYS.BUNDLE5;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage6()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    m_lastSelected = KEYS.BUNDLE6;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage7()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    m_lastSelected = KEYS.BUNDLE7;
    StartPurchase();
    ProcessPurchase();
  }

  private void OnPackage8()
  {
    PlaySoundById(UISound.EXTRA_SOUND);

    // When bundle 8's saved flag is 1 on the Google target, a success is sent straight to
    // IAPController and the store is skipped. Activepopup is set just as a real purchase would set
    // it. A flag of 0, or any other target, goes through a normal purchase.
    int iPackage8 = PlayerPrefsExt.GetInt(KEYS.BUNDLE8, 0);
    if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Google && iPackage8 == 1)
    {
      PluginsController.Activepopup = true;
      IAPController.INSTANCE.purchaseSuccessful(KEYS.BUNDLE8, string.Empty, 1);
      return;
    }

    m_lastSelected = KEYS.BUNDLE8;
    StartPurchase();
    ProcessPurchase();
  }

  /// <summary>
  /// Yields one frame, so the level loads on the next frame and not inside the input callback.
  /// </summary>
  private IEnumerator LoadLevelByName(string levelName)
  {
    yield return null;
    Application.LoadLevel(levelName);
  }



	#region Google business
  /// <summary>
  /// Called for IAPController's purchaseItemDoneEvent with the product id, which is passed on as a
  /// success.
  /// </summary>
  void purchaseDone (string productId)
  {
    purchaseSuccessful(productId);
  }

  /// <summary>
  /// Tags an analytics event, then calls ConfigProfile by name after one second. Renaming
  /// ConfigProfile breaks this call without any compile error, and the text shows whatever
  /// Player.Money holds when the call runs.
  /// </summary>
  void purchaseSuccessful(string productIdentifier, string receipt = "", int quantity = 1)
  {
    RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SpeedShop.ToString(),
                                        eLocalyticsKey.IAPPurchased.ToString(),
                                        productIdentifier);

    m_playSound = true;
    Invoke("ConfigProfile", 1.0f);

    EndPurchase();
  }

  void purchaseFailed(string error)
  {
    // Reports m_lastSelected and not the failed product id, so the event names whichever bundle
    // was picked last.
    RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SpeedShop.ToString(),
                                        eLocalyticsKey.IAPFailed.ToString(),
                                        m_lastSelected);

    Debug.Log("purchase failed with error: " + error);
    EndPurchase();
  }

  void purchaseCancelled(string error)
  {
    Debug.Log("purchase cancelled with error: " + error);
    EndPurchase();
  }

  void purchaseSucceededEvent(GooglePurchase purchase)
  {
    Debug.Log("purchaseSucceededEvent: " + purchase.productId + ", payload: " + purchase.developerPayload);
    purchaseSuccessful(purchase.productId, "");
  }

  void purchaseFailedEvent(string reason)
  {
    Debug.Log("purchaseFailedEvent: " + reason);
    purchaseFailed(reason);
  }
  #endregion

  #region Amazon business

  void purchaseSuccessfulEvent(AmazonReceipt receipt)
  {
    Debug.Log("purchaseSuccessfulEvent: " + receipt);
    // The receipt's sku is used as the product id, and its token is passed in the receipt slot.
    purchaseSuccessful(receipt.sku, receipt.token);
  }

  #endregion

  #region UI
  void InitialSimulation()
  {
    // Enters gamepad mode only if a controller is already active when the screen opens. Otherwise
    // nothing happens here.
    if (RRInput.AnyActiveController())
    {
      OnGamePadOpen();
    }
  }
  #endregion

  void ProcessPurchase()
  {
    // Set before any store call, on every path through this method.
    PluginsController.Activepopup = true;

    if (CONST.IAB_SUPPORTED == true)
    {
      if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Google)
      {
        GoogleIAB.purchaseProduct(m_lastSelected);
      }
      else if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Amazon)
      {
        Debug.Log("SKU: " + m_lastSelected);

        AmazonIAP.initiatePurchaseRequest(m_lastSelected);
      }
      else
      {
        Debug.Log("IAB Platfrom not found!");
      }
    }
    else
    {
      // When IAB is not supported, the click asks PluginsController to reinitialize and starts no
      // purchase.
      PluginsController.INSTANCE.ReInitializeIAP();
    }

    // Tagged on every path, including when no store call was made.
    RRLocalytics.TagEventWithAttributes(eLocalyticsEventTag.SpeedShop.ToString(),
                                         eLocalyticsKey.IAPSelected.ToString(),
                                         m_lastSelected);
  }

  void StartPurchase()
  {

  }

  void EndPurchase()
  {
  }
}
