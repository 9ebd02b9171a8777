// Stand-ins for EZ GUI's sprites (UI kit): SpriteRoot is a sprite of a given size that can be
// hidden; PackedSprite is a sprite drawn from an atlas. Nothing is drawn: a sprite is only its
// size and place.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD
    {
        UPPER_LEFT,
        UPPER_CENTER,
        UPPER_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT
    }

    public float width;
    public float height;
    public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
    public bool hidden;
    public Color color = Color.white;

    public Camera RenderCamera { get; set; }

    public virtual void Hide(bool tf)
    {
        hidden = tf;
    }

    public void SetColor(Color c)
    {
        color = c;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    /// <summary>The sprite's middle, from its position and anchor.</summary>
    public Vector3 GetCenterPoint()
    {
        int column = (int)anchor % 3;
        int row = (int)anchor / 3;
        return transform.position + new Vector3((1 - column) * width / 2f, (row - 1) * height / 2f, 0f);
    }

    public Vector3 TopLeft
    {
        get { return GetCenterPoint() + new Vector3(-width / 2f, height / 2f, 0f); }
    }

    /// <summary>The size comes from the view here, so there is nothing to measure.</summary>
    public void CalcSize()
    {
    }

    /// <summary>No texture is mapped here.</summary>
    public void UpdateUVs()
    {
    }
}

public class PackedSprite : SpriteRoot
{
}
