/*
 * Tests of RRInput. It keeps the controllers (a Moga pad, the Xperia keypad, a keyboard adapter
 * made by the test) and turns their keys into navigate, ok, cancel, start, device back, touch and
 * activity events. BootAndListen boots a scene with no screen and records each event as text in
 * m_events. The tests press keys and pad buttons through Run, then check the events, key states,
 * axes, and which controller is current or active.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : PlayerTest
{
    private readonly List<string> m_events = new List<string>();

    /// <summary>A scene with no screen (behind the main menu's licence check), and every event of RRInput.</summary>
    private RRInput BootAndListen(string device = Player.DEFAULT_DEVICE)
    {
        Boot("select_vehicle", device);
        RRInput input = RRInput.Instance;
        input.BindNavigateEvent(nav => m_events.Add(nav.ToString()));
        input.BindOkEvent(() => m_events.Add("ok"));
        input.BindCancelEvent(() => m_events.Add("cancel"));
        input.BindStartEvent(() => m_events.Add("start"));
        input.BindDeviceBackEvent(() => m_events.Add("back"));
        input.BindListenToTouch(() => m_events.Add("touch"));
        // As a screen does (UIBase.OnActivity): told when a controller wakes up.
        input.BindListenToActivity(everHad => m_events.Add("activity " + everHad));
        return input;
    }

    [Fact]
    public void KeyboardNavigatesConfirmsCancelsAndStartsAndReadsItsKeyMap()
    {
        // The Windows build's adapter: this build registers none, so the test polls one each frame.
        RRInput input = BootAndListen();
        // The test's keyboard is polled through BindUpdateEvent, and its own events go into the
        // same list as RRInput's.
        Assert.Null(input.GetController(eControllerType.Keyboard));
        RRControllerKeyboard keyboard = new RRControllerKeyboard();
        keyboard.onNavigation += nav => m_events.Add(nav.ToString());
        keyboard.onOk += () => m_events.Add("ok");
        keyboard.onCancel += () => m_events.Add("cancel");
        keyboard.onStart += () => m_events.Add("start");
        input.BindUpdateEvent(keyboard.Update);

        // Escape is also the device back key, which the keypad adapter reports on every device.
        Run("key DownArrow", "key W", "key RightArrow", "key Return", "key Backspace", "key Escape");
        // The order shows the map: DownArrow Down, W Up, RightArrow Right, Return ok, Backspace
        // cancel, and Escape gives both start and back.
        Assert.Equal(new[] { "Down", "Up", "Right", "ok", "cancel", "start", "back" }, m_events);

        Run("hold Space", "frames 1");
        // Holding Space reads as Action1 but does not count as key activity. Binding Action1 to
        // KeyCode.None unbinds it, so the held key no longer reads.
        Assert.True(keyboard.GetKey(RRInput.eKey.Action1));
        Assert.False(keyboard.HasKeyActivity());
        keyboard.BindAction(RRInput.eKey.Action1, KeyCode.None);
        Assert.False(keyboard.GetKey(RRInput.eKey.Action1));

        m_events.Clear();
        // With OnlyNavWithArrows set, the letter A no longer navigates; only the arrow does.
        keyboard.OnlyNavWithArrows = true;
        Run("key A", "key LeftArrow");
        Assert.Equal(new[] { "Left" }, m_events);
    }

    [Fact]
    public void MogaPadConnectsStepsButtonsLetsTheStickOverrideTheDpadAndHandsOverOnDisconnect()
    {
        RRInput input = BootAndListen();
        RRControllerBase pad = input.GetController(eControllerType.MogaAndroid);

        Run("pad connect", "frames 1");
        Assert.Contains("Activating MogaAndroid", Output);
        // Connecting makes the pad current after one frame.
        Assert.Same(pad, input.CurrentController);

        // Key state moves by frames: down on the first frame held, held on the next, up on the
        // frame after the release.
        Run("pad hold A", "frames 1");
        Assert.True(pad.GetKeyDown(RRInput.eKey.Action0));
        Run("frames 1");
        Assert.True(pad.GetKey(RRInput.eKey.Action0));
        Run("pad release A", "frames 1");
        Assert.True(pad.GetKeyUp(RRInput.eKey.Action0));
        // The activity event comes first, with everHad False for the first controller to wake,
        // then ok from A. The input mode is now Devices.
        Assert.Equal(new[] { "activity False", "ok" }, m_events);
        Assert.Equal(RRInput.eInputMode.Devices, input.InputMode);

        // The d-pad says left, the stick pushed right past 0.2 wins.
        Run("pad hold LEFT", "pad axis X 0.5", "frames 2");
        // Here Action11 reads as right and Action10 as left: the stick at 0.5 beats the held left
        // d-pad. Axis1 gives the stick's X as it is.
        Assert.True(pad.GetKey(RRInput.eKey.Action11));
        Assert.False(pad.GetKey(RRInput.eKey.Action10));
        Assert.Equal(0.5f, input.GetAxis(RRInput.eAxis.Axis1));
        Run("pad release LEFT", "pad axis X 0.1", "frames 1");
        // Below the 0.2 threshold the last navigation event is still Right, and the axis still
        // passes 0.1 through.
        Assert.Equal("Right", m_events[m_events.Count - 1]);
        Assert.Equal(0.1f, input.GetAxis(RRInput.eAxis.Axis1));

        // With the keypad open, the pad hands over to it.
        Run("pad disconnect", "xperia open", "frames 1", "pad connect", "frames 1", "pad disconnect", "frames 1");
        Assert.Contains("DeActivating MogaAndroid", Output);
        // When the pad disconnects with the keypad open, the keypad ends as the current
        // controller.
        Assert.Equal(eControllerType.Xperia, input.CurrentController.Type());
    }

    [Fact]
    public void XperiaKeypadWorksOnlyOnItsDeviceWhileOpenExceptTheBackKey()
    {
        RRInput input = BootAndListen();
        RRControllerBase keypad = input.GetController(eControllerType.Xperia);
        List<string> keypadEvents = new List<string>();
        keypad.onNavigation += nav => keypadEvents.Add(nav.ToString());
        keypad.onOk += () => keypadEvents.Add("ok");
        Assert.Contains("This is SonyEricssonDevice!", Output);

        // Before the keypad opens, Escape still reaches back, but JoystickButton0 gives the keypad
        // no events.
        Run("key Escape");
        Assert.Contains("back", m_events);
        Run("key JoystickButton0");
        Assert.Empty(keypadEvents);

        Run("xperia open", "frames 1");
        Assert.Contains("Activating Xperia", Output);
        Assert.Same(keypad, input.CurrentController);
        Run("key DownArrow", "key JoystickButton0");
        Assert.Equal(new[] { "Down", "ok" }, keypadEvents);

        // Closing the keypad deactivates it, so it is no longer active.
        Run("xperia close", "frames 1");
        Assert.Contains("DeActivating Xperia", Output);
        Assert.False(RRInput.IsActive(eControllerType.Xperia));

        // Another device: the keypad never opens.
        BootAndListen("Samsung GT-I9000");
        Run("xperia open", "frames 1");
        Assert.False(RRInput.Instance.GetController(eControllerType.Xperia).IsAvailable());
    }

    [Fact]
    public void ControllersAreFoundByNameAndAnUnknownOneKeepsTheCurrent()
    {
        RRInput input = BootAndListen();
        // No controller is active right after boot. SetController by type makes the pad current
        // without activating it, and an unknown name logs "not found" and keeps the current one.
        Assert.False(RRInput.AnyActiveController());
        input.SetController(eControllerType.MogaAndroid);
        input.SetController("Gamepad");
        Assert.Contains("Controller [Gamepad] not found!", Output);
        Assert.Equal(eControllerType.MogaAndroid, input.CurrentController.Type());
        Assert.False(RRInput.IsActive(eControllerType.MogaAndroid));

        Run("xperia open", "key DownArrow");
        Assert.True(RRInput.AnyActiveController());
        Assert.True(RRInput.IsActive(eControllerType.Xperia));
    }
}
