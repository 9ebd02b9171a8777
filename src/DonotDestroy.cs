/*
 * Keeps its game object alive across scene loads once it starts.
 */
using UnityEngine;

public class DonotDestroy : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
