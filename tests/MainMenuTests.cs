/*
 * Tests of the main menu. OpenMenu boots it and, for a returning player, marks the tutorial as
 * already offered. In these boots the licence is refused and its alert holds all input, so Call
 * sends a handler name to RRMainMenuController and Press invokes a button's method by name, each
 * followed by a frame. The tests cover career's car animation before car selection, key navigation
 * to tournament, lite multiplayer and leaderboards, the More panel and the exit popup. They also
 * cover Play Games sign-in, the licence alert, the first-run tutorial, the upgrade purchase,
 * plugin setup and the review prompt, and focus loss.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MainMenuTests : PlayerTest
{
    /// <summary>The main menu as a returning player sees it (the tutorial was offered before).</summary>
    private void OpenMenu(bool returning = true)
    {
        Boot();
        if (returning)
        {
            // ShowTutorial 1 keeps the tutorial popup off the menu; the first-run test passes
            // false to see it.
            GAME_SETTINGS.ShowTutorial = 1;
        }
        Run("frames 2");
    }

    /// <summary>
    /// No input reaches the menu under the refused licence's alert: the menu's handler is called
    /// by name, as its key's event would call it.
    /// </summary>
    private void Call(string handler, object argument = null)
    {
        GameObject.Find("RRMainMenuController").SendMessage(handler, argument);
        Run("frames 1");
    }

    /// <summary>What a tap on the button calls: its method, by name.</summary>
    private void Press(string button)
    {
        UIButton control = GameObject.Find(button).GetComponent<UIButton>();
        // Skips the tap itself: the button's target gets its methodToInvoke name directly.
        control.scriptWithMethodToInvoke.SendMessage(control.methodToInvoke);
        Run("frames 1");
    }

    private int Count(string text)
    {
        return Regex.Matches(Output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void CareerRevsTheShowroomCarAndLoadsCarSelectionWhenTheAnimationEnds()
    {
        OpenMenu();
        Press("UICareerBtn");
        Assert.Equal(ePlayMode.playmode_career, GameManager.Instance.PlayMode);
        AudioSource engine = GameObject.Find("car_tomahawk_600gt").GetComponent<AudioSource>();
        ParticleSystem smoke = GameObject.Find("TireSmoke").GetComponent<ParticleSystem>();
        // The engine's pitch is read before the rev. Three seconds later it is higher, the smoke
        // plays with alpha above 0.5, and the scene is still main_menu. By 5.5 seconds
        // select_vehicle has loaded.
        float idle = engine.pitch;
        Run("wait 3");
        Assert.True(engine.pitch > idle);
        Assert.True(smoke.isPlaying);
        Assert.True(smoke.startColor.a > 0.5f);
        Assert.Equal("main_menu", Application.loadedLevelName);
        Run("wait 2.5");
        Assert.Equal("select_vehicle", Application.loadedLevelName);
        Assert.Equal(eGameState.gamestate_select_vehicle, GameManager.Instance.GameState);
    }

    [Fact]
    public void KeysReachTournamentWhichResetsTheStage()
    {
        OpenMenu();
        // A final stage and three losses before choosing tournament: picking it resets them to
        // quater_final and 0.
        GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.final;
        SESSION.STAT.TIMES_LOST = 3;
        Call("OnActivity", false); // the first key wakes a controller
        // The wake-up puts career in OVER, Down moves the OVER state to tournament, and
        // OnItemSelect picks that item.
        Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UICareerBtn").GetComponent<UIButton>().controlState);
        Call("OnChangeNavigation", RRInput.eInputNavigation.Down);
        Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UITournamentBtn").GetComponent<UIButton>().controlState);
        Call("OnItemSelect");
        Assert.Equal(ePlayMode.playmode_tournament, GameManager.Instance.PlayMode);
        Assert.Equal(eTournamentStage.quater_final, GAME_SETTINGS.TOURNAMENT_STAGE);
        Assert.Equal(0, SESSION.STAT.TIMES_LOST);
    }

    [Fact]
    public void LiteMultiplayerLeadsToTheUpgradeScreenAndLeaderboardsOpenPastTheLastTrack()
    {
        OpenMenu();
        Press("UIMultiplayerBtn");
        Run("frames 3");
        // In the lite build multiplayer loads the upgrade screen and stores main_menu as
        // NEXT_LOADING.
        Assert.Equal("upgrade", Application.loadedLevelName);
        Assert.Equal("main_menu", CONST.NEXT_LOADING);

        OpenMenu();
        Press("UILeaderboardsBtn");
        Run("frames 3");
        Assert.Equal("leaderboards", Application.loadedLevelName);
        // Leaderboards open at the index one past the last track, and the main banner ad is shown.
        Assert.Equal(TRACKS.GetNbTracks() + 1, GAME_SETTINGS.LBDefaultIndex);
        Assert.Contains("Ads: show main banner", Output);
    }

    [Fact]
    public void MoreOpensThePanelAfterItsConfirmAndTheBackKeyOpensOrClosesTheExitPopup()
    {
        OpenMenu();
        Press("UIMoreRRBtn");
        // More asks for confirmation first; Yes opens RRPanelURL.
        Assert.Equal(PopupType.RoadRage_ConfirmPopup, PopUpController.INSTANCE.currentPopUp);
        Press("UIYesBtn");
        Assert.Contains("Application.OpenURL: " + CONST.RRPanelURL, Output);

        Call("OnExitGame"); // the back key
        Assert.True(PopUpController.INSTANCE.IsPopupActive());
        // The first back key opens the exit popup with text_do_you_want; a second one closes it.
        Assert.Contains("\"" + Language.Get("text_do_you_want") + "\"", player.Show());
        Call("OnExitGame");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
    }

    [Fact]
    public void PlayGamesAsksToSignInUntilSignedInThenShowsAchievements()
    {
        OpenMenu();
        // The count is taken before the press, since the menu may already have logged the message.
        // Each press while signed out adds exactly one; once signed in, a press shows the
        // achievements.
        int asked = Count("sign-in is not available");
        Press("UIGameCenterBtn");
        Assert.Equal(asked + 1, Count("sign-in is not available"));
        PlayGameServices.SetSignedIn(true);
        Press("UIGameCenterBtn");
        Assert.Contains("PlayGameServices: show achievements", Output);
    }

    [Fact]
    public void TheRefusedLicenceLocksTheGameAndItsAlertHoldsTheInputThenSendsToTheStoreAndQuits()
    {
        OpenMenu();
        Assert.Contains("It's NOT_LICENSED Version!", Output);
        Assert.Equal(eLicenseState.nonLicensed, GameUtil.CacheLicense());
        Assert.True(EtceteraAndroid.IsAlertOpen);
        // A tap and six seconds pass under the alert. The tap is logged as held, and the scene and
        // mode stay as they were. OK on the alert then opens the Google Play page and asks to
        // quit.
        Run("tap UICareerBtn", "wait 6");
        Assert.Contains("The open alert holds the input: tap UICareerBtn", Output);
        Assert.Equal("main_menu", Application.loadedLevelName);
        Assert.NotEqual(ePlayMode.playmode_career, GameManager.Instance.PlayMode);
        Run("alert OK");
        Assert.Contains("Application.OpenURL: " + KEYS.STORE_GOOGLEPLAY_URL, Output);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheTutorialIsOfferedOnTheFirstRunOnly()
    {
        // A fresh prefs file makes this a true first run; the finally block removes it.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            OpenMenu(false);
            // The first run shows the tutorial popup's title. After End, the second run shows no
            // popup, so the offer was saved.
            Assert.Contains("\"" + Language.Get("text_tutorial_title") + "\"", player.Show());
            player.End();
            OpenMenu(false);
            Assert.False(PopUpController.INSTANCE.IsPopupActive());

            // Setting ShowTutorial back to 0 and saving makes the next boot offer the tutorial
            // again. Yes starts tutorial mode and loads "tutorial" with the device's track quality
            // suffix.
            GAME_SETTINGS.ShowTutorial = 0;
            PlayerPrefs.Save();
            OpenMenu(false);
            Press("UIYesBtn");
            Assert.Equal(ePlayMode.playmode_tutorial, GameManager.Instance.PlayMode);
            Assert.Equal("tutorial" + QUALITY_SPECS.GetTrackQualitySuffix(), Application.loadedLevelName);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
            File.Delete(prefs);
        }
    }

    [Fact]
    public void BuyingTheUpgradeBundleMakesTheBuildFullAndRelabelsMultiplayer()
    {
        OpenMenu();
        GoogleIAB.AllowNextPurchase();
        // With the next purchase allowed, buying BUNDLE9 sets both the running and the saved app
        // type to full, and the multiplayer label then reads MULTIPLAYER.
        GoogleIAB.purchaseProduct(KEYS.BUNDLE9);
        Assert.Equal(eAppType.full, CONST.APP_TYPE);
        Assert.Equal(eAppType.full, GAME_SETTINGS.AppType);
        Assert.Contains("Text \"MULTIPLAYER\"", player.Show());
    }

    [Fact]
    public void PluginsAreSetUpOnceAndLaterVisitsOnlyRegisterCloudMessagesWhenDue()
    {
        OpenMenu();
        Assert.Equal(1, Count("GoogleIAB: billing set up"));
        Assert.Equal(1, Count("Ads: initialized"));
        Assert.Equal(0, Count("Review prompt"));
        for (int visit = 0; visit < 2; visit++)
        {
            LevelLoading.INSTANCE.StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName("main_menu"));
            Run("frames 4");
        }
        // Two more trips through the loader, four frames each, add no billing setup, and cloud
        // messages are registered once across all three visits.
        Assert.Equal(1, Count("GoogleIAB: billing set up"));
        Assert.Equal(1, Count("Cloud messaging: registered"));

        // The fifth start asks for a review.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            for (int run = 1; run <= CONST.SHOW_POP_UP_AFTER; run++)
            {
                // The check comes before each boot on one shared prefs file, so no prompt appears
                // before the last of the SHOW_POP_UP_AFTER boots, and exactly one appears after
                // it.
                Assert.Equal(0, Count("Review prompt"));
                OpenMenu();
                player.End();
            }
            Assert.Equal(1, Count("Review prompt"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
            File.Delete(prefs);
        }
    }

    [Fact]
    public void LosingWindowFocusStopsTimeExceptOnTheScenesLeftAlone()
    {
        OpenMenu();
        Run("focus off");
        // Losing focus sets timeScale to 0 and regaining it restores 1. In game_options, losing
        // focus leaves time running.
        Assert.Equal(0f, Time.timeScale);
        Run("focus on");
        Assert.Equal(1f, Time.timeScale);

        Boot("game_options");
        Run("focus off");
        Assert.Equal(1f, Time.timeScale);
    }
}
