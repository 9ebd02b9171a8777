using UnityEngine;

/// <summary>
/// Shows a rotating, speed-zoomed mini map by scrolling a track texture under a mask, with player
/// and opponent markers.
/// </summary>
public class maskMapController : MonoBehaviour {

	private const float c_minCarSpeed = 0f;
	private const float c_maxCarSpeed = 100f;

	private int m_frameSkip;
	private int m_curFrameSkip;

	private UIButton			m_miniMap;		// Map visible on HUD ## Mask Image dye
	private UIButton			m_mapContainer;	// Mask settings with SpriteRoot anchor info ## Mask config guideline
	private GameObject			m_mapRoot;		// Roation node for map
	private GameObject			m_positionMarker;// Player position marker
	private GameObject			m_positionRoot;	// Parent for the position marker

	private UIButton			m_opponentBtn;	// Opponent marker on the map
	private GameObject			m_opponentMarker;// Mask config for the opponent marker
	private GameObject			m_opponentRoot;	// Parent for the opponent marker
	private Vector3				m_opponentInitPos = Vector3.zero; // To relocate the opponent on map
	private float				m_opponentMaxOffset = 2f; // When to hide the opponent on map

	private Transform			m_locatorNW;	// Locator to depict world
	private Transform			m_locatorSE;	// Locator to depict world
	private float				m_mapWidth;		// How wide of the world
	private float				m_mapHeight;	// How high of the world
	private float				m_minMapScale = 3f; // Map scale limits
	private float				m_maxMapScale = 8f; // Map scale limits
	private float				m_mapScale = 3f;

	public float MAGIC = 1100f; // Track dottor scalar to depict track

	private carBase				m_car;
	private Transform			m_carTransform;
	private Transform			m_opponentTransform;

