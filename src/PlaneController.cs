/*
 * Turns player input into steering, throttle, ignition and targeting commands for the
 * PlaneSimulation on the same object. Each Update while the game is not paused, Settings.Mode
 * picks a gamepad, touch or Cardboard head-tracking branch. That branch eases plane.SteeringInput
 * toward a target vector and keeps Throttle within 0.15 to 1. Target cycling goes to the
 * TargetEnemy on Marker, and camera flags go to PlaneControlCam. In touch and Cardboard modes,
 * FixedUpdate may also turn the plane toward the marked target as an aim assist.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlaneController : MonoBehaviour {

	/// <summary>
	/// Last steering target computed by the touch or Cardboard branch.
	/// </summary>
	private Vector3 OutputAxis = Vector3.zero; 
	/// <summary>
	/// Shared by all instances. While it is set, Cardboard steering ignores screen presses for that
	/// call, and CardboardSteering then clears it.
	/// </summary>
	public static bool DisableSteering;
	/// <summary>
	/// Dead zone in degrees for Euler2Axis. It also divides the other axis' angle there.
	/// </summary>
	public int Threshold;
	public GameObject Marker;
	/// <summary>
	/// Head rotation relative to the plane, or identity while steering is not held.
	/// </summary>
	[HideInInspector]public Quaternion CamOutput;
	private PlaneSimulation plane;
    private float planeThrottle;
    private Vector3 initialAcceleration;

    void Awake () 
	{
		plane = GetComponent<PlaneSimulation> ();
        initialAcceleration = Vector3.one;
    }

	/// <summary>
	/// Maps an Euler angle to -1, 0 or 1 with a dead zone that widens as the other axis turns.
	/// Example with Threshold 10 and other angle 20: AddThreshold becomes 2, so a component of 15
	/// gives 1 (above 12, below 180), 345 gives -1 (below 348, above 180), and 5 gives 0. A
	/// component of exactly 180 always gives 0.
	/// </summary>
	int Euler2Axis(float component, float AddThreshold)
	{

        // Folds the other axis into 0..180 before scaling, so 350 counts the same as 10. With
        // Threshold 0 the division gives infinity or NaN, and every angle maps to 0.
        AddThreshold = AddThreshold < 180
            ? AddThreshold / Threshold : 
            (360 - AddThreshold) / Threshold;

        return Threshold + AddThreshold < component && component < 180 ? 1
            : 360 - Threshold - AddThreshold > component && 
                      component > 180 ? -1 : 0;
	}

	/// <summary>
	/// Forward moves to the next Team_B plane on the marker's TargetEnemy, otherwise to the
	/// previous one.
	/// </summary>
	public void Zap(bool forward)
	{
        if (forward)
        {
            Marker.GetComponent<TargetEnemy>().TargetZap();
        }
        else
        {
            Marker.GetComponent<TargetEnemy>().TargetZapBack();
        }
    }

    /// <summary>
    /// Held buttons change throttle by 0.025 per call, and this runs once per frame, so the rate
    /// depends on frame rate. Holding both buttons cancels out. The clamp keeps a floor of 0.15.
    /// </summary>
    public void Throttle()
    {
        if (CrossPlatformInputManager.GetButton("ThrottlePos"))
            plane.Throttle += 0.025f;

        if (CrossPlatformInputManager.GetButton("ThrottleNeg"))
            plane.Throttle -= 0.025f;

        plane.Throttle = Mathf.Clamp(plane.Throttle, 0.15f, 1f);
    }

    void GamePadSteering()
    {
        // Ignition toggles: a stopped engine (Ignition 0) is started and a running one is stopped.
        if (InputRemap.GetButtonDown(ActionType.Ignition))
            plane.EngineSwitch(plane.Ignition == 0);

        if (InputRemap.GetButtonDown(ActionType.Zap))
            Zap(true);

        if (InputRemap.GetButtonDown(ActionType.ZapBack))
            Zap(false);

        // Camera flags are only driven outside VR.
        if (!Settings.SetVR) {
            PlaneControlCam PlaneControlCam = GetComponent<PlaneControlCam>();
            PlaneControlCam.Focus = InputRemap.GetButton(ActionType.Focus);
            PlaneControlCam.Zoom = InputRemap.GetButton(ActionType.Zoom);
            PlaneControlCam.Lock = InputRemap.GetButton(ActionType.Lock);
        }

        Vector3 dampedTarget
            = new Vector3(-InputRemap.GetAxis(ActionType.Pitch),
            InputRemap.GetAxis(ActionType.Yaw),
            -InputRemap.GetAxis(ActionType.Roll));

        // Eases toward the stick target by fixedDeltaTime*5 of the gap per frame even though this
        // runs in Update. With a fixedDeltaTime of 0.02 that closes 10% of the gap each frame.
        plane.SteeringInput =
            Vector3.Lerp(plane.SteeringInput, dampedTarget,
            Time.fixedDeltaTime * 5f);
        // Changes throttle by up to 0.1 per frame. A negative axis value raises it.
        plane.Throttle += 
            -InputRemap.GetAxis(ActionType.Throttle) * 0.1f;
        plane.Throttle = 
            Mathf.Clamp(plane.Throttle, 0.15f, 1f);

    }

  
    void TouchInputSteering()
    {
        if (CrossPlatformInputManager.GetButtonDown("Ignition"))
            plane.EngineSwitch(plane.Ignition == 0);

        // Zap fires when the button is released, not when it is pressed.
        if (CrossPlatformInputManager.GetButtonUp("Zap"))
            Zap(true);
        Throttle();

        PlaneControlCam PlaneControlCam = GetComponent<PlaneControlCam>();
        PlaneControlCam.Focus = CrossPlatformInputManager.GetButton("Target");
        PlaneControlCam.Zoom = CrossPlatformInputManager.GetButton("Zoom");
        PlaneControlCam.Lock = CrossPlatformInputManager.GetButton("Lock");

        // While Steer is held the stored acceleration stays frozen. Otherwise it follows the
        // device's acceleration each frame.
        initialAcceleration = CrossPlatformInputManager.GetButton("Steer") ? initialAcceleration : Input.acceleration;
        float pitch;
        float yaw, roll;

        // In the non-tilt layout the Yaw axis drives yaw normally, or drives roll with the
        // opposite sign while Roll is held, so only one of the two is non-zero.
        if (Settings.Tilt2Steer)
        {
            pitch = CrossPlatformInputManager.GetAxis("Pitch");
            yaw = CrossPlatformInputManager.GetAxis("Yaw");
            roll = CrossPlatformInputManager.GetAxis("Roll");
        }
        else
        {
            pitch = CrossPlatformInputManager.GetAxis("Pitch");
            yaw = !CrossPlatformInputManager.GetButton("Roll")
                ? CrossPlatformInputManager.GetAxis("Yaw") : 0;
            roll = CrossPlatformInputManager.GetButton("Roll")
                ? -CrossPlatformInputManager.GetAxis("Yaw") : 0;
        }

        // InvertPitch is a multiplier, so -1 flips pitch.
        pitch *= Settings.InvertPitch;
        // Zooming halves steering sensitivity.
        float CameraSensitivityMultiplier
            = PlaneControlCam.Zoom ? .5f : 1f;

        OutputAxis
            = new Vector3(pitch,
                                                yaw,
                                                roll) * CameraSensitivityMultiplier;

        // Time.deltaTime*5 at 60 fps moves about 8% of the remaining way per frame.
        plane.SteeringInput = Vector3.Lerp(plane.SteeringInput,
                                            OutputAxis,
                                            Time.deltaTime * 5f);
    }
     

	void CardboardSteering()
	{
        bool conditions = DisableSteering || !GameManager.Paused;

        if (CrossPlatformInputManager.GetButtonDown("Ignition") && conditions)
			plane.EngineSwitch (plane.Ignition == 0);

        if (CrossPlatformInputManager.GetButtonDown("Zap") && conditions )
            Zap(true);

        Throttle();

        // Head rotation steers only while the mouse button is down or the screen is touched, and
        // DisableSteering is clear.
        if (Input.GetMouseButton(0) && !DisableSteering || Input.touchCount > 0 && !DisableSteering)
		{
			// The camera rotation expressed in the plane's local frame.
			CamOutput = Quaternion.Inverse (transform.rotation) * Camera.main.transform.rotation;

		}
		else 
		{
			// An identity rotation has all-zero Euler angles, so every axis maps to 0.
			CamOutput = new Quaternion (0, 0, 0, 1);

		}

		// Pitch and yaw each widen the other's dead zone; roll gets no extra width.
		OutputAxis = new Vector3 (Euler2Axis (CamOutput.eulerAngles.x, CamOutput.eulerAngles.y),
			Euler2Axis (CamOutput.eulerAngles.y, CamOutput.eulerAngles.x),
			Euler2Axis (CamOutput.eulerAngles.z, 0));

		// Eases at twice the rate of the touch branch.
		plane.SteeringInput = Vector3.Lerp (plane.SteeringInput, OutputAxis, Time.deltaTime * 10f);

        // Clearing here makes DisableSteering last for a single Cardboard call.
        DisableSteering = false;
    }

    /// <summary>
    /// Leads the marked target by its local Speed rotated into world space, times distance/800. If
    /// the nose is already within about 18 degrees of that point (dot 0.95) and the target is under
    /// 400 units away, it slerps the rotation toward it. The turn rate rises from 0 at dot 0.95 to
    /// Time.deltaTime at dot 1. For example, dot 0.975 gives (0.5)^2 = 0.25 times Time.deltaTime.
    /// </summary>
    void amingAssistent(Vector3 outputAxis)
    {
        if (Settings.Mode == GameMode.TouchInput || 
            Settings.Mode == GameMode.Cardbord)
        {
            GameObject lockTarget = Marker
                .GetComponent<TargetEnemy>().Target;

            float targetDistance =
                Vector3.Distance(lockTarget.transform.position, transform.position);

            Vector3 targetSpeed =
                lockTarget.GetComponent<PlaneSimulation>().Speed;

            Vector3 dampedTarget =
                lockTarget.transform.position +
                lockTarget.transform.rotation *
                targetSpeed * targetDistance / 800f;

            Debug.DrawLine(transform.position, dampedTarget, Color.magenta);

            Vector3 aimDirection =
                dampedTarget - transform.position;

            float alignment =
                Vector3.Dot(aimDirection.normalized, transform.forward);

            if (alignment >= 0.95f && targetDistance < 400)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.LookRotation(aimDirection, transform.up),
                    Time.deltaTime * Mathf.Pow((alignment - 0.95f) * 20f, 2f));
            }
        }
    }


	void Update () 
	{
        // Input is read only while not paused. GamePad and GamePadVR share the same steering.
        if (!GameManager.Paused) {
            switch (Settings.Mode) {
                case GameMode.GamePad:
                    GamePadSteering();         
                        break;

                case GameMode.TouchInput:
                    TouchInputSteering();
                    break;

                case GameMode.GamePadVR:
                    GamePadSteering();
                    break;

                case GameMode.Cardbord:
                    CardboardSteering();
                    break;



           }
        }
    }

    private void FixedUpdate () 
	{

        amingAssistent(OutputAxis);

    }		



}
