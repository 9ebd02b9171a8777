/*
 * Drives the shop scene through the test player's scripted commands. It checks what each package
 * button does with the Google Play billing double by reading the log Output, player money, the
 * cash label, stored preferences and popup state. OpenShop boots the shop, makes the first tap
 * that sets up billing, and subscribes counters to the restore outcome events, so the purchase
 * tests call it first. GoogleIAB.AllowNextPurchase must come before each purchase meant to
 * succeed; without it the first test expects a failed, unpaid purchase. SoldUnnoticed and
 * PlayerPrefs.DeleteKey put the store and the local records out of step so that restoring can be
 * tested.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests : PlayerTest
{
    /// <summary>
    /// Button names in shop order; the button at index i sells bundle_cash_(i+1), as the first test
    /// pairs them.
    /// </summary>
    private static readonly string[] PACKAGES =
    {
        "1_UIInAppSparechangeBtn", "2_UIInAppPiggybankBtn", "3_UIInAppPocketmoneyBtn", "4_UIInAppStockofcashBtn",
        "5_UIInAppBagofcashBtn", "6_UIInAppBrifcaseBtn", "7_UIInAppBankvaultBtn", "8_UIInAppUnlimitedcashBtn"
    };

    /// <summary>
    /// Counts of restore successes and failures, raised by the handlers OpenShop adds to
    /// IAPController's static events; xUnit creates a new instance for each test, so both start at
    /// zero.
    /// </summary>
    private int m_restored;
    private int m_restoreFailed;

    /// <summary>The shop (behind the main menu's licence check), its first tap setting up billing.</summary>
    private void OpenShop()
    {
        // "frames 2" lets the scene start before the first tap, which only sets up billing and
        // asks the store for nothing.
        Boot("shop");
        Run("frames 2", "tap " + PACKAGES[0]);
        IAPController.restorationDoneEvent += () => m_restored++;
        IAPController.restorationFaildEvent += () => m_restoreFailed++;
    }

    /// <summary>
    /// Counts non-overlapping occurrences in the log; Regex.Escape makes characters such as '.' or
    /// '(' match literally.
    /// </summary>
    private int Count(string text)
    {
        return Regex.Matches(Output, Regex.Escape(text)).Count;
    }

    /// <summary>
    /// The cash label's current text, which lags the money value by about a second after a
    /// purchase.
    /// </summary>
    private string Cash()
    {
        return GameObject.Find("UITextCashValue").GetComponent<SpriteText>().Text;
    }

    /// <summary>
    /// Packages whose button is in the OVER (focused) state; the key navigation test expects
    /// exactly one.
    /// </summary>
    private static string[] Focused()
    {
        return Array.FindAll(PACKAGES, p => GameObject.Find(p).GetComponent<UIButton>().controlState == UIButton.CONTROL_STATE.OVER);
    }

    /// <summary>The store sells a consumable while the game is not listening (it died before consuming it).</summary>
    private static void SoldUnnoticed(string sku)
    {
        // The private static success delegate is read by reflection and cleared, so the purchase
        // reaches no listener, then put back; the bought item stays unconsumed in the store double
        // for a later restore to find.
        FieldInfo listeners = typeof(GoogleIABManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
        object game = listeners.GetValue(null);
        listeners.SetValue(null, null);
        // Without this the purchase would fail like the unpaid ones.
        GoogleIAB.AllowNextPurchase();
        GoogleIAB.purchaseProduct(sku);
        listeners.SetValue(null, game);
    }

    [Fact]
    public void EachPackageBuysItsBundleOnGooglePlayAndAnUnpaidOneFailsWithoutCashOrFirstSetsUpBilling()
    {
        Boot("shop");
        Run("frames 2");
        // IAB_SUPPORTED stays false until the first package tap, which sets up billing once and
        // logs no purchase.
        Assert.False(CONST.IAB_SUPPORTED);
        Run("tap " + PACKAGES[0]);
        Assert.Equal(1, Count("GoogleIAB: billing set up"));
        Assert.Equal(0, Count("GoogleIAB: purchase of"));
        Assert.True(CONST.IAB_SUPPORTED);

        // Each unpaid tap must log the request, report IAPFailed to analytics, and surface the
        // store's "no payment" error.
        for (int i = 0; i < PACKAGES.Length; i++)
        {
            string sku = "bundle_cash_" + (i + 1);
            Run("tap " + PACKAGES[i]);
            Assert.Contains("GoogleIAB: purchase of " + sku + " asked", Output);
            Assert.Contains("Localytics: SpeedShop IAPFailed=" + sku, Output);
            Assert.Contains("purchase failed with error: Unable to buy item " + sku + ": no payment was made", Output);
        }
        Assert.Equal(0, Count("AmazonIAP"));
        // Waiting longer than the delayed cash update shows that no late credit arrives either.
        Run("wait 1.5");
        Assert.Equal(0, GameManager.Instance.Player.Money);
        Assert.Equal("0", Cash());
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
    }

    [Fact]
    public void APaidCashBundleIsConsumedAddsItsAmountShowsThePopupAndTheCashASecondLater()
    {
        OpenShop();
        // Buying twice shows the bundle is consumed rather than recorded: money goes from 70000 to
        // 140000, BUNDLE3 stays 0, and each purchase logs one consume.
        for (int bought = 1; bought <= 2; bought++)
        {
            GoogleIAB.AllowNextPurchase();
            Run("tap " + PACKAGES[2]);
            Assert.Equal(70000 * bought, GameManager.Instance.Player.Money);
            Assert.Equal(bought, Count("consumePurchaseSucceededEvent: bundle_cash_3"));
            Assert.Contains("\"$70,000 added to your cash.\"", player.Show());
            Assert.Equal(0, PlayerPrefsExt.GetInt(KEYS.BUNDLE3, 0));
            // Right after a purchase the label still shows the old total, "0" and then "70,000" in
            // N0 format; after 1.1 s it catches up.
            Assert.Equal((70000 * (bought - 1)).ToString("N0"), Cash());
            Run("wait 1.1");
            Assert.Equal((70000 * bought).ToString("N0"), Cash());
            // Escape closes the popup so the next round's tap reaches the button.
            Run("key Escape");
            Assert.False(PopUpController.INSTANCE.IsPopupActive());
        }
        Assert.Equal(0, Count("IAPFailed"));
    }

    [Fact]
    public void BundleEightIsRecordedAndOncePaidIsReappliedWithoutTheStore()
    {
        OpenShop();
        GoogleIAB.AllowNextPurchase();
        Run("tap " + PACKAGES[7], "wait 1.1", "key Escape");
        // Bundle eight is stored in preferences rather than consumed, so the second tap credits
        // another 9,000,000 without a second store request, reaching 18,000,000.
        Assert.Equal(1, PlayerPrefsExt.GetInt(KEYS.BUNDLE8, 0));
        Assert.Equal(0, Count("consumePurchaseSucceededEvent"));
        Assert.Equal("9,000,000", Cash());

        Run("tap " + PACKAGES[7], "wait 1.1");
        Assert.Equal(1, Count("GoogleIAB: purchase of bundle_cash_8 asked"));
        Assert.Equal(18000000, GameManager.Instance.Player.Money);
        Assert.Equal("18,000,000", Cash());
        Assert.Contains("\"" + Language.Get("text_purchased") + "\"", player.Show());
    }

    [Fact]
    public void TheUpgradeBundleMakesTheBuildFullSavedRecordedAndHidesTheAds()
    {
        // PLAYERPREFS_PATH points preferences at a unique temp file so the second Boot reloads the
        // saved upgrade; the finally block clears it and deletes the file even if an assertion
        // fails.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            OpenShop();
            Run("tap " + PACKAGES[0]); // a purchase started in the shop: its results show popups
            // Banner hides made so far are counted so that exactly one more can be expected.
            int hidden = Count("Ads: hide banner");
            GoogleIAB.AllowNextPurchase();
            // The upgrade is bought directly from the store double, not through a button, and adds
            // no money.
            GoogleIAB.purchaseProduct(KEYS.BUNDLE9);
            Assert.Equal(eAppType.full, CONST.APP_TYPE);
            Assert.Equal(eAppType.full, GAME_SETTINGS.AppType);
            Assert.Equal(1, PlayerPrefsExt.GetInt(KEYS.BUNDLE9, 0));
            Assert.Equal(hidden + 1, Count("Ads: hide banner"));
            // Literal backslash-n pairs are removed from the screen dump before the message is
            // searched for.
            Assert.Contains(Language.Get("text_upgrade_purchased"), player.Show().Replace("\\n", ""));
            Assert.Equal(0, GameManager.Instance.Player.Money);

            // Rebooting reads the preferences file back, so the full build and the record must
            // survive.
            Boot("shop");
            Assert.Equal(eAppType.full, GAME_SETTINGS.AppType);
            Assert.Equal(1, PlayerPrefsExt.GetInt(KEYS.BUNDLE9, 0));
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
            File.Delete(prefs);
        }
    }

    [Fact]
    public void ARestoreReappliesOwnedItemsConsumesTheRestAndReportsItsOutcomeOnBothStores()
    {
        OpenShop();
        GoogleIAB.AllowNextPurchase();
        Run("tap " + PACKAGES[7], "key Escape");
        SoldUnnoticed(KEYS.BUNDLE2);
        PlayerPrefs.DeleteKey(KEYS.BUNDLE8); // as after a reinstall
        Assert.Equal(9000000, GameManager.Instance.Player.Money);

        // The restore reapplies bundle eight (setting its record and crediting 9,000,000 again)
        // and consumes bundle two for 45,000, giving 18,045,000.
        PluginsController.INSTANCE.RestoreIAP();
        Assert.Equal(1, m_restored);
        Assert.Equal(1, PlayerPrefsExt.GetInt(KEYS.BUNDLE8, 0));
        Assert.Contains("Consuming: " + KEYS.BUNDLE2, Output);
        Assert.Equal(9000000 * 2 + 45000, GameManager.Instance.Player.Money);

        // With store queries failing, the second restore raises only the failure event.
        GoogleIAB.SetQueryFails(true);
        PluginsController.INSTANCE.RestoreIAP();
        Assert.Equal(1, m_restoreFailed);
        Assert.Equal(1, m_restored);

        // An Amazon item data request also counts as a restore: it sets KEY_IAP_RESTORED and
        // raises the done event a second time.
        AmazonIAP.initiateItemDataRequest(new[] { KEYS.BUNDLE1, KEYS.BUNDLE8 });
        Assert.Equal(1, PlayerPrefsExt.GetInt(CONST.KEY_IAP_RESTORED, 0));
        Assert.Equal(2, m_restored);
    }

    [Fact]
    public void AnItemTheStoreSaysIsAlreadyOwnedIsRestored()
    {
        OpenShop();
        GoogleIAB.AllowNextPurchase();
        Run("tap " + PACKAGES[7], "key Escape");
        PlayerPrefs.DeleteKey(KEYS.BUNDLE8); // as after a reinstall: the store still owns it

        // The store answers response 7, "already owned", and the game treats this as a restore:
        // the record returns, the done event fires, and money is credited again.
        Run("tap " + PACKAGES[7]);
        Assert.Contains("purchaseFailedEvent: Unable to buy item (response: 7:Item Already Owned)", Output);
        Assert.Equal(1, m_restored);
        Assert.Equal(1, PlayerPrefsExt.GetInt(KEYS.BUNDLE8, 0));
        Assert.Equal(18000000, GameManager.Instance.Player.Money);
    }

    [Fact]
    public void BackClosesThePopupFirstThenReturnsToThePreviousSceneAndKeysMoveOverThePackages()
    {
        Boot("game_options");
        Run("frames 2", "tap UIOkBtn"); // the options screen's tips
        // Entering the shop from the options screen gives Back a previous scene to return to.
        LevelLoading.INSTANCE.StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName("shop"));
        Run("frames 3", "tap " + PACKAGES[0]);
        Run("xperia open", "frames 1", "hold UpArrow", "frames 1"); // the first key down focuses the first button: back
        UIButton back = GameObject.Find("UILeftArrowBtn").GetComponent<UIButton>();
        Assert.Equal(UIButton.CONTROL_STATE.OVER, back.controlState);
        // From back, Right, Up, Right, Down, Right reach the eighth package, and back loses focus.
        Run("release UpArrow", "frames 1", "key RightArrow", "key UpArrow", "key RightArrow", "key DownArrow", "key RightArrow");
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, back.controlState);
        Assert.Equal(new[] { PACKAGES[7] }, Focused());
        // A connected pad moves focus with LEFT and RIGHT in the same way.
        Run("pad connect", "frames 1", "pad press LEFT");
        Assert.Equal(new[] { PACKAGES[6] }, Focused());
        Run("pad press RIGHT");
        Assert.Equal(new[] { PACKAGES[7] }, Focused());

        GoogleIAB.AllowNextPurchase();
        // Pad A buys the focused package.
        Run("pad press A");
        Assert.Equal(9000000, GameManager.Instance.Player.Money);
        Assert.True(PopUpController.INSTANCE.IsPopupActive());
        // The first Escape closes only the popup and leaves the scene on the shop; the second
        // returns to game_options.
        Run("key Escape", "frames 3");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
        Assert.Equal("shop", Application.loadedLevelName);
        Run("key Escape", "frames 3");
        Assert.Equal("game_options", Application.loadedLevelName);
    }
}