	// Use this for initialization
	void Start () {
		GameObject _hud_minimap = gameObject.transform.Find("HUD_MINIMAP").gameObject;
		if (_hud_minimap == null) {
			Debug.LogError("Cannot find minimap in scene!");
			return;
		}

		// LateUpdate redraws only every m_frameSkip-th frame; a value of 3 skips two frames and
		// draws on the third, and 0 or 1 draws every frame.
		m_frameSkip = QUALITY_SPECS.GetCurrentMaskMapFrameSkip();
		m_curFrameSkip = 0;

		// Setup mask map
		m_miniMap = _hud_minimap.transform.Find("MM_MASK").GetComponent<UIButton>();
		m_miniMap.controlIsEnabled = false;
		m_miniMap.useNormalizedUVs2 = true;
		m_miniMap.UpdateUVs();

		string texturePath = string.Empty;
		if (QUALITY_SPECS.HasMaskMapFullSize()) {
			texturePath = string.Format("_SHARED/Textures/MiniMaps/HUD_MINIMAP_TRACK{0:00}", TRACKS.GetCurrentNumberInTrackName());
		}
		else {
			texturePath = string.Format("_SHARED/Textures/MiniMaps_halfsize/HUD_MINIMAP_TRACK{0:00}", TRACKS.GetCurrentNumberInTrackName());
		}
		// Track number 13 zooms within 1 to 3 instead of 3 to 8.
		if (TRACKS.GetCurrentNumberInTrackName() == 13) { // "tr14_custom_18"
			m_minMapScale = 1f;
			m_maxMapScale = 3f;
		}

		Texture _texMap = Resources.Load(texturePath, typeof(Texture)) as Texture;
		// The track goes into _MapTex, while UpdateMap scales and scrolls _MainTex.
		m_miniMap.renderer.material.SetTexture("_MapTex", _texMap);

		// Setup root node for map
		m_mapContainer = _hud_minimap.transform.Find("MM_CONTAINER").GetComponent<UIButton>();
		m_mapRoot = new GameObject("MM_MASK_ROOT");
		m_mapRoot.transform.parent = _hud_minimap.transform;
		// The rotating root sits at the container centre so the map turns about its middle.
		m_mapRoot.transform.localPosition = m_mapContainer.GetCenterPoint();
		m_miniMap.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
		m_miniMap.transform.parent =  m_mapRoot.transform;
		m_miniMap.transform.localPosition = new Vector3(0f, 0f, -1f);
		m_miniMap.transform.localScale = new Vector3(Mathf.Sin(CONST.WIDTH_RATIO), 1, 1);
		// The parent's x scale is the inverse of the mask's, so the two multiply to 1.
		m_miniMap.transform.parent.localScale = new Vector3(1f/Mathf.Sin(CONST.WIDTH_RATIO), 1, 1);

		// Setup position marker
		m_positionMarker = _hud_minimap.transform.Find("MM_PLAYER").gameObject;
		m_positionRoot = new GameObject("MM_POSITION_ROOT");
		m_positionRoot.transform.parent = _hud_minimap.transform;
		// The root starts at the marker's own centre so reparenting keeps the marker's offset,
		// then moves the marker with it to the map centre.
		m_positionRoot.transform.localPosition = m_positionMarker.GetComponent<UIButton>().GetCenterPoint();
		m_positionMarker.transform.parent = m_positionRoot.transform;

		m_positionRoot.transform.localPosition = m_mapContainer.GetCenterPoint();
		// The player marker stays fixed and upright at the map centre; the map turns under it.
		m_positionRoot.transform.eulerAngles = new Vector3(0f, 0f, 90f);

		// Setup opponent marker
		m_opponentMarker = _hud_minimap.transform.Find("MM_OPPONENT").gameObject;
		m_opponentBtn = m_opponentMarker.GetComponent<UIButton>();
		m_opponentRoot = new GameObject("MM_OPPONENT_ROOT");
		m_opponentRoot.transform.parent = _hud_minimap.transform;
		m_opponentRoot.transform.localPosition = m_opponentBtn.GetCenterPoint();
		m_opponentMarker.transform.parent =  m_opponentRoot.transform;

		m_opponentRoot.transform.localPosition = m_mapContainer.GetCenterPoint();
		m_opponentRoot.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		// Putting the opponent under the rotating root makes it turn with the map; the initial
		// position is read afterwards, in that root's space.
		m_opponentRoot.transform.parent = m_mapRoot.transform;
		m_opponentInitPos = m_opponentRoot.transform.localPosition;
		m_opponentMaxOffset = m_mapContainer.width / 2f; // Radius
		// Now a squared distance for comparison with sqrMagnitude: a width of 100 gives 50 * 50 *
		// 0.75 = 1875, about 43 units.
		m_opponentMaxOffset *= m_opponentMaxOffset * 0.75f; // Allows the opponent stand in boarder
		m_opponentBtn.CalcSize();

		// Hide markers before the RACE_TIME_COUNT
		m_positionMarker.SetActive(false);
		m_opponentMarker.SetActive(false);

		// Locator drops, implement locator objects
		GameObject _locator = GameObject.Find("locator_nw");
		if (_locator) {
			m_locatorNW = _locator.transform;
		}
		_locator = GameObject.Find("locator_se");
		if (_locator) {
			m_locatorSE = _locator.transform;
		}
		// Without both locators the texture offset is never updated.
		if (m_locatorNW && m_locatorSE) {
			m_mapWidth = Mathf.Abs(m_locatorSE.position.x - m_locatorNW.position.x);
			m_mapHeight = Mathf.Abs(m_locatorSE.position.z - m_locatorNW.position.z);
		}

		// Destroy collider to optimize performane
		Destroy(m_miniMap.collider);
	}

	void LateUpdate() {
		m_curFrameSkip++; // Used to skip update frame, performance consideration
		if (m_curFrameSkip < m_frameSkip) {
			return;
		}
		m_curFrameSkip = 0;

		// The player car is looked up each update until found, and its marker is shown only then.
		if (!m_carTransform && GameController.GetInstance() && GameController.GetInstance().GetPlayer()) {
			m_car = GameController.GetInstance().GetPlayer();
			m_carTransform = m_car.transform;
			m_positionMarker.SetActive(true);
		}

		if (!m_carTransform) {
			return;
		}
		UpdateMap();
		// To show the marker on mini map
		if(GameManager.Instance.IsPlaymodeWithOpponent()) {
			// The lookup repeats until an opponent exists; the AI wins over a remote car.
			if (!m_opponentTransform && GameController.GetInstance()) {
				if (GameController.GetInstance().GetAI()) {
					m_opponentTransform = GameController.GetInstance().GetAI().transform;
				}
				else if (GameController.GetInstance().GetRemoteCar()) {
					m_opponentTransform = GameController.GetInstance().GetRemoteCar().transform;
				}
				// The Transform converts to bool, so the marker shows only once an opponent was
				// found.
				m_opponentMarker.SetActive(m_opponentTransform);
			}

			if (m_opponentTransform) {
				UpdateOpponent();
			}
		}
		else if (m_opponentMarker.activeInHierarchy){
			m_opponentMarker.SetActive(false);
		}
	}

