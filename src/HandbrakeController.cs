/*
 * Reads a handbrake button from screen touches, the mouse on Windows, or controller keys, and sets
 * the player car's EBrake flag each frame. Update polls IsButtonPressed, then keeps the brake
 * active after release while the car keeps sliding, fading EBrakeRemainingTimeNorm from 1 to 0
 * over the straight cutoff delay once slide speed falls. It also tracks held time for IsEbrakeHeld
 * and whether the button was ever pressed. Start must run first, since it caches the button and
 * its screen rect.
 */
using UnityEngine;

public class HandbrakeController : MonoBehaviour
{
    private const int FINGER_NONE = -1;
    private const float HANDBRAKE_STRAIGHT_CUTOFF_DELAY = 1.5f;
    /// <summary>
    /// Absolute SlideSpeed below this counts as straight driving; at or above it, the release
    /// countdown restarts.
    /// </summary>
    private const float HANDBRAKE_DRIFT_CUTOFF_ANGLE = 6f;

    public static HandbrakeController INSTANCE = null;

    private carController m_playerRef = null;

    private UIStateToggleBtn m_button = null;
    private bool m_isButtonPressed = false;
    private bool m_isActive = false;
    private Rect m_buttonRect;
    /// <summary>
    /// fingerId of the touch that started the brake, so other touches on the button are ignored
    /// while active.
    /// </summary>
    private int m_fingerIndex = FINGER_NONE;
    private bool m_brakeEverPressed = false;
    private float m_driftAngleTime = 0;
    private float m_totalEbrakeTime = 0; //Total time actually spent braking since last release.

    private void Start()
    {
        INSTANCE = this;
        this.m_button = GameUtil.FindChildByName(gameObject, "EBRAKE").GetComponent<UIStateToggleBtn>();
        // The button's own input and collider are switched off, so presses come only from
        // hit-testing m_buttonRect.
        this.m_button.controlIsEnabled = false;
        this.m_buttonRect = GameUtil.CreateRectAroundUIShape(this.m_button.transform.parent.position, this.m_button.width, this.m_button.height);
        Destroy(this.m_button.collider);
    }

    private void Update()
    {
        if (GameController.GetInstance().GameCurrentState == GameState.GamePaused)
        {
            return;
        }
        // The player is fetched again whenever the reference is null or destroyed.
        if (!(this.m_playerRef) && GameController.GetInstance())
        {
            this.m_playerRef = GameController.GetInstance().GetPlayer();
        }

        this.m_isButtonPressed = this.IsButtonPressed();

        if (this.m_isButtonPressed)
        {
            this.m_isActive = true;
            // Restarting the countdown every held frame makes the fade begin at the moment of
            // release.
            this.m_driftAngleTime = Time.time;
            this.m_playerRef.EBrakeRemainingTimeNorm = 1;
            this.m_totalEbrakeTime += Time.deltaTime;
        }
        else if (this.m_isActive)
        {
            this.m_totalEbrakeTime = 0;
            if (Mathf.Abs(m_playerRef.SlideSpeed) < HANDBRAKE_DRIFT_CUTOFF_ANGLE)
            {
                if (Time.time > this.m_driftAngleTime + HANDBRAKE_STRAIGHT_CUTOFF_DELAY)
                {
                    this.m_isActive = false;
                    this.m_driftAngleTime = 0;
                    m_playerRef.EBrakeRemainingTimeNorm = 0;
                }
                else
                {
                    // Linear fade: 0.75 seconds after the countdown start this gives 1 - 0.75 /
                    // 1.5 = 0.5.
                    m_playerRef.EBrakeRemainingTimeNorm = 1 - ((Time.time - this.m_driftAngleTime) / HANDBRAKE_STRAIGHT_CUTOFF_DELAY);
                }
            }
            else
            {
                this.m_driftAngleTime = Time.time;
                m_playerRef.EBrakeRemainingTimeNorm = 1;
            }
        }

        m_playerRef.EBrake = m_isActive;
        this.UpdateGraphics();

        if (m_brakeEverPressed == false && this.m_isButtonPressed)
        {
            this.m_brakeEverPressed = this.m_isButtonPressed;
        }
    }

    //Flag that the player held the brake for a certain time
    public bool IsEbrakeHeld()
    {
        // Threshold scales with Time.timeScale: at 0.5 it is 2.5. The total resets on the first
        // unheld frame while active.
        return m_totalEbrakeTime > 5 * Time.timeScale;
    }

    private void UpdateGraphics()
    {
        this.m_button.SetState(this.m_isButtonPressed ? 1 : 0);
    }

    private bool IsButtonPressed()
    {
        bool isPressed = false;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            // On Windows a held left mouse button decides alone, skipping touch and controller
            // checks.
            if (Input.GetMouseButton(0))
            {
                isPressed = this.m_buttonRect.Contains(Input.mousePosition);
                return isPressed;
            }
        }
        int i = 0;
        // When inactive, the first touch inside the rect claims its finger; when active, only that
        // finger counts. If no touch breaks the loop, the last touch examined sets the result.
        while (i < Input.touchCount)
        {
            isPressed = this.m_buttonRect.Contains(Input.touches[i].position);
            if (isPressed)
            {
                if (this.m_isActive == false)
                {
                    this.m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if (this.m_isActive == true && this.m_fingerIndex != Input.touches[i].fingerId)
                {
                    isPressed = false;
                }
                else break;
            }
            i++;
        }
        float oldValue = 0.0f;
        // With an active controller, Action1 or Action6 replaces the touch result, even with
        // false.
        if (RRInput.AnyActiveController())
        {
            if (RRInput.Instance.GetKey(RRInput.eKey.Action1) ||
                RRInput.Instance.GetKey(RRInput.eKey.Action6))
                isPressed = true;
            else
                isPressed = false;
        }
        if (RRInput.Instance.GetKey(RRInput.eKey.Action1) || oldValue > 0.0f)
            isPressed = true;

        return isPressed;
    }

    public void updateRect()
    {
        // The rect is cached, so call this after the button's parent moves or its size changes.
        m_buttonRect = GameUtil.CreateRectAroundUIShape(this.m_button.transform.parent.position, this.m_button.width, this.m_button.height);
    }

    public bool HandbrakeEverPressed
    {
        get {
            return m_brakeEverPressed;
        }
    }
}
