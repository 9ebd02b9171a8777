/*
 * Exercises the in-race HUD on a loaded track: the pause menu and its sub-panels, the main-menu
 * and exit-race questions, the settings and control layout panels, the handbrake, the steering
 * sources and the three maps. Race boots car selection and sets the play mode on GameManager
 * before starting the level-load coroutine, then waits ten frames for the track scene. Find
 * searches below the HUD controller's object, and the tests read objects through it even while
 * those objects are inactive. Input comes from player commands and from Input's touch and
 * acceleration setters. Results are read from the car controller, GameController's state and HUD
 * objects.
 */
using UnityEngine;
using Xunit;

public class RaceHudTests : PlayerTest
{
    /// <summary>
    /// A property, so each read gets the controller of the scene loaded now, which changes when a
    /// test calls Race twice.
    /// </summary>
    private GameController Game { get { return GameController.GetInstance(); } }

    private static GameObject Find(string name)
    {
        return GameUtil.FindChildByName(HUDController.GetInstance().gameObject, name);
    }

    /// <summary>A track with the race running, in the play mode given (set before the scene is built).</summary>
    private void Race(string track = "track_3", ePlayMode mode = ePlayMode.playmode_career)
    {
        Boot("select_vehicle");
        GameManager.Instance.PlayMode = mode;
        // The load runs on LevelLoading's own coroutine without going through the selection
        // screen's buttons. Ten frames are allowed before the scene name is checked.
        LevelLoading.INSTANCE.StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(track));
        Run("frames 10");
        Assert.Equal(track, Application.loadedLevelName);
    }

    [Fact]
    public void StartKeyOrPauseButtonPausesAndResumeOrPadStartResumesButStepsBackFromASubPanel()
    {
        Race();
        // Escape (start and device back) and the pad's start let go together: the pause frame
        // does not resume.
        Run("hold Escape", "hold JoystickButton8", "frames 1", "release Escape", "release JoystickButton8", "frames 1");
        // The game is paused with timeScale 0, and PausedFrameCount holds the current frame, the
        // frame in which the pause took effect.
        Assert.Equal(GameState.GamePaused, Game.GameCurrentState);
        Assert.Equal(Time.frameCount, HUDController.GetInstance().PausedFrameCount());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("UIPauseRoot").activeInHierarchy);

        // One frame later the pad's start does resume and restores timeScale to 1.
        Run("frames 1", "key JoystickButton8");
        Assert.Equal(GameState.GameRunning, Game.GameCurrentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("UIPauseRoot").activeInHierarchy);

        // From a sub-panel resume steps back to the options panel.
        Run("tap UIPauseBtn");
        Assert.Equal(GameState.GamePaused, Game.GameCurrentState);
        // Resume from the main settings sub-panel keeps the game paused and only returns to the
        // options panel.
        Run("tap UI3MainSettingsBtn", "key JoystickButton8");
        Assert.Equal(GameState.GamePaused, Game.GameCurrentState);
        Assert.True(Find("UIGameOptionsPanel").activeInHierarchy);
        Assert.False(Find("UIMainSettingsPanel").activeInHierarchy);
        // The adjust-controls sub-panel steps back the same way.
        Run("tap UI4AdjustControlsBtn", "key JoystickButton8");
        Assert.True(Find("UIGameOptionsPanel").activeInHierarchy);
        // The resume button on the options panel itself does resume.
        Run("tap UI5ResumeGameBtn");
        Assert.Equal(GameState.GameRunning, Game.GameCurrentState);
        Assert.False(Find("UIPauseRoot").activeInHierarchy);
    }

    [Fact]
    public void MainMenuAsksThenMutesTheCarsAndGoesThroughTheUpgradeScreenAndNoGivesThePadBack()
    {
        Race(mode: ePlayMode.playmode_tournament);
        // Both cars' audio sources are captured before Yes, so the test can check that leaving
        // mutes them.
        AudioSource[] sounds = { Game.GetPlayer().GetComponent<AudioSource>(), Game.GetAI().GetComponent<AudioSource>() };
        // The pad opens the question on main menu, answers no and can select again.
        Run("pad connect", "pad press UP", "key Escape", "pad press A");
        Assert.Equal(PopupType.QueryPopUp, PopUpController.INSTANCE.currentPopUp);
        // Right moves the focus to No, and A closes the question with the game still paused.
        Run("pad press RIGHT", "pad press A");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
        Assert.Equal(GameState.GamePaused, Game.GameCurrentState);
        // Down then up brings the focus back to main menu, so the pad still navigates after No.
        Run("pad press DOWN", "pad press UP", "pad press A");
        Assert.Equal(PopupType.QueryPopUp, PopUpController.INSTANCE.currentPopUp);
        Run("tap UIYesBtn");
        Assert.True(sounds[0].mute);
        Assert.True(sounds[1].mute);
        // Yes mutes both cars and moves to GameEnding. The upgrade scene loads next, with
        // main_menu queued as the scene after it.
        Assert.Equal(GameState.GameEnding, Game.GameCurrentState);
        Run("frames 5");
        Assert.Equal("upgrade", Application.loadedLevelName);
        Assert.Equal("main_menu", CONST.NEXT_LOADING);
    }

    [Fact]
    public void ExitRaceInTheFullBuildRecordsAPracticeRunOrReturnsWhereTheTutorialWasStarted()
    {
        Race(mode: ePlayMode.playmode_practice);
        // APP_TYPE is set after the track has loaded, so the full-build exit path is taken.
        CONST.APP_TYPE = eAppType.full;
        // The race command sets the score and combo. Two seconds of racing give a race time of at
        // least 2 s for the exit to record.
        Run("race car=player total_score=4200 best_combo=1500", "wait 2", "key Escape", "tap UI2ExitRaceBtn", "tap UIYesBtn", "frames 5");
        Assert.Equal("race_results", Application.loadedLevelName);
        // timeScale is back to 1 after leaving from the pause.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(4200, SESSION.RECORD.TOTAL_SCORE);
        Assert.Equal(1500, SESSION.STAT.BEST_COMBO);
        Assert.True(SESSION.STAT.RACE_TIME >= 2f);

        Race("tutorial", ePlayMode.playmode_tutorial);
        CONST.APP_TYPE = eAppType.full;
        // Set after the tutorial track loads. Exit is expected to go to the scene named here.
        TutorialController.LOADED_FROM = "extra";
        Run("key Escape", "tap UI2ExitRaceBtn", "tap UIYesBtn", "frames 5");
        Assert.Equal("extra", Application.loadedLevelName);
    }

    [Fact]
    public void MainSettingsCycleAndApplyButAPadGetsTheLockedSoundForControlsAndSteering()
    {
        Race();
        carController car = Game.GetPlayer();
        // A tilt of 0.2 on x is expected to give a steer input of 0.4, then 0.5 after one
        // sensitivity tap.
        Input.acceleration = new Vector3(0.2f, 0f, 0f);
        Run("tap UIPauseBtn", "tap UI3MainSettingsBtn", "frames 1");
        Assert.Equal(0.4f, car.SteerInput, 3);
        Run("tap UI4SteerSensitivityBtn", "frames 1");
        Assert.Equal(0.5f, car.SteerInput, 3);
        // Controls switches from the throttle bar to the pedals.
        Run("tap UI1ControlsBtn");
        Assert.True(Find("UIPedals").activeSelf);
        Assert.False(Find("UIThrottleBar").activeSelf);
        // Camera goes to High. The steering wheel stays hidden until Steering is tapped.
        Run("tap UI2CameraBtn");
        Assert.Equal(eCameraMode.High, CameraFollow.INSTANCE.m_mode);
        Assert.False(Find("UISteeringWheel").activeSelf);
        // With the on-screen wheel shown, tilt no longer steers, so the steer input drops to 0.
        Run("tap UI3SteeringBtn", "frames 1");
        Assert.True(Find("UISteeringWheel").activeSelf);
        Assert.Equal(0f, car.SteerInput);

        // A pad (focus on control type) may not change control type or steering.
        Run("pad connect", "pad press UP", "pad press A", "pad press DOWN", "frames 2", "pad press DOWN", "pad press A");
        // Occurrences are counted by splitting the output. There are two LOCKED_UPGRADE sounds,
        // one for each A press on control type and on steering.
        Assert.Equal(2, Output.Split("Sound: LOCKED_UPGRADE").Length - 1);
        // Focus ends on the steering button, and both earlier choices stay as they were.
        Assert.Equal(UIButton.CONTROL_STATE.OVER, Find("UI3SteeringBtn").GetComponent<UIButton>().controlState);
        Assert.True(Find("UIPedals").activeSelf);
        Assert.True(Find("UISteeringWheel").activeSelf);
    }

    [Fact]
    public void AdjustControlsStyleOpacityAndLayoutApplyAndChangePositionEditsUntilConfirmedAndResets()
    {
        Race();
        // One tap on throttle style swaps STYLE_A for STYLE_B.
        Run("tap UIPauseBtn", "tap UI4AdjustControlsBtn", "tap UI2ThrottleStyleBtn");
        Assert.True(Find("STYLE_B").activeSelf);
        Assert.False(Find("STYLE_A").activeSelf);
        // The ebrake starts at alpha 0.8, and one opacity tap raises it and the style sprites to
        // 1.
        Assert.Equal(0.8f, Find("EBRAKE").GetComponent<SpriteRoot>().color.a, 3);
        Run("tap UI3SetOpacityBtn");
        Assert.Equal(1f, Find("EBRAKE").GetComponent<SpriteRoot>().color.a, 3);
        Assert.Equal(1f, Find("STYLE_A").GetComponent<SpriteRoot>().color.a, 3);
        // Layout moves the controls to these local positions. The ebrake's (-345, -25) is where
        // the touch below grabs it and where reset returns it.
        Run("tap UI4LayoutBtn");
        Assert.Equal(new Vector3(-345f, -25f, 0f), Find("UIEbrake").transform.localPosition);
        Assert.Equal(new Vector3(-365f, 205f, 0f), Find("UIPauseBtn").transform.localPosition);

        // The position editor: a control follows the finger until confirmed; reset puts it back.
        Run("tap UI1ChangePositionBtn");
        Assert.True(UIEditModeHandler.INSTANCE.uiEditState);
        Assert.True(Find("UIChangePositionPanel").activeInHierarchy);
        // A touch on the ebrake, a move to (-200, 0) and a release, one frame each, drag it. Only
        // its world x is checked.
        Input.SetTouches(new Touch { position = new Vector2(-345f, -25f) });
        Run("frames 1");
        Input.SetTouches(new Touch { position = new Vector2(-200f, 0f) });
        Run("frames 1");
        Input.SetTouches();
        Run("frames 1");
        Assert.Equal(-200f, Find("UIEbrake").transform.position.x);
        // Confirm leaves edit mode for the adjust-controls panel and keeps the new place.
        Run("tap UI2CPConfirmBtn");
        Assert.False(UIEditModeHandler.INSTANCE.uiEditState);
        Assert.True(Find("UIAdjustControlsPanel").activeInHierarchy);
        Assert.Equal(-200f, Find("UIEbrake").transform.position.x);

        // Reset to default puts the ebrake back at the layout's local position.
        Run("tap UI1ChangePositionBtn", "tap UI1ResetToDefaultBtn");
        Assert.Equal(new Vector3(-345f, -25f, 0f), Find("UIEbrake").transform.localPosition);
    }

    [Fact]
    public void HandbrakeBrakesWhileHeldStaysOnThroughADriftAndFadesOutOnceStraight()
    {
        Race();
        carController car = Game.GetPlayer();
        UIStateToggleBtn button = Find("EBRAKE").GetComponent<UIStateToggleBtn>();
        // A touch held at (345, -25) is expected to press the handbrake button.
        Input.SetTouches(new Touch { position = new Vector2(345f, -25f) });
        // slide=20 counts as a drift here, and slide=2 below counts as straight.
        Run("race car=player speed=30 slide=20", "frames 1");
        Assert.True(car.EBrake);
        // shownState 1 is the pressed look. After release it reads 0 while the brake itself stays
        // on.
        Assert.Equal(1, button.shownState);

        // Let go: on through the drift, then fading out over 1.5 s once straight.
        Input.SetTouches();
        Run("wait 3");
        Assert.True(car.EBrake);
        // While the drift lasts, the remaining time stays full at 1.
        Assert.Equal(1f, car.EBrakeRemainingTimeNorm);
        Assert.Equal(0, button.shownState);
        Run("race car=player speed=30 slide=2", "wait 0.75");
        Assert.True(car.EBrake);
        // 0.75 s of the 1.5 s fade leaves about half, hence the range from 0.45 to 0.55.
        Assert.InRange(car.EBrakeRemainingTimeNorm, 0.45f, 0.55f);
        // Another 0.8 s makes 1.55 s in total, past the fade, so the brake is off and at 0.
        Run("wait 0.8");
        Assert.False(car.EBrake);
        Assert.Equal(0f, car.EBrakeRemainingTimeNorm);

        // The pad's B (Action1) holds it too.
        Run("pad connect", "pad hold B", "frames 2");
        Assert.True(car.EBrake);
        Assert.Equal(1, button.shownState);
        // 1.6 s after release exceeds the 1.5 s fade.
        Run("pad release B", "wait 1.6");
        Assert.False(car.EBrake);
    }

    [Fact]
    public void SteeringTakesThePadThenTheXperiaArrowsOrTouchPadElseTheTilt()
    {
        Race();
        carController car = Game.GetPlayer();
        // No pad or keypad: the tilt, outside its dead zone.
        Run("tilt 0.3 0 0", "frames 2");
        Assert.Equal(0.3f * CONST.TILT_FACTOR, car.SteerInput, 3);
        Run("tilt 0.03 0 0", "frames 2");
        Assert.Equal(0f, car.SteerInput);

        // The MOGA pad: its stick, else its d-pad.
        Run("pad connect", "pad axis X -0.4", "frames 2");
        Assert.Equal(-0.4f, car.SteerInput, 3);
        // With the stick centred, holding right on the d-pad gives a full steer of 1.
        Run("pad axis X 0", "pad hold RIGHT", "frames 2");
        Assert.Equal(1f, car.SteerInput);

        // The Xperia keypad, current after any of its keys: the arrows while the touch pad's left
        // stick is in its dead zone, else the stick.
        Run("pad release RIGHT", "pad disconnect", "xperia open", "frames 1", "key UpArrow", "hold LeftArrow", "touchpad 185 180", "frames 2");
        Assert.Equal(-1f, car.SteerInput);
        Run("release LeftArrow", "touchpad 270 180", "frames 2");
        // With the arrow released, moving the touch pad from 185 to 270 gives 0.5 from the stick.
        Assert.Equal(0.5f, car.SteerInput, 3);
    }

    [Fact]
    public void MapsPlaceThePlayerAndTheOpponentBetweenTheLocatorsAndByProgressButNotInTheParkingMission()
    {
        Race(mode: ePlayMode.playmode_tournament);
        // The player is at (500, -500) with heading 90, and the opponent at the origin with
        // heading 180.
        Run("race car=player x=500 z=-500 heading=90", "race car=opponent x=0 z=0 heading=180", "frames 3");
        // Track minimap: the north-west corner is the map's top left, the middle its centre.
        Assert.Equal(new Vector2(270f, 160f), Flat(Find("HUD_MINIMAP_POSITION_MARKER").transform.position));
        Assert.Equal(new Vector2(330f, 100f), Flat(Find("HUD_MINIMAP_OPPONENT_MARKER").transform.position));
        // Only the player marker is expected to turn with its heading: 90 for the player, and 0
        // for the opponent despite its 180.
        Assert.Equal(90f, Find("HUD_MINIMAP_POSITION_MARKER").transform.localEulerAngles.z);
        Assert.Equal(0f, Find("HUD_MINIMAP_OPPONENT_MARKER").transform.localEulerAngles.z);

        // Progress map: the player at the start, the opponent half way.
        Assert.Equal(-150f, Find("PM_PLAYER").transform.position.x, 3);
        // (150 + 300/7) / 2 is half the span from -150 to 300/7, checked to one decimal.
        Assert.Equal(-150f + (150f + 300f / 7f) / 2f, Find("PM_OPPONENT").transform.position.x, 1);

        // Mask map: it turns with the player; the opponent sits where it is from the player.
        Assert.Equal(90f, Find("MM_MASK_ROOT").transform.localEulerAngles.z);
        // The opponent root counters the player's 90 with -90.
        Assert.Equal(-90f, Find("MM_OPPONENT_ROOT").transform.localEulerAngles.z);
        Vector3 before = Find("MM_OPPONENT_ROOT").transform.localPosition;
        Run("race car=opponent x=27.5 z=0", "frames 3");
        // Moving the opponent 27.5 units in x shifts its marker by 0.2.
        Assert.Equal(before.x + 0.2f, Find("MM_OPPONENT_ROOT").transform.localPosition.x, 3);

        Race("track_13");
        // In career mode track_13 has no progress map: PM_PLAYER is inactive and the controls'
        // parent has no progressmapController.
        Assert.False(Find("PM_PLAYER").activeSelf);
        Assert.True(Find("UIControls").transform.parent.gameObject.GetComponent<progressmapController>() == null);
    }

    private static Vector2 Flat(Vector3 v)
    {
        // Drops z, so marker positions compare as 2D points.
        return new Vector2(v.x, v.y);
    }
}
