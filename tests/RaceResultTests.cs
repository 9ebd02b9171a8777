/*
 * Checks the race results screen after each kind of race: rows and units, the roll-up and
 * crediting of the gain, career medals and unlock popups, score submission, multiplayer and
 * tournament outcomes, leave buttons, sharing rewards and pad navigation. Start boots car
 * selection as a returning player and names them. Race sends a race command, lets the screen load
 * and, unless told not to, waits past the 3 s credit. The helpers read objects by path below
 * RACE_RESULTS(Clone) and tally text in the captured output. Several races run in one boot, so
 * money, scores, settings and output carry from one Race to the next.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The race results screen, loaded by the player's `race` command as a finished race would.</summary>
public class RaceResultTests : PlayerTest
{
    /// <summary>A career race on the first track (canyon1): total 119,250, a silver.</summary>
    private const string CAREER = "mode=career track=canyon1 race_result=120000 time_bonus=250 dmg_penalty=-1000 gain=3000 best_combo=4000 top_speed=200 vehcle_dmg=12 longest_drift=3 off_track=2 time_left=25.5";

    /// <summary>A career race below the bronze cup: no popup before the score is submitted.</summary>
    private const string NO_MEDAL = "mode=career track=canyon1 race_result=20000";

    /// <summary>Car selection (behind the main menu's licence check) for a returning player, then the player's name.</summary>
    private void Start(string name = "Ace")
    {
        Boot("select_vehicle");
        GAME_SETTINGS.ShowTutorial = 1;
        Run("frames 2");
        // Set once the scene has run. The results screen uses it as the submitted and shared name.
        GameManager.Instance.Player.Name = name;
    }

    /// <summary>A race ends: the results screen loads and rolls up, then credits the result 3 s later.</summary>
    private void Race(string args, bool credited = true)
    {
        // Ten frames cover the scene load and the roll-up of the rows.
        Run("race " + args, "frames 10");
        if (credited)
        {
            // 3.2 s passes the 3 s credit delay, so money and prefs are updated. Callers pass
            // false to read the screen before that happens.
            Run("wait 3.2");
        }
    }

    /// <summary>Taps a button that leaves the screen: the scene loaded.</summary>
    private string Leave(string button)
    {
        // Three frames let the next scene load before its name is read.
        Run("tap " + button, "frames 3");
        return Application.loadedLevelName;
    }

    /// <summary>
    /// Regex.Escape makes the text match literally, so each occurrence in the output counts once.
    /// </summary>
    private int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;
    private static int Money => GameManager.Instance.Player.Money;
    /// <summary>
    /// Paths are relative to the results screen's clone. A missing path makes the helpers below
    /// throw.
    /// </summary>
    private static Transform Screen(string path) => GameObject.Find("RACE_RESULTS(Clone)").transform.Find(path);
    private static string Text(string path) => Screen(path).GetComponent<SpriteText>().Text;
    /// <summary>
    /// Sprites answer through IsHidden. Objects without a SpriteRoot fall back to the SpriteText's
    /// hidden flag.
    /// </summary>
    private static bool Hidden(string path) => Screen(path).GetComponent<SpriteRoot>()?.IsHidden() ?? Screen(path).GetComponent<SpriteText>().hidden;

    /// <summary>The active rows of a panel, "label|value|unit; ...".</summary>
    private static string Rows(string panel) => string.Join("; ", Screen(panel).Cast<Transform>().Where(r => r.gameObject.activeSelf && r.Find("VALUE") != null)
        .Select(r => string.Join("|", new[] { "ATTRIB", "VALUE", "VALUE_TEXT" }.Select(r.Find).Where(t => t != null).Select(t => t.GetComponent<SpriteText>().Text))));

    /// <summary>The open popup of PopUpController, "title: body", or null.</summary>
    private static string Popup()
    {
        // texts is looked up even when no popup is open. Its title and body are only read when
        // IsPopupActive(false) is true.
        Transform texts = PopUpController.INSTANCE.transform.Find("POPUP(Clone)/UIPopupPanel/UITextLayer");
        return PopUpController.INSTANCE.IsPopupActive(false) ? texts.Find("UITextTitle").GetComponent<SpriteText>().Text + ": " + texts.Find("UITextBody").GetComponent<SpriteText>().Text : null;
    }

    /// <summary>The screen's own medal (or won / lost) popup, "title: body [MEDAL]", or null.</summary>
    private static string MedalPopup()
    {
        // A hidden panel means the screen shows no popup, so no title or medal is read.
        if (Hidden("UIPopupLayer/UIPopupPanel"))
        {
            return null;
        }
        // Exactly one body text and one medal sprite must be shown. Single throws otherwise and
        // fails the test.
        string body = Text(new[] { "UIPopupLayer/UITextBodyWinGold", "UIPopupLayer/UITextBodyWinLost" }.Single(p => !Hidden(p)));
        return Text("UIPopupLayer/UITextTitle") + ": " + body + " [" + new[] { "GOLD", "SILVER", "BRONZE", "WON", "LOST" }.Single(m => !Hidden("UIPopupLayer/UIMedals/" + m)) + "]";
    }

    /// <summary>The buttons the pad's focus is on.</summary>
    private static string Focused() => string.Join(" ", Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().Where(b => b.controlState == UIButton.CONTROL_STATE.OVER).Select(b => b.name));

    [Fact]
    public void RecordsAndStatsShowTheRaceOfEachModeInTheChosenUnit()
    {
        Start();
        // Read before crediting, so Career total is still 0.
        Race(CAREER, false);
        Assert.Equal("Race result", Text("UICommonLayer/UITextLayer/UITitleText"));
        Assert.Equal("Race result|120,000| pts; Time bonus|250| pts; Damage penalty|-1,000| pts; Total score|119,250| pts; Gain|$3,000| cash; Career total|0| pts", Rows("UIRecordsPanel"));
        // top_speed 200 shows as 124 in the default mph. After the switch to kph the same 200
        // shows as 200 km/h.
        Assert.Equal("Time left|0:25.50; Vehicle damage|12%; Best combo|4,000| pts; Top speed|124| mph; Longest drift|3| secs; Off track|2| times", Rows("UIStatsPanel/NORMAL_ROOT"));
        // The opponent row is hidden for a career race.
        Assert.True(Hidden("UIStatsPanel/OPPT_ROOT/1_OPT_RESULT/VALUE"));

        GAME_SETTINGS.UnitType = eSpeedUnit.kph;
        // Practice does not make a valid session. Every record except the race result reads N/A,
        // and race_time 95.25 shows as 1:35.25.
        Race("mode=practice track=japan1 race_result=80000 race_time=95.25 time_left=10 top_speed=200 longest_drift=1", false);
        Assert.False(SESSION.VALID);
        Assert.Equal("Summary", Text("UICommonLayer/UITextLayer/UITitleText"));
        Assert.Equal("Race result|80,000| pts; Time bonus|N/A|; Damage penalty|N/A|; Total score|N/A|; Gain|N/A|; Career total|0| pts", Rows("UIRecordsPanel"));
        // One drift second reads sec, not secs. Off track has N/A in the unit place.
        Assert.Equal("Practice time|1:35.25; Vehicle damage|0%; Best combo|0| pts; Top speed|200| km/h; Longest drift|1| sec; Off track||N/A", Rows("UIStatsPanel/NORMAL_ROOT"));
        // Every sharing control is hidden after practice.
        Assert.True(Hidden("UIRecordsPanel/UIFacebookBtn") && Hidden("UIRecordsPanel/UITwitterBtn") && Hidden("UIRecordsPanel/UIEmailBtn") && Hidden("UIRecordsPanel/UITextShareInfo"));

        foreach (string mode in new[] { "multiplayer", "tournament" })
        {
            // Both head-to-head modes show the opponent's score and drop the best combo row. One
            // off track reads time, not times.
            Race("mode=" + mode + " track=alps1 race_result=90000 opponent_score=85000 time_left=5 top_speed=150 off_track=1", false);
            Assert.Equal("Opponent|85,000| pts", Rows("UIStatsPanel/OPPT_ROOT"));
            Assert.False(Hidden("UIStatsPanel/OPPT_ROOT/1_OPT_RESULT/VALUE"));
            Assert.Equal("Time left|0:05.00; Vehicle damage|0%; Top speed|150| km/h; Longest drift|0| secs; Off track|1| time", Rows("UIStatsPanel/NORMAL_ROOT"));
        }
    }

    [Fact]
    public void AValidCareerResultRollsUpThenCreditsTheCappedGainOnceAndASecondVisitOnlyShowsIt()
    {
        // The gain is raised to 9000, so the row shows $9,000 while the credit below is 1000 +
        // 6000 * MONEY_FACTOR.
        string race = CAREER.Replace("gain=3000", "gain=9000");
        Start();
        GameManager.Instance.Player.Money = 1000;
        Run("race " + race, "frames 4");
        // After four frames the time bonus is still rolling, at 200 of 250.
        Assert.Equal("200", Text("UIRecordsPanel/2_TIME_BONUS/VALUE"));
        Run("frames 4");
        Assert.StartsWith("Race result|120,000| pts; Time bonus|250| pts; Damage penalty|-1,000| pts; Total score|119,250| pts; Gain|$9,000| cash", Rows("UIRecordsPanel"));
        // The add-up shows the full gain while money stays at 1000 until the credit.
        Assert.Equal("+9,000", Text("UICommonLayer/UITextLayer/UITextAddup"));
        Assert.False(Hidden("UICommonLayer/UITextLayer/UITextAddup"));
        Assert.Equal(1000, Money);

        Run("wait 3");   // UpdateProfile
        int credited = 1000 + 6000 * GAME_SETTINGS.MONEY_FACTOR;
        // After the credit the session is invalid, the add-up is hidden, and the credited amount
        // is in memory, in prefs and on the cash label.
        Assert.False(SESSION.VALID);
        Assert.True(Hidden("UICommonLayer/UITextLayer/UITextAddup"));
        Assert.Equal(credited, Money);
        Assert.Equal(credited, PlayerPrefs.GetInt("profile_money", 0));
        Assert.Equal(credited.ToString("N0"), Text("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue"));

        // valid=false leaves money as it was. The rolling sound is still counted once in the whole
        // output, so this screen shows its rows without rolling.
        Race(race + " valid=false");
        Assert.Equal(credited, Money);
        Assert.Equal(1, Count("Sound: ROLLING"));
        Assert.StartsWith("Race result|120,000| pts; Time bonus|250| pts; Damage penalty|-1,000| pts; Total score|119,250| pts; Gain|$9,000| cash", Rows("UIRecordsPanel"));
    }

    [Fact]
    public void CareerMedalsFollowTheCupPointsAndUnlockUpgradesTheNextTrackAndTheSecretCarOnce()
    {
        Start();
        // Bronze with one achievement: the bronze slot's upgrade; the next track stays locked.
        Race("mode=career track=canyon1 race_result=60000 vehcle_dmg=5 off_track=1");
        Assert.Equal("Congratulations!: You won the bronze medal! [BRONZE]", MedalPopup());
        Run("tap UICloseBtn");
        Assert.Null(MedalPopup());
        // Closing the medal popup brings up the unlock popup from PopUpController.
        Assert.Equal("Unlocked: A handling upgrade is now available.", Popup());
        Assert.False(UNLOCKING.IsLocked(eUpgrade.Tires, eUpgradeStage.Stage2));
        Assert.Equal(1, SCORE.GetUpgradeUnlockByTrack(eTrack.canyon1, eMedal.bronze));
        Run("tap UIOkBtn");
        Assert.Null(Popup());
        Assert.True(TRACKS.IsTrackLocked(1));

        // No medal: no popup; the best score and the medal are kept.
        Race("mode=career track=canyon1 race_result=10000");
        Assert.Null(MedalPopup());
        Assert.Null(Popup());
        Assert.Equal(60000, SCORE.GetBestScoreByTrack(eTrack.canyon1));
        Assert.Equal(eMedal.bronze, SCORE.GetMedalByTrack(eTrack.canyon1));

        // Silver with four achievements: the silver slot's upgrade (the bronze one is not given again), then the next track.
        Race("mode=career track=canyon1 race_result=150000");
        Assert.Equal("Congratulations!: You won the silver medal! [SILVER]", MedalPopup());
        Run("tap UICloseBtn");
        // Unlock popups come one at a time, each after OK: the upgrade first, then the track.
        Assert.Equal("Unlocked: A drive train upgrade is now available.", Popup());
        Run("tap UIOkBtn");
        Assert.Equal("Unlocked: \nA new track is unlocked!", Popup());
        Run("tap UIOkBtn");
        Assert.Null(Popup());
        Assert.False(TRACKS.IsTrackLocked(1));
        Assert.Equal(150000, SCORE.GetBestScoreByTrack(eTrack.canyon1));

        // Gold while every other track has gold: the gold slot's upgrade, then the secret car.
        for (int i = 1; i < TRACKS.GetNbTracks(); i++)
        {
            // Starting at 1 skips the first track in unlock order, canyon1, the track this race is
            // on.
            SCORE.SetMedalByTrack(TRACKS.GetTrackUnlockOrder(i), eMedal.gold);
        }
        Race("mode=career track=canyon1 race_result=250000");
        Assert.Equal("Congratulations!: You won the gold medal! [GOLD]", MedalPopup());
        // The gold raises SCORE.EventWon to 1.
        Assert.Equal(1, SCORE.EventWon);
        // Tapping the GOLD medal sprite closes the popup just as UICloseBtn does.
        Run("tap GOLD");
        Assert.Equal("Unlocked: A performance upgrade is now available.", Popup());
        Run("tap UIOkBtn");
        Assert.Equal("Unlocked: The secret car is unlocked!", Popup());
        Run("tap UIOkBtn");
        Assert.Null(Popup());
        Assert.False(CAR_SPECS.IsCarLocked(20));
        // The gold upgrade does not unlock every stage: AirFilter stage 3 stays locked.
        Assert.True(UNLOCKING.IsLocked(eUpgrade.AirFilter, eUpgradeStage.Stage3));
    }

    [Fact]
    public void ScoresAreSubmittedAutomaticallyAfterAYesOrOnceAValidNameIsEntered()
    {
        Start();
        // Signed in, the score goes to both the server leaderboard and PlayGameServices.
        PlayGameServices.SetSignedIn(true);
        Race(NO_MEDAL + " time_bonus=500 best_combo=3000");
        Run("frames 1");
        // 20500 is the race result 20000 plus the 500 time bonus, stored with the name.
        Assert.Equal("Ace|20500", PlayerPrefs.GetString("local_score_0", ""));
        Assert.Equal(1, Count("Server leaderboard:"));
        Assert.Contains("PlayGameServices: submit score 20500 to leaderboard_canyon1", Output);
        // The best combo of 3000 goes to its own leaderboard.
        Assert.Contains("PlayGameServices: submit score 3000 to YOUR_HIGHEST_COMBO_LEADERBOARD_ID", Output);

        // Auto-submit off: a yes/no popup asks first; yes turns it on and submits (not to Play Games when signed out).
        PlayGameServices.SetSignedIn(false);
        GAME_SETTINGS.LBAutoMode = eActiveState.disabled;
        Race(NO_MEDAL.Replace("20000", "30000"));
        Assert.Equal("Leaderboards: " + Language.Get("text_auto_submit_score"), Popup());
        // The question comes before any submission, so the server count is still 1.
        Assert.Equal(1, Count("Server leaderboard:"));
        Run("tap UIYesBtn", "frames 1");
        Assert.Equal(eActiveState.enabled, GAME_SETTINGS.LBAutoMode);
        Assert.Equal("Ace|30000", PlayerPrefs.GetString("local_score_0", ""));
        Assert.Equal(2, Count("Server leaderboard:"));
        // Signed out, nothing reaches PlayGameServices.
        Assert.DoesNotContain("PlayGameServices: submit score 30000", Output);

        // No name yet: the name dialog opens first and refuses a name without a valid character.
        GameManager.Instance.Player.Name = "";
        Race(NO_MEDAL.Replace("20000", "40000"));
        UIInputController dialog = GameObject.Find("INPUT_CONTROLLER").GetComponent<UIInputController>();
        // With no name, the name dialog opens in place of the submit question.
        Assert.True(dialog.IsActive());
        Assert.Contains("UITextTitle \"" + Language.Get("text_submit_score").ToUpper() + "\"", player.Show());
        // ??? has no valid character. The refusal leaves the name empty, and OK brings the dialog
        // back.
        Run("keyboard ???", "tap UIConfirmBtn");
        Assert.Equal("Name: This name is not valid.", Popup());
        Assert.Equal("", GameManager.Instance.Player.Name);
        Run("tap UIOkBtn", "frames 2");
        Assert.True(dialog.IsActive());
        // A valid name is stored, shown on the profile and submitted, the third server submission.
        Run("keyboard Maverick", "tap UIConfirmBtn", "frames 1");
        Assert.Equal("Maverick", GameManager.Instance.Player.Name);
        Assert.Equal("Maverick", Text("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue"));
        Assert.Equal("Maverick|40000", PlayerPrefs.GetString("local_score_0", ""));
        Assert.Equal(3, Count("Server leaderboard:"));
    }

    [Fact]
    public void MultiplayerShowsTheWonOrLostPopupAndTournamentWinsAdvanceTheStageWhileALossOffersARetry()
    {
        Start();
        // player_won decides the popup. In multiplayer the gain is neither shown nor credited.
        Race("mode=multiplayer track=alps1 race_result=90000 gain=2000 opponent_score=85000 player_won=true opponent=Rival");
        Assert.Equal("Congratulations: You won [WON]", MedalPopup());
        // The fifth row, index 4, is Gain.
        Assert.Equal("Gain|N/A|", Rows("UIRecordsPanel").Split("; ")[4]);
        Assert.Equal(0, Money);
        Run("tap UICloseBtn", "tap UIEmailBtn");
        // The email names the opponent given by opponent=.
        Assert.Contains(": Ace won a drift battle against Rival! Get the game: ", Output);
        Assert.Equal("multiplayer", Leave("UIRightArrowBtn"));
        Race("mode=multiplayer track=alps1 race_result=80000 opponent_score=85000 player_won=false opponent=Rival");
        Assert.Equal("Try again: You lost [LOST]", MedalPopup());
        Run("tap LOST", "tap UIEmailBtn");
        Assert.Contains(": Ace lost a drift battle against Rival. Get the game: ", Output);
        // Neither multiplayer race submitted to the server leaderboard.
        Assert.Equal(0, Count("Server leaderboard:"));

        GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.quater_final;
        // A win at this stage moves to semi_final and shows a PopUpController popup instead of the
        // screen's own.
        Race("mode=tournament track=japan2 race_result=90000 opponent_score=85000");
        Assert.Equal("You won: STAGE 1 WON!", Popup());
        Assert.Equal(eTournamentStage.semi_final, GAME_SETTINGS.TOURNAMENT_STAGE);
        Run("tap UIOkBtn", "frames 1");
        // Tournament scores are stored under the track's order index.
        Assert.Equal("Ace|90000", PlayerPrefs.GetString("local_score_" + TRACKS.GetTrackOrderIndex(eTrack.japan2), ""));
        Assert.Equal("drift_battle", Leave("UIRightArrowBtn"));

        // times_lost=1 becomes 2 after this loss, and the stage stays where it was.
        Race("mode=tournament track=japan2 race_result=80000 opponent_score=85000 times_lost=1");
        Assert.Equal("You lost: You lost this battle. Try again?", Popup());
        Assert.Equal(2, SESSION.STAT.TIMES_LOST);
        Assert.Equal(eTournamentStage.semi_final, GAME_SETTINGS.TOURNAMENT_STAGE);
        Run("tap UIOkBtn");
        Assert.Equal("drift_battle", Leave("UIRightArrowBtn"));

        // The final (a tie wins) shows the screen's own popup, and continue leads to the congratulations.
        GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.final;
        // A tie at 90000 counts as a win in the final. TIMES_LOST resets, the stage becomes qty,
        // and leaving through continue sets it to quater_final.
        Race("mode=tournament track=japan2 race_result=90000 opponent_score=90000 times_lost=2");
        Assert.Null(Popup());
        Assert.Equal("Congratulations: You won [WON]", MedalPopup());
        Assert.Equal(0, SESSION.STAT.TIMES_LOST);
        Assert.Equal(eTournamentStage.qty, GAME_SETTINGS.TOURNAMENT_STAGE);
        Run("tap UICloseBtn");
        Assert.Null(MedalPopup());
        Assert.Equal("congratulations", Leave("UIRightArrowBtn"));
        Assert.Equal(eTournamentStage.quater_final, GAME_SETTINGS.TOURNAMENT_STAGE);
    }

    [Fact]
    public void ContinueAndTheScreenButtonsLeaveForTheirScenes()
    {
        Start();
        Race(NO_MEDAL.Replace("canyon1", "alps1"));
        // Continue after a career race goes to course selection and sets the leaderboard default
        // to that track.
        Assert.Equal("select_course", Leave("UIRightArrowBtn"));
        Assert.Equal(TRACKS.GetTrackOrderIndex(eTrack.alps1), GAME_SETTINGS.LBDefaultIndex);
        // Practice also continues to course selection.
        Race("mode=practice track=japan1 race_result=20000", false);
        Assert.Equal("select_course", Leave("UIRightArrowBtn"));
        Race(NO_MEDAL);
        Assert.Equal("select_vehicle", Leave("UICarSelectBtn"));
        Race(NO_MEDAL.Replace("canyon1", "japan1"));
        Assert.Equal("leaderboards", Leave("UILBBtn"));
        // The leaderboard button also sets the default to the race's track.
        Assert.Equal(TRACKS.GetTrackOrderIndex(eTrack.japan1), GAME_SETTINGS.LBDefaultIndex);

        // At 100% progress, the congratulations once.
        UNLOCKING.UnlockAll();
        for (int i = 1; i < CAR_SPECS.GetProgressTotal(); i++)
        {
            CAR_SPECS.UnlockCar(i);
        }
        for (int i = 0; i < TRACKS.GetNbTracks(); i++)
        {
            ACHIEVEMENT.UpdateAchievement(TRACKS.GetTrackUnlockOrder(i), 5);
            TRACKS.UnlockTrack(i);
        }
        Assert.Equal(100, GameManager.Instance.Player.Progress);
        Race(NO_MEDAL);
        // At 100% progress continue goes to congratulations once, and the next race continues as
        // usual.
        Assert.Equal("congratulations", Leave("UIRightArrowBtn"));
        Race(NO_MEDAL);
        Assert.Equal("select_course", Leave("UIRightArrowBtn"));
        // Last: the main menu's licence alert holds the input from then on.
        Race(NO_MEDAL);
        Assert.Equal("main_menu", Leave("UIMainMenuBtn"));
    }

    [Fact]
    public void SharingMailsTheScoreAndALoggedInPostEarnsTheRewardOncePerScreenUpToTheCap()
    {
        // 20500 is the NO_MEDAL result plus the time_bonus of 500.
        string message = "Ace scored 20500 points on CANYON 1! ";
        Start();
        GameManager.Instance.Player.Money = 1000;
        Race(NO_MEDAL + " time_bonus=500");
        Assert.Equal("Share your score and earn a reward", Text("UIRecordsPanel/UITextShareInfo"));
        Run("tap UIEmailBtn");
        // Email needs no login and earns no reward.
        Assert.Contains("E-mail to \"\", subject \"My drift score\": " + message + "Get the game: " + KEYS.STORE_GOOGLEPLAY_URL, Output);

        Run("tap UIFacebookBtn");
        // The Facebook login fails first. After AllowLogin, Yes retries it and the post goes out.
        Assert.Equal("Problem: Login failed.", Popup());
        FacebookAndroid.AllowLogin();
        Run("tap UIYesBtn");
        Assert.Contains("Facebook: post \"" + message + "Get the game: " + KEYS.STORE_GOOGLEPLAY_URL + "\"", Output);
        // SharePostReward is read back as the amount earned and is expected within 0 to 100.
        int reward = GAME_SETTINGS.SharePostReward;
        Assert.InRange(reward, 0, 100);
        Assert.Equal("Reward: You earned $" + reward + " for sharing!", Popup());
        Assert.Equal("+" + reward, Text("UICommonLayer/UITextLayer/UITextAddup"));
        // After the credit, a second Facebook tap posts nothing, one post for each screen.
        Run("tap UIOkBtn", "wait 3", "tap UIFacebookBtn");
        Assert.Equal(1000 + reward, Money);
        Assert.Equal(1, Count("Facebook: post"));

        Run("tap UITwitterBtn");
        Assert.Equal("Problem: Login failed.", Popup());
        TwitterAndroid.AllowLogin();
        Run("tap UIYesBtn");
        // The tweet has no "Get the game: " before the store link.
        Assert.Contains("Twitter: post \"" + message + KEYS.STORE_GOOGLEPLAY_URL + "\"", Output);
        // SharePostReward holds the running total, so total - reward is what the tweet earned.
        int total = GAME_SETTINGS.SharePostReward;
        Assert.InRange(total - reward, 0, 100);
        Run("tap UIOkBtn", "wait 3", "tap UITwitterBtn");
        Assert.Equal(1000 + total, Money);
        Assert.Equal(1, Count("Twitter: post"));

        // At the cap a post earns nothing more.
        GAME_SETTINGS.SharePostReward = GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT;
        // At MAX_SCORE_REWARD_AMOUNT the share info drops its reward part, the post succeeds, and
        // neither money nor the total changes.
        Race(NO_MEDAL);
        Assert.Equal("Share your score", Text("UIRecordsPanel/UITextShareInfo"));
        Run("tap UIFacebookBtn");
        Assert.Equal("Success: Posted on Facebook", Popup());
        Run("tap UIOkBtn", "wait 3");
        Assert.Equal(GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT, GAME_SETTINGS.SharePostReward);
        Assert.Equal(1000 + total, Money);
    }

    [Fact]
    public void PadKeysMoveAlongTheButtonsOkSkipsTheWaitAndBackAnswersTheOpenPopup()
    {
        Start();
        GAME_SETTINGS.LBAutoMode = eActiveState.disabled;
        // Read before crediting, so the gain of 800 and the bonus and penalty are still rolling.
        Run("race " + NO_MEDAL + " gain=800 time_bonus=3000 dmg_penalty=-3000", "frames 10");
        // The keypad's first down press focuses continue.
        Run("xperia open", "frames 1", "key DownArrow");
        Assert.Equal("UIRightArrowBtn", Focused());
        // JoystickButton0 presses continue during the roll. The 800 is credited at once and, with
        // auto-submit off, the submit question opens with Yes focused.
        Run("key JoystickButton0");
        Assert.False(SESSION.VALID);
        Assert.Equal(800, Money);
        Assert.Equal(PopupType.QueryPopUp, PopUpController.INSTANCE.currentPopUp);
        Assert.Equal("UIYesBtn", Focused());
        // Escape answers the question with no, so auto mode stays off and nothing is submitted.
        Run("key Escape", "frames 1");
        Assert.Null(Popup());
        // OK pressed while the bonus still rolled: the roll's end credits nothing more.
        Run("wait 4");
        Assert.Equal(800, Money);
        Assert.Equal(eActiveState.disabled, GAME_SETTINGS.LBAutoMode);
        Assert.Equal(0, Count("Server leaderboard:"));
        // Focus returns to continue.
        Assert.Equal("UIRightArrowBtn", Focused());
        Run("key UpArrow");
        Assert.Equal("UIEmailBtn", Focused());
        // The 0.2 s waits separate two presses of the same key, so both count.
        Run("key LeftArrow", "wait 0.2", "key LeftArrow");
        Assert.Equal("UITwitterBtn", Focused());
        Run("key UpArrow", "key RightArrow", "wait 0.2", "key RightArrow");
        Assert.Equal("UILBBtn", Focused());
        // OK on the focused leaderboard button leaves for the leaderboards.
        Run("key JoystickButton0", "frames 3");
        Assert.Equal("leaderboards", Application.loadedLevelName);
    }
}
