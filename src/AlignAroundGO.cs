/*
 * Places two SpriteText labels on either side of this object's x position, so that the pair plus a
 * chosen gap is centred on it. Start can first move this object to a UI-type-dependent local x. It
 * then forces the left label to a left anchor and alignment and the right label to the right,
 * hooks both labels' edit callbacks to Reposition and runs it once. Only the labels' x coordinates
 * change.
 */
using UnityEngine;

public class AlignAroundGO : MonoBehaviour
{
    public GameObject m_lhsObject = null;
    public GameObject m_rhsObject = null;
    
    /// <summary>
    /// Local x used in Start when m_useOffset is true and the UI type is either iPad type; every
    /// other UI type takes m_iPhoneOffset instead.
    /// </summary>
    public float m_iPadOffset = -0.1066f;
    public float m_iPhoneOffset = -0.3f;
    
    public bool m_useOffset = true;
    /// <summary>
    /// Gap in world units left between the two labels' inner edges.
    /// </summary>
    public float m_spaceBetween = 0.0f;
    
    private SpriteText m_lhsText;
    private SpriteText m_rhsText;
    
    protected void Start()
    {
        if (m_useOffset)
        {
            if ((CONST.GAME_UI == UIType.UIIpad) || (CONST.GAME_UI == UIType.UIIpadRetina))
            {
                transform.localPosition = new Vector3(m_iPadOffset, transform.localPosition.y, transform.localPosition.z);        
            }         
            else
            {
                transform.localPosition = new Vector3(m_iPhoneOffset, transform.localPosition.y, transform.localPosition.z);    
            }
        }
        
        // Both referenced objects need a SpriteText component, because the calls below use the
        // results directly.
        m_lhsText = m_lhsObject.GetComponent<SpriteText>();
        m_rhsText = m_rhsObject.GetComponent<SpriteText>();
        
        AdjustAlign(ref m_lhsText, true);
        AdjustAlign(ref m_rhsText, false);
        
        m_lhsText.delOnTextEdit += Reposition;
        m_rhsText.delOnTextEdit += Reposition;
        
        Reposition();
    }
    
    protected void OnDestroy()
    {
        // The labels are null if Start never ran, and these checks then skip unhooking.
        if (m_lhsText != null)
        {
            m_lhsText.delOnTextEdit -= Reposition;
        }
        
        if (m_rhsText != null)
        {
            m_rhsText.delOnTextEdit -= Reposition;
        }
    }
    
    private void AdjustAlign(ref SpriteText label, bool isLHS)
    {
        // The anchor row (lower, upper, middle) is kept and only the horizontal side is forced
        // outward: Left for the left label, Right for the right one.
        switch(label.anchor)
        {
            case SpriteText.Anchor_Pos.Lower_Left:
            case SpriteText.Anchor_Pos.Lower_Center:
            case SpriteText.Anchor_Pos.Lower_Right:
            {
                label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Lower_Left : SpriteText.Anchor_Pos.Lower_Right);
                break;
            }
            case SpriteText.Anchor_Pos.Upper_Left:
            case SpriteText.Anchor_Pos.Upper_Center:
            case SpriteText.Anchor_Pos.Upper_Right:
            {
                label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Upper_Left : SpriteText.Anchor_Pos.Upper_Right);
                break;
            }
            case SpriteText.Anchor_Pos.Middle_Left:
            case SpriteText.Anchor_Pos.Middle_Center:
            case SpriteText.Anchor_Pos.Middle_Right:
            {
                label.SetAnchor(isLHS ? SpriteText.Anchor_Pos.Middle_Left : SpriteText.Anchor_Pos.Middle_Right);
                break;
            }
        }
        
        // The text alignment is set to match on every call, whichever anchor case ran.
        label.SetAlignment(isLHS ? SpriteText.Alignment_Type.Left : SpriteText.Alignment_Type.Right);
    }
    
    private void Reposition()
    {
        // The pair spans totalWidth + m_spaceBetween, and each label's outer edge goes half that
        // distance from the centre. Example: widths 2 and 3 with gap 1 give a half of 3, so the
        // left label runs from centre-3 to centre-1 and the right one from centre to centre+3,
        // leaving exactly the gap of 1.
        float totalWidth = m_lhsText.TotalWidth + m_rhsText.TotalWidth;
        
        //go to the middle then 
        m_rhsText.transform.position = new Vector3(
                                                    gameObject.transform.position.x + 
                                                    ((totalWidth + m_spaceBetween) / 2), 
                                                    m_rhsText.transform.position.y, 
                                                    m_rhsText.transform.position.z); 
    
        m_lhsText.transform.position = new Vector3(
                                                    gameObject.transform.position.x - 
                                                    ((totalWidth + m_spaceBetween) / 2), 
                                                    m_lhsText.transform.position.y, 
                                                    m_lhsText.transform.position.z); 
    
    }

}
