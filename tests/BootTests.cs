/*
 * Tests that drive the game from boot. A profile in the prefs file named by PLAYERPREFS_PATH
 * carries the name, money, run count and app type across boots. GameManager maps scene names to
 * states and tells the play modes apart. LevelLoading passes through a dummy scene with a loader
 * before the target. AsyncLoader hands a WWW's answer to a callback. Each test boots a scene,
 * advances frames with Run, then checks the console text in Output and the game's static state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : PlayerTest
{
    [Fact]
    public void FirstStartMakesAFreshProfileAndTheNextFindsItAgain()
    {
        // A fresh, uniquely named prefs file, so the first boot finds no profile. The finally
        // block clears the variable and deletes the file, so later tests start without it.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        try
        {
            Boot();
            Assert.Contains("Fresh profile", Output);
            // The run count is 1 on the first boot and goes up by one per boot, as the 2 after the
            // second boot shows.
            Assert.Equal(1, CONST.APP_RUN_COUNT);
            Assert.Equal(eAppType.lite, CONST.APP_TYPE);
            GameManager.Instance.Player.Name = "ACE";
            GameManager.Instance.Player.Money = 500;
            // Ending the session before the next Boot is what stores the profile, as the second
            // boot reading back "ACE" and 500 shows.
            player.End();

            // Output still holds the first boot's "Fresh profile" line, so only the text written
            // after this point is searched.
            int before = Output.Length;
            Boot();
            Assert.DoesNotContain("Fresh profile", Output.Substring(before));
            Assert.Equal(2, CONST.APP_RUN_COUNT);
            Assert.Equal("ACE", GameManager.Instance.Player.Name);
            Assert.Equal(500, GameManager.Instance.Player.Money);
            Assert.Equal(eAppType.lite, CONST.APP_TYPE);

            // Only the saved purchase makes the build full.
            GAME_SETTINGS.AppType = eAppType.full;
            player.End();
            Boot();
            Assert.Equal(eAppType.full, CONST.APP_TYPE);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
            File.Delete(prefs);
        }
    }

    [Fact]
    public void GameManagerMapsLevelsToStatesAndTellsTheModes()
    {
        Boot();
        GameManager game = GameManager.Instance;
        Assert.Equal("race_results", GameManager.GetLevelName(eGameState.gamestate_race_results));
        Assert.Equal(eGameState.gamestate_track_3, GameManager.GetLevelState("track_3"));
        Assert.Equal(eGameState.gamestate_none, GameManager.GetLevelState("track_3_lowres"));

        game.GameState = eGameState.gamestate_track_13;
        Assert.True(game.IsPlayingLevel);
        Assert.False(game.IsInMenu);
        game.GameState = eGameState.gamestate_tutorial;
        Assert.False(game.IsInMenu);
        Assert.False(game.IsPlayingLevel);
        game.GameState = eGameState.gamestate_upgrade;
        Assert.True(game.IsInMenu);

        Assert.Equal(ePlayMode.playmode_none, game.PlayMode);
        // The offset is the device class times five. With no play mode set, the call also forces
        // career and logs "Forcing career!", as the next asserts check.
        Assert.Equal((int)CONST.DEVICE_CLASS * 5, game.GetDevicePlaymodeOffset());
        Assert.Contains("Forcing career!", Output);
        Assert.Equal(ePlayMode.playmode_career, game.PlayMode);
        game.PlayMode = ePlayMode.playmode_tutorial;
        Assert.True(game.IsPracticeMode);
        game.PlayMode = ePlayMode.playmode_tournament;
        Assert.False(game.IsPracticeMode);
        Assert.True(game.IsPlaymodeWithOpponent());

        // Booting straight into a low-resolution track: ForceUpdateGameState still finds
        // gamestate_track_7, even though GetLevelState("track_3_lowres") on its own gives
        // gamestate_none.
        Boot("track_7_lowres");
        GameManager.Instance.ForceUpdateGameState();
        Assert.Equal(eGameState.gamestate_track_7, GameManager.Instance.GameState);
        Boot("game_options");
        GameManager.Instance.ForceUpdateGameState();
        Assert.Equal(eGameState.gamestate_game_options, GameManager.Instance.GameState);
    }

    [Fact]
    public void LevelLoadingGoesThroughTheLoaderAndTheDummyScene()
    {
        Boot();
        LevelLoading loading = LevelLoading.INSTANCE;
        loading.StartCoroutine(loading.LoadLevelByName("shop"));
        // The second request is made while the first is running. It logs the message checked next,
        // and two frames later the scene reached is "shop".
        loading.StartCoroutine(loading.LoadLevelByName("extra"));
        Assert.Contains("Critical Loading Bug!!!", Output);
        // Frame one lands on the dummy scene, holding LOADER(Clone) with its loading screen
        // controller. Frame two reaches the target, and the scene that was left is stored under
        // KEY_PREV_SCENE.
        Run("frames 1");
        Assert.Equal(CONST.DUMMY_SCENE, Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("LOADER(Clone)").GetComponent<RRLoadingScreenController>());
        Run("frames 1");
        Assert.Equal("shop", Application.loadedLevelName);
        Assert.Equal("main_menu", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, ""));

        // A slow device's tracks are the low-resolution ones.
        player.Boot("main_menu", Player.DEFAULT_DEVICE, 480, 320);
        // With a 480x320 screen the loader asks for "track_2_lowres" instead of "track_2".
        LevelLoading.INSTANCE.StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName("track_2"));
        Run("frames 3");
        Assert.Equal("track_2_lowres", Application.loadedLevelName);
    }

    [Fact]
    public void AsyncLoaderHandsTheLoadedFileToItsCallbackAndLogsAFailure()
    {
        Boot();
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "track data");
        string loaded = null;
        AsyncLoader.INSTANCE.StartCoroutine(AsyncLoader.INSTANCE.LoadAsset(new WWW("file://" + file), www => loaded = www.text));
        // A missing file gives the WWW an error. The test expects "Error Loading data: " in the
        // output and loaded still holding the first file's text, though this callback would set
        // "wrong".
        AsyncLoader.INSTANCE.StartCoroutine(AsyncLoader.INSTANCE.LoadAsset(new WWW("file:///no/such/file"), www => loaded = "wrong"));
        Run("frames 2");
        File.Delete(file);
        Assert.Equal("track data", loaded);
        Assert.Contains("Error Loading data: ", Output);
    }
}
