using UnityEngine;

/// <summary>
/// Runs the tutorial track; LOADED_FROM is the scene it returns to.
/// </summary>
public class TutorialController : MonoBehaviour
{
	public static string LOADED_FROM = "main_menu";
}
