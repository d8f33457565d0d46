/*
 * Steers a computer plane by feeding pitch, yaw and roll commands into its PlaneSimulation each
 * frame. Update refreshes this plane's attitude (PlaneData) and the target geometry (EnemyData).
 * MainAI then picks one manoeuvre in priority order, whose helpers set the -1/0/1 steering
 * integers from angles and from cosines against currentVector. Fire decides the guns, and the
 * integer command is eased into SteeringInput. Sun is found only in SetTarget, so SetTarget must
 * run before the first Update.
 */
using UnityEngine;
using System.Collections;

public class PlaneAI : MonoBehaviour 
{	
	public GameObject Guns;
	public GameObject Target;	
	GameObject Sun;

	public int SeekRange;
	public int AttackRange;
	/// <summary>
	/// trackTarget keeps this between 0 and 1000, and assignTarget resets it to 500.
	/// </summary>
	public int TrackScore = 500;	
	
	PlaneSimulation plane;
	PlaneSimulation targetPlane;

	Vector3 delayedEstimation = Vector3.zero;

	Vector3 currentVector;
	Vector3 targetVector;
	Vector3 movingTarget;
	Vector3 sunTarget;
	Quaternion targetOrientation;

	/// <summary>
	/// Read once at construction: Settings.AI 0 gives 1, 1 gives 0.5 and 3 gives 0.25. Smaller
	/// values tighten the aim tolerance and shorten the search pause.
	/// </summary>
	float aiSkill = 1f/(1+Settings.AI);

	float distance;
	float deltaHeight;
	float rightCos;
	float frontCos;
	float topCos;
	float pitchAngle;
	float rollAngle;

	int pitch;
	int yaw;
	int roll;

	/// <summary>
	/// Roll and Yaw are never reassigned and Pitch stays false; they only select the axis passed to
	/// level, align and direct.
	/// </summary>
	bool Roll = true;
	bool Yaw = true;
	bool Pitch;

	public bool levelPlane;
	public bool handleStall;
	public bool ignoreStall;

	public bool upsidedown;

	public bool loseTarget;

	public bool DebugLog;

	void Awake () 
	{	
		handleStall = false;
		levelPlane = false;
		plane = GetComponent<PlaneSimulation>();
	}	

	void Start () 
	{
		plane.EngineSwitch(true);
		plane.Throttle = 1;
		PlaneData();
	}

	public void SetTarget()
	{
		Sun = GameObject.Find("SUN");
		assignTarget();
		targetPlane = Target.GetComponent<PlaneSimulation>();	
		currentVector = Target.transform.position-transform.position;	
	}
	
	void PlaneData()
	{	
		// Pitch comes from local angles and roll from world angles; realEuler maps 0..360 to
		// -180..180 and negates, so 350 becomes 10 and 30 becomes -30.
		pitchAngle = realEuler(transform.localEulerAngles.x);
		rollAngle = realEuler(transform.eulerAngles.z);
		upsidedown = (Vector3.Dot(Vector3.up, transform.rotation * Vector3.up) < 0) ? true : false;
	}	

	void EnemyData()
	{	
		distance = Mathf.Abs(Vector3.Distance(Target.transform.position, transform.position));
		deltaHeight = transform.position.y - Target.transform.position.y;
		targetVector = Target.transform.position-transform.position;
		// Uses movingTarget from the previous frame, since it is recomputed at the end of this
		// method; the point is offset against the SUN object's forward by 0.8 times SeekRange.
		sunTarget = movingTarget - Sun.transform.forward * SeekRange * 0.8f;
		// These cosines are taken against currentVector as the previous frame's manoeuvre left it,
		// not against targetVector.
		frontCos = Vector3.Dot(currentVector.normalized, transform.forward);
		rightCos = Vector3.Dot(currentVector.normalized, transform.right);
		topCos = Vector3.Dot(currentVector.normalized, transform.up);

		// The target's local Speed is turned into world space by its rotation.
		var tspeed = Target.transform.rotation * targetPlane.Speed;
		// Lead scales with distance but shrinks when this plane is higher; example: distance 500
		// and 100 above gives 500/200 = 2.5. The divisor stays at least 1 with the target far above.
		var tdistance = distance/Mathf.Max(100 + deltaHeight, 1f);
		var estimation = tspeed * tdistance;

		movingTarget = targetVector + estimation;
	}

	float realEuler(float angle)
	{
		if (angle > 180) angle -= 360;
		return -angle;
	}

	void trackTarget()
	{
		// The score rises when the target is ahead and falls when it is above or below: frontCos
		// 0.2 and topCos 0.8 with Settings.AI 1 give round(-6) + 1 = -5.
		TrackScore += Mathf.RoundToInt((frontCos - Mathf.Abs (topCos))*10) + Settings.AI;
		TrackScore = Mathf.Clamp (TrackScore, 0, 1000);

		// Reaching zero starts the search, once; while loseTarget holds, MainAI only levels the plane.
		if (TrackScore == 0 && !loseTarget) StartCoroutine(searching());
	}

