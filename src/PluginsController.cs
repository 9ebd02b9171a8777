/*
 * Sets up the Android store, social, analytics, review, ad and game-service plugins once per run,
 * and keeps one persistent component that receives their callbacks. Awake stores the instance and
 * keeps it across scene loads, Start subscribes it to plugin events, and the static Initialize
 * must run after Awake because its Amazon branch calls into INSTANCE. CONST.ANDROID_TARGET chooses
 * the Google Play or Amazon path, and CONST.APP_TYPE chooses nine product bundles for lite builds
 * and eight otherwise. CONST.IAB_SUPPORTED is set by the billing callbacks and read by RestoreIAP.
 * Focus changes pause or resume Time.timeScale depending on the loaded scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;


public class PluginsController : MonoBehaviour
{
    public static bool Activepopup = false;
    public static bool hasInitialized = false;
    /// <summary>
    /// Comma-joined product ids, starting with eight bundles; SyncLitePlugin is the only code here
    /// that replaces it, with a nine-bundle list.
    /// </summary>
    public static string productIdentifiers = KEYS.BUNDLE1 + "," + KEYS.BUNDLE2 + "," + KEYS.BUNDLE3 + "," + KEYS.BUNDLE4 + "," + KEYS.BUNDLE5 + "," + KEYS.BUNDLE6 + "," + KEYS.BUNDLE7 + "," + KEYS.BUNDLE8;

    /// <summary>
    /// Set in Awake. It stays null until an instance exists, so Initialize's Amazon path needs a
    /// live PluginsController first.
    /// </summary>
    public static PluginsController INSTANCE = null;

    /// <summary>
    /// Rebuilds the joined id string with BUNDLE9 appended, matching the nine-item lists used for
    /// lite builds elsewhere in this class.
    /// </summary>
    public static void SyncLitePlugin() {
        productIdentifiers = KEYS.BUNDLE1 + "," + KEYS.BUNDLE2 + "," + KEYS.BUNDLE3 + "," + KEYS.BUNDLE4 + "," + KEYS.BUNDLE5 + "," + KEYS.BUNDLE6 + "," + KEYS.BUNDLE7 + "," + KEYS.BUNDLE8 + "," + KEYS.BUNDLE9;
    }

    bool m_tokenSent = false;


    void Awake()
    {
        // The most recently awakened instance wins. A second copy created after a scene reload
        // would overwrite this reference.
        INSTANCE = this;
        // Keeps the event subscriptions made in Start alive across scene loads, since they are
        // never removed.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Subscriptions happen here rather than in Awake. Plugin events raised before this object's
    /// first frame are not received by these handlers.
    /// </summary>
    void Start()
    {
        #region GOOGLEIAB
        /// Listens to all the IAB events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            #endregion GOOGLEIAB

        #region AMAZONIAB
        // Listen to all the available events
        AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
        AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
        AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
        AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
            #endregion AMAZONIAB

        #region FACEBOOK
        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        FacebookManager.loginFailedEvent += loginFailedEvent;
            #endregion FACEBOOK

        #region TWITTER
        TwitterManager.loginSucceededEvent += loginSucceeded;
        TwitterManager.loginFailedEvent += loginFailed;
            #endregion TWITTER

        // OnFocusChange decides per scene whether losing or regaining focus changes the game's
        // time scale.
        RRInput.Instance.BindFocusEvent(OnFocusChange);
    }

    /// <summary>
    /// Static, so callers need no instance. The hasInitialized guard makes the heavy setup run at
    /// most once per process, and later calls only take the cloud-message branch.
    /// </summary>
    public static void Initialize()
    {
        if(!hasInitialized)
        {
            Activepopup = false;

                RRLocalytics.Initialize();

                #region FACEBOOK
                FacebookAndroid.init(true);
                #endregion FACEBOOK

            #region TWITTER
            TwitterAndroid.init(KEYS.TW_KEY, KEYS.TW_SECRET);
            #endregion TWITTER

            // Equality, not "at least": with SHOW_POP_UP_AFTER at 5, the review prompt is
            // requested on run count 5 only, and never on runs 4 or 6.
            if (CONST.APP_RUN_COUNT == CONST.SHOW_POP_UP_AFTER) {
                EtceteraAndroid.askForReviewNow(Language.Get("popup_rate_title"), Language.Get("popup_rate_message"), false);
            }

            // Only the two listed targets do store or game-service setup. Any other target value
            // skips both and continues to the ad setup.
            switch(CONST.ANDROID_TARGET)
            {
                case CONST.AndroidTarget.GooglePlay:
                    #region GOOGLEIAB
                    // Prepare Plugin
                    GoogleIAB.init(KEYS.BASE64_PUBLIC_KEY);
                    #endregion GOOGLEIAB

                    #region GOOGLEPLAYGAMESERVICES
                    // Google Play Games Services
                    PlayGameServices.authenticate();

                    // restyle our toasts to better match the theme of our game
                    PlayGameServices.setWelcomeBackToastSettings(GPGToastPlacement.Top, 10);
                    PlayGameServices.setAchievementToastSettings(GPGToastPlacement.Top, 10);
                    #endregion GOOGLEPLAYGAMESERVICES
                    break;
                case CONST.AndroidTarget.Amazon:
                    #region AMAZONGAMECIRCLE
                    // GameCircleManager must be on a scene object before AGSClient is initialised
                    // through INSTANCE on the next lines.
                    GameObject gameCircleGO = new GameObject("GameCircleManager");
                    gameCircleGO.AddComponent<GameCircleManager>();
                    INSTANCE.InitializeGameCircle();
                    #endregion AMAZONGAMECIRCLE

                    #region AMAZONIAB
                    // Prepare
                    GameObject amazonIABGO = new GameObject();
                    // The lite/full split picks which product ids Amazon is asked to describe.
                    // Lite adds BUNDLE9 to the eight shared bundles.
                    amazonIABGO.AddComponent<AmazonIAPManager>();
                    if (CONST.APP_TYPE == eAppType.lite) {
                        AmazonIAP.initiateItemDataRequest(new string[]
                        {
                            KEYS.BUNDLE1,
                            KEYS.BUNDLE2,
                            KEYS.BUNDLE3,
                            KEYS.BUNDLE4,
                            KEYS.BUNDLE5,
                            KEYS.BUNDLE6,
                            KEYS.BUNDLE7,
                            KEYS.BUNDLE8,
                            KEYS.BUNDLE9
                        });
                    }
                    else
                    {
                        AmazonIAP.initiateItemDataRequest(new string[]
                        {
                            KEYS.BUNDLE1,
                            KEYS.BUNDLE2,
                            KEYS.BUNDLE3,
                            KEYS.BUNDLE4,
                            KEYS.BUNDLE5,
                            KEYS.BUNDLE6,
                            KEYS.BUNDLE7,
                            KEYS.BUNDLE8
                        });
                    }
                    #endregion AMAZONIAB
                    break;
            }
      
            // Only lite builds create the ad object; it is made at runtime, so no ad component
            // exists in full builds.
            if (CONST.APP_TYPE == eAppType.lite)
            {
                // Ads Controller
                GameObject go = new GameObject("_AdSystem");
                RRAndroidAdController adController = (RRAndroidAdController)go.AddComponent(typeof(RRAndroidAdController));
                adController.Initialize();
            }

            // Set only after every step above finishes. If any call throws, the next Initialize
            // call repeats the whole setup.
            hasInitialized = true;
        }

        else if(CONST.ANDROID_TARGET == CONST.AndroidTarget.GooglePlay && GoogleCloudMessage.IsCacheExpire())
        {
            // Reached only on repeat calls, when Google Play is the target and
            // GoogleCloudMessage.IsCacheExpire returns true.
            GoogleCloudMessage.Register();  
        }
    }

    /// <summary>
    /// Repeats just the store part of Initialize. For Google Play a fresh init leads back to
    /// billingSupportedEvent, which then queries the inventory.
    /// </summary>
    public void ReInitializeIAP() {
        switch (CONST.ANDROID_TARGET) {
        case CONST.AndroidTarget.GooglePlay:
            #region GOOGLEIAB
            // Prepare Plugin
            GoogleIAB.init(KEYS.BASE64_PUBLIC_KEY);
            #endregion GOOGLEIAB
            break;
        case CONST.AndroidTarget.Amazon:
            #region AMAZONIAB
            // Prepare
            if (CONST.APP_TYPE == eAppType.lite) {
                AmazonIAP.initiateItemDataRequest(new string[]
                {
                    KEYS.BUNDLE1,
                    KEYS.BUNDLE2,
                    KEYS.BUNDLE3,
                    KEYS.BUNDLE4,
                    KEYS.BUNDLE5,
                    KEYS.BUNDLE6,
                    KEYS.BUNDLE7,
                    KEYS.BUNDLE8,
                    KEYS.BUNDLE9
                });
            }
            else
            {
                AmazonIAP.initiateItemDataRequest(new string[]
                {
                    KEYS.BUNDLE1,
                    KEYS.BUNDLE2,
                    KEYS.BUNDLE3,
                    KEYS.BUNDLE4,
                    KEYS.BUNDLE5,
                    KEYS.BUNDLE6,
                    KEYS.BUNDLE7,
                    KEYS.BUNDLE8
                });
            }
            #endregion AMAZONIAB
            break;
        }
    }

    public void RestoreIAP() {
        // IAB_SUPPORTED is set only by billingSupportedEvent or onSdkAvailableEvent. Until one of
        // them fires, a restore falls through to re-initialising the store instead.
        if (CONST.IAB_SUPPORTED) {
            if (CONST.ANDROID_TARGET == CONST.AndroidTarget.GooglePlay) {
                #region GOOGLEIAB
                // Restore
                string[] productIdentifiers = null;
                // A local array that shadows the static comma-joined productIdentifiers field for
                // the rest of this block.
                if (CONST.APP_TYPE == eAppType.lite) {
                        productIdentifiers = new string[]
                        {
                            KEYS.BUNDLE1,
                            KEYS.BUNDLE2,
                            KEYS.BUNDLE3,
                            KEYS.BUNDLE4,
                            KEYS.BUNDLE5,
                            KEYS.BUNDLE6,
                            KEYS.BUNDLE7,
                            KEYS.BUNDLE8,
                            KEYS.BUNDLE9
                        };
                }
                else
                {
                        productIdentifiers = new string[]
                        {
                            KEYS.BUNDLE1,
                            KEYS.BUNDLE2,
                        KEYS.BUNDLE3,
                        KEYS.BUNDLE4,
                        KEYS.BUNDLE5,
                        KEYS.BUNDLE6,
                        KEYS.BUNDLE7,
                        KEYS.BUNDLE8
                        };
                }
                // Asks Google Play for the listed products and owned purchases; results arrive
                // through other GoogleIABManager events, not this method.
                GoogleIAB.queryInventory(productIdentifiers);
                #endregion GOOGLEIAB
            }
            else if(CONST.ANDROID_TARGET == CONST.AndroidTarget.Amazon){
                #region AMAZONIAB
                // Prepare
                    if (CONST.APP_TYPE == eAppType.lite) {
                        AmazonIAP.initiateItemDataRequest(new string[]
                        {
                            KEYS.BUNDLE1,
                            KEYS.BUNDLE2,
                            KEYS.BUNDLE3,
                            KEYS.BUNDLE4,
                            KEYS.BUNDLE5,
                            KEYS.BUNDLE6,
                            KEYS.BUNDLE7,
                            KEYS.BUNDLE8,
                            KEYS.BUNDLE9
                        });
                    }
                    else
                    {
                        AmazonIAP.initiateItemDataRequest(new string[]
                        {
                            KEYS.BUNDLE1,
                            KEYS.BUNDLE2,
                            KEYS.BUNDLE3,
                            KEYS.BUNDLE4,
                            KEYS.BUNDLE5,
                            KEYS.BUNDLE6,
                            KEYS.BUNDLE7,
                            KEYS.BUNDLE8
                        });
                    }
                    #endregion AMAZONIAB
            }
        }
        else {
            // Without billing confirmed, a restore request becomes a fresh store init. On Google
            // Play the inventory query then happens in billingSupportedEvent once support is
            // reported.
            ReInitializeIAP();
        }

    }

    #region GOOGLEIAB
    /*
    * List of available event handlers for the IAB: These events can be fired in response to
    * to calls made to the plugin, or can occur at any moment due to external events.
    */
    private void billingSupportedEvent() {
        Debug.Log("billingSupportedEvent! ");
        // Marks billing as usable before the query, so a later RestoreIAP call takes the direct
        // query path.
        CONST.IAB_SUPPORTED = true;
            #region GOOGLEIAB
            // Restore
            string[] productIdentifiers = null;
            if (CONST.APP_TYPE == eAppType.lite)
            {
                productIdentifiers = new string[]
                {
                    KEYS.BUNDLE1,
                    KEYS.BUNDLE2,
                    KEYS.BUNDLE3,
                    KEYS.BUNDLE4,
                    KEYS.BUNDLE5,
                    KEYS.BUNDLE6,
                    KEYS.BUNDLE7,
                    KEYS.BUNDLE8,
                    KEYS.BUNDLE9
                };
            }
            else
            {
                productIdentifiers = new string[]
                {
                    KEYS.BUNDLE1,
                    KEYS.BUNDLE2,
                    KEYS.BUNDLE3,
                    KEYS.BUNDLE4,
                    KEYS.BUNDLE5,
                    KEYS.BUNDLE6,
                    KEYS.BUNDLE7,
                    KEYS.BUNDLE8
                };
            }
            // Enabled before the inventory query so the purchases that query returns have their
            // signatures checked by the plugin.
            GoogleIAB.setAutoVerifySignatures(true);
            GoogleIAB.queryInventory(productIdentifiers);
            #endregion GOOGLEIAB
    }

    private void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    #endregion GOOGLEIAB

    #region AMAZONIAB
    /*
    * List of available event handlers for the IAB: These events can be fired in response to
    * to calls made to the plugin, or can occur at any moment due to external events.
    */

    private void onSdkAvailableEvent( bool isTestMode ) {
        Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
        // The Amazon counterpart of billingSupportedEvent. It only sets the flag and starts no
        // query, because Initialize already requested item data.
        CONST.IAB_SUPPORTED = true;
    }


    private void onGetUserIdResponseEvent( string userId ) {
        Debug.Log("onGetUserIdResponseEvent: " + userId);
    }


    private void itemDataRequestFailedEvent() {
        Debug.Log("itemDataRequestFailedEvent");
    }


    private void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems ) {
        // Only logs counts. Item prices and availability from Amazon are not stored by this class.
        Debug.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
    }

    #endregion AMAZONIAB

    #region FACEBOOK

    private void sessionOpenedEvent() {
        Debug.Log(this.GetType().ToString() + " Successfully logged in to Facebook");
    }


    private void loginFailedEvent( P31Error error ) {
        Debug.Log(this.GetType().ToString() + " Facebook login failed: " + error);
    }
    #endregion FACEBOOK

    #region TWITTER
    private void loginSucceeded( string username ) {
        Debug.Log(this.GetType().ToString() + " Successfully logged in to Twitter");
    }


    private void loginFailed( string error ) {
        Debug.Log(this.GetType().ToString() + " Twitter login failed: " + error);
    }
    #endregion TWITTER

    #region AMAZONGAMECIRCLE
    /// <summary>
    /// Handlers are subscribed before AGSClient.Init so a ready or not-ready result raised during
    /// init is not missed.
    /// </summary>
    private void InitializeGameCircle()
    {
        SubscribeToGameCircleInitializationEvents();
        // The third flag has no inline label. Pop-ups enabled here are re-enabled and placed by
        // serviceReadyHandler.
        AGSClient.Init(true /*enable service*/, true/*enable PopUp*/, true);
    }

    private void SubscribeToGameCircleInitializationEvents()
    {
        AGSClient.ServiceReadyEvent += serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
    }

    /// <summary>
    /// Called from both result handlers, so only the first ready or not-ready outcome after init is
    /// handled.
    /// </summary>
    private void UnsubscribeFromGameCircleInitializationEvents()
    {
        AGSClient.ServiceReadyEvent -= serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent -= serviceNotReadyHandler;
    }
        
    void serviceNotReadyHandler(string error)
    {
        Debug.Log("Service is not ready");
        // Only logs and unsubscribes; GameCircle is not retried here. A retry needs
        // InitializeGameCircle to be called again.
        UnsubscribeFromGameCircleInitializationEvents();

    }

    void serviceReadyHandler()
    {

        Debug.Log("Service is ready");
        UnsubscribeFromGameCircleInitializationEvents();

        // Applied only after the service reports ready, and puts pop-ups at the bottom centre.
        AGSClient.SetPopUpEnabled (true);
        AGSClient.SetPopUpLocation (GameCirclePopupLocation.BOTTOM_CENTER);
    }
    #endregion AMAZONGAMECIRCLE

    /// <summary>
    /// Raised through RRInput. Scenes matched below are tested by substring, so any scene name
    /// containing these fragments takes the same branch.
    /// </summary>
    private void OnFocusChange(bool focus) {
        Debug.Log("OnFocusChange");
        string sceneName = Application.loadedLevelName;

        // Vehicle select, race results and options scenes keep their current time scale on any
        // focus change.
        if (sceneName.Contains("select_vehicle") || sceneName.Contains("race_results") || sceneName.Contains("game_options")) {
            return;
        }

        // Gameplay scenes: for example, in a scene named "track_03" while the game is not paused,
        // losing focus sets time scale to 0 and regaining it sets 1.
        if (sceneName.Contains("track_") || sceneName.Contains("tutorial")) {
            // A paused game or a missing GameController leaves the time scale alone, so refocusing
            // does not resume a paused race.
            if (GameController.GetInstance() != null && GameController.GetInstance().GameCurrentState != GameState.GamePaused) {
                if (focus) {
                    AdjustTimeScale(1f);
                } else {
                    AdjustTimeScale(0f);
                }
            }
        } else { // non-gameplay scenes affected when out-of-focus
            if (focus) {
                // Same values as gameplay: refocus sets 1 and losing focus sets 0.
                AdjustTimeScale(1f);
            } else {
                AdjustTimeScale(0f);
            }
        }
    }

    /// <summary>
    /// Time.timeScale is global, so the value set here affects every scaled-time system in all
    /// scenes until it is changed again.
    /// </summary>
    private void AdjustTimeScale(float timeScale) {
        Time.timeScale = timeScale;
    }
}
