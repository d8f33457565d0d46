/*
 * Drives a side-view character on the x/y plane from the horizontal and vertical axes. Update
 * casts three short downward rays near the feet to set grounded, samples the ground slope under
 * the middle ray and turns the body left or right. FixedUpdate then derives speed from
 * acceleration and slope, feeds the animator, adjusts collider friction, and moves and jumps only
 * when grounded. The smoothed fields acceleration, currentSlope, speed, force and faceTo carry
 * values between these steps, so the slope read in Update is what FixedUpdate's movement uses.
 */
using UnityEngine;

public class ContollerTest : MonoBehaviour
{
    public float jumpPower = 3.5f;
    public float groundDistance = 0.5f;
    public float generalSpeed = 5f;
    public float turnspeed = 15;

    private Vector3 movement;
    private Animator anim;
    private Rigidbody playerRigidbody;
    private Collider playerCollider;

    public bool grounded;
    public bool climbing;

    private float acceleration = 0.5f;
    private float diagonal = Mathf.Sqrt(2);
    private float currentSlope;
    private float speed;
    private float force;
    private Quaternion faceTo;

    void Awake()
    {
        anim = GetComponent<Animator>();
        playerRigidbody = GetComponent<Rigidbody>();
        playerCollider = GetComponent<Collider>();
        faceTo = transform.localRotation;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float h = Input.GetAxisRaw("Horizontal");

        var originRight = new Vector3(0.15f, groundDistance - 0.2f, 0);
        var originMid = new Vector3(0f, groundDistance - 0.2f, 0);
        var originLeft = new Vector3(-0.15f, groundDistance - 0.2f, 0);

        Ray rayRight = new Ray(transform.position + originRight, Vector3.down);
        Ray rayMid = new Ray(transform.position + originMid, Vector3.down);
        Ray rayLeft = new Ray(transform.position + originLeft, Vector3.down);

        Grounded(rayRight, rayMid, rayLeft);
        Slope(rayMid);
        Turn(h);
    }

    private void FixedUpdate()
    {
        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");

        Pacing(h);
        Animating(h, v);
        Foothold(h);

        if (grounded)
        {
            Move(h, v);
            Jump(h, v);
        }
    }

    void Pacing(float h)
    {
        // With h = 0 the blend factor is deltaTime + 1, which Lerp clamps, so acceleration snaps
        // to 0.5; at full input it is only deltaTime, so acceleration ramps gradually toward 1.
        acceleration = Mathf.Lerp(acceleration, 0.5f + (0.5f * Mathf.Abs(h)), Time.deltaTime + (1 - Mathf.Abs(h)));
        // The cube keeps gentle slopes near 1: flat ground gives 1, currentSlope -1 gives 0.25,
        // and +1 gives 1.75.
        force = Mathf.Pow(currentSlope, 3) * 0.75f + 1f;
        speed = generalSpeed * acceleration * force;
    }

    void Grounded(Ray Right, Ray Mid, Ray Left)
    {
        RaycastHit hit1; RaycastHit hit2; RaycastHit hit3;
        // Once one ray hits, the later rays are skipped; climbing forces grounded to true even
        // with no hit.
        grounded = Physics.Raycast(Right, out hit1, groundDistance) || Physics.Raycast(Mid, out hit2, groundDistance) || Physics.Raycast(Left, out hit3, groundDistance) || climbing;
    }

    void Move(float h, float v)
    {
        // A rise ahead gives a negative currentSlope and therefore a positive f, so the move
        // direction tilts upward along the slope.
        float f = -currentSlope * Mathf.Abs(h);

        if (!climbing)
        {
            movement.Set(h, f, 0f);
            // Normalizing keeps only the direction, so the slope tilt does not change the distance
            // covered per step.
            movement = movement.normalized * speed * Time.deltaTime;
        }
        else
        {
            movement.Set(0f, v, 0f);
            movement = movement.normalized * generalSpeed * Time.deltaTime;
        }

        playerRigidbody.MovePosition(transform.position + movement);
    }

    void Jump(float h, float v)
    {
        if (v > 0 && grounded && !climbing)
        {
            // Dividing by force removes the slope factor, so the jump's extra horizontal speed is
            // generalSpeed * acceleration * h.
            playerRigidbody.velocity = new Vector3(movement.x + (h * speed / force), movement.y + jumpPower, 0f);
        }
        if (h > 0 && climbing)
        {
            playerRigidbody.velocity = new Vector3(movement.x + h, movement.y + jumpPower, 0f);
        }
    }

    void Foothold(float h)
    {
        // Friction rises with the slope times the input, from 0.6 on flat ground or with no input.
        playerCollider.material.dynamicFriction = 0.6f + Mathf.Abs(currentSlope * h);

        if (grounded)
            playerCollider.material.frictionCombine = PhysicMaterialCombine.Average;
        else
            playerCollider.material.frictionCombine = PhysicMaterialCombine.Minimum;
    }

    void Turn(float h)
    {
        Quaternion fromTo = transform.localRotation;
        Quaternion faceRight = Quaternion.LookRotation(Vector3.right);
        Quaternion faceLeft = Quaternion.LookRotation(Vector3.left);
        if (h > 0)
        {
            faceTo = faceRight;
        }
        if (h < 0)
        {
            faceTo = faceLeft;
        }
        playerRigidbody.rotation = Quaternion.Slerp(fromTo, faceTo, Time.deltaTime * turnspeed);
    }

    void Slope(Ray Middle)
    {
        RaycastHit hit;
        // The ray has no length limit; on a miss, currentSlope keeps its last value.
        if (Physics.Raycast(Middle, out hit))
        {
            // faceTo is always one of two yaw rotations, so d is +1 facing right and -1 facing
            // left.
            var d = faceTo.y / faceTo.w;
            // Worked example: facing right up a 45-degree rise, the normal is about (-0.707,
            // 0.707), so the dot is -0.707 and times sqrt(2) gives -1.
            float dotProduct = Vector3.Dot(hit.normal, new Vector3(d, 0, 0)) * diagonal;
            currentSlope = Mathf.Lerp(currentSlope, dotProduct, Time.deltaTime * 25);
        }
    }

    void Animating(float h, float v)
    {
        bool walking = h != 0f && grounded;
        anim.SetBool("Run", walking);
        anim.SetFloat("Rise", currentSlope);
        // The animation plays slower on rises (negative slope) and faster on descents.
        anim.speed = acceleration + (currentSlope / 4);
    }
}