	IEnumerator searching()
	{
		loseTarget = true;
		// The pause lasts 10 s at AI 0 and 5 s at AI 1; afterwards the score gains 50 per AI level
		// plus 50.
		yield return new WaitForSeconds (10f * aiSkill);
		loseTarget = false;
		TrackScore += 50 * (1 + Settings.AI);
	}

	bool checkLevel (float minAngle, bool Roll)
	{
		return (Roll) ? Mathf.Abs (rollAngle) > minAngle : Mathf.Abs(pitchAngle) > minAngle;
	}

	void level (float minAngle, bool Roll)
	{
		// Outputs the sign of the current angle once its magnitude exceeds minAngle, else 0: roll
		// 25 with minAngle 10 gives 1, and roll 4 gives 0.
		if (Roll) roll = (checkLevel(minAngle, Roll)) ? Mathf.RoundToInt(Mathf.Sign(rollAngle)) : 0;
		else pitch = (checkLevel(minAngle, Roll)) ? Mathf.RoundToInt(Mathf.Sign(pitchAngle)) : 0;
	}
	
	bool checkDirect (float targetAngle, bool Roll)
	{
		bool check;	
		// True while the angle has not yet passed targetAngle on targetAngle's side of zero.
		if (Roll && targetAngle > 0) check = rollAngle < targetAngle;
		else if (Roll && targetAngle < 0) check = rollAngle > targetAngle;
		else if (!Roll && targetAngle > 0) check = pitchAngle < targetAngle;
		else check = pitchAngle > targetAngle;

		return check;
	}

	void direct (float targetAngle, bool Roll)
	{
		// Roll direction follows which side the target lies on; steering stops once the bank
		// reaches targetAngle on that side.
		if (Roll) roll = (checkDirect(targetAngle * Mathf.Sign(rightCos), Roll)) ? - Mathf.RoundToInt(Mathf.Sign(rightCos)) : 0;			
		else pitch = (checkDirect(targetAngle, Roll)) ? - Mathf.RoundToInt(Mathf.Sign(targetAngle)) : 0;
	}

	void align (float minDeltaCos, bool Yaw)
	{
		// Yaw takes the sign of the side cosine, and pitch the negated sign of the up cosine, each
		// only beyond minDeltaCos: rightCos -0.3 gives yaw -1.
		if (Yaw) yaw = (Mathf.Abs(rightCos) > minDeltaCos) ? Mathf.RoundToInt(Mathf.Sign(rightCos)) : 0;
		else pitch = (Mathf.Abs(topCos) > minDeltaCos) ? - Mathf.RoundToInt(Mathf.Sign(topCos)) : 0;
	}

	void alignRoll ()
	{
		// Rolls only when the target is more above or below than ahead, with the sign opposite to
		// frontCos.
		roll = (Mathf.Abs(topCos) > frontCos) ? - Mathf.RoundToInt(Mathf.Sign(frontCos)) : 0;
	}

	void Adjust ()
	{
		if (DebugLog) Debug.Log ("adjusting");
		ignoreStall = false	;
		level(10f, Pitch);
		level(10f, Roll);		
		align (0.05f, Yaw);
		TrackScore ++;
	}

	void Turn ()
	{
		if (DebugLog) Debug.Log ("turning");
		ignoreStall = true;
		// With the wings nearly level (the right vector's vertical part under 0.5 times aiSkill),
		// pitch is held at 0.
		if (Mathf.Abs(Vector3.Dot(Vector3.up, transform.right)) < 0.50f*aiSkill) pitch = 0;
		else align(0.05f, Pitch);
		// Banks up to 70 degrees toward the target's side.
		direct(70, Roll);
		yaw = 0;
	}

	void Dive ()
	{
		if (DebugLog) Debug.Log ("diving");
		ignoreStall = true;
		currentVector = movingTarget;
		align(0.05f, Pitch);
		align(0.05f, Yaw);
		alignRoll();
		TrackScore ++;
	}

	void Climb ()
	{
		currentVector = sunTarget;
		ignoreStall = false;
		// The pitch goal grows with speed: Speed.z equal to StallSpeed with Coefficient 1 gives 8
		// degrees.
		direct(7+plane.Speed.z*plane.Coefficient/plane.StallSpeed, Pitch);
		align(0.05f, Yaw);
		level(10f, Roll);
	}

	void Fire ()
	{
		// The Gun clears this flag every frame, so firing stops as soon as the target leaves the
		// cone or the range.
		Guns.GetComponent<Gun>().Fire = (Vector3.Dot(targetVector.normalized, transform.forward) > 0.9f && 
										distance < AttackRange) ? true : false;
	}

	void CheckTargetState ()
	{
		if (Target.tag == "Trash") assignTarget();
	}

