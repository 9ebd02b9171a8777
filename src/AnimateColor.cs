/*
 * Pulses a TextMesh's colour between two colours, swapping the goal every m_animateTime seconds
 * and easing toward it each frame with alpha forced to 1.
 */
using UnityEngine;

public class AnimateColor : MonoBehaviour {
	public Color m_baseColor;
	public Color m_targetColor;
	public float m_animateTime = 1;
	
	private TextMesh m_text = null;
	private float m_timeLeft = 0;
	private bool m_reverse = false;
	private Color m_currentTarget;
	// Use this for initialization
	void Awake () 
	{
		m_text = GetComponent<TextMesh>();
		m_timeLeft = m_animateTime;
		m_currentTarget = m_targetColor;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_timeLeft -= Time.deltaTime;
		
		if (m_timeLeft <= 0.0f)
		{
			if (!m_reverse)
			{
				m_reverse = true;
				m_timeLeft = m_animateTime;
				m_currentTarget = m_baseColor;
			}
			else
			{
				m_reverse = false;
				m_timeLeft = m_animateTime;
				m_currentTarget = m_targetColor;
			}
		}
		
		// Lerp by deltaTime closes that fraction of the remaining gap each frame, about 1.7% at 60
		// fps, so the goal may not be reached before it swaps.
		Color curColor = Color.Lerp(m_text.color, m_currentTarget, Time.deltaTime);
		m_text.color = new Color(curColor.r, curColor.g, curColor.b, 1.0f);
	}
}
