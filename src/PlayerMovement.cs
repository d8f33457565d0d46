using UnityEngine;

/// <summary>
/// Side-view character on the X axis driven by h and v, which PlayerController writes every physics
/// step.
/// </summary>
public class PlayerMovement : MonoBehaviour {

	Vector3 movement;						//Get player movement for further calculations
	Animator anim;							//Get player animations
	Rigidbody playerRigidbody;				//Get player rigidbody
	Collider playerCollider;				//Get player collider
	
	public float h;
	public float v;
	public float jumpPower = 3.5f;
	public float groundDistance = 0.5f;		//Player's groundcheck parameter
	public float generalSpeed = 5;			//The Player's speed
	public float turnspeed = 10;			//The turning Speed of player model
	public float acceleration = 0.5f;		//The default current speed
	public bool option1;					//Option1
	public bool option2;					//Option2
	public bool grounded;					//Grounded bool
	public bool climbing;					//Climbing bool
	public bool atEdge;						//atEdge bool
	
	float currentSlope;
	
	float diagonal = Mathf.Sqrt(2);			//Square root of 2 - used to normalise running speed 
	float speed;							//combined Speed

	float slope;							//Used to calculate the right slope
	float direction;						//General direction. 1 = right, -1 = left
	Quaternion faceTo;                      //use this for turning

	// Read imput and get rigidbody

	void Awake() {
		anim = GetComponent<Animator>();
		playerRigidbody = GetComponent<Rigidbody> ();
		playerCollider = GetComponent<Collider> ();
		faceTo = transform.localRotation;
	}

	/// <summary>
	/// Ground, slope and facing are sampled per frame; FixedUpdate uses the latest values.
	/// </summary>
	void Update() {
		Grounded ();
		Slope ();
		Turn ();
	}

	/// <summary>
	/// Order matters: Pacing needs grounded, Climbing sets gravity before Move, and Jump overwrites
	/// velocity last.
	/// </summary>
	void FixedUpdate () {
		Pacing ();
		Climbing ();
		Foothold ();
		Animating ();
		Move ();
		Jump ();
	}

	// Determine if player is on the ground (by 3 raytraces)

	void Grounded() {
		// Rays start groundDistance - 0.2 above the pivot; e.g. the default 0.5 casts from +0.3
		// down to -0.2, at x -0.15, 0 and +0.15.
		Vector3 right = new Vector3 (0.15f, groundDistance - 0.2f, 0);
		Vector3 center = new Vector3 (0, groundDistance - 0.2f, 0);
		Vector3 left = new Vector3 (-0.15f, groundDistance - 0.2f, 0);

		Ray r = new Ray (transform.position + right, -Vector3.up);
		Ray m = new Ray (transform.position + center, -Vector3.up);
		Ray l = new Ray (transform.position + left, -Vector3.up);

		// Never grounded while climbing; a hit by any one of the three rays is enough.
		grounded = climbing == false && Physics.Raycast (r, groundDistance) || climbing == false && Physics.Raycast (m, groundDistance) || climbing == false && Physics.Raycast (l, groundDistance);
	}

	void Climbing() {
		// Uses the previous step's climbing flag, because climbing is recomputed below.
		playerRigidbody.useGravity = !climbing;

		// Halts drift while pressing toward the ladder or idle; pressing away is handled in Jump.
		if (h == direction && climbing || h == 0 && climbing) {
			playerRigidbody.velocity = new Vector3(0, 0, 0);		//halt player when on Ladder
		}

		Vector3 middle = new Vector3 (0, 0, 0);							// Ray to detect "climbable" object
		Ray m = new Ray (transform.position + middle, Vector3.right * direction);
		RaycastHit hit;

		// Only a collider tagged Climbable within 0.3 units in the facing direction keeps climbing
		// on.
		climbing = Physics.Raycast (m, out hit, 0.3f) && hit.transform.tag == "Climbable";

		Debug.DrawRay (transform.position + middle, Vector3.right * faceTo.y, Color.green);	// Make Rays visible in editor
	}

	// Lots of calculations going on here

	void Pacing() {
		float HM = 1;											// Player horizontal movement multiplier for calculations
		if (!grounded) {
			HM = 0;												// Switch off (see: RunSpeed) when not grounded -> No wall surfing
		}

		// Target is 0.5 idle or airborne and 1 at full input on ground; Lerp clamps t, so on flat
		// ground t of about 1 snaps at rest, while running it only ramps by deltaTime.
		acceleration = Mathf.Lerp (acceleration, (1 + Mathf.Abs (h * HM)) / 2, Time.deltaTime + 1 + currentSlope - Mathf.Abs (h));

		// Cubic keeps gentle slopes near 1; e.g. currentSlope 1 gives 1.75 and -1 gives 0.25.
		slope = Mathf.Pow(currentSlope, 3) * 0.75f + 1;									// Calculate a slope dependant new speed factor

		speed = generalSpeed * acceleration * slope;									// Combine calculated speed multipliers with the generalSpeed
	}

