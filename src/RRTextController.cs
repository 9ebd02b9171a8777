/*
 * Wraps the text of a SpriteText into a TextMesh so it fits a maximum width, measuring strings by
 * writing them into the TextMesh and reading its renderer bounds. UpdateText resets the shared
 * wrap fields, then either breaks lines word by word or keeps only the tail that fits. It writes
 * the result back and may apply a one-time language resize and offset. It runs from Awake, from
 * the SpriteText edit delegate, and from LateUpdate when the max width moves or the text
 * overflows. In play mode it also builds a child glow object and tints gradient shaders.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteText))]
[RequireComponent(typeof(TextMesh))]
[Serializable]
public class RRTextController : MonoBehaviour {
	
	/// <summary>
	/// newline breaks into lines; cutbeginning drops leading characters and keeps the end that
	/// fits.
	/// </summary>
	public enum eWrapMode {
		newline,
		cutbeginning
	}
	public eWrapMode m_wrapMode = eWrapMode.newline;
	public bool m_overwriteLineBreaks = false;
	
	[SerializeField]
	public Material m_glowMaterial = null;
	/// <summary>
	/// If either cache field is set, UpdateText skips its own glyph request, because VerifyMembers
	/// already requested these characters or the localized strings for the keys.
	/// </summary>
	public string m_cachedCharacters = string.Empty;
	public string[] m_cachedLocalizedKeys = null;
	
	#region Public Variables & Properties
	/// <summary>
	/// Reads the bounds of whatever text the TextMesh currently holds, so the value changes during
	/// measuring.
	/// </summary>
	public float TextWidth { 
		get {
			return m_textMesh.renderer.bounds.extents.x * 2;
		} 
	}
	
	/// <summary>
	/// 1.5 times the y extent, which is three quarters of the full bounds height.
	/// </summary>
	public float TextHeight {
		get {
			return m_textMesh.renderer.bounds.extents.y * 1.5f;
		}
	}
	
	/// <summary>
	/// At zero or below, UpdateText leaves the text unwrapped.
	/// </summary>
	public float MaxWidth { 
		get {
			return m_spriteText.maxWidth * CONST.WIDTH_RATIO;
		} 
	}
	#endregion

	#region Private Variables
	private TextMesh m_textMesh = null;
	private SpriteText m_spriteText = null;
	
	/// <summary>
	/// MaxWidth at the last UpdateText, compared in LateUpdate to detect changes.
	/// </summary>
	private float m_lastMaxWidth = 0;
	private RRTextGlow m_textGlow = null;
	private bool m_hasGradient = false;
	private Color m_topGradientColor = Color.white;
	private Color m_bottomGradientColor = Color.white;
	
	private string m_wrappedText = string.Empty;
	private bool m_didOffset = false;
	
	/// <summary>
	/// Wrap state shared by UpdateNewLine and its helpers: current char, pending word, one space's
	/// width, pending spaces, current line width and pending word width.
	/// </summary>
	private char m_curChar = ' ';
	private string m_curWord = string.Empty;
	private float m_spaceWidth = 0;
	private int m_spaceCount = 0;
	private float m_lineWidthSum = 0;
	private float m_wordWidthSum = 0;
	#endregion

	#region MonoBehaviour
	public void Awake() {
		// Must run first, since UpdateText needs m_spriteText and m_textMesh.
		VerifyMembers();
		
		UpdateText();
		
		// Create glow if exists
		if(Application.isPlaying){
			if(!QUALITY_SPECS.HasIngameGlow())
				m_glowMaterial=null;
			if (m_glowMaterial != null && m_textGlow == null) {
				// A leftover TextGlow child is destroyed so only the new one remains.
				if(gameObject.transform.FindChild("TextGlow")!=null)
					Destroy(gameObject.transform.FindChild("TextGlow").gameObject);
				GameObject glowGo = new GameObject("TextGlow");
				glowGo.transform.parent = transform;
				glowGo.transform.localPosition = Vector3.zero;
				glowGo.transform.localRotation = Quaternion.identity;
				glowGo.tag=gameObject.tag;
				glowGo.layer=gameObject.layer;
				m_textGlow = glowGo.AddComponent<RRTextGlow>();
				m_textGlow.Init(m_glowMaterial);	
			}
		}

		if(renderer.sharedMaterial != null) {
			// Gradient support is detected only by the shader name containing "Gradient".
			m_hasGradient = renderer.sharedMaterial.shader.name.Contains("Gradient");
			if(m_hasGradient) {
				m_topGradientColor = renderer.sharedMaterial.GetColor("_TopColor");
				m_bottomGradientColor = renderer.sharedMaterial.GetColor("_BottomColor");
			}
			
			UpdateGradient();
		}
	}
	
	private void OnEnable() {
		// Relies on m_textMesh being set by VerifyMembers in Awake, which Unity calls before
		// OnEnable.
		Font cachedFont = m_textMesh.font;
		cachedFont.textureRebuildCallback += OnFontTextureRebuild;
	}
	
	private void OnDisable() {
		Font cachedFont = m_textMesh.font;
		cachedFont.textureRebuildCallback -= OnFontTextureRebuild;
	}
	
	private void OnFontTextureRebuild() {
		Debug.Log("---> Rebulding TextMesh: "+ gameObject.name + 
			      " - Font: " + m_textMesh.font.name + 
			      " - Material: " + m_textMesh.renderer.sharedMaterial.name);
	}
	
	public void OnDestroy() {
		// Removes the subscription added in VerifyMembers.
		m_spriteText.delOnTextEdit -= SpriteTextUpdateText;
	}
	
	public void OnDrawGizmos() {
		if(!gameObject.activeInHierarchy) return;
		Gizmos.color = Color.blue;
		// Blue ray shows the actual text width from its computed left edge; the red ray below
		// shows the MaxWidth span for the alignment.
		Gizmos.DrawRay(GetInitPosition() + transform.up*0.05f,transform.right*TextWidth);

		Gizmos.color = Color.red;
		switch(m_textMesh.alignment) {
		case TextAlignment.Left:
			Gizmos.DrawRay(transform.position,transform.right*MaxWidth);
			break;
		case TextAlignment.Right:
			Gizmos.DrawRay(transform.position,-transform.right*MaxWidth);
			break;
		case TextAlignment.Center:
			Gizmos.DrawRay(transform.position-transform.right*MaxWidth/2, transform.right*MaxWidth);
			break;
		}
	}
	#endregion
	
	private void UpdateGradient() {
		if(Application.isPlaying && m_hasGradient) {
			// _Magic depends on vertical anchor; with TextHeight 2 it is 0.05 for lower, 0.8 for
			// middle and -0.8 for upper anchors.
			switch(m_textMesh.anchor) {
			case TextAnchor.LowerLeft:
			case TextAnchor.LowerCenter:
			case TextAnchor.LowerRight:
				renderer.material.SetFloat("_Magic",TextHeight*0.025f);
				break;
			case TextAnchor.MiddleLeft:
			case TextAnchor.MiddleCenter:
			case TextAnchor.MiddleRight:
				renderer.material.SetFloat("_Magic",TextHeight/2.5f);
				break;
			default:
				renderer.material.SetFloat("_Magic",-TextHeight/2.5f);
				break;
			}
		}
	}
	
	public void LateUpdate() {
		// Re-wraps when MaxWidth moved by more than 0.1 since the last wrap, or when the text is
		// wider than a positive MaxWidth.
		if((Mathf.Abs(MaxWidth - m_lastMaxWidth) > 0.1f ||
		    (TextWidth > MaxWidth && MaxWidth > 0))) 
			UpdateText();
	}
	
	#region Spritetext Callback
	public void SpriteTextUpdateText() {
		UpdateText();
	}
	#endregion

	#region Set Color
	public void SetColor(Color color) {
		// Gradient materials get both stored base colors multiplied by the tint instead of a
		// single _Color.
		if(m_hasGradient) {
			renderer.material.SetColor("_TopColor",m_topGradientColor*color);
			renderer.material.SetColor("_BottomColor",m_bottomGradientColor*color);
		} else {
			renderer.material.SetColor("_Color",color);
		}
		if(m_glowMaterial!=null){
			m_textGlow.SetColor(color);
		}
	}
	#endregion
	
	#region Update Text Content
	/// <summary>
	/// Flushes pending spaces into the output and counts their width on the line.
	/// </summary>
	private void AddSpaces() {
		for(int i=0; i<m_spaceCount; ++i) {
			m_wrappedText += ' ';
			m_lineWidthSum += m_spaceWidth;
		}
		m_spaceCount = 0;
	}
	
	private void AddNewWord() {
		// Spaces are flushed only once the line has width; a whitespace-only word is not appended,
		// but its width is still added.
		if(m_lineWidthSum > 0)
			AddSpaces();
		if(m_curWord.Trim()!=string.Empty)
			m_wrappedText += m_curWord;
		
		m_lineWidthSum += m_wordWidthSum;
		m_wordWidthSum = 0;
		m_curWord = string.Empty;
	}

	private void CutNewWord() {
		// Called when one word alone exceeds MaxWidth: the partial word ends the line and the
		// width restarts at the current char, which is appended afterwards. With MaxWidth 1 and
		// chars of 0.3, the fourth char gives 1.2, so "abc\n" is emitted and the width restarts at
		// 0.3.
		m_wrappedText = m_wrappedText+m_curWord+ '\n';
		m_spaceCount = 0;
		m_lineWidthSum = 0;
		m_wordWidthSum = GetWordWidth(m_curChar.ToString());
		m_curWord = string.Empty;
	}
	
	private void NewLine() {
		// The pending word is kept, so it starts the new line.
		m_wrappedText +=  '\n';
		m_spaceCount = 0;
		m_lineWidthSum = 0;
	}
	#endregion
	
	#region Update string
	/// <summary>
	/// Tags are copied verbatim after flushing the pending word; visible chars grow the pending
	/// word, and overflow either cuts the word or breaks the line before it.
	/// </summary>
	private void UpdateNewLine(string baseText) {
		bool isInTag = false;
		
		for(int i = 0; i< baseText.Length ; ++i) {
			m_curChar = baseText[i];
			
			//TAG
			if(m_curChar=='<') {
				AddNewWord();
				isInTag=true;
			}
			if(isInTag) {
				m_wrappedText += m_curChar;
				if(m_curChar=='>')
					isInTag=false;
				continue;
			}
			
			// Spaces and newlines add no width to the word.
			if(m_curChar != ' ' && m_curChar != '\n')
				m_wordWidthSum += GetWordWidth(m_curChar.ToString());
			
			if(m_wordWidthSum > MaxWidth) {
				CutNewWord();
			} else if(m_wordWidthSum > 0 && 
			          m_lineWidthSum + m_wordWidthSum + m_spaceCount*m_spaceWidth > MaxWidth) {
				NewLine();
			}
			
			if(m_curChar == '\n') {
				AddNewWord();
				NewLine();
			}
			else if(m_curChar == ' ') {
				AddNewWord();
				++m_spaceCount;
			}
			else {
				AddSpaces();
				m_curWord += m_curChar;
			}
		}

		// The text is still emitted when a tag is left open.
		if(isInTag) {
			Debug.LogError("End of tag not found in text:"+m_spriteText.text,gameObject);
		}
		
		AddNewWord();
	}
	
	private void UpdateCutBeginning(string baseText) {
		// Scans from the end, prepending chars while the whole candidate fits, and stops at the
		// first that would overflow.
		for(int i = baseText.Length-1 ; i >= 0 ; i--) {
			m_curChar = baseText[i];
			
			// Stop showing text when is bigger than maximum length
			if(GetWordWidth(m_curChar + m_wrappedText) > MaxWidth) {
				return;
			} else {
				m_wrappedText = m_curChar + m_wrappedText;
			}
		}
	}
	#endregion

	#region Language Settings
	private void UpdateLanguageSettings() {
		// Format Language: Non English language formatting
		if(!m_didOffset && GAME_SETTINGS.GetLanguageOffset() != 0 && !GameUtil.ContainsOnlyASCIICharacter(m_textMesh.text)) {
			
			m_textMesh.characterSize *= GAME_SETTINGS.GetLanguageCharacterSizeRatio();
			if(m_textGlow)
				m_textGlow.textMesh.characterSize = m_textMesh.characterSize;
			transform.position += Vector3.down*GAME_SETTINGS.GetLanguageOffset()*GetFirstCharacterHeight();
			
			// Toggle this 'didOffset' because Language changed the scale and position of test
			m_didOffset = true;
			
			// m_didOffset is already true, so this nested UpdateText does not resize again.
			UpdateText();
		} 
	}
	#endregion
	
	#region Text Update
	public void UpdateText() {
		if(MaxWidth>0){
			string baseText = m_spriteText.Text;
			
			// Reset variables
			m_curChar = ' ';
			m_curWord = string.Empty;
			m_spaceWidth = GetSpaceWidth();
			m_spaceCount = 0;
			m_lineWidthSum = 0;
			m_wordWidthSum = 0;
			
			// Replace all '\n' for ' ' on baseText
			if(m_overwriteLineBreaks) {
				baseText = baseText.Replace('\n',' ');
				// One pass replaces pairs, so three spaces become two.
				baseText = baseText.Replace("  "," "); // removes repeated spaces
			}
			
			m_wrappedText = string.Empty;
			switch(m_wrapMode) {
			case eWrapMode.newline:
				UpdateNewLine(baseText);
				break;
			case eWrapMode.cutbeginning:
				UpdateCutBeginning(baseText);
				break;
			}
	
			// Written last because every measurement overwrote the TextMesh text.
			m_textMesh.text = m_wrappedText;
		}
		
		m_lastMaxWidth = MaxWidth;
		
		// Formatting Language Settings
		UpdateLanguageSettings();
		
		if(m_cachedCharacters == string.Empty && m_cachedLocalizedKeys==null) {
			m_textMesh.font.RequestCharactersInTexture(m_textMesh.text, m_textMesh.fontSize, m_textMesh.fontStyle);	
		}
	}
	#endregion
	
	#region Get Metrics
	private float GetSpaceWidth() {
		// Space width is width("x x") minus width("xx"); 1.3 minus 1.0 gives 0.3. The TextMesh is
		// left holding "xx".
		m_textMesh.text = "x x";
		float widthSum = m_textMesh.renderer.bounds.extents.x*2;
		widthSum -= GetWordWidth("xx");
		return widthSum;
	}
	
	private float GetFirstCharacterHeight() {
		if(m_textMesh.text.Length==0)
			return 0;
		string oldText = m_textMesh.text;
		// Rewrite text size 1 just to get size of the caps character
		m_textMesh.text = oldText[0].ToString();
		float height = TextHeight;
		m_textMesh.text = oldText;
		return height;
	}
	
	private float GetWordWidth(string word) {
		// A whole tag counts as minus two space widths without being measured.
		if(word.StartsWith("<")&&word.EndsWith(">"))
			return (-GetSpaceWidth()*2);
		m_textMesh.text = word;
		return m_textMesh.renderer.bounds.extents.x * 2;
	}
	
	/// <summary>
	/// Returns the left edge of the text and its vertical centre, derived from the anchor.
	/// </summary>
	private Vector3 GetInitPosition() {
		float x = 0f;
		switch(m_textMesh.anchor) {
		case TextAnchor.LowerLeft:
		case TextAnchor.MiddleLeft:
		case TextAnchor.UpperLeft:
			x = transform.position.x;
			break;
		case TextAnchor.LowerRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.UpperRight:
			x = transform.position.x - TextWidth;
			break;
		case TextAnchor.LowerCenter:
		case TextAnchor.MiddleCenter:
		case TextAnchor.UpperCenter:
			x = transform.position.x - TextWidth/2f;
			break;
		}
		float y = 0f;
		switch(m_textMesh.anchor) {
		case TextAnchor.UpperRight:
		case TextAnchor.UpperCenter:
		case TextAnchor.UpperLeft:
			y = transform.position.y - TextHeight/2f;
			break;
		case TextAnchor.LowerLeft:
		case TextAnchor.LowerCenter:
		case TextAnchor.LowerRight:
			y = transform.position.y + TextHeight/2f;
			break;
		case TextAnchor.MiddleLeft:
		case TextAnchor.MiddleCenter:
		case TextAnchor.MiddleRight:
			y = transform.position.y;
			break;
		}
		return new Vector3(x,y,transform.position.z);
	}
	#endregion
	
	#region VERIFY
	private void VerifyMembers() {
		// Each component is fetched once and kept; the SpriteText delegate is added only with it.
		if(m_spriteText == null) {
			m_spriteText = GetComponent<SpriteText>();
			m_spriteText.delOnTextEdit += SpriteTextUpdateText;
		}
		if(m_textMesh == null) {
			m_textMesh = GetComponent<TextMesh>();
			
			// Standardize fontFilterMode on Editor. These lines are only to keep editor working like a build
			if(renderer.sharedMaterial != null 
				&&	renderer.sharedMaterial.mainTexture!=null 
				&& 	renderer.sharedMaterial.mainTexture.filterMode != QUALITY_SPECS.GetFontFilterMode()){
				renderer.sharedMaterial.mainTexture.filterMode = QUALITY_SPECS.GetFontFilterMode();
			}
			// Any spacing other than 1 is replaced by the language line spacing.
			if(m_textMesh.lineSpacing!=1){
				m_textMesh.lineSpacing = GAME_SETTINGS.GetLanguageLineSpacing();
			}
			
			// Initialize: required if having problems...
			if(m_cachedCharacters!=string.Empty){
				// Swaps in the cached characters to request their glyphs, then restores the text.
				string originalText = m_textMesh.text;
				m_textMesh.text = m_cachedCharacters;
				m_textMesh.font.RequestCharactersInTexture(m_textMesh.text, m_textMesh.fontSize, FontStyle.Normal);
				m_textMesh.text = originalText;
			}
			
			if(m_cachedLocalizedKeys!=null) {
				foreach(string key in m_cachedLocalizedKeys) {
					string originalText = m_textMesh.text;	
					m_textMesh.text = Language.Get(key);
					m_textMesh.font.RequestCharactersInTexture(m_textMesh.text, m_textMesh.fontSize, FontStyle.Normal);
					m_textMesh.text = originalText;
				}
			}
			
			// Requests glyphs for the current text in its own style.
			m_textMesh.font.RequestCharactersInTexture(m_textMesh.text, m_textMesh.fontSize, m_textMesh.fontStyle);
		}
	}
	#endregion
}
