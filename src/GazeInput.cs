/*
 * Makes a quiz object react to gaze and a trigger button. The gaze ray sets GazedAt from outside.
 * If Active, FixedUpdate picks a handler trio by TargetState and runs the gaze, trigger or
 * no-input handler, then clears GazedAt and eases position and scale toward newPosition and
 * newScale. Handlers write the shared state and round on Quiz_Manager and drive the phone, lights,
 * fades and other GazeInput objects, so one object's choice switches others on or off. Inactive
 * objects fade out and slide back, or shrink for TargetState 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GazeInput : MonoBehaviour
{
    /// <summary>
    /// Cleared at the end of every FixedUpdate, so the gaze ray must set it again each step.
    /// </summary>
    [HideInInspector]
    public bool GazedAt;
    [HideInInspector]
    public bool triggered;

    /// <summary>
    /// Written by Answer, by other GazeInput handlers and by this object's own handlers.
    /// </summary>
    public bool Active;
    /// <summary>
    /// Selects the handler trio in FixedUpdate (0 to 6) and is the value Trigger writes into the
    /// shared quiz state.
    /// </summary>
    public int TargetState;
    public GameObject TriggerThis;
    public GameObject AndThis;
    public GameObject MyAudio;
    public bool Answered;

    Renderer MyRend;
    Collider MyCollider;
    Light[] allLights;
    GameObject[] wrongAnswers;
    GameObject phone;
    /// <summary>
    /// originPos is the resting pose; activePos sits In units back along the rotated -z, and
    /// inactivePos sits Out units along +z.
    /// </summary>
    Vector3 originPos;
    Vector3 activePos;
    Vector3 inactivePos;
    Vector3 originScl;
    Vector3 activeScl;
    Vector3 inactiveScl;
    /// <summary>
    /// Targets that the lerp eases toward; both start as zero vectors until a handler assigns them.
    /// </summary>
    Vector3 newPosition;
    Vector3 newScale;

    float mySpeed;

    // Use this for initialization
    void Start()
    {
        GazedAt = false;
        triggered = false;

        // Five times the global speed, the same factor Fade uses.
        mySpeed = GameObject.Find("Quiz_Manager").GetComponent<globalVariables>().Speed * 5;

        phone = GameObject.Find("Phone");

        MyCollider = GetComponent<BoxCollider>();
        MyRend = GetComponent<Renderer>();
        MyRend.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0f));

        originPos = transform.localPosition;
        // For example, with In at 0.5 and no rotation, activePos is originPos + (0, 0, -0.5).
        activePos = originPos + (transform.rotation * new Vector3(0, 0, -GameObject.Find("Quiz_Manager").GetComponent<globalVariables>().In));
        inactivePos = originPos + (transform.rotation * new Vector3(0, 0, GameObject.Find("Quiz_Manager").GetComponent<globalVariables>().Out));
        originScl = transform.localScale;
        activeScl = originScl + new Vector3(0.2f, 0.2f, 0.2f);
        // A zero scale makes the TargetState 2 object vanish when inactive.
        inactiveScl = new Vector3(0, 0, 0);

        gameObject.layer = 8;

        // TargetState 3 answers are tagged Wrong so that GazeTriggerCorrect can find and
        // deactivate them.
        if (TargetState == 3)
            tag = "Wrong";

        // Starts at the inactive place; the lerp then eases toward newPosition.
        transform.localPosition = inactivePos;
    }

    void FixedUpdate()
    {
        if (Active == true)
        {
            ActiveBasics();

            switch (TargetState)
            {
                case 0:
                    // Cases 0 and 1 share the menu handlers, which branch on TargetState
                    // internally.
                    StateInput(new StateVoid(GazeAtMenue), new StateVoid(GazeTriggerMenue), new StateVoid(NoInputMenue));
                    break;
                case 1:
                    StateInput(new StateVoid(GazeAtMenue), new StateVoid(GazeTriggerMenue), new StateVoid(NoInputMenue));
                    break;
                case 2:
                    StateInput(new StateVoid(GazeAtCall), new StateVoid(GazeTriggerCall), new StateVoid(NoInputCall));
                    break;
                case 3:
                    StateInput(new StateVoid(GazeAt), new StateVoid(GazeTriggerWrong), new StateVoid(NoInput));
                    break;
                case 4:
                    StateInput(new StateVoid(GazeAt), new StateVoid(GazeTriggerCorrect), new StateVoid(NoInput));
                    break;
                case 5:
                    StateInput(new StateVoid(GazeAtCall), new StateVoid(GazeTriggerEnd), new StateVoid(NoInputCall));
                    break;
                case 6:
                    StateInput(new StateVoid(GazeAt), new StateVoid(Restart), new StateVoid(NoInputRestart));
                    break;
                // Any other value runs no handler, but the eased movement below still applies.
                default:
                    break;
            }
        }
        else
        {
            Inactive();
        }

        GazedAt = false;

        // Each step moves a fraction deltaTime*mySpeed of the remaining gap, so objects settle
        // smoothly rather than jumping.
        transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, Time.deltaTime * mySpeed);
        transform.localScale = Vector3.Lerp(transform.localScale, newScale, Time.deltaTime * mySpeed);
    }

    void StateInput(StateVoid getGaze, StateVoid getTrigger, StateVoid getNoInput)
    {
        // Buttons are polled while held, so looking at the object with a button already down fires
        // the trigger at once.
        if (GazedAt && !Input.GetButton("Oculus_GearVR_LIndexTrigger") && !Input.GetButton("Fire1"))
        {
            getGaze();
        }
        else if ((GazedAt && Input.GetButton("Oculus_GearVR_LIndexTrigger"))
			  || (GazedAt && Input.GetButton("Fire1")))
        {
            getTrigger();
        }
        else
        {
            getNoInput();
        }
    }

    void ActiveBasics()
    {
        // A disabled collider is not hit by the gaze ray, so a triggered object stops receiving
        // gaze.
        MyCollider.enabled = !triggered;
        GetComponent<Fade>().FadeMeOut = false;

        if (TriggerThis.GetComponent<Light_Input>() != null)
            TriggerThis.GetComponent<Light_Input>().currentOrientation = Quaternion.LookRotation(transform.position - new Vector3(0, transform.position.y, 0) - TriggerThis.transform.position);
    }

    /// <summary>
    /// For example, a correct answer (4) sets State 4, which still counts as quiz (1 to 4) for the
    /// camera and backdrop.
    /// </summary>
    void Trigger()
    {
        triggered = true;
        GameObject.Find("Quiz_Manager").GetComponent<States>().State = TargetState;
        newPosition = originPos;
    }

    void GazeAt()
    {
        MyRend.material.SetColor("_Color", Color.white);
        newPosition = activePos;
    }

    void GazeAtMenue()
    {
        MyRend.material.SetColor("_Color", Color.white);
        newPosition = activePos;
        TriggerThis.GetComponent<Fade>().FadeMeOut = false;
        GetComponent<Fade>().FadeMyColor = true;
    }

    /// <summary>
    /// The call button signals hover by growing 0.2 on each axis, not by moving.
    /// </summary>
    void GazeAtCall()
    {
        phone.GetComponent<Phone>().Gaze = true;
        MyRend.material.SetColor("_Color", Color.white);
        newScale = activeScl;
    }

    void NoGazeTrigger()
    {
        return;
    }

    /// <summary>
    /// The TargetState 0 entry also activates AndThis and marks the phone as unanswered.
    /// </summary>
    void GazeTriggerMenue()
    {
        TriggerThis.GetComponent<Fade>().FadeMeOut = true;
		if (TargetState == 0) {
			AndThis.GetComponent<GazeInput> ().Active = true;
			phone.GetComponent<Phone> ().phoneAnswered = false;
		}
        Active = false;
        Trigger();
    }

    /// <summary>
    /// Unlike the other triggers, this leaves the shared state unchanged; it reveals the question,
    /// plays audio and starts TriggerThis's timer if there is one.
    /// </summary>
    void GazeTriggerCall()
    {
        triggered = true;
        TriggerThis.GetComponent<Question>().MyQuestion.GetComponent<Fade>().FadeMeOut = false;
        Answered = true;
        phone.GetComponent<Phone>().phoneAnswered = true;
        MyAudio.GetComponent<AudioSource>().Play();
        if (TriggerThis.GetComponent<Timer>() != null)
            TriggerThis.GetComponent<Timer>().Go = true;
        Active = false;
    }

    /// <summary>
    /// Disabling the parent Answer stops it from re-enabling the answers each step; every light and
    /// the ambient equator then turn red before State becomes 3.
    /// </summary>
    void GazeTriggerWrong()
    {
        MyAudio.GetComponent<AudioSource>().Play();
        GetComponentInParent<Answer>().enabled = false;
        TriggerThis.GetComponent<Light_Input>().dim = 0;
        RenderSettings.ambientEquatorColor = Color.red;
        allLights = FindObjectsOfType(typeof(Light)) as Light[];
        foreach (Light o in allLights)
        {
            o.color = Color.red;
        }
        Active = false;
        Trigger();
    }

    void GazeTriggerCorrect()
    {
        // Stops the parent Answer from overriding the Active flags set below.
        GetComponentInParent<Answer>().enabled = false;
        GetComponent<Fade>().FadeMyColor = true;
        MyAudio.GetComponent<AudioSource>().Play();
        allLights = FindObjectsOfType(typeof(Light)) as Light[];
        foreach (Light o in allLights)
        {
            if (o.GetComponent<Light_Input>() != null)
                o.GetComponent<Light_Input>().currentOrientation = Quaternion.LookRotation(transform.position - o.transform.position);
        }
        // AndThis is tagged Wrong first, so the search below deactivates it together with the
        // TargetState 3 answers.
        AndThis.tag = "Wrong";
        wrongAnswers = GameObject.FindGameObjectsWithTag("Wrong");
        foreach (GameObject h in wrongAnswers)
        {
            h.GetComponent<GazeInput>().Active = false;
        }
        if (GetComponent<Timer>() != null)
            GetComponent<Timer>().Go = true;
        Trigger();
    }

    /// <summary>
    /// The same steps as GazeTriggerCall, selected by TargetState 5.
    /// </summary>
    void GazeTriggerEnd()
    {
        triggered = true;
        TriggerThis.GetComponent<Question>().MyQuestion.GetComponent<Fade>().FadeMeOut = false;
        Answered = true;
        phone.GetComponent<Phone>().phoneAnswered = true;
        MyAudio.GetComponent<AudioSource>().Play();
        if (TriggerThis.GetComponent<Timer>() != null)
            TriggerThis.GetComponent<Timer>().Go = true;
        Active = false;
    }

    void Restart()
    {
        // Reloads the active scene by name; static fields such as those in Settings keep their
        // values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void NoInput()
    {
        // When this object's own timer is up, it advances the shared round and sets State 1; the
        // next round's Answer then waits until State reaches 2.
        if (GetComponent<Timer>() != null && GetComponent<Timer>().TimeIsUp)
        {
            ++GameObject.Find("Quiz_Manager").GetComponent<States>().Round;
            GameObject.Find("Quiz_Manager").GetComponent<States>().State = 1;
            phone.GetComponent<Phone>().phoneAnswered = false;
            Active = false;
        }
        // Triggered objects stay opaque white; the others rest at half alpha.
        if (triggered == true)
            MyRend.material.SetColor("_Color", Color.white);
        else
            MyRend.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.5f));
        newPosition = originPos;
        newScale = originScl;
    }

    void NoInputMenue()
    {
        // The TargetState 0 entry fades its TriggerThis out whenever it is not looked at.
        if (TargetState == 0)
        {
            TriggerThis.GetComponent<Fade>().FadeMeOut = true;
        }
        MyRend.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.5f));
        newPosition = originPos;
        newScale = originScl;
    }

    void NoInputCall()
    {
        // Releases the phone's hover flag and returns to the resting pose.
        phone.GetComponent<Phone>().Gaze = false;
        newPosition = originPos;
        newScale = originScl;
    }

    void NoInputRestart()
    {
        MyRend.material.SetColor("_Color", Color.white);
        newPosition = originPos;
        newScale = originScl;
    }

    void Inactive()
    {
        // With the collider off, the gaze ray ignores the object while it fades out.
        MyCollider.enabled = false;
        GetComponent<Fade>().FadeMeOut = true;
        // Every target except 2 slides to inactivePos; TargetState 2 stays in place and shrinks to
        // zero.
        if (TargetState != 2)
            newPosition = inactivePos;
        else
        {
            newScale = inactiveScl;
            newPosition = originPos;
        }

        // Once the shared state reaches 5, the inactive TargetState 0 object switches on the
        // object named Restart.
        if (GameObject.Find("Quiz_Manager").GetComponent<States>().State == 5 && TargetState == 0)
        {
            GameObject.Find("Restart").GetComponent<GazeInput>().Active = true;
        }
    }
}
