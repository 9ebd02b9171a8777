/*
 * Places player and opponent markers over a static minimap by mapping each car's world X/Z
 * position, between two scene locators, onto the map sprite's extent. Start picks the map image by
 * track type, hides both markers and measures the locator span. LateUpdate caches car transforms
 * from the game controller and then passes them to UpdateMarker each frame, which shows or hides,
 * rotates and positions each marker.
 */
using UnityEngine;

public class minimapController : MonoBehaviour {

	private UIStateToggleBtn	miniMap;
	private GameObject			positionMarker;
	private GameObject			opponentMarker;

	private Transform			locatorNW;
	private Transform			locatorSE;
	private float				mapWidth;
	private float				mapHeight;
	private Transform			carTransform;
	private Transform			opponentTransform;

	// Use this for initialization
	void Start () {
		GameObject _hud_minimap = GameUtil.FindChildByName(gameObject, "HUD_MINI_MAP");
		if (_hud_minimap == null) {
			Debug.LogError("Cannot find minimap in scene!");
			return;
		}

		miniMap = _hud_minimap.GetComponent<UIStateToggleBtn>();
		miniMap.controlIsEnabled = false;
		// The toggle state index selects the map image for the current track type.
		miniMap.SetToggleState((int)CONST.TRACK_TYPE);

		positionMarker = GameUtil.FindChildByName(gameObject, "HUD_MINIMAP_POSITION_MARKER");
		opponentMarker = GameUtil.FindChildByName(gameObject, "HUD_MINIMAP_OPPONENT_MARKER");

		// Disable markers during the pre racing
		positionMarker.SetActive(false);
		opponentMarker.SetActive(false);

		GameObject _locator = GameObject.Find("locator_nw");
		if (_locator) {
			locatorNW = _locator.transform;
		}
		_locator = GameObject.Find("locator_se");
		if (_locator) {
			locatorSE = _locator.transform;
		}
		if (locatorNW && locatorSE) {
			mapWidth = Mathf.Abs(locatorSE.position.x - locatorNW.position.x);
			mapHeight = Mathf.Abs(locatorSE.position.z - locatorNW.position.z);
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (carTransform) {
			// On the frame the player is first found, only its transform is cached, so the marker
			// is shown and placed from the next frame on.
			UpdateMarker(ref positionMarker, ref carTransform, 0.25f);
		}
		else if (GameController.GetInstance() && GameController.GetInstance().GetPlayer())
		{
			carTransform = GameController.GetInstance().GetPlayer().transform;
		}
			
		if(GameManager.Instance.IsPlaymodeWithOpponent())
		{
			if (opponentTransform) {
				UpdateMarker(ref opponentMarker, ref opponentTransform, 0.24f);
			}
			else if (GameController.GetInstance()) {
				if (GameController.GetInstance().GetAI()) {
					opponentTransform = GameController.GetInstance().GetAI().transform;
				}
				else if (GameController.GetInstance().GetRemoteCar()) {
					opponentTransform = GameController.GetInstance().GetRemoteCar().transform;
				}
			}
		}
		else if (opponentMarker.activeInHierarchy){
			opponentMarker.SetActive(false);
		}
	}

	void UpdateMarker(ref GameObject marker, ref Transform car, float depth = 0f) {
		// Markers are hidden during replay and ending but are still rotated and positioned. In any
		// other state a hidden marker is reactivated, which first reveals the markers that Start
		// disabled.
		if (GameController.GetInstance().GameCurrentState == GameState.GameReplay ||
			GameController.GetInstance().GameCurrentState == GameState.GameEnding) {
			marker.SetActive(false);
		}
		else if (!marker.activeInHierarchy) {
			marker.SetActive(true);
		}
		
		// Angle
		float _angle = Vector3.Angle(car.forward, new Vector3(0f, 0f, -1f));
		// Vector3.Angle is unsigned (0 to 180) against -Z, so the sign comes from whether the car
		// faces +X. Facing +X gives 90, and facing -X gives -90.
		if (Vector3.Dot(car.forward, new Vector3(1, 0, 0)) > 0f) {
			marker.transform.localEulerAngles = new Vector3(0f, 0f, _angle);
		}
		else {
			marker.transform.localEulerAngles = new Vector3(0f, 0f, -_angle);
		}
		
		// Position
		if (locatorNW && locatorSE) {
			float _deltaX = car.position.x - locatorNW.position.x;
			float _deltaZ = car.position.z - locatorNW.position.z;
			_deltaX /= mapWidth;
			_deltaZ /= mapHeight;

			// Fractions of the locator span scale the sprite's width and height. For example, a
			// car halfway along X is offset half a map width from TopLeft, and depth is subtracted
			// from Z.
			Vector3 _v3Marker = miniMap.TopLeft - new Vector3(_deltaX*miniMap.width, _deltaZ*miniMap.height, depth);
			
			marker.transform.position = new Vector3(_v3Marker.x*CONST.WIDTH_RATIO, _v3Marker.y*CONST.HEIGHT_RATIO, _v3Marker.z);
		}
	}
}
