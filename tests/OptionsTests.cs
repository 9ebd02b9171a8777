/*
 * Drives the game_options scene through the PlayerTest harness. Each test boots the scene, sends
 * text commands through Run, then checks GAME_SETTINGS, the player profile, the labels printed by
 * player.Show() and the captured Output. Open boots the scene and dismisses the first-visit tip
 * popup, and can also switch to a tab, so every test except the tip test starts from the same
 * screen. WithSavedPrefs points PLAYERPREFS_PATH at a fresh temporary file for the length of its
 * body, so settings written before player.End() are read back by the next Boot. Tests that don't
 * use it don't rely on anything persisting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests : PlayerTest
{
    /// <summary>The options screen with its first-visit tip closed, on the given tab.</summary>
    private void Open(string tab = null)
    {
        Boot("game_options");
        // Two frames are allowed for the tip popup to appear, the same timing
        // TheSettingsTipShowsOnTheFirstVisitOnly checks, and its OK is tapped before anything
        // else.
        Run("frames 2", "tap UIOkBtn");
        if (tab != null)
        {
            // Tab names are button object names such as UIAudioBtn or UILanguageBtn, and they are
            // tapped like any other button.
            Run("tap " + tab);
        }
    }

    /// <summary>Runs the body with PlayerPrefs kept in a file, so a later Boot is a new run.</summary>
    private static void WithSavedPrefs(Action body)
    {
        // A GUID-named file for each call keeps one test's saved prefs from being read by another.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        // This is set before the body runs, so each Boot inside the body uses this file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            body();
        }
        finally
        {
            // Both steps are in finally, so later tests return to default prefs even when an
            // assertion throws. File.Delete does not throw when the file was never written.
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
            File.Delete(prefs);
        }
    }

    private static string Label(string name)
    {
        // Takes the first SpriteText under the named object, inactive children included because of
        // the true argument. GameObject.Find only finds active objects, so the name must be of an
        // active object.
        return GameObject.Find(name).GetComponentsInChildren<SpriteText>(true)[0].Text;
    }

    private static AudioSource Music()
    {
        // The looping AudioSource on the sound controller is taken as the music. Single throws if
        // there is none or more than one, so the test fails instead of checking the wrong source.
        return UISoundController.GetInstance().gameObject.GetComponents<AudioSource>().Single(source => source.loop);
    }

    [Fact]
    public void GameSettingsCycleByTapOrPadAndAreKeptAcrossRuns()
    {
        WithSavedPrefs(() =>
        {
            Open();
            // One tap on each Mid button moves its setting one step: camera to HIGH, and steering
            // to VIRTUAL_WHEEL, which the second run checks.
            Run("tap UICameraMid", "tap UISteeringMid");
            Assert.Equal("HIGH", Label("UICameraMid"));
            // A steering change is expected to set ResetUILayout to 1, and the second run checks
            // that this value persists.
            Assert.Equal(1, GAME_SETTINGS.ResetUILayout);

            // The pad's first press focuses back, up then reaches the difficulty and A cycles it past
            // its last state.
            Run("pad connect", "pad press UP", "pad press UP");
            // OVER is the pad-focus state, so this confirms where the focus is before A is
            // pressed.
            Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UIDifficultyMid").GetComponent<UIButton>().controlState);
            Run("pad press A", "pad press A");
            Assert.Equal(eGameDifficulty.easy, GAME_SETTINGS.GameDifficulty);
            // End closes this run. The next Open boots a new one that must read every setting back
            // from the prefs file.
            player.End();

            Open();
            Assert.Equal(eCameraMode.High, GAME_SETTINGS.CameraMode);
            Assert.Equal(eSteeringType.virtual_wheel, GAME_SETTINGS.SteeringType);
            Assert.Equal(eGameDifficulty.easy, GAME_SETTINGS.GameDifficulty);
            Assert.Equal(1, GAME_SETTINGS.ResetUILayout);
            // The labels are checked too, so the rebuilt screen reflects the stored values and not
            // only the settings object.
            Assert.Equal("VIRTUAL_WHEEL", Label("UISteeringMid"));
            Assert.Equal("EASY", Label("UIDifficultyMid"));
        });
    }

    [Fact]
    public void AudioTogglesAndSlidersStoreTheirValuesAndTheMusicVolumeAppliesAtOnce()
    {
        Open("UIAudioBtn");
        // A single tap on each toggle is expected to turn it from enabled to disabled.
        Run("tap UICrowdOpt", "tap UIBOVSoundOpt");
        Assert.Equal(eActiveState.disabled, GAME_SETTINGS.CrowSound);
        Assert.Equal(eActiveState.disabled, GAME_SETTINGS.BOVSound);

        // The number after a slider name is where along the slider the tap lands. The music tap at
        // 0.05 is expected to store 0, while the other two store their tap positions.
        Run("tap UIMusicSlider 0.05", "tap UISoundFXSlider 0.5", "tap UIEngineSoundSlider 0.3");
        Assert.Equal(0f, GAME_SETTINGS.MusicVolume);
        // The live music source takes the new volume in the same step, with no reload.
        Assert.Equal(0f, Music().volume);
        Assert.Equal(0.5f, GAME_SETTINGS.SoundFxVolume);
        Assert.Equal(0.3f, GAME_SETTINGS.EngineFxValue);
        // The sound-effects slider is expected to play its change sound at the new volume, which
        // shows up in the captured output.
        Assert.Contains("Sound: SLIDER_CHANGE volume 0.5", Output);

        // The keypad's keys, one step each: back first, then up to the engine slider, left; up
        // twice to the music slider (a repeat within 0.15 s is dropped), right.
        Run("xperia open", "frames 1", "key DownArrow", "key UpArrow", "key LeftArrow");
        // One left step takes the engine slider from 0.3 to 0.2. Checking to three decimals
        // absorbs float rounding.
        Assert.Equal(0.2f, GAME_SETTINGS.EngineFxValue, 3);
        // The 0.2 s wait is longer than the 0.15 s repeat window, so the second up press is not
        // dropped.
        Run("key UpArrow", "wait 0.2", "key UpArrow", "key RightArrow");
        // One right step raises music from 0 to 0.15, and the looping source follows at once.
        Assert.Equal(0.15f, GAME_SETTINGS.MusicVolume, 3);
        Assert.Equal(0.15f, Music().volume, 3);
    }

    [Fact]
    public void NameAndEmailDialogsTakeValidEntriesAndRefuseOthers()
    {
        Open("UIGameProfilesBtn");
        // One frame lets the dialog open before the keyboard command types into it.
        Run("tap UINameBtn", "frames 1", "keyboard Rocky", "tap UIConfirmBtn");
        Assert.Equal("Rocky", GameManager.Instance.Player.Name);
        // The name shows both on the profile button and in the value field.
        Assert.Contains("UINameText \"Rocky\"", player.Show());
        Assert.Contains("UITextNameValue \"Rocky\"", player.Show());
        // An empty entry and an entry of only punctuation are each refused.
        foreach (string refused in new[] { "", "!?" })
        {
            Run("tap UINameBtn", "keyboard " + refused, "tap UIConfirmBtn");
            // A refusal opens an info popup with the not-valid text and leaves the earlier name in
            // place. OK closes it before the next try.
            Assert.Equal(PopupType.InfoPopup, PopUpController.INSTANCE.currentPopUp);
            Assert.Contains("\"" + Language.Get("text_not_valid_name") + "\"", player.Show());
            Run("tap UIOkBtn");
            Assert.Equal("Rocky", GameManager.Instance.Player.Name);
        }

        // The 36-character address is expected on the label as its first 26 characters
        // upper-cased, AVERYVERYVERYLONGADDRESS@E, plus an ellipsis, while the profile keeps the
        // whole address.
        string email = "averyveryverylongaddress@example.com";
        Run("tap UIEmailBtn", "keyboard " + email, "tap UIConfirmBtn");
        Assert.Equal(email, GameManager.Instance.Player.Email);
        Assert.Contains("UIEmailAddText \"" + email.ToUpper().Substring(0, 26) + "...\"", player.Show());
        // A saved address is also logged as sent to the server.
        Assert.Contains("Server email: ", Output);

        // An invalid address opens the invalid popup and keeps the stored address. Yes then
        // returns to the email dialog, whose title is upper-cased.
        Run("tap UIEmailBtn", "keyboard not-an-address", "tap UIConfirmBtn");
        Assert.Contains("UITextTitle \"" + Language.Get("text_invalid") + "\"", player.Show());
        Assert.Equal(email, GameManager.Instance.Player.Email);
        Run("tap UIYesBtn");
        Assert.True(GameObject.Find("INPUT_CONTROLLER").GetComponent<UIInputController>().IsActive());
        Assert.Contains("UITextTitle \"" + Language.Get("profile_email_title").ToUpper() + "\"", player.Show());
    }

    [Fact]
    public void SocialButtonsConnectOnlyWhenTheServiceLetsThemResetAsksFirstAndRestoreQueriesTheStore()
    {
        Open("UIGameProfilesBtn");
        // Quotes are added because player.Show prints text values in quotes.
        string notConnected = "\"" + Language.Get("text_not_connected") + "\"";
        // Before AllowLogin both logins fail, so both statuses stay not connected.
        Run("tap UIFacebookBtn", "tap UITwitterBtn");
        Assert.Contains("UIFBStatusText " + notConnected, player.Show());
        Assert.Contains("UITWStatusText " + notConnected, player.Show());

        // AllowLogin lets the next login of each service succeed.
        FacebookAndroid.AllowLogin();
        TwitterAndroid.AllowLogin();
        Run("tap UIFacebookBtn", "tap UITwitterBtn");
        Assert.Contains("UIFBStatusText \"" + Language.Get("text_connected") + "\"", player.Show());
        Assert.Contains("UITWStatusText \"" + Language.Get("text_connected") + "\"", player.Show());
        // A second tap on a connected button logs out, and both services then report no session.
        Run("tap UIFacebookBtn", "tap UITwitterBtn");
        Assert.False(FacebookAndroid.isSessionValid());
        Assert.False(TwitterAndroid.isLoggedIn());
        Assert.Contains("UIFBStatusText " + notConnected, player.Show());
        Assert.Contains("UITWStatusText " + notConnected, player.Show());

        // Restore is seen as a query to the store through its success event in the output.
        Run("tap UIRestoreBtn");
        Assert.Contains("queryInventorySucceededEvent", Output);

        WithSavedPrefs(() =>
        {
            // A career race, its popup closed, unlocks the next track and grants an upgrade.
            const string CAREER_RACE = "race mode=career track=canyon1 race_result=180000 time_bonus=30000 dmg_penalty=5000 gain=4000";
            Open();
            // The waits give the results screen time before and after its popup is closed, so the
            // unlocks are saved before End.
            Run(CAREER_RACE, "wait 6", "tap UICloseBtn", "wait 2");
            player.End();
            Open("UIGameProfilesBtn");
            // These counters are read after a new Boot, so they show the race's progress came back
            // from the prefs file.
            Assert.Contains("VALUE \"1/11\"", player.Show());
            Assert.Contains("VALUE \"3/36\"", player.Show());
            // Name, money, best score, event wins and an achievement are set so the reset has
            // something to clear in each row.
            GameManager.Instance.Player.Name = "Rocky";
            GameManager.Instance.Player.Money = 5000;
            SCORE.SetBestScoreByTrack(eTrack.canyon1, 205000);
            SCORE.EventWon = 1;
            ACHIEVEMENT.UpdateAchievement(eTrack.canyon1, 5);
            // Reset asks first, so money is unchanged until Yes.
            Run("tap UIResetBtn");
            Assert.Equal(5000, GameManager.Instance.Player.Money);
            Run("tap UIYesBtn");
            Assert.Equal(string.Empty, GameManager.Instance.Player.Name);
            string screen = player.Show();
            // Every profile row is expected back at zero, including the 0/60, 0/11 and 0/36
            // counters and the 0% progress.
            foreach (string row in new[] { "UITextCashValue \"0\"", "\"0 pts\"", "\"$0\"", "VALUE \"0\"", "\"0/60\"", "\"0/11\"", "\"0/36\"", "\"0%\"" })
            {
                Assert.Contains(row, screen);
            }

            // The same race grants the upgrade again.
            Run(CAREER_RACE, "wait 6", "tap UICloseBtn");
            // Three upgrades after the reset matches the count the profile showed after the first
            // race, 3/36.
            Assert.Equal(3, GameManager.Instance.Player.GetTotalUpgradeCount());
        });
    }

    [Fact]
    public void ChoosingALanguageSwitchesTheStringsAndUnitsAndReopensOnTheLanguageTab()
    {
        Open("UILanguageBtn");
        // Set to mph first, so the switch to kph can only come from the language choice.
        GAME_SETTINGS.UnitType = eSpeedUnit.mph;
        // Five frames cover the scene reopening. The FR toggle reading ON afterwards shows it came
        // back on the language tab.
        Run("tap FR", "frames 5");
        Assert.Equal(LanguageCode.FR, GAME_SETTINGS.Language);
        Assert.Equal(eSpeedUnit.kph, GAME_SETTINGS.UnitType);
        string screen = player.Show();
        // The title text, its position and the back button are checked in French, so the strings
        // were reloaded and not only the setting stored.
        Assert.Contains("UITitleText [RRTextLanguageOffset, AutoFont] \"Langue\" at (0, 197)", screen);
        Assert.Contains("Text \"RETOUR\"", screen);
        Assert.Contains("FR [UIToggleExtension, UIButtonExtention] ON hover", screen);
        Assert.Contains("EN [UIToggleExtension, UIButtonExtention] OFF", screen);
        // No tip popup appears on the reopen.
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
    }

    [Fact]
    public void LinksOpenAfterTheirConfirmAndHowToPlayLoadsTheTutorialThatReturnsHere()
    {
        Open();
        // Each link asks first, and OpenURL is only logged after Yes.
        Run("tap UITermsBtn", "tap UIYesBtn", "tap UIOurGamesBtn", "tap UIYesBtn");
        Assert.Contains("Application.OpenURL: http://en.publisher.example/terms/", Output);
        // The terms address is fixed in the assertion, while this one comes from CONST.RRPanelURL.
        Assert.Contains("Application.OpenURL: " + CONST.RRPanelURL, Output);

        // No keeps the options scene loaded.
        Run("tap UIHowToPlayBtn", "tap UINoBtn", "frames 2");
        Assert.Equal("game_options", Application.loadedLevelName);
        Run("tap UIHowToPlayBtn", "tap UIYesBtn", "frames 3");
        // The tutorial scene name carries the quality suffix, and CONST.TUTORIAL_LOADED_BY records
        // the scene to return to.
        Assert.Equal("tutorial" + QUALITY_SPECS.GetTrackQualitySuffix(), Application.loadedLevelName);
        Assert.Equal(ePlayMode.playmode_tutorial, GameManager.Instance.PlayMode);
        Assert.Equal("game_options", CONST.TUTORIAL_LOADED_BY);
    }

    [Fact]
    public void BackClosesTheOpenPopupOrDialogFirstThenReturnsToTheMainMenu()
    {
        Open("UIGameProfilesBtn");
        // Escape closes the reset question without answering it.
        Run("tap UIResetBtn", "key Escape");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
        // Escape closes the email dialog, and the scene is still loaded three frames later, so
        // each back press handles only one layer.
        Run("tap UIEmailBtn", "key Escape");
        Assert.False(GameObject.Find("INPUT_CONTROLLER").GetComponent<UIInputController>().IsActive());
        Run("frames 3");
        Assert.Equal("game_options", Application.loadedLevelName);

        // With nothing open, the left arrow leaves for the main menu.
        Run("tap UILeftArrowBtn", "frames 3");
        Assert.Equal("main_menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheSettingsTipShowsOnTheFirstVisitOnly()
    {
        WithSavedPrefs(() =>
        {
            // Booted without Open, so the tip is seen before anything dismisses it.
            Boot("game_options");
            Run("frames 2");
            Assert.Contains("UITextTitle \"" + Language.Get("text_tips") + "\"", player.Show());
            // Switching tabs away and back must not reopen the tip.
            Run("tap UIOkBtn", "tap UIAudioBtn", "tap UIGameSettingsBtn");
            Assert.False(PopUpController.INSTANCE.IsPopupActive());
            player.End();

            // A second boot with the same prefs file shows no tip.
            Boot("game_options");
            Run("frames 2");
            Assert.False(PopUpController.INSTANCE.IsPopupActive());
        });
    }
}