	void UpdateMap() {
		// Speeds at or above 100 clamp to 1. Standing still picks 8, so the texture scale is
		// 0.125, the closest view. At 50 the scale is 0.5 * 3 + 0.5 * 8 = 5.5, about 0.18.
		float speedScale = Mathf.Clamp01(m_car.rigidbody.velocity.magnitude / c_maxCarSpeed);
		m_mapScale = speedScale * m_minMapScale + (1f - speedScale) * m_maxMapScale;
		m_mapScale = 1f/ m_mapScale; // SetTextureScale sets the scale to different side, so flip the k into 0-1
		m_miniMap.renderer.material.SetTextureScale("_MainTex", new Vector2(m_mapScale, m_mapScale));

		// Map will rotate along with car orientation
		float _curAngle = m_carTransform.eulerAngles.y;
		m_mapRoot.transform.localEulerAngles = new Vector3(0f, 0f, _curAngle);
		m_miniMap.transform.localScale = new Vector3(Mathf.Sin(CONST.WIDTH_RATIO), 1, 1);
		m_miniMap.transform.parent.localScale = new Vector3(1f/Mathf.Sin(CONST.WIDTH_RATIO), 1, 1);

		// Texture position offset
		if (m_locatorNW && m_locatorSE) {
			float _deltaX = Mathf.Abs(m_carTransform.position.x - m_locatorNW.position.x);
			float _deltaZ = Mathf.Abs(m_carTransform.position.z - m_locatorNW.position.z);

			m_mapWidth = Mathf.Abs(m_locatorSE.position.x - m_locatorNW.position.x);
			m_mapHeight = Mathf.Abs(m_locatorSE.position.z - m_locatorNW.position.z);

			// The car's place across the locator box as 0..1, then shifted to centre on 0.
			_deltaX /= m_mapWidth;
			_deltaZ /= m_mapHeight;
			_deltaX -= 0.5f;
			_deltaZ -= 0.5f;

			Vector2 _constOffset = new Vector2(0, 0);
			// This centres the visible window: a scale of 0.2 gives 0.4, so the middle of the
			// texture is shown.
			_constOffset.x = (1f - m_mapScale) / 2f;
			_constOffset.y = (1f - m_mapScale) / 2f;
			_constOffset.x += _deltaX;
			// World z runs the opposite way to the texture's y, hence the subtraction.
			_constOffset.y -= _deltaZ;

			m_miniMap.renderer.material.SetTextureOffset("_MainTex", _constOffset);
		}
	}

	void UpdateOpponent() {
		Vector3 _deltaVector3 = m_opponentTransform.position - m_carTransform.position;
		// m_mapScale holds the inverted value from UpdateMap, which runs first. Zooming in makes
		// it smaller and pushes the opponent further out.
		_deltaVector3 /= MAGIC * m_mapScale * CONST.DELTA_RATIO;

		// Check the opponent out of map
		m_opponentRoot.SetActive(_deltaVector3.sqrMagnitude < m_opponentMaxOffset);
		if (m_opponentRoot.activeInHierarchy) {
			// World x and z map to marker x and y, with y stretched by WIDTH_RATIO.
			m_opponentRoot.transform.localPosition = m_opponentInitPos + new Vector3(_deltaVector3.x, _deltaVector3.z * CONST.WIDTH_RATIO, 0.25f);
			float _deltaAngle = m_opponentTransform.eulerAngles.y;
			// The +90 matches the 90 degrees the root was given in Start.
			m_opponentRoot.transform.localEulerAngles = new Vector3(0, 0, -_deltaAngle + 90);
		}
	}
}
