/*
 * Moves player and opponent markers along a straight course bar in proportion to each car's track
 * progress. Start finds the bar and the markers and derives the bar's span. On parking tracks it
 * instead hides both markers and removes this component. LateUpdate caches the cars from the game
 * controller, preferring an AI opponent over a remote one, and repositions their markers each
 * frame.
 */
using UnityEngine;

public class progressmapController : MonoBehaviour {

	private UIButton			m_playerMarker;
	private UIButton			m_opponentMarker;
	private UIButton			m_course;
	private carBase				m_playerCar;
	private carBase				m_opponentCar;
	private Vector3				m_courseStart = Vector3.zero;
	private Vector3				m_courseEnd = Vector3.zero;

	// Use this for initialization
	void Start () {
		m_playerMarker = gameObject.transform.FindChild("HUD_PROGRESSMAP/PM_PLAYER").GetComponent<UIButton>();
		m_opponentMarker = gameObject.transform.FindChild("HUD_PROGRESSMAP/PM_OPPONENT").GetComponent<UIButton>();
		m_course = gameObject.transform.FindChild("HUD_PROGRESSMAP/PM_COURSE").GetComponent<UIButton>();
		
		m_courseStart = m_course.GetCenterPoint() - new Vector3(m_course.width/2, 0, -1);
		// Start is half a width left of center and end is a seventh of a width right of it, with Z
		// shifted +1 and -1. The span is therefore (w/2 + w/7, 0, -2), so a 140-wide bar spans 90
		// along X.
		m_courseEnd = m_course.GetCenterPoint() + new Vector3(m_course.width/7, 0, -1);

		// No progress map in parking mission
		if (CONST.TRACK_TYPE == eTrack.parking) {
			m_playerMarker.gameObject.SetActive(false);
			m_opponentMarker.gameObject.SetActive(false);
			// Removes only this component, so LateUpdate no longer runs once the markers are
			// hidden.
			Destroy(this);
		}
	}
	
	void LateUpdate () {
		if (m_playerCar) {
			UpdateMarker(ref m_playerMarker, ref m_playerCar);
		}
		else if (GameController.GetInstance() && GameController.GetInstance().GetPlayer())
		{
			m_playerCar = GameController.GetInstance().GetPlayer();
		}
			
		if(GameManager.Instance.IsPlaymodeWithOpponent())
		{
			if (m_opponentCar) {
				UpdateMarker(ref m_opponentMarker, ref m_opponentCar);
			}
			else if(GameController.GetInstance() && GameController.GetInstance().GetAI()) {
				m_opponentCar = GameController.GetInstance().GetAI();
			}
			else if(GameController.GetInstance() && GameController.GetInstance().GetRemoteCar()) {
				m_opponentCar = GameController.GetInstance().GetRemoteCar();
			}
		}
		else if (m_opponentMarker.gameObject.activeSelf){
			m_opponentMarker.gameObject.SetActive(false);
		}
	}

	void UpdateMarker(ref UIButton marker, ref carBase markerCar) {
		// The marker is placed from the course's transform position, not from m_courseStart, plus
		// the span scaled by progress. Progress 0.5 on a 140-wide bar adds 45 on X.
		marker.gameObject.transform.position = m_course.transform.position + (m_courseEnd - m_courseStart) * markerCar.GetTrackProgress();
	}
}
