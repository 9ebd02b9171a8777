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
            GAME_SETTINGS.ShowTutorial = 1;
        }
        Run("frames 2");
    }

    private int Count(string text)
    {
        return Regex.Matches(Output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void CareerRevsTheShowroomCarAndLoadsCarSelectionWhenTheAnimationEnds()
    {
        OpenMenu();
        Run("tap UICareerBtn");
        Assert.Equal(ePlayMode.playmode_career, GameManager.Instance.PlayMode);
        AudioSource engine = GameObject.Find("car_tomahawk_600gt").GetComponent<AudioSource>();
        ParticleSystem smoke = GameObject.Find("TireSmoke").GetComponent<ParticleSystem>();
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
    public void PadReachesTournamentWhichResetsTheStageAndAKeySkipsTheWait()
    {
        OpenMenu();
        GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.final;
        SESSION.STAT.TIMES_LOST = 3;
        Run("key DownArrow");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UICareerBtn").GetComponent<UIButton>().controlState);
        Run("key DownArrow");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UITournamentBtn").GetComponent<UIButton>().controlState);
        Run("key Return");
        Assert.Equal(ePlayMode.playmode_tournament, GameManager.Instance.PlayMode);
        Assert.Equal(eTournamentStage.quater_final, GAME_SETTINGS.TOURNAMENT_STAGE);
        Assert.Equal(0, SESSION.STAT.TIMES_LOST);
        Run("key Space", "frames 2");
        Assert.Equal("select_vehicle", Application.loadedLevelName);
    }

    [Fact]
    public void LiteMultiplayerLeadsToTheUpgradeScreenAndLeaderboardsOpenPastTheLastTrack()
    {
        OpenMenu();
        Run("tap UIMultiplayerBtn", "frames 3");
        Assert.Equal("upgrade", Application.loadedLevelName);
        Assert.Equal("main_menu", CONST.NEXT_LOADING);

        OpenMenu();
        Run("tap UILeaderboardsBtn", "frames 3");
        Assert.Equal("leaderboards", Application.loadedLevelName);
        Assert.Equal(TRACKS.GetNbTracks() + 1, GAME_SETTINGS.LBDefaultIndex);
        Assert.Contains("Ads: show main banner", Output);
    }

    [Fact]
    public void MoreOpensThePanelAfterItsConfirmAndTheBackKeyOpensOrClosesTheExitPopup()
    {
        OpenMenu();
        Run("tap UIMoreRRBtn");
        Assert.Equal(PopupType.RoadRage_ConfirmPopup, PopUpController.INSTANCE.currentPopUp);
        Run("tap UIYesBtn");
        Assert.Contains("Application.OpenURL: " + CONST.RRPanelURL, Output);

        Run("key Escape");
        Assert.True(PopUpController.INSTANCE.IsPopupActive());
        Assert.Contains("\"" + Language.Get("text_do_you_want") + "\"", player.Show());
        Run("key Escape");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
    }

    [Fact]
    public void PlayGamesAsksToSignInUntilSignedInThenShowsAchievements()
    {
        OpenMenu();
        int asked = Count("sign-in is not available");
        Run("tap UIGameCenterBtn");
        Assert.Equal(asked + 1, Count("sign-in is not available"));
        PlayGameServices.SetSignedIn(true);
        Run("tap UIGameCenterBtn");
        Assert.Contains("PlayGameServices: show achievements", Output);
    }

    [Fact]
    public void TheRefusedLicenceLocksTheGameAndItsAlertSendsToTheStoreAndQuits()
    {
        OpenMenu();
        Assert.Contains("It's NOT_LICENSED Version!", Output);
        Assert.Equal(eLicenseState.nonLicensed, GameUtil.CacheLicense());
        Assert.True(EtceteraAndroid.IsAlertOpen);
        Run("alert OK");
        Assert.Contains("Application.OpenURL: " + KEYS.STORE_GOOGLEPLAY_URL, Output);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheTutorialIsOfferedOnTheFirstRunOnly()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            OpenMenu(false);
            Assert.Contains("\"" + Language.Get("text_tutorial_title") + "\"", player.Show());
            player.End();
            OpenMenu(false);
            Assert.False(PopUpController.INSTANCE.IsPopupActive());

            GAME_SETTINGS.ShowTutorial = 0;
            PlayerPrefs.Save();
            OpenMenu(false);
            Run("tap UIYesBtn", "frames 1");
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
        Run("key DownArrow", "key DownArrow");
        GoogleIAB.AllowNextPurchase();
        GoogleIAB.purchaseProduct(KEYS.BUNDLE9);
        Assert.Equal(eAppType.full, CONST.APP_TYPE);
        Assert.Equal(eAppType.full, GAME_SETTINGS.AppType);
        Assert.Contains("Text \"MULTIPLAYER\"", player.Show());
        Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UICareerBtn").GetComponent<UIButton>().controlState);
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
        Assert.Equal(1, Count("GoogleIAB: billing set up"));
        Assert.Equal(1, Count("Cloud messaging: registered"));

        // The fifth start asks for a review.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            for (int run = 1; run <= CONST.SHOW_POP_UP_AFTER; run++)
            {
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
        Assert.Equal(0f, Time.timeScale);
        Run("focus on");
        Assert.Equal(2f, Time.timeScale);

        Boot("game_options");
        Run("focus off");
        Assert.Equal(1f, Time.timeScale);
    }
}
