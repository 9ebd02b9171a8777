/*
 * Places UI parts on a scene with no screen of its own and checks them through the test player.
 * The tests cover focus moved by keys, touch and pad; popups calling back a Receiver by method
 * name and queueing; text wrapping and cutting; positions that follow label text; the input
 * dialog; and the keyboard. BootWithDialog builds a Receiver and a configured UIInputController,
 * then runs one frame before returning it, and ShowInputHandler is called afterwards.
 * Receiver.calls keeps the callbacks in order, which is what most assertions compare.
 */
using System;
using UnityEngine;
using Xunit;

public class UITests : PlayerTest
{
    /// <summary>A scene with no screen of its own, so only the parts under test are on it.</summary>
    private const string EMPTY_SCENE = "select_vehicle";

    /// <summary>
    /// Receiver the dialog calls back, set by BootWithDialog.
    /// </summary>
    private Receiver m_screen;

    private UIInputController BootWithDialog()
    {
        Boot(EMPTY_SCENE);
        m_screen = new GameObject("SCREEN").AddComponent<Receiver>();
        UIInputController dialog = new GameObject("INPUT_CONTROLLER").AddComponent<UIInputController>();
        // The dialog calls these methods on scriptToInvoke by name: confirm with the typed text,
        // cancel with none.
        dialog.scriptToInvoke = m_screen;
        dialog.confirmMethod = "OnName";
        dialog.cancelMethod = "OnNo";
        dialog.titleText = "Name";
        dialog.descText = "Enter your name";
        dialog.defaultText = "Player";
        // The limit of 5 cuts "Maverick" to "Maver" in the input test.
        dialog.characterLimit = 5;
        Run("frames 1");
        return dialog;
    }

    [Fact]
    public void PadFocusesTheFirstButtonMovesAlongTheGraphAndSelectsAndATouchDropsTheFocus()
    {
        UIInputController dialog = BootWithDialog();
        dialog.ShowInputHandler("Cancel", "OK");
        Run("frames 1");
        UIButton confirm = GameObject.Find("UIConfirmBtn").GetComponent<UIButton>();
        UIButton cancel = GameObject.Find("UICancelBtn").GetComponent<UIButton>();
        // No button has focus until a key is pressed.
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, confirm.controlState);

