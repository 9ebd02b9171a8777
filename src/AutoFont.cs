/*
 * Swaps the label's font and material to those of the current language on Start and after every
 * text edit, using three arrays matched by index; the first matching language wins, and with no
 * match the font is left unchanged.
 */
using UnityEngine;

public class AutoFont : MonoBehaviour 
{
    public LanguageCode[] m_languages;
    public TextAsset[] m_changedFonts;
    public Material[] m_changedFontMats;
    private SpriteText m_label = null;
    
    void Awake()
    {
        m_label = gameObject.GetComponent<SpriteText>();
        m_label.delOnTextEdit += RefreshFont;
    }
    
    void Start()
    {
        RefreshFont();
    }
    
    void OnDestroy()
    {
        m_label.delOnTextEdit -= RefreshFont;
    }
    
    public void RefreshFont()
    {
        for(int i = 0; i < m_languages.Length; ++i)
        {
            if (m_languages[i] == Language.CurrentLanguage())
            {
                m_label.SetFont(m_changedFonts[i], m_changedFontMats[i]);
                break;
            }
        }
    }
}
