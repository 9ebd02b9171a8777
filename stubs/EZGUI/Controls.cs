// Stand-ins for EZ GUI's controls (UI kit): a button calls methodToInvoke on
// scriptWithMethodToInvoke when pressed; a state toggle button first moves to its next state; a
// slider takes the value it is dragged to. Press is how a touch reaches them (the player's `tap`);
// nothing is pressed while disabled, hidden, inactive, or while the UIManager blocks input.
using UnityEngine;

public abstract class AutoSpriteControlBase : SpriteRoot
{
    public bool controlIsEnabled = true;
    public Vector3 touchScaleFactor = Vector3.one;
    public bool useNormalizedUVs2;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    /// <summary>A touch on this control, as EZ GUI reports it on release; false if it could not be pressed.</summary>
    public bool Press(float value)
    {
        UIManager ui = UIManager.instance;
        if (!ui || ui.blockInput || ui.IsInputLocked || !controlIsEnabled || hidden || !gameObject.activeInHierarchy)
        {
            return false;
        }
        OnPress(value);
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
        {
            Engine.Call(scriptWithMethodToInvoke, methodToInvoke);
        }
        return true;
    }

    protected virtual void OnPress(float value)
    {
    }

    /// <summary>A control hides the text labels on its children with it.</summary>
    public override void Hide(bool tf)
    {
        base.Hide(tf);
        foreach (SpriteText label in GetComponentsInChildren<SpriteText>(true))
        {
            label.Hide(tf);
        }
    }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE
    {
        NORMAL,
        OVER,
        ACTIVE,
        DISABLED
    }

    public CONTROL_STATE controlState;

    public void SetControlState(CONTROL_STATE s)
    {
        controlState = s;
    }
}

public class UIBtnChangePanel : UIButton
{
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
    public string[] states = { "OFF", "ON" };
    public int stateNum;

    public void SetToggleState(int s)
    {
        stateNum = s;
        shownState = s;
    }

    public void SetToggleState(string stateName)
    {
        int index = System.Array.IndexOf(states, stateName);
        if (index >= 0)
        {
            stateNum = index;
            shownState = index;
        }
    }

    /// <summary>Shows a state's look without changing the toggle's own state.</summary>
    public void SetState(int s)
    {
        shownState = s;
    }

    public int shownState;

    protected override void OnPress(float value)
    {
        stateNum = (stateNum + 1) % states.Length;
        shownState = stateNum;
    }
}

public class UISlider : AutoSpriteControlBase
{
    public float defaultValue;
    public float Value;

    /// <summary>Told when a drag on the slider begins and when it is released.</summary>
    public System.Action<UISlider> delOnPress;
    public System.Action<UISlider> delOnRelease;

    protected override void OnPress(float value)
    {
        if (delOnPress != null)
        {
            delOnPress(this);
        }
        Value = Mathf.Clamp01(value);
        if (delOnRelease != null)
        {
            delOnRelease(this);
        }
    }
}

public class UIProgressBar : AutoSpriteControlBase
{
}
