/*
 * Tests of the "extra" scene. Three tabs (partners, soundtrack, credits) are switched by toggles.
 * Partner logos and bands ask in a popup before opening a page. The credits list fades rows
 * outside a window, follows drags within a range and scrolls itself when idle. Back and pad or
 * keypad navigation are covered too. Open boots the scene and runs two frames. The helpers read
 * the screen text from player.Show, count lines in Output, and read button states, the credits
 * root's height and row alpha. TABS and TOGGLES are matched by index: 0 is partners, 1 sound and 2
 * credits.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ExtraTests : PlayerTest
{
    private static readonly string[] TABS = { "PARTNERS_TAB", "SOUND_TAB", "CREDITS_TAB" };
    private static readonly string[] TOGGLES = { "UIPartnerBtn", "UISoundBtn", "UICreditsBtn" };

    private void Open()
    {
        Boot("extra");
        Run("frames 2");
    }

    /// <summary>
    /// Counts every occurrence in the whole Output since boot, so counts add up over a test. The
    /// escaping makes the text match literally.
    /// </summary>
    private int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;

    /// <summary>Only the given tab's panel is shown, only its toggle is ON, and the title names it.</summary>
    private void AssertTab(int tab, string titleKey)
    {
        string screen = player.Show();
        // The title is matched as its rendered line: the UITitleText object, its RRTextController,
        // and the localized text in quotes.
        Assert.Contains("UITitleText [RRTextController] \"" + Language.Get(titleKey) + "\"", screen);
        for (int i = 0; i < TABS.Length; i++)
        {
            // A panel's name appears in the screen text only when its tab is open.
            Assert.Equal(i == tab, screen.Contains(TABS[i]));
            Assert.Contains(TOGGLES[i] + " [UIButtonExtention] " + (i == tab ? "ON" : "OFF"), screen);
        }
    }

    private static UIButton.CONTROL_STATE State(string name) => GameObject.Find(name).GetComponent<UIButton>().controlState;

    private static Transform Row(int row) => GameObject.Find("CREDITS_ROOT").transform.GetChild(row);

    /// <summary>
    /// The scroll offset is the credits root's world y. Its children are the rows, in credit order.
    /// </summary>
    private static float Offset() => GameObject.Find("CREDITS_ROOT").transform.position.y;

    private static float Alpha(int row)
    {
        // The helper fails unless a row's ATTRIB and VALUE have the same alpha, so the two fade
        // together.
        float attrib = Row(row).Find("ATTRIB").GetComponent<Renderer>().material.GetColor("_Color").a;
        Assert.Equal(attrib, Row(row).Find("VALUE").GetComponent<Renderer>().material.GetColor("_Color").a);
        return attrib;
    }

    /// <summary>
    /// The mouse pressed inside the credits panel (centre 0,-20; 600x250 in layout units), moved
    /// from one height to another and released, as many times as asked.
    /// </summary>
    private void Drag(float fromY, float toY, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            // x 100 lies inside the panel. Press, move and release each get their own frame, so
            // the controller sees the down, the drag and the up separately.
            Input.mousePosition = new Vector3(100f, fromY, 0f);
            Input.SetMouseButton(0, true);
            Run("frames 1");
            Input.mousePosition = new Vector3(100f, toY, 0f);
            Run("frames 1");
            Input.SetMouseButton(0, false);
            Run("frames 1");
        }
    }

    [Fact]
    public void PartnersOpenFirstAndEachTabSwitchesPanelTitleAndTogglesAndStaysOnWhenChosenAgain()
    {
        Open();
        Assert.Equal("extra", Application.loadedLevelName);
        AssertTab(0, "text_partners");
        // The title's glow copies a font size of 0 (the font's own) and keeps the character size.
        Assert.Equal(20f, GameObject.Find("TextGlow").GetComponent<TextMesh>().characterSize);
        Run("tap UICreditsBtn");
        AssertTab(2, "text_credit");
        Run("tap UISoundBtn");
        AssertTab(1, "soundtrack_title");
        Run("tap UISoundBtn");
        AssertTab(1, "soundtrack_title");
        // Three taps made three NAVIGATION_SOUND lines in all, so the repeated tap on the open tab
        // still plays its sound.
        Assert.Equal(3, Count("Sound: NAVIGATION_SOUND"));
    }

    [Fact]
    public void LogosAndBandsAskFirstAreTaggedAndOpenTheirPageOnYes()
    {
        Open();
        Run("tap LOGO1");
        Assert.Equal(PopupType.RoadRage_ConfirmPopup, PopUpController.INSTANCE.currentPopUp);
        Assert.Contains("Localytics: Partners Sponsors=SPONSOR A", Output);
        // The first tap opens the confirm popup and logs the sponsor tag before any answer. No
        // closes it without opening a page.
        Run("tap UINoBtn");
        Assert.DoesNotContain("Application.OpenURL", Output);
        foreach (var (logo, letter) in new[] { (1, "A"), (2, "B"), (4, "D"), (6, "F") })
        {
            // Each logo's letter follows its number (1 A, 2 B, 4 D, 6 F), and Yes opens
            // partner<n>.
            Run("tap LOGO" + logo, "tap UIYesBtn");
            Assert.Contains("Localytics: Partners Sponsors=SPONSOR " + letter, Output);
            Assert.Contains("Application.OpenURL: http://partners.example/partner" + logo + "/", Output);
        }

        Run("tap UISoundBtn");
        string[] names = { "One", "Two", "Three", "Four" };
        string[] urls = { KEYS.BANDURL_1, KEYS.BANDURL_2, KEYS.BANDURL_3, KEYS.BANDURL_4 };
        for (int band = 0; band < 4; band++)
        {
            Run("tap BAND" + (band + 1));
            // Bands ask with a QueryPopUp, not the partners' confirm popup. BAND1 to BAND4 log
            // names One to Four, and Yes opens the matching BANDURL.
            Assert.Equal(PopupType.QueryPopUp, PopUpController.INSTANCE.currentPopUp);
            Assert.Contains("Localytics: SoundTrack BandName=Band " + names[band], Output);
            Run("tap UIYesBtn");
            Assert.Contains("Application.OpenURL: " + urls[band], Output);
        }
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
    }

    [Fact]
    public void CreditsShowARowPerPairHideThePlaceholdersFadeOutsideTheWindowAndDragWithinTheirRange()
    {
        Open();
        Run("tap UICreditsBtn");
        // credits_total holds attribute and value entries joined by '|', and each pair makes one
        // row. The drag limit below implies five rows, that is, ten entries.
        string[] pairs = Language.Get("credits_total").Split('|');
        Assert.Equal(pairs.Length / 2, GameObject.Find("CREDITS_ROOT").transform.childCount);
        for (int i = 0; i < pairs.Length / 2; i++)
        {
            Assert.Equal(pairs[2 * i], Row(i).Find("ATTRIB").GetComponent<SpriteText>().Text);
            Assert.Equal(pairs[2 * i + 1], Row(i).Find("VALUE").GetComponent<SpriteText>().Text);
        }
        // The placeholders that mark the window's ends are gone once the rows are built.
        Assert.Null(GameObject.Find("1_CREDIT"));
        Assert.Null(GameObject.Find("2_CREDIT"));

        // The window runs from the first placeholder (y 105) to the second (y 65); rows fade over a
        // third of the 40-unit spacing; a row is 12 units high.
        Assert.Equal(1f, Alpha(0));
        // Rows are spaced 40 apart from the top one at 105. Row 1 sits at the window's lower edge
        // and is mostly faded; row 2 is fully outside.
        Assert.Equal(0.1f, Alpha(1), 3);
        Assert.Equal(0f, Alpha(2));

        // A drag moves the list by a twentieth of the pointer's travel, up to 160 (5 rows of 40 less
        // the 40 of the window) and not below 0.
        Drag(-120f, 80f);
        Assert.Equal(10f, Offset(), 3);
        Assert.Equal(0.25f, Alpha(0), 3);
        Assert.Equal(0.85f, Alpha(1), 3);
        // Two reverse drags of 10 each would reach -10, but the list stops at 0.
        Drag(80f, -120f, 2);
        Assert.Equal(0f, Offset());
        // Seventeen drags of 10 would make 170, clamped to 160. Row 4 is then in the window and
        // row 3 has faded out above it.
        Drag(-120f, 80f, 17);
        Assert.Equal(160f, Offset(), 3);
        Assert.Equal(1f, Alpha(4));
        Assert.Equal(0f, Alpha(3));
        // A 500-unit travel would add 25, but the maximum holds.
        Drag(-100f, 400f);
        Assert.Equal(160f, Offset(), 3);
    }

    [Fact]
    public void CreditsScrollAfterThreeIdleSecondsAndTurnAtEachEnd()
    {
        Open();
        Run("tap UICreditsBtn", "wait 2.9");
        // At 2.9 idle seconds the list has not moved; by 3.1 it has.
        Assert.Equal(0f, Offset());
        // The first move goes down, past the bottom: the list turns and rests again.
        Run("wait 0.2");
        Assert.True(Offset() < 0f);
        // After turning it rests: still below 0 at about 5.6 seconds. A second later it is above 0
        // and still rising.
        Run("wait 2.5");
        Assert.True(Offset() < 0f);
        Run("wait 1");
        float rising = Offset();
        Assert.True(rising > 0f);
        Run("wait 1");
        Assert.True(Offset() > rising);

        Drag(-120f, 80f, 17);
        Run("wait 2.9");
        // From the top end at 160 the idle scroll first goes past 160 and then turns back below
        // it.
        Assert.Equal(160f, Offset(), 3);
        Run("wait 0.2");
        Assert.True(Offset() > 160f);
        Run("wait 3.5");
        Assert.True(Offset() < 160f);
    }

    [Fact]
    public void BackLeavesForTheMainMenuByKeyPadOrArrowButClosesAnOpenPopupFirst()
    {
        // Four ways back: Escape; the keypad's JoystickButton3 once it is opened; the pad's B once
        // it is connected; and the arrow button. Opening or connecting takes a frame before the
        // key counts. Each way reaches main_menu within three frames, and each plays BACK_SOUND
        // once, four in all.
        foreach (string[] back in new[] { new[] { "key Escape" }, new[] { "xperia open", "frames 1", "key JoystickButton3" }, new[] { "pad connect", "frames 1", "pad press B" }, new[] { "tap UILeftArrowBtn" } })
        {
            Open();
            Run(back);
            Run("frames 3");
            Assert.Equal("main_menu", Application.loadedLevelName);
            Assert.Equal(eGameState.gamestate_main_menu, GameManager.Instance.GameState);
        }
        Assert.Equal(4, Count("Sound: BACK_SOUND"));

        Open();
        // With a band's popup open, Escape closes only the popup and opens no page.
        Run("tap UISoundBtn", "tap BAND1", "key Escape");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
        Assert.DoesNotContain("Application.OpenURL", Output);
        // The keypad's back over a logo's confirm popup also just closes it: three frames later
        // the scene is still extra.
        Run("tap UIPartnerBtn", "tap LOGO2", "xperia open", "frames 1", "key JoystickButton3", "frames 3");
        Assert.False(PopUpController.INSTANCE.IsPopupActive());
        Assert.Equal("extra", Application.loadedLevelName);
    }

    [Fact]
    public void PadAndKeypadMoveAcrossLogosTabsAndBandsAndSelectWithOk()
    {
        Open();
        // With the keypad open, holding Up puts the back arrow in OVER.
        Run("xperia open", "frames 1", "hold UpArrow", "frames 1");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, State("UILeftArrowBtn"));
        // Right, Up and Left from the arrow end on LOGO4, and LOGO2 and the arrow go back to
        // NORMAL.
        Run("release UpArrow", "frames 1", "key RightArrow", "key UpArrow", "key LeftArrow");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, State("LOGO4"));
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, State("LOGO2"));
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, State("UILeftArrowBtn"));
        // Moving onto another tab's toggle opens that tab.
        Run("key UpArrow", "key RightArrow");
        AssertTab(1, "soundtrack_title");
        Run("key DownArrow", "key LeftArrow", "key DownArrow");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, State("BAND3"));
        // The keypad's OK (JoystickButton0) first opens the band's popup, which is logged. A
        // second OK confirms it and opens the page, and the focus stays on BAND3.
        Run("key JoystickButton0");
        Assert.Contains("Localytics: SoundTrack BandName=Band Three", Output);
        Run("key JoystickButton0", "frames 1");
        Assert.Contains("Application.OpenURL: " + KEYS.BANDURL_3, Output);
        Assert.Equal(UIButton.CONTROL_STATE.OVER, State("BAND3"));

        // The pad moves over the same layout: from BAND3, UP and RIGHT reach BAND4, and UP and
        // RIGHT again open the credits tab. DOWN and A from there leave for main_menu.
        Run("pad connect", "frames 1", "pad press UP", "pad press RIGHT");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, State("BAND4"));
        Run("pad press UP", "pad press RIGHT");
        AssertTab(2, "text_credit");
        Run("pad press DOWN", "pad press A", "frames 3");
        Assert.Equal("main_menu", Application.loadedLevelName);
    }
}
