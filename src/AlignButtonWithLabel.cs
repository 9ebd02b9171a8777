/*
 * Moves a UIButton horizontally so that it sits after or before a reference SpriteText label, and
 * moves it again whenever that label's text is edited. Awake fetches the label and the own button
 * and hooks the label's edit callback. OnEnable and each edit run Reposition, which sets only x
 * from the label's x, its text width, the button width, the offset and the anchor recorded in
 * m_labelAnchor. OnDestroy removes the hook.
 */
using UnityEngine;

public class AlignButtonWithLabel : MonoBehaviour
{
    /// <summary>
    /// Only Before and After are handled in Reposition; any other value leaves the button where it
    /// is.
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
    /// Added past the computed x in After mode and subtracted in Before mode.
    /// </summary>
    public float m_forcedOffset = 0.0f;
    public bool m_isActive = true;
    /// <summary>
    /// Reposition reads this field, not the reference label's own anchor, so the shift follows
    /// whatever value is set here.
    /// </summary>
    public SpriteText.Anchor_Pos m_labelAnchor = SpriteText.Anchor_Pos.Middle_Center;
    
    private SpriteText m_refLabel = null;
    private UIButton m_myBtn = null;
    
    protected void Awake()
    {
        // On this early return m_refLabel stays null, and the button is not moved.
        if (m_refLabelGO == null)
        {
            Debug.LogError("m_refLabelGO or m_myLabel is null. GameObject name: " + gameObject.name + " Parent name: " + transform.parent.name);
            return;
        }
        
        m_refLabel = m_refLabelGO.GetComponent<SpriteText>();
        // Only the label's edits are hooked; a change in the button's own width does not trigger a
        // reposition.
        m_refLabel.delOnTextEdit += Reposition;

        // Reposition reads m_myBtn.width, so this object needs a UIButton component.
        m_myBtn = GetComponent<UIButton>();
    }

    protected void OnEnable()
    {
        // Awake runs before OnEnable on an enabled object, so the label and button are already
        // fetched when this first placement happens.
        Reposition();
    }

    protected void OnDestroy()
    {
        if (m_refLabel != null)
            m_refLabel.delOnTextEdit -= Reposition;
    }

    private void Reposition()
    {
        if (!m_isActive || m_refLabel == null)
            return;
        
        // Empty text counts as zero width, and then every anchor reduces to the button width plus
        // offset. For example, label x 2, button 1 and offset 0.5 give 3.5 in After mode whatever
        // the anchor.
        float rightSideLabelWidth = 0.0f;
    
        if (m_refLabel != null && m_refLabel.Text != string.Empty)
        {
            rightSideLabelWidth = m_refLabel.TotalWidth;
        }
        
        // The shift is button width + offset past the label's near edge: half the label width for
        // centre anchors, the full width after a left-anchored or before a right-anchored label,
        // none on the anchored side. Example: label x 0, width 4, button 1, Middle_Center and
        // After gives 3.
        switch(m_align)
        {
            case eDM2Align.After:
            {
                if ((m_labelAnchor == SpriteText.Anchor_Pos.Upper_Center) ||
                    (m_labelAnchor == SpriteText.Anchor_Pos.Lower_Center) ||
                    (m_labelAnchor == SpriteText.Anchor_Pos.Middle_Center))
                {
                    gameObject.transform.position = new Vector3(m_refLabel.transform.position.x + 
                                                                m_myBtn.width + 
                                                                rightSideLabelWidth / 2.0f +
                                                                m_forcedOffset, 
                                                                transform.position.y, 
                                                                transform.position.z);     
                }
                else if ((m_labelAnchor == SpriteText.Anchor_Pos.Upper_Left) ||
                         (m_labelAnchor == SpriteText.Anchor_Pos.Lower_Left) ||
                         (m_labelAnchor == SpriteText.Anchor_Pos.Middle_Left))
                {
                    // With a left-anchored label in After mode all of the text width is added:
                    // label x 0, width 4, button 1 gives 5, while a right anchor with the same
                    // values gives 1.
                    gameObject.transform.position = new Vector3(m_refLabel.transform.position.x + 
                                                                m_myBtn.width + 
                                                                rightSideLabelWidth +
                                                                m_forcedOffset, 
                                                                transform.position.y, 
                                                                transform.position.z);     
                                
                }
                else
                {
                    gameObject.transform.position = new Vector3(m_refLabel.transform.position.x + 
                                                                m_myBtn.width +
                                                                m_forcedOffset, 
                                                                transform.position.y, 
                                                                transform.position.z);     
                }
                break;
            }
            // Before mirrors After with subtraction, and here a left-anchored label adds no width
            // while a right-anchored one adds all of it. Example: label x 0, width 4, button 1,
            // offset 0 gives -5 for Middle_Right, -1 for Middle_Left and -3 for Middle_Center.
            case eDM2Align.Before:
            {
                if ((m_labelAnchor == SpriteText.Anchor_Pos.Upper_Center) ||
                    (m_labelAnchor == SpriteText.Anchor_Pos.Lower_Center) ||
                    (m_labelAnchor == SpriteText.Anchor_Pos.Middle_Center))
                {
                    gameObject.transform.position = new Vector3(m_refLabel.transform.position.x - 
                                                                m_myBtn.width - 
                                                                rightSideLabelWidth / 2.0f - 
                                                                m_forcedOffset, 
                                                                transform.position.y, 
                                                                transform.position.z);     
                }
                else if ((m_labelAnchor == SpriteText.Anchor_Pos.Upper_Left) ||
                         (m_labelAnchor == SpriteText.Anchor_Pos.Lower_Left) ||
                         (m_labelAnchor == SpriteText.Anchor_Pos.Middle_Left))
                {
                    gameObject.transform.position = new Vector3(m_refLabel.transform.position.x - 
                                                                m_myBtn.width - 
                                                                m_forcedOffset, 
                                                                transform.position.y, 
                                                                transform.position.z);     
                }
                else
                {
                    gameObject.transform.position = new Vector3(m_refLabel.transform.position.x - 
                                                                m_myBtn.width - 
                                                                rightSideLabelWidth - 
                                                                m_forcedOffset, 
                                                                transform.position.y, 
                                                                transform.position.z);     
                }
                break;
            }
        }
    }
}
