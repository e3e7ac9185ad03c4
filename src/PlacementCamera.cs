/*
 * Drives a placement camera with a timed glide toward StartPos after startDelay, an optional timed
 * glide to Destination that then glides back to StartPos, and, once settled, joystick panning and
 * forward movement scaled by height. Each glide runs for a fixed time, not until arrival. Every
 * move clamps the position to the min and max limits.
 */
using UnityEngine;
using CnControls;

public class PlacementCamera : MonoBehaviour
{
    #region Variables

    public static PlacementCamera Instance { get; private set; }

    public float MoveSpeed = 1, RotateSpeed = 1, DampTime = 1, perspectiveZoomSpeed = .5f, orthoZoomSpeed = .5f;
    public float xMinLimit, xMaxLimit, yMinLimit, yMaxLimit, zMinLimit, zMaxLimit;
    public Transform StartPos;
    private float TimeDelay;
    /// <summary>
    /// Starts true so nothing glides until ChangeBool, invoked startDelay seconds after Start,
    /// clears it.
    /// </summary>
    private bool Initialized = true;
    public float speedtime = 0.75f;
    public CanvasGroup Group;

    public float TimeToReachStart = 6;
    Vector3 Velocity = Vector3.zero;
    #endregion


    [Header("Special Cam Position")]
    public Transform Destination;
    bool SpecialMove;
    public float speedtimeSpecial = 0.75f;
    float TimeDelaySpecial;
    public float TimeToReachStartSpecial = 6;

    Transform Self;
    private float MoveX, MoveY, tempMoveX, tempMoveY;
    private float ForwardX, tempForwardX;


    public float startDelay = 1;
    float yVelocity, xVelocity;
    Camera Cam;
    bool showjoystick;
    public float yVal;
    // Use this for initialization

    void Awake()
    {
        if (Instance != null)
            return;

        Instance = this;
    }


    void Start()
    {
        Self = GetComponent<Transform>();
        Cam = GetComponent<Camera>();
        Invoke("ChangeBool", startDelay);
    }

    void ChangeBool()
    {
        Initialized = false;
    }

    void LateUpdate()
    {
        // Height is read before any movement this frame and scales the joystick speeds below.
        yVal = Self.position.y;

        if (!Initialized)
        {
            if (TimeDelay < TimeToReachStart)
            {
                TimeDelay += Time.deltaTime;

                // Each frame covers speedtime * deltaTime of the remaining gap, about 0.0125 at
                // 0.75 and 60 frames per second, so the camera eases in and may not fully reach
                // StartPos when the timer ends.
                Self.position = Vector3.Slerp(Self.position, StartPos.position, speedtime * Time.deltaTime); // damp the motion of position from target position to offset position
                Self.rotation = Quaternion.Slerp(Self.rotation, StartPos.rotation, speedtime * Time.deltaTime); // rotation the same way
            }
            else if (TimeDelay >= TimeToReachStart)
            {
                Initialized = true;
                showjoystick = true;
                // Resetting the timer lets ChangeCameraToSStart or the end of a special move run
                // the glide again.
                TimeDelay = 0;
            }
        }


        if (SpecialMove)
        {
            if (TimeDelaySpecial < TimeToReachStartSpecial)
            {
                TimeDelaySpecial += Time.deltaTime;

                Self.position = Vector3.Slerp(Self.position, Destination.position, speedtimeSpecial * Time.deltaTime); // damp the motion of position from target position to offset position
                Self.rotation = Quaternion.Slerp(Self.rotation, Destination.rotation, speedtimeSpecial * Time.deltaTime); // rotation the same way
            }
            else if (TimeDelaySpecial >= TimeToReachStartSpecial)
            {
                SpecialMove = false;
                TimeDelaySpecial = 0;
                // Clearing Initialized hands control to the start glide above, which now lasts 9
                // seconds, so the camera returns to StartPos on its own.
                Initialized = false;
                TimeToReachStart = 9;
            }
        }
        else if (Initialized)
        {
            if (showjoystick)
            {
                Group.alpha = 1;
                Group.interactable = true;
                Group.blocksRaycasts = true;
            }
            // Speed scales with height over yMinLimit: at y equal to yMinLimit the factor is 1,
            // and at twice that height it is 2.
            tempMoveX = CnInputManager.GetAxis("Vertical") * MoveSpeed * (yVal / yMinLimit);
            tempMoveY = CnInputManager.GetAxis("Horizontal") * MoveSpeed * (yVal / yMinLimit);
            // SmoothDamp eases toward the negated input; after the swap into MoveCamera, vertical
            // input raises z and rightward input lowers x.
            MoveX = Mathf.SmoothDamp(MoveX, -tempMoveX, ref xVelocity, DampTime * Time.deltaTime);
            MoveY = Mathf.SmoothDamp(MoveY, -tempMoveY, ref yVelocity, DampTime * Time.deltaTime);
            MoveCamera(MoveY, MoveX);
            tempForwardX = CnInputManager.GetAxis("Vertical 3") * MoveSpeed * (yVal / yMinLimit);
            MoveForward(tempForwardX);
        }

        // Pinch runs outside the state checks, so it also works during glides.
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers close: going from 200 to 180 pixels apart gives 20, which
            // adds 10 to an orthographic size at the default 0.5.
            float dif = prevMagnitude - currentMagnitude;

            if (Cam.orthographic)
            {
                Cam.orthographicSize += dif * orthoZoomSpeed;
                Cam.orthographicSize = Mathf.Max(Cam.orthographicSize, 0.1f);
            }
            else {
                // Spreading the fingers makes dif negative, so the camera moves forward along its
                // view.
                MoveForward((-dif) * perspectiveZoomSpeed);
            }
        }
    }


    // Translate camera
    private void MoveCamera(float x, float y)
    {
        // Lerping toward the offset point applies only MoveSpeed * deltaTime of the offset per
        // frame before the position is clamped.
        Self.position = Vector3.Lerp(Self.position, new Vector3(Self.position.x + x, Self.position.y, Self.position.z - y), MoveSpeed * Time.deltaTime);

        // limitation
        Self.position = new Vector3(
                 Mathf.Clamp(Self.position.x, xMinLimit, xMaxLimit),
             Mathf.Clamp(Self.position.y, yMinLimit, yMaxLimit),
             Mathf.Clamp(Self.position.z, zMinLimit, zMaxLimit)
             );
    }

    void MoveForward(float x)
    {
        // Moves along the camera's own forward axis, then clamps the world position like
        // MoveCamera.
        Self.Translate(0, 0, x, Space.Self); // movement
        Self.position = new Vector3(
                   Mathf.Clamp(Self.position.x, xMinLimit, xMaxLimit),
               Mathf.Clamp(Self.position.y, yMinLimit, yMaxLimit),
               Mathf.Clamp(Self.position.z, zMinLimit, zMaxLimit)
               );
    }

    public void ChangeCameraToSpecial()
    {
        // The special glide starts on the next LateUpdate and blocks joystick input until it ends.
        SpecialMove = true;
    }

    public void ChangeCameraToSStart()
    {
        Initialized = false;
    }

    // Translate camera
    private void MoveCamera(float y)
    {
        Self.Translate(Self.position.x, Self.position.y - y, Self.position.z, Space.World); // movement

        // limitation
        Self.localPosition = new Vector3(
                    Mathf.Clamp(Self.localPosition.x, xMinLimit, xMaxLimit),
                Mathf.Clamp(Self.localPosition.y, yMinLimit, yMaxLimit),
                Mathf.Clamp(Self.localPosition.z, zMinLimit, zMaxLimit)
                );
    }
}