	void assignTarget ()
	{
		// The opponents are the other team by tag; any tag other than Team_A makes Team_A the
		// opponents.
		var entities = (gameObject.tag == "Team_A") ? GameObject.FindGameObjectsWithTag("Team_B") : GameObject.FindGameObjectsWithTag("Team_A");

		if (entities.Length != 0)
		{
			// Picks the nearest entity. On a tie the later entity wins, and entities beyond 1E6
			// are never chosen.
			float distance = 1E6f;
			for (int i = 0; i < entities.Length; i++) 
			{
				float d = Vector3.Distance(transform.position, entities[i].transform.position);
				if (distance >= d)
				{
					distance = d;
					Target = entities[i];
				}
			}
			targetPlane = Target.GetComponent<PlaneSimulation>();
		}
		// With no opponents left the wreck stays the target: its Trash tag has the next wave's
		// opponents taken up, as a new wave gives targets only to Team_B and new wingmen.
		else TargetEnemy.Dummy(Target);
		TrackScore = 500;
	}

	void Aim ()
	{
		if (DebugLog) Debug.Log ("aiming");
		currentVector = targetVector;		
		align(0.1f*aiSkill, Pitch);
		align(0.1f*aiSkill, Yaw);
		level(10f, Roll);
		TrackScore ++;
	}

	void Follow()
	{
		currentVector = movingTarget;
		// Adjust runs only when the plane is nearly facing the target and distance/|deltaHeight|
		// exceeds 1.5 (600 at a 300 height difference gives 2); a deltaHeight of 0 gives infinity
		// and passes.
		if (frontCos > 0.8f && distance/Mathf.Abs(deltaHeight) > 1.5f) Adjust();
		else Turn();
	}

	void HandleStall()
    {
		if (DebugLog) Debug.Log ("handling stall");
        // The plane's own world velocity becomes the aim, so the nose is steered along its motion.
        currentVector = transform.rotation * plane.Speed;
        level(5f, Roll);
        align(0.05f, Yaw);
        align(0.05f, Pitch);
		// Recovery hands over to levelling once Coefficient is nonzero and speed is 20% above
		// stall.
		if (plane.Coefficient != 0 && plane.Speed.z > 1.2f * plane.StallSpeed) 
        {
            handleStall = false;
			levelPlane = true;
        }
		TrackScore --;
    }

	void LevelPlane ()
	{
		if (DebugLog) Debug.Log ("leveling plane");
		level(5f, Pitch);
		level(5f, Roll);
		yaw = 0;

		// levelPlane clears only when both axes are within 5 degrees and speed is 25% above stall.
		if (roll == 0 && pitch == 0 && plane.Speed.z > 1.25f * plane.StallSpeed) levelPlane = false;
	}
	
	void StartEngine ()
	{
		// Re-ignites only when the engine is off and the plane is not moving backwards.
		if (plane.Ignition == 0 && plane.Speed.z >= 0) plane.Ignition = 1;
	}

	void SearchTarget ()
	{
		if (DebugLog) Debug.Log ("searching Target");
		level(10f, Pitch);
		level(10f, Roll);
		yaw = 0;
	}

	void PrepareAttack() 
	{
		if (DebugLog) Debug.Log ("preparing attack");
		Climb();
	}

	void MainAI ()
    {
		StartEngine();
		trackTarget ();
		// Stall is flagged when Coefficient is exactly 0 and the motion is near perpendicular to
		// or against the nose (cos below 0.1), unless the last manoeuvre set ignoreStall; the flag
		// holds until HandleStall clears it.
		if (plane.Coefficient == 0 && Vector3.Dot(plane.Speed.normalized, transform.forward) < 0.1f && !ignoreStall) handleStall = true;

		if (handleStall)
        {
            HandleStall();
            return;
        }

        if (levelPlane)
        {
            LevelPlane();
            return;
        }
		
		if (loseTarget)
		{
			SearchTarget();
			return;
		}
		
		// Climbs toward the sun-offset point when the target is out of SeekRange or more than 100
		// above, or when this plane is below 250.
		if (distance > SeekRange || deltaHeight < -100 || transform.position.y < 250)
		{
			PrepareAttack();
			return;
		}

		// Dives when the distance is under 1.5 times the height advantage (300 away and 250 above
		// gives 1.2); the clamp keeps a level or higher target from dividing by zero or a negative
		// number.
		if (distance/Mathf.Clamp(deltaHeight, 1f, 10000f) < 1.5f)
		{
			Dive();
			return;
		}

		if (frontCos > 0.9f && distance < AttackRange)
		{
			Aim();
			return;
		}

		Follow();
    }

	void Update () 
	{		
		CheckTargetState();
		PlaneData();
		EnemyData();
		MainAI();
		Fire();

		// The vector order is pitch, yaw, roll; easing at rate five per second smooths the jumps
		// between -1, 0 and 1.
		Vector3 input = new Vector3 (pitch, yaw, roll);
		plane.SteeringInput = Vector3.Lerp(plane.SteeringInput, input, Time.deltaTime*5f);

		if (DebugLog) Debug.DrawLine(transform.position, transform.position + currentVector, Color.red);
		if (DebugLog) Debug.DrawLine(transform.position, transform.position + sunTarget, Color.yellow);
	}
}
