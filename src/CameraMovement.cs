using UnityEngine;
using CnControls;

public class CameraMovement : MonoBehaviour
{
    #region Variables

    public static CameraMovement Instance { get; private set; }

    public float MoveSpeed = 1, RotateSpeed = 1, DampTime = 3;
    private float MoveX, MoveY, tempMoveX, tempMoveY;
    private float LookX, LookY, tempLookX, tempLookY;
    public float xMinLimit, xMaxLimit, yMinLimit, yMaxLimit, zMinLimit, zMaxLimit;

    private Transform Self;
    bool Initialized;
    public Transform StartPos;
    #endregion

    // Use this for initialization

    void Awake()
    {
        // The first instance keeps Instance. Later copies stay alive but are not reachable through
        // it.
        if (Instance != null)
            return;

        Instance = this;
    }

    void Start()
    {
        Self = GetComponent<Transform>();
    }

    public bool shaketrue;
    public float shakeDuration;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;


    float TimeDelay;
    // Update is called once per frame
    void Update()
    {
        if(!Initialized)
        {
            // Intro glide toward StartPos for 2.5 seconds. The factor 2*dt closes about 3% of the
            // remaining gap per frame at 60 fps, so it eases in rather than arriving exactly.
            if (TimeDelay<2.5)
            {
                TimeDelay += Time.deltaTime;
                Self.position = Vector3.Lerp(Self.position, StartPos.position, 2f * Time.deltaTime); // damp the motion of position from target position to offset position
                Self.rotation = Quaternion.Lerp(Self.rotation, StartPos.rotation, 2f * Time.deltaTime);
            }
            else if(TimeDelay >= 2.5f)
            {
                Initialized = true;
            }
        }
        

        if (shaketrue)
        {
            // Jitters around the position recorded before the shake began.
            if (shakeDuration > 0)
            {
                transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                shakeDuration -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                // Reset to 1 so the next CameraShake call shakes for about one second when
                // decreaseFactor is 1.
                shakeDuration = 1f;
                transform.localPosition = originalPos;
                shaketrue = false;
            }
        }

        tempMoveX = CnInputManager.GetAxis("Vertical 1") * MoveSpeed; // recieve input
        tempMoveY = CnInputManager.GetAxis("Horizontal 1") * MoveSpeed; // recieve input
        tempLookX = CnInputManager.GetAxis("MouseX") * RotateSpeed; // recieve input
        tempLookY = CnInputManager.GetAxis("MouseY") * RotateSpeed; // recieve input
        // Smooths stick input. With DampTime 3 at 60 fps, each frame moves 5% toward the new
        // value.
        MoveX = Mathf.Lerp(MoveX, tempMoveX, DampTime * Time.deltaTime); 
        MoveY = Mathf.Lerp(MoveY, tempMoveY, DampTime * Time.deltaTime); 
        LookX = Mathf.Lerp(LookX, tempLookX, DampTime * Time.deltaTime); 
        LookY = Mathf.Lerp(LookY, tempLookY, DampTime * Time.deltaTime);
            MoveCamera(MoveX, MoveY); // translate camera
            RotateCamera(LookX, LookY); // rotate camera
            // Recorded after movement while not shaking, so a shake centres on where the camera was.
            if (!shaketrue)
                originalPos = Self.localPosition;
    }

    // Translate camera
    void MoveCamera(float x, float y)
    {
        // Moves along the camera's own facing, then clamps the result to the world-space box.
        Self.Translate(y * Time.deltaTime, 0, x * Time.deltaTime, Space.Self); // movement
        // limitation
        Self.position = new Vector3(
                    Mathf.Clamp(Self.position.x, xMinLimit, xMaxLimit),
                Mathf.Clamp(Self.position.y, yMinLimit, yMaxLimit),
                Mathf.Clamp(Self.position.z, zMinLimit, zMaxLimit)
                );
    }

    // Rotate camera
    void RotateCamera(float x, float y)
    {
        // Yaw about world up keeps the horizon level, while pitch about the local x axis tilts the
        // view.
        Self.Rotate(0, x * Time.deltaTime, 0, Space.World); // horizentel rotation
        Self.Rotate(-y * Time.deltaTime, 0, 0, Space.Self); // vertical rotation
    }

    // Shake Camera
    public void CameraShake()
    {
        shaketrue = true;
    }
    /// <summary>
    /// Cancels a shake in progress so it does not resume when the camera is enabled again.
    /// </summary>
    void OnDisable()
    {
        shaketrue = false;
    }
}
