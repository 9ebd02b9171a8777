/*
 * Shifts the object's position once, on Awake, by every offset whose paired language matches the
 * current game language; unequal or missing arrays log an error and apply nothing.
 */
using UnityEngine;

public class RRTextLanguageOffset : MonoBehaviour 
{
    public LanguageCode[] m_arLanguages;
    public Vector3[] m_offsets;

    public void Awake()
    {
        if (m_arLanguages == null || m_offsets == null || m_arLanguages.Length != m_offsets.Length)
        {
            Debug.LogError("Null or not equal lengths!");
            return;
        }

        for (int i = 0; i < m_arLanguages.Length; i++)
        {
            if (m_arLanguages[i] == GAME_SETTINGS.Language)
            {
                this.transform.position += m_offsets[i];
            }
        }
    }
}
