// Stand-ins for EZ GUI's sprite and control classes (UI kit): SpriteRoot is the base of every
// sprite, AutoSpriteControlBase of every control.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
}

public abstract class AutoSpriteControlBase : SpriteRoot
{
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
}

public class UIProgressBar : AutoSpriteControlBase
{
}
