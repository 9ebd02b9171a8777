/*
 * Gives a text object a glow copy of its parent's text. Init reads the parent's TextMesh and
 * SpriteText and subscribes UpdateText to the parent's text-edit delegate. It then adds a
 * MeshRenderer using the glow material and a TextMesh that copies the parent's font and layout.
 * After each edit, UpdateText copies the text, anchor and alignment again. OnDestroy removes the
 * subscription.
 */
using UnityEngine;

/*
	This class create glow text effect

	Create text glow effect with second text object momented on 0.5f and with glow material.
*/
public class RRTextGlow : MonoBehaviour {
	
	const float 				m_sizeRatio 	= 1.0f;
	public Color 				m_initColor 	= Color.white;
	float 						m_baseOffset;

	TextMesh 					m_parentTextMesh;
	SpriteText					m_parentSpriteText;
	TextMesh 					m_textMesh;
	MeshRenderer 				m_meshRenderer;

	public TextMesh 			textMesh 		{ get { return m_textMesh; } }

	public void Init(Material glowMaterial) {
		m_parentTextMesh 	= this.transform.parent.gameObject.GetComponent<TextMesh>();
		m_parentSpriteText 	= this.transform.parent.gameObject.GetComponent<SpriteText>();

		m_parentSpriteText.delOnTextEdit += UpdateText;

		InitTextGlow(glowMaterial);
		transform.localScale = Vector3.one;
	}

	public void OnDestroy() {
		if (m_parentSpriteText != null)
			m_parentSpriteText.delOnTextEdit -= UpdateText;
	}

	void InitTextGlow(Material glowMaterial) {
		MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.material = glowMaterial;
		
		m_textMesh = gameObject.AddComponent<TextMesh>();
		
		
		m_textMesh.font 			= m_parentTextMesh.font;
		
		m_textMesh.fontSize 		= Mathf.RoundToInt(m_parentTextMesh.fontSize / m_sizeRatio);
		// Scales the character size by parent size over own size to keep the rendered size equal
		// after rounding; with ratio 1 and size 24 the factor is 1, and a size of 0 uses 1 to
		// avoid dividing by zero.
		m_textMesh.characterSize 	= m_parentTextMesh.characterSize * (m_textMesh.fontSize == 0 ? 1f : (float)m_parentTextMesh.fontSize / (float)m_textMesh.fontSize);
		m_textMesh.anchor 			= m_parentTextMesh.anchor;
		m_textMesh.alignment 		= m_parentTextMesh.alignment;
		m_textMesh.lineSpacing 		= m_parentTextMesh.lineSpacing;
		
		
		m_textMesh.text 			= m_parentTextMesh.text;
		m_textMesh.offsetZ			= 0.5f;
		
		// The material's own color is kept so SetColor can tint relative to it.
		if (glowMaterial.HasProperty("_Color"))
			m_initColor = glowMaterial.GetColor("_Color");
		
		if (glowMaterial.HasProperty("_Offset"))
			m_baseOffset = glowMaterial.GetFloat("_Offset");
		else
			Debug.LogWarning("WARNING: Glow material should have _Offset property!");
	}

	private void UpdateText() {
		if (m_textMesh != null && m_parentTextMesh != null)
		{
			m_textMesh.text 		= m_parentTextMesh.text;	
			m_textMesh.anchor 		= m_parentTextMesh.anchor;
			m_textMesh.alignment	= m_parentTextMesh.alignment;
		}
	}

	public void Hide(bool isHidden) {
		if (m_meshRenderer == null)
			m_meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		m_meshRenderer.enabled = !isHidden;
	}

	public void SetColor(Color color) {
		if (m_meshRenderer == null)
			m_meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		// Multiplies per channel, e.g. base (1,0.5,0,1) times (1,1,1,0.5) gives (1,0.5,0,0.5).
		m_meshRenderer.material.SetColor("_Color", m_initColor * color);
	}

}
