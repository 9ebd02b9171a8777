// Stand-in for EZ GUI's SpriteText (UI kit): a text label. Text and text are one value; a change
// fires delOnTextEdit. TotalWidth follows the renderer rule of TextMesh.Measure.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public enum Anchor_Pos
    {
        Upper_Left,
        Upper_Center,
        Upper_Right,
        Middle_Left,
        Middle_Center,
        Middle_Right,
        Lower_Left,
        Lower_Center,
        Lower_Right
    }

    public enum Alignment_Type
    {
        Left,
        Center,
        Right
    }

    public delegate void TextEditDelegate();

    public string text = "";
    public float characterSize = 20f;
    public float maxWidth;
    public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
    public Alignment_Type alignment = Alignment_Type.Left;
    public bool hidden;
    public TextAsset font;
    public Material fontMaterial;

    public TextEditDelegate delOnTextEdit;

    public string Text
    {
        get { return text; }
        set
        {
            if (value != text)
            {
                text = value;
                if (delOnTextEdit != null)
                {
                    delOnTextEdit();
                }
            }
        }
    }

    public float TotalWidth
    {
        get { return TextMesh.Measure(text, characterSize, 1f).x; }
    }

    public void SetAnchor(Anchor_Pos a)
    {
        anchor = a;
    }

    public void SetAlignment(Alignment_Type a)
    {
        alignment = a;
    }

    public void SetFont(TextAsset newFontDef, Material fontMaterial)
    {
        font = newFontDef;
        this.fontMaterial = fontMaterial;
    }

    /// <summary>
    /// This stub only records the flag; EZ GUI's SpriteText also turns its mesh renderer off or on,
    /// so the text actually disappears.
    /// </summary>
    public void Hide(bool tf)
    {
        hidden = tf;
    }
}