	void Move () {
		// Slope 1 at full input gives (1,-1) before normalising, a 45° downward step.
		float SM = -currentSlope * Mathf.Abs (h);				// Slope Multiplier, for touching down on slopes etc

		// Airborne, movement is not recalculated, so the last ground or climb step is applied
		// again each physics step.
		if (grounded) {
			movement.Set (h, SM, 0);							// Get movement vector depending on horizontal Movement and current slope
			movement = movement.normalized * speed * Time.deltaTime;			//  and normalize it for further calculations
		}

		if (climbing) {
			movement.Set (direction, v, 0);						// Climbing adapt direction depending on input direction (up and down)
			// Climbing ignores speed and moves one unit per second along the normalised vector.
			movement = movement.normalized * Time.deltaTime;			// normalized for further calculations
		}

		playerRigidbody.MovePosition (transform.position + movement);		// Used to avert bad effects on rigidbody velocity
	}	

	void Jump() {
		// Requires velocity.y above -0.01, so no jump starts while still moving downward.
		if (v > 0 && grounded && !atEdge && playerRigidbody.velocity.y > -0.01f) {									// Jump if the jump button ('v') is pressed and player is on ground
			playerRigidbody.velocity = new Vector3(movement.x + (h * acceleration) , movement.y + jumpPower, 0);   //Move in jumping direction + jumppower when jumped
		}																						// Set exact velocity, because AddForce side effects are not well controllable

		// Pressing away from the ladder pushes off at 1 sideways and v*jumpPower upward.
		if (h == -direction && climbing) {
			playerRigidbody.velocity = new Vector3(h, v * jumpPower, 0);				//Jump off the ladder
			climbing = false;
		}
	}

	void Foothold() {
		if (grounded) {
			playerCollider.material.frictionCombine = PhysicMaterialCombine.Average;
			// e.g. slope 0.5, h 1, v 0 gives 1.1; on flat ground with v 1 it gives 0.
			playerCollider.material.dynamicFriction = 0.6f + Mathf.Abs (currentSlope * h) - (v * 0.6f);	// Calculate the friction in relation to current slope currently
		} else {																	// and the vertical input - to provide jumping
			// Minimum combine with zero gives no friction against any surface.
			playerCollider.material.frictionCombine = PhysicMaterialCombine.Minimum;
			playerCollider.material.dynamicFriction = 0;			// reduce friction as much as possible to prevent wall surfing
		}
	}

	void Turn() {
		Quaternion lookingRight = transform.localRotation;	//For comparing the current Rotation and the direction

		Quaternion faceRight = Quaternion.LookRotation(Vector3.right);	// Set "right"
		Quaternion faceLeft = Quaternion.LookRotation(Vector3.left);		// Set "left"

		// With h at 0, faceTo is kept, so the character keeps its last facing.
		if (h > 0) {
			faceTo = faceRight;					// Set target rotation to the current direction (h = horizontal input)
		}

		if (h < 0) {
			faceTo = faceLeft;
		}

		playerRigidbody.rotation = Quaternion.Slerp (lookingRight, faceTo, Time.deltaTime * turnspeed);		// Turn player towards the correct direction

		// faceTo.y is ±sin 45° for the two facings, so √2 times it gives about +1 right and -1
		// left.
		direction = faceTo.y * diagonal;									// Set a direction-value for climbing and slope-calculating
	}

	void Slope() {
		RaycastHit hit;											// Raycast for checking slope underneats player
		Ray slopeRay = new Ray (transform.position, -Vector3.up);

		// No max distance, so any surface below counts however far; a miss leaves currentSlope
		// unchanged.
		if (Physics.Raycast (slopeRay, out hit)) {
			// A 45° normal has x of ±0.707, so multiplying by √2 maps it to ±1.
			float dotProduct = Vector3.Dot (hit.normal, new Vector3 (direction, 0, 0)) * diagonal;
			currentSlope = Mathf.Lerp (currentSlope, dotProduct, Time.deltaTime * 25);	// To determine to correct slope Value for calculations (1 for 45°, 
		}																				// 0 for flat, -1 for -45° slope)
	}

	void Animating() {
		// States for player character animations - Idle is default
		bool isRunning = h != 0 && grounded;
		// Jumping while rising faster than 0.1, or whenever airborne and not climbing.
		bool isJumping = playerRigidbody.velocity.y > 0.1f || grounded == false && climbing == false;

		anim.SetBool("Run", isRunning);
		anim.SetBool("Jump", isJumping);
		anim.SetBool("Climb", climbing);
		anim.SetBool("AtEdge", atEdge);

		anim.SetFloat ("Rise", currentSlope);

		if (climbing == false) {					// Make Animations a bit faster on slopes (for sidestepping wind exchaust Problems)
			// e.g. 0.5 when idle and 1 at full run on flat ground, plus a quarter of the slope.
			anim.speed = acceleration + currentSlope / 4;
		}

		if (climbing) {								// Climbing speed by 'v' (climb up or down)
			// v of 0 freezes the climb animation.
			anim.speed = v;
		}
	}
}
