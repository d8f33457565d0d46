/*
 * Simulates a plane's flight on its Rigidbody. Awake derives drag area, engine friction, a base
 * lift coefficient, inertia and control force vectors from the public specs and the marker
 * transforms. Each FixedUpdate, Basics finds local velocity, air density at the current height and
 * the angles of the velocity to the nose and up axes. Movement then applies thrust, lift and drag
 * and updates RPM and the lift coefficient. Rotation turns SteeringInput into forces at the Rear
 * and Right markers, plus stabilizing and wing-loss imbalance forces. Other scripts call
 * EngineSwitch and LoseWing.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlaneSimulation : MonoBehaviour 
{
    

    //GameObjects
    public Transform massCenter,
                     Rear,
                     Right,
                     Left;

    //Control
    private Vector3 diveForce,
                    turnForce,
                    rollForce;

    //Lift&Drag
    private float dragArea,
                  profileDeapth,
                  airDensity,
                  rho,
                  speedSin,
                  speedCos,
                  baseStall;

    //Engine
    private float engineFriction,
                  balance;

    //Attributes
    public int WingsRight,
               WingsLeft;
               
    /// <summary>
    /// Awake divides by EnginePower-derived terms, MaxSpeed, StallSpeed and MaxRPM, so zero values
    /// give infinities.
    /// </summary>
    public float WingArea,
                 EmptyWeight,
                 EnginePower,
                 MaxSpeed,
                 StallSpeed,
                 MaxRPM,
                 ServiceCeilling;

    /// <summary>
    /// Wings still attached. It starts at WingsRight + WingsLeft and drops by one in each LoseWing
    /// call.
    /// </summary>
    public int newWingCount;

    //RigidBody
    private Rigidbody plane;

    // public
    [HideInInspector]
    public Vector3 SteeringInput,
                   Speed;

    /// <summary>
    /// 1 while the engine runs and 0 when it is off. It also works as a multiplier in thrust and
    /// the drag brakes.
    /// </summary>
    public int Ignition;

    /// <summary>
    /// Coefficient is recomputed at the end of Movement, so Lift uses the previous step's value
    /// while Rotation sees the new one.
    /// </summary>
    [HideInInspector] public float

     WingWeight,
     RPM,
     Coefficient,
     Throttle;

    void Awake ()
    {

        plane = GetComponent<Rigidbody>();

        plane.drag = 0;
        airDensity = 1.2f;

        // Lever lengths: mass center to the Right marker, object origin to mass center, and Rear
        // marker to mass center.
        float wingBase =
            Vector3.Distance(massCenter.position,
            Right.position);

        float wingTrail =
            Vector3.Distance(transform.position,
            massCenter.position);

        float tail =
            Vector3.Distance(Rear.position,
            massCenter.position);

        plane.mass = EmptyWeight + 75;

        // A quarter of the empty weight is shared among the wings. For example, 400 with 4 wings
        // gives 25 each, and LoseWing removes that much mass per lost wing.
        WingWeight = EmptyWeight 
                     / 4 /
                     (WingsRight + WingsLeft);

        // Wing area divided by the Left–Right distance and the wing count.
        profileDeapth = 
            WingArea /
            (Vector3.Distance(Left.position,
            Right.position) *
            (WingsRight + WingsLeft));

        newWingCount = WingsRight + WingsLeft;

        plane.centerOfMass = massCenter.localPosition;

        plane.inertiaTensor =
        100 * new Vector3(wingTrail * tail / 2,
                          wingBase * tail / 4,
                          wingBase * wingTrail / 2);

        plane.inertiaTensorRotation = Quaternion.identity;  
        balance = 0;  

        // Solves P = ½·ρ·A·v³ for A, so engine power balances this drag at MaxSpeed.
        dragArea = 
            2 * EnginePower /
            (airDensity *
            Mathf.Pow(MaxSpeed,3));

        engineFriction = EnginePower
                    / Mathf.Pow(MaxRPM, 3);

        plane.angularDrag =
                        Mathf.Pow(WingArea, 2)
                        / Mathf.Pow(wingBase * tail, 2);

        // The lift coefficient that carries the weight at StallSpeed, 2·g·m/(ρ·v²·A). It is the
        // base term of Coefficient.
        baseStall =
            2 * 
            Physics.gravity.magnitude * 
            plane.mass /
            (airDensity * Mathf.Pow(StallSpeed, 2) 
                        * WingArea);

        Throttle = 0.5f;

        // Control forces grow with wing area squared and shrink with the fourth power of the lever
        // lengths.
        diveForce =
            new Vector3(0,Mathf.Pow(WingArea, 2) / 
                            (Mathf.Pow(tail, 4) * 
                            wingTrail) * 1.75f,0);

        turnForce =
            new Vector3(Mathf.Pow(WingArea, 2) / 
                            (Mathf.Pow(wingBase, 4) * 
                            tail) * 2.75f, 0, 0);

        rollForce =
            new Vector3(0, Mathf.Pow(WingArea, 2) /
                            (Mathf.Pow(wingBase, 4) *
                            wingTrail) * 5f, 0);

    }

	/// <summary>
	/// Starting also plays the engine sound through PlaneAudio; stopping just clears Ignition.
	/// </summary>
	public void EngineSwitch (bool start) 
	{
        

		if (start) 
		{
            Ignition = 1;
            GetComponent<PlaneAudio>().StartEngineSound();
        }
		else 

			Ignition = 0;
	

	}

	/// <summary>
	/// Scales WingArea by remaining/previous wing count: going from 4 to 3 wings keeps 3/4, then 2
	/// of 3 leaves 1/2 of the original. With no wings left, the area becomes 1 and all control
	/// forces vanish. side is +1 or -1 and adds 4/(total wings) to balance, which Rotation turns
	/// into constant roll and yaw forces.
	/// </summary>
	public void LoseWing(int side)
	{
        

		newWingCount--;

        if(newWingCount > 0)
        {
            WingArea *= newWingCount / (float)(newWingCount + 1);
        }

        else
        {
            WingArea = 1;

            diveForce = turnForce = rollForce = Vector3.zero;
        }

		plane.mass = plane.mass - WingWeight;

        balance += side * (4f / (WingsRight + WingsLeft));

    }

	/// <summary>
	/// Spawns the plane running at full throttle and MaxRPM, moving forward at MaxSpeed. This
	/// overrides Awake's throttle of 0.5.
	/// </summary>
	void Start ()
	{
        Ignition = 1;
        GetComponent<PlaneAudio>().StartEngineSound();
        Throttle = 1;

        RPM = MaxRPM * Throttle;

		plane.velocity = transform.forward * MaxSpeed;


    }

	void Basics() 
	{
        Speed = 
            transform.InverseTransformDirection(
                    plane.velocity);

        // Density falls linearly from 1.2 at y 0 to 0 at ServiceCeilling. Above that it goes
        // negative, which reverses lift and drag.
        rho = airDensity - transform.position.y * 
                                airDensity / 
                                ServiceCeilling;

        // speedCos is the absolute cosine between nose and velocity. speedSin is the negated
        // cosine to the up axis, positive when the plane moves toward its underside.
        speedCos =
        Mathf.Abs(Vector3.Dot(transform.forward, 
                              plane.velocity.normalized));

        speedSin = 
        -Vector3.Dot(transform.up, plane.velocity.normalized);

    }

	float Lift (float v)
	{

		// Multiplying by the sign of v keeps the force pointing against reversed airflow.
		return rho * 0.5f * Mathf.Pow (v,2f) * 
			Mathf.Sign (v) * WingArea * Coefficient;

	}

	/// <summary>
	/// The area blends from WingArea when flow crosses the axis (cos 0) to dragArea when it runs
	/// along it (cos 1). With the engine off, brakes add half of dragArea.
	/// </summary>
	float Drag (float v, float cos) 
	{

		float brakes = 0.5f * (1 - Ignition) * dragArea;

		return rho * 0.5f * Mathf.Pow (v,2f) * 
			Mathf.Sign (v) * 
			Mathf.Lerp (WingArea, dragArea + brakes, cos);

	}

	void Movement (){

		// At density 1.2 and full throttle this is 1.2 times EnginePower/MaxSpeed.
		float Thrust = 
            EnginePower * Ignition * Throttle * rho / MaxSpeed;
       
       
        
		// Drag along the local forward axis. Scaled by ignition and throttle, it also spins up RPM
		// through engineDamp.
		float sidewaysDrag = 
            Drag (Speed.z, speedCos);

		float engineDamp =
        sidewaysDrag * Ignition * Throttle;

        // Reversing, or going faster than 1.125 times MaxSpeed, bleeds thrust and drives RPM
        // toward max.
        if (Speed.z < -1 || Speed.z > MaxSpeed * 1.125f)
        {
            // force sets how fast thrust and RPM are pulled: the reverse speed itself, or forward
            // speed minus MaxSpeed/8. Example: MaxSpeed 80 at speed 100 gives force 90, and
            // 0.02*90 exceeds 1, so Thrust drops to 0 at once.
            float force =
            Speed.z < 0 ? -Speed.z : 
                          Speed.z - (MaxSpeed/8);
                 
            Thrust = Mathf.Lerp
            (Thrust, 0, Time.deltaTime * force);
            
            RPM = 
            Mathf.Lerp (RPM, MaxRPM,
                      Time.deltaTime * force );

        }

		// Running, friction scales by (RPM/MaxRPM clamped to 0.5..2)^8, so 1.1 times MaxRPM gives
		// about 2.14. With the engine off it is MaxRPM/(8·RPM), which grows as RPM falls and is
		// infinite at RPM 0.
		float engineScale = Ignition == 1 ? 
            Mathf.Pow( Mathf.Clamp (RPM/MaxRPM, 0.5f, 2f),
			8f) : MaxRPM / (RPM * 8);

		float engineFrict =
        Mathf.Pow(RPM,2) *
        engineFriction *
        engineScale;

		float acceleration =
        engineDamp *
        MaxSpeed /(MaxRPM * rho) - engineFrict;

		// RPM changes by this amount once per step, with no time scaling.
		RPM += acceleration;

		float zAxisAcc =
        Thrust -
        sidewaysDrag;

        float yAxisAcc =
        Lift(Speed.z) -
            Drag(Speed.y, speedCos);

        float xAxisAcc =
        -Drag(Speed.x, speedSin);

        Vector3 relativeValues = 
                new Vector3(
                    xAxisAcc,
                    yAxisAcc,
                    zAxisAcc);

        plane.AddRelativeForce(relativeValues);

        // Rises with 8·speedSin on top of baseStall. The 16th-power term collapses it as speedSin
        // + profileDeapth approaches 1 and beyond. The result is clamped to 0..5.
        Coefficient = 
        Mathf.Clamp(8 * speedSin - 10 *
                    Mathf.Pow((speedSin +
                    profileDeapth), 16) +
                    baseStall, 0, 5);

    }

	void Rotation(){

        float rotX = SteeringInput.x;
        float rotY = SteeringInput.y;
        float rotZ = SteeringInput.z;

        // Each control force scales with airspeed and acts at a lever arm, so it produces torque.
        // Yaw uses the negated turnForce.
        plane.AddForceAtPosition(
            rotX * (transform.rotation * diveForce) *
            plane.velocity.magnitude, Rear.position);

        plane.AddForceAtPosition(
        rotY * (transform.rotation * -turnForce) *
        plane.velocity.magnitude, Rear.position);

        plane.AddForceAtPosition(
        rotZ * (transform.rotation * rollForce) *
        plane.velocity.magnitude, Right.position);

        // With little lift (WingArea·Coefficient at most 1), sideslip is damped more the further
        // velocity is from the nose: 0 when aligned, 0.75 at right angles, 1 flying backwards.
        // With more lift there is no damping.
        float directionalDampingFactor =
        WingArea * Coefficient <= 1 ?
        1 - Mathf.Pow(
            Vector3.Dot(transform.forward,
                        plane.velocity.normalized) / 2 + .5f,
            2) : 0;

        // Projecting out the forward axis means only sideways and vertical velocity are pushed
        // against.
        Vector3 autoStabilize =
        Vector3.ProjectOnPlane
        (-plane.velocity *
        (plane.mass / Mathf.Pow(WingArea, 2)),
        transform.forward) * directionalDampingFactor;

        // Yawing adds an opposing roll force that grows as velocity leaves the nose.
        Vector3 tempBal =
        -rotY * (transform.rotation * rollForce) *
        (1 - speedCos) * plane.velocity.magnitude;

        // Scaled by balance from LoseWing, so both of these forces are zero while all wings are
        // intact.
        Vector3 tempBalFront =
        (transform.rotation * rollForce) *
        plane.velocity.magnitude * balance;

        Vector3 tempBalRear =
        (transform.rotation * -turnForce) *
        plane.velocity.magnitude * balance;

        //Apply Induced Drag Asymmetric
        plane.AddForceAtPosition(tempBal + tempBalFront,
            Right.position);

        plane.AddForceAtPosition(autoStabilize + tempBalRear,
            Rear.position);

        }

    void FixedUpdate() 
	{
		// Movement and Rotation read values set by Basics, and Rotation uses the Coefficient
		// Movement has just updated.
		Basics();
		Movement ();
		Rotation ();

	}

}
