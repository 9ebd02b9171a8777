/*
 * Holds navigation data for one UI element: its owner, candidate neighbours in four directions, a
 * callback name, and the actions for selection and deselection.
 */
using UnityEngine;

public class UIButtonNavigation
{
	public GameObject owner;
	public GameObject[] leftNav;
	public GameObject[] rigthNav;
	public GameObject[] upNav;
	public GameObject[] downNav;
	public string callBack;
	public NavigationAction selectionAction;
	public NavigationAction deSelectionAction;
	
	public UIButtonNavigation(GameObject ownerB, GameObject[] leftB, GameObject[] rightB, GameObject[] upB, 
		GameObject[] downB, string func, NavigationAction selectAction = NavigationAction.HighLightItem, NavigationAction deselectAction = NavigationAction.HighLightItem)
	{
		owner=ownerB;
		leftNav=leftB;
		rigthNav=rightB;
		upNav=upB;
		downNav=downB;
		callBack=func;
		selectionAction = selectAction;
		deSelectionAction = deselectAction;
	}
}
