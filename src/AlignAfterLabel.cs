/*
 * Keeps a SpriteText label horizontally beside a reference SpriteText, on its right or its left,
 * and moves it again whenever either label's text is edited. Awake finds both labels, hooks their
 * edit callbacks and turns the own label's anchor toward the side facing the reference. OnEnable
 * and each edit then run Reposition, which changes only the x coordinate, using the reference
 * label's x and text width.
 */
using UnityEngine;

public class AlignAfterLabel : MonoBehaviour
{
    /// <summary>
    /// Only Before and After have cases in Awake and Reposition; any other value leaves the anchor
    /// and the position untouched.
    /// </summary>
    public enum eDM2Align
    {
        Before = 0,
        After,
        qty
    }
    
    public GameObject m_refLabelGO = null;
    public eDM2Align m_align = eDM2Align.After;
    /// <summary>
    /// Extra gap in world units beyond the reference width; Before mode subtracts it instead of
    /// adding it.
    /// </summary>
    public float m_forcedOffset = 0.0f;
    /// <summary>
    /// When false, Reposition returns at once, so the label stays where it last was even as the
    /// texts change.
    /// </summary>
    public bool m_isActive = true;
    
    private SpriteText m_refLabel;
    private SpriteText m_myLabel;
    
    protected void Awake()
    {
        // If the reference is missing, nothing is hooked and m_refLabel stays null, which turns
        // Reposition and OnDestroy into no-ops.
        if (m_refLabelGO == null || m_myLabel)
        {
            Debug.LogError("m_refLabelGO or m_myLabel is null. GameObject name: " + gameObject.name + " Parent name: " + transform.parent.name);
            return;
        }
        m_refLabel = m_refLabelGO.GetComponent<SpriteText>();
        // Edits to either label trigger Reposition, so both subscriptions are undone in OnDestroy.
        m_refLabel.delOnTextEdit += Reposition;
        
        m_myLabel = GetComponent<SpriteText>();
        m_myLabel.delOnTextEdit += Reposition;
        
        // The vertical row of the anchor (lower, upper, otherwise middle) is kept and only its
        // horizontal side changes: Left for After, Right for Before, so the x set in Reposition
        // marks the side nearest the reference.
        switch(m_align)
        {
            case eDM2Align.After:
            {
                if ((m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Left) ||
                    (m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Center) ||
                    (m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Right))
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Lower_Left);
                }
                else if((m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Left) ||
                        (m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Center) ||
                        (m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Right))
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Upper_Left);
                }
                else
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
                }
                break;
            }
            case eDM2Align.Before:
            {
                if ((m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Left) ||
                    (m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Center) ||
                    (m_myLabel.anchor == SpriteText.Anchor_Pos.Lower_Right))
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Lower_Right);
                }
                else if((m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Left) ||
                        (m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Center) ||
                        (m_myLabel.anchor == SpriteText.Anchor_Pos.Upper_Right))
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Upper_Right);
                }
                else
                {
                    m_myLabel.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
                }
                break;
            }
        }
    }

    protected void OnEnable()
    {
        Reposition();
    }
    
    protected void OnDestroy()
    {
        // m_refLabel is null only when Awake returned early, and then neither label was hooked, so
        // there is nothing to remove.
        if (m_refLabel == null)
            return;
        m_refLabel.delOnTextEdit -= Reposition;
        m_myLabel.delOnTextEdit -= Reposition;
    }

    public void Reposition()
    {
        if (!m_isActive || m_refLabel == null)
            return;
        
        // An empty reference text counts as zero width, so the label then sits at the reference x
        // plus or minus m_forcedOffset.
        float rightSideLabelWidth = 0.0f;
    
        if (m_refLabel.Text != string.Empty)
        {
            rightSideLabelWidth = m_refLabel.TotalWidth;
        }
        
        switch(m_align)
        {
            // Example: reference at x 2, text width 3, offset 0.5 gives x 5.5; Before with the
            // same values gives x -1.5. y and z are kept.
            case eDM2Align.After:
            {
                gameObject.transform.position = new Vector3(m_refLabel.transform.position.x + 
                                                            rightSideLabelWidth +
                                                            m_forcedOffset, 
                                                            transform.position.y, 
                                                            transform.position.z); 
                break;
            }
            case eDM2Align.Before:
            {
                gameObject.transform.position = new Vector3(m_refLabel.transform.position.x - 
                                                            rightSideLabelWidth - 
                                                            m_forcedOffset, 
                                                            transform.position.y, 
                                                            transform.position.z); 
                break;
            }
        }
    }
}
