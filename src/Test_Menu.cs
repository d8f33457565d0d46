/*
 * Copies the values set in the inspector into the static Settings fields in Awake, before any
 * Start runs. Start then calls InputRemap.Initiate, and in Update the C key saves a screenshot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test_Menu : MonoBehaviour {
    public bool MirrorUI = false;
    public bool TiltUI = false;

    public GameMode Mode;

    public int Graphics;
    public int AI;
    public int InvertPitch;

    /// <summary>
    /// The 0 to 100 range is enforced only by the inspector slider; code can still assign other
    /// values.
    /// </summary>
    [Range(0, 100)]
    public int SFX = 100;
    [Range(0, 100)]
    public int Music = 100;
    
    public int PlayerPaint;

    public int PlayerPlane;
    public int PlayerHeight;

    public int WingmanNumber;
    public int WingmanPlaneA;
    public int WingmanPlaneB;

    public int EnemyNumber;
    public int EnemyPlaneA;
    public int EnemyPlaneB;
    public int EnemyHeight;
    public int EnemyDistance;

    /// <summary>
    /// Inside this class, this field named Time hides UnityEngine.Time; it is copied to
    /// Settings.DayTime.
    /// </summary>
    public float Time = 0;

    public int Clouds;

    public Color[] PaintColors;
    public Color[] EnvironmentColors;

    void Awake()
    {
        Settings.Paints = PaintColors;
        Settings.Environment = EnvironmentColors;

        // Mode is copied as set, but Settings.StartGame later recomputes Mode from SetVR and
        // GamePad.
        Settings.Mode = Mode;

        Settings.Graphics = Graphics;
        Settings.SFX = SFX;
        Settings.Music = Music;

        Settings.InvertPitch = InvertPitch;

        Settings.PlayerPaint = PlayerPaint;

        Settings.PlayerPlane = PlayerPlane;
        Settings.PlayerHeight = PlayerHeight;

        Settings.WingmanNumber = WingmanNumber;
        Settings.WingmanPlaneA = WingmanPlaneA;
        Settings.WingmanPlaneB = WingmanPlaneB;

        Settings.EnemyNumber = EnemyNumber;
        Settings.EnemyPlaneA = EnemyPlaneA;
        Settings.EnemyPlaneB = EnemyPlaneB;
        Settings.EnemyHeight = EnemyHeight;
        Settings.EnemyDistance = EnemyDistance;

        Settings.DayTime = Time;
        Settings.Clouds = Clouds;

        // SetVR is derived from Mode. Settings.StartGame then picks between Cardbord and GamePadVR
        // using Settings.GamePad, which this script never writes.
        Settings.SetVR = (Mode == GameMode.Cardbord) || (Mode == GameMode.GamePadVR);
        Settings.MirrorUI = MirrorUI;
        Settings.Tilt2Steer = TiltUI;
        Settings.AI = AI;
    }

    // Use this for initialization
    void Start () {
        InputRemap.Initiate();
	}

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown fires once per press, so holding the key saves only one capture.
        if (Input.GetKeyDown("c"))
            ScreenCapture.CaptureScreenshot("Assets/Captures/Test.png");
    }
}