        // The first DownArrow focuses confirm; LeftArrow then moves focus to cancel and clears it
        // from confirm.
        Run("xperia open", "frames 1", "key DownArrow");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, confirm.controlState);
        Run("key LeftArrow");
        Assert.Equal(UIButton.CONTROL_STATE.OVER, cancel.controlState);
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, confirm.controlState);
        Run("key RightArrow");
        // One frame of a touch drops focus from confirm; touches are then cleared so later frames
        // see none.
        Input.SetTouches(new Touch());
        Run("frames 1");
        Input.SetTouches();
        Assert.Equal(UIButton.CONTROL_STATE.NORMAL, confirm.controlState);

        // With focus dropped, Right focuses again and Left reaches cancel, which JoystickButton0
        // presses: only "no" is recorded and the dialog closes.
        Run("key RightArrow", "key LeftArrow", "key JoystickButton0");
        Assert.Equal(new[] { "no" }, m_screen.calls);
        Assert.False(dialog.IsActive());
    }

    [Fact]
    public void PopupsAnswerTheirCallersQueueUpAndCloseOnBack()
    {
        Boot(EMPTY_SCENE);
        Receiver screen = new GameObject("SCREEN").AddComponent<Receiver>();
        PopUpController popup = PopUpController.INSTANCE;

        popup.ShowYesNoPopup("Question", "Sure?", screen, "OnYes", "OnNo", 0, false, true);
        Assert.Equal(PopupType.QueryPopUp, popup.currentPopUp);
        Assert.Contains("UITextTitle \"Question\"", player.Show());
        Run("tap UIYesBtn");
        popup.ShowYesNoPopup("Question", "Sure?", screen, "OnYes", "OnNo");
        Run("tap UINoBtn");
        // A confirm popup given only a yes method records nothing when No is tapped, so the four
        // answers leave "yes", "no", "yes".
        popup.ShowConfirmPopup("Leave", "Open the page?", screen, "OnYes");
        Run("tap UINoBtn");
        popup.ShowConfirmPopup("Leave", "Open the page?", screen, "OnYes", null, null);
        Run("tap UIYesBtn");
        Assert.Equal(new[] { "yes", "no", "yes" }, screen.calls);
        Assert.False(popup.IsPopupActive());

        screen.calls.Clear();
        popup.AddQueuedInfoPopup("Unlocked", "First");
        popup.AddQueuedInfoPopup("Unlocked", "Second");
        // Queued info popups count for IsPopupActive() but not for IsPopupActive(false) until
        // ShowQueuedPopup shows them.
        Assert.True(popup.IsPopupActive());
        Assert.False(popup.IsPopupActive(false));
        popup.ShowQueuedPopup(screen, "OnQueued");
        Assert.Contains("\"First\"", player.Show());
        // Each OK shows the next queued popup; OnQueuedDone empties the queue and calls OnQueued
        // once.
        Run("tap UIOkBtn");
        Assert.Contains("\"Second\"", player.Show());
        Assert.True(popup.HasQueue());
        popup.OnQueuedDone();
        Assert.Equal(new[] { "queued" }, screen.calls);
        Assert.False(popup.HasQueue());

        popup.ShowYesNoPopup("Question", "Sure?", screen, "OnYes", "OnNo");
        // OnBack answers a yes/no popup with its no method and an info popup with its only method,
        // leaving no popup.
        popup.OnBack();
        popup.ShowInfoPopup("Info", "Done", screen, "OnYes", false);
        popup.OnBack();
        Assert.Equal(new[] { "queued", "no", "yes" }, screen.calls);
        Assert.Equal(PopupType.NoPopUp, popup.currentPopUp);
    }

    [Fact]
    public void TextControllerWrapsOnWordsAtItsWidthOrCutsTheBeginning()
    {
        Boot(EMPTY_SCENE);
        string message = "Drift through every corner of the canyon to earn the gold medal and unlock the next track";
        PopUpController.INSTANCE.ShowInfoPopup("Tip", message, null, null, false);
        Run("frames 1");
        GameObject body = GameObject.Find("UITextBody");
        string[] lines = body.GetComponent<TextMesh>().text.Split('\n');
        Assert.True(lines.Length > 1);
        foreach (string line in lines)
        {
            // A line's length × 20 × GLYPH_WIDTH must not exceed 440.
            Assert.True(line.Length * 20 * TextMesh.GLYPH_WIDTH <= 440, line);
        }
        // A line ends with the space before the word that went on to the next line.
        Assert.Equal(message, string.Join(" ", Array.ConvertAll(lines, line => line.TrimEnd())));

        // In cutbeginning mode a 45-character text shows only its last 36 characters, dropping the
        // first 9.
        body.GetComponent<RRTextController>().m_wrapMode = RRTextController.eWrapMode.cutbeginning;
        body.GetComponent<SpriteText>().Text = "0123456789012345678901234567890123456789ABCDE";
        Assert.Equal("9012345678901234567890123456789ABCDE", body.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void AlignComponentsFollowTheTextOfTheirLabels()
    {
        Boot("game_options");
        Run("frames 2", "tap UIOkBtn", "tap UIGameProfilesBtn");
        // The value placed after its label moves when French changes the label's width, from x
        // 194.8 to 175.6.
        Assert.Contains("VALUE [AlignAfterLabel] \"0%\" at (194.8, -63)", player.Show());
        Run("tap UILanguageBtn", "tap FR", "frames 5", "tap UIGameProfilesBtn");
        Assert.Contains("VALUE [AlignAfterLabel] \"0%\" at (175.6, -63)", player.Show());
        // A career race result screen provides a close button aligned with its title.
        Run("race mode=career track=canyon1 race_result=180000", "wait 6");
        Assert.Contains("UICloseBtn [AlignButtonWithLabel] at (146, 120)", player.Show());
        // After a left-anchored label the button clears its full width; before it, none; after a
        // right-anchored one, none either.
        AlignButtonWithLabel close = GameObject.Find("UICloseBtn").GetComponent<AlignButtonWithLabel>();
        SpriteText title = GameObject.Find("UITextTitle").GetComponent<SpriteText>();
        // Anchor and side changes apply when the object is enabled again, so each change is
        // followed by a SetActive(false)/SetActive(true) cycle; the button sits 50 units from the
        // title's x.
        close.m_labelAnchor = SpriteText.Anchor_Pos.Middle_Left;
        close.gameObject.SetActive(false);
        close.gameObject.SetActive(true);
        Assert.Equal(title.transform.position.x + 50f + title.TotalWidth, close.transform.position.x, 3);
        close.m_align = AlignButtonWithLabel.eDM2Align.Before;
        close.gameObject.SetActive(false);
        close.gameObject.SetActive(true);
        Assert.Equal(title.transform.position.x - 50f, close.transform.position.x, 3);
        close.m_labelAnchor = SpriteText.Anchor_Pos.Middle_Right;
        close.m_align = AlignButtonWithLabel.eDM2Align.After;
        close.gameObject.SetActive(false);
        close.gameObject.SetActive(true);
        Assert.Equal(title.transform.position.x + 50f, close.transform.position.x, 3);

        Boot("shop");
        Run("frames 2");
        // Setting the name to "ACE" pushes the cash value from x 26 to 44.
        Assert.Contains("UITextCashValue \"0\" at (26, 210)", player.Show());
        GameObject.Find("UITextNameValue").GetComponent<SpriteText>().Text = "ACE";
        Assert.Contains("UITextNameValue \"ACE\" at (-44, 210)", player.Show());
        Assert.Contains("UITextCashValue \"0\" at (44, 210)", player.Show());
    }

    [Fact]
    public void InputDialogShowsItsTextsTakesTheKeyboardsTextAndAnswersConfirmOrCancel()
    {
        UIInputController dialog = BootWithDialog();
        Assert.False(dialog.IsActive());
        dialog.ShowInputHandler("Cancel", "OK");
        Run("frames 2");
        string screen = player.Show();
        // The texts appear upper-cased, and the keyboard opens with the default text.
        Assert.Contains("UITextTitle \"NAME\"", screen);
        Assert.Contains("UITextDesc \"ENTER YOUR NAME\"", screen);
        Assert.Contains("UITextInput \"PLAYER\"", screen);
        Assert.Contains("Keyboard open: Player", Output);

        // Typing "Maverick" keeps five characters; confirm passes "Maver" in its typed case while
        // the label shows it upper-cased.
        Run("keyboard Maverick");
        Assert.Contains("UITextInput \"MAVER\"", player.Show());
        Run("tap UIConfirmBtn");
        Assert.Equal(new[] { "name Maver" }, m_screen.calls);
        Assert.False(dialog.IsActive());

        // When reopened, cancel calls OnNo with no text.
        dialog.ShowInputHandler("Cancel", "OK");
        Run("tap UICancelBtn");
        Assert.Equal(new[] { "name Maver", "no" }, m_screen.calls);
        Assert.False(dialog.IsActive());
    }

    [Fact]
    public void KeyboardControllerTypesUpperCaseWithACursorErasesAndKeepsItsLimit()
    {
        Boot(EMPTY_SCENE);
        GameObject go = new GameObject("NAME");
        SpriteText label = go.AddComponent<SpriteText>();
        KeyboardController keyboard = go.AddComponent<KeyboardController>();
        // With limit 3, typing a, b, backspace, c, d, e gives "ac", then "acd", and the e is
        // refused; the label shows "ACD".
        keyboard.Open("", label, 3);
        Run("type a", "type b", "type \\b", "type c", "type d", "type e");
        Assert.Equal("ACD", label.Text);
        // After 80 frames the blinking cursor "|" appears at the end; a backspace removes d.
        Run("frames 80");
        Assert.Equal("ACD|", label.Text);
        Run("type \\b", "frames 1");
        Assert.Equal("AC", label.Text);
        // Setting done leaves text in its typed case, "ac".
        keyboard.done = true;
        Assert.Equal("ac", keyboard.text);
    }
}
