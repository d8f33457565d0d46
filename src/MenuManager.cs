/*
 * Connects the main menu's sliders and toggles to the static Settings values and to PlayerPrefs
 * storage. Awake hands the colour arrays to Settings, switches XR off and builds the input
 * mapping. Start registers slider listeners and then loads the general options. The per-side
 * loaders read either the Sopwith or the Fokker set of keys into Settings and the widgets. Each
 * change handler writes a widget's new value into Settings and saves it under the matching key.
 * Because listeners are added before values are loaded, assigning a slider value during loading
 * can fire its handler, which saves the same value back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.Audio;


public class MenuManager : MonoBehaviour {
	/// <summary>
	/// Handed to Settings.Paints in Awake; paint indices saved by SetPaint run 0 to 8 for Sopwith
	/// and 10 to 18 for Fokker.
	/// </summary>
	public Color[] PaintColors;
	/// <summary>
	/// Handed to Settings.Environment in Awake, before Start runs.
	/// </summary>
	public Color[] EnvironmentColors;

    // DynamicMusic mixer
    public AudioMixer Master;

	/// <summary>
	/// The Fokker sliders below save under Fokker-prefixed keys; their listeners pass false as the
	/// side flag.
	/// </summary>
	public Slider FokkerPlayerHeight;

	public Slider FokkerWingmanNumber;

	public Slider FokkerEnemyNumber;

	public Slider FokkerEnemyHeight;

	public Slider FokkerEnemyDistance;

	/// <summary>
	/// The Sopwith sliders save under Sopwith-prefixed keys; their listeners pass true.
	/// </summary>
	public Slider SopwithPlayerHeight;

	public Slider SopwithWingmanNumber;

	public Slider SopwithEnemyNumber;

	public Slider SopwithEnemyHeight;

	public Slider SopwithEnemyDistance;

	/// <summary>
	/// DayTime, Clouds, AI, SFX and Music are shared by both sides and saved under single keys.
	/// </summary>
	public Slider DayTime;

	public Slider Clouds;

	public Slider AI;

	public Slider SFX;

	public Slider Music;

	/// <summary>
	/// Each plane toggle chooses between two plane codes: on gives the first code in the matching
	/// Set method, off gives the second.
	/// </summary>
	public Toggle FokkerWingmanA;

	public Toggle FokkerWingmanB;

	public Toggle FokkerEnemyA;

	public Toggle FokkerEnemyB;

	public Toggle SopwithWingmanA;

	public Toggle SopwithWingmanB;

	public Toggle SopwithEnemyA;

	public Toggle SopwithEnemyB;

    /// <summary>
    /// Turned on by FokkerLoadSettings for paint index 10, 12, 14, 16 or 18, in that order.
    /// </summary>
    public Toggle FColor1, FColor2, FColor3, FColor4, FColor5;

    /// <summary>
    /// Turned on by SopwithLoadSettings for paint index 0, 2, 4, 6 or 8, in that order.
    /// </summary>
    public Toggle SColor1, SColor2, SColor3, SColor4, SColor5;

    public Toggle MirrorUI;

    /// <summary>
    /// On means Settings.InvertPitch is -1; off means 1.
    /// </summary>
    public Toggle InvertPitch;

    public Toggle Tilt2Steer;

    public Toggle OptionsVR;

    /// <summary>
    /// On only when Settings.Graphics is 1.
    /// </summary>
    public Toggle OptionsLowDetails;



	/// <summary>
	/// Loads the named XR device, waits one frame so the load requested by LoadDeviceByName takes
	/// effect, then disables XR and resets the main camera's aspect to the screen's.
	/// </summary>
	private IEnumerator LoadDevice(string newDevice) {
		XRSettings.LoadDeviceByName(newDevice);
		yield return null;
		XRSettings.enabled = false;
		Camera.main.ResetAspect ();
	}


	void Awake() {
		Settings.Paints = PaintColors;
		Settings.Environment = EnvironmentColors;

		StartCoroutine(LoadDevice("None"));

        // Fills InputRemap's mapping arrays from PlayerPrefs or defaults; InputRemap's GetButton
        // and GetAxis index those arrays, so this must come first.
        InputRemap.Initiate();
    }

	void Start() {
		// The bool argument picks the side: true writes Sopwith keys, false writes Fokker keys,
		// and both write the same Settings fields.
		SopwithPlayerHeight.onValueChanged.AddListener(delegate {
			ChangePlayerHeight(SopwithPlayerHeight.value, true);});
		SopwithWingmanNumber.onValueChanged.AddListener(delegate {
			ChangeWingmanNumber(SopwithWingmanNumber.value, true);});
		SopwithEnemyNumber.onValueChanged.AddListener(delegate {
			ChangeEnemyNumber(SopwithEnemyNumber.value, true);});
		SopwithEnemyHeight.onValueChanged.AddListener(delegate {
			ChangeEnemyHeight(SopwithEnemyHeight.value, true);});
		SopwithEnemyDistance.onValueChanged.AddListener(delegate {
			ChangeEnemyDistance(SopwithEnemyDistance.value, true);});
		
		
		FokkerPlayerHeight.onValueChanged.AddListener(delegate {
			ChangePlayerHeight(FokkerPlayerHeight.value, false);	});
		FokkerWingmanNumber.onValueChanged.AddListener(delegate {
			ChangeWingmanNumber(FokkerWingmanNumber.value, false);});
		FokkerEnemyNumber.onValueChanged.AddListener(delegate {
			ChangeEnemyNumber(FokkerEnemyNumber.value, false);});
		FokkerEnemyHeight.onValueChanged.AddListener(delegate {
			ChangeEnemyHeight(FokkerEnemyHeight.value, false);});
		FokkerEnemyDistance.onValueChanged.AddListener(delegate {
			ChangeEnemyDistance(FokkerEnemyDistance.value, false);});

		DayTime.onValueChanged.AddListener(delegate {
			ChangeTime(DayTime.value);});
		
		Clouds.onValueChanged.AddListener(delegate {
			ChangeCloudNumber(Clouds.value);});
		
		AI.onValueChanged.AddListener(delegate {
			ChangeAIlevel(AI.value);});

		SFX.onValueChanged.AddListener(delegate {
			ChangeSFXlevel(SFX.value);});

		Music.onValueChanged.AddListener(delegate {
			ChangeMusiclevel(Music.value);});

		// Runs after the listeners are attached, so slider values assigned while loading also pass
		// through the Change handlers.
		OptionsLoadSettings();
		
	}

	public void OptionsLoadSettings() {
        // Boolean options are stored as 1 or 0; a missing key reads as off.
        Settings.SetVR = PlayerPrefs.HasKey("VR") ? (PlayerPrefs.GetInt("VR") == 1) : false;
        OptionsVR.isOn = Settings.SetVR;

        Settings.Graphics = PlayerPrefs.HasKey("Graphics") ? PlayerPrefs.GetInt("Graphics") : 0;
        OptionsLowDetails.isOn = (Settings.Graphics == 1);

        Settings.MirrorUI = PlayerPrefs.HasKey("MirrorUI") ? (PlayerPrefs.GetInt("MirrorUI") == 1) : false;
        MirrorUI.isOn = Settings.MirrorUI;

        // InvertPitch is stored as the multiplier itself, 1 or -1, and defaults to 1, which leaves
        // the toggle off.
        Settings.InvertPitch = PlayerPrefs.HasKey("InvertPitch") ? PlayerPrefs.GetInt("InvertPitch") : 1;
        InvertPitch.isOn = Settings.InvertPitch == -1 ? true : false;

        Settings.Tilt2Steer = PlayerPrefs.HasKey("Tilt2Steer") ? (PlayerPrefs.GetInt("Tilt2Steer") == 1) : false;
        Tilt2Steer.isOn = Settings.Tilt2Steer;
        

        // DayTime is stored as the raw slider value; Settings takes a tenth of it, as ChangeTime
        // does, whether or not the slider listener fires.
        DayTime.value    = PlayerPrefs.HasKey("DayTime") ? PlayerPrefs.GetInt("DayTime") : 0;
        Settings.DayTime = DayTime.value * 0.1f;
        // Missing keys fall back to Clouds 12, AI 5, and SFX and Music 100.
        Clouds.value     = Settings.Clouds = PlayerPrefs.HasKey("Clouds") ? PlayerPrefs.GetInt("Clouds") : 12;
        AI.value         = Settings.AI = PlayerPrefs.HasKey("AI") ? PlayerPrefs.GetInt("AI") : 5;
        SFX.value        = Settings.SFX = PlayerPrefs.HasKey("SFX") ? PlayerPrefs.GetInt("SFX") : 100;
        // Maps the level to a mixer value: 100 gives 0, and 50 gives (50 - 100) * 0.8 = -40.
        Master.SetFloat("SFXVol", (Settings.SFX - 100) * 0.8f);
        Music.value      = Settings.Music = PlayerPrefs.HasKey("Music") ? PlayerPrefs.GetInt("Music") : 100;
        Master.SetFloat("MusicVol", (Settings.Music - 100) * 0.8f);
    }

    /// <summary>
    /// Sets the player plane to 0 and loads the Sopwith-side keys into Settings and the Sopwith
    /// widgets; FokkerLoadSettings does the same with plane 1 and Fokker keys.
    /// </summary>
    public void SopwithLoadSettings () {
        Settings.PlayerPlane = 0;
		Settings.PlayerPaint = PlayerPrefs.HasKey("SopwithPaint") ? PlayerPrefs.GetInt("SopwithPaint") : 0;
        // Only the even indices 0 to 8 turn on a colour toggle; any other stored value leaves the
        // toggles as they were.
        switch (Settings.PlayerPaint) {
            case 0: { SColor1.isOn = true; break; }
            case 2: { SColor2.isOn = true; break; }
            case 4: { SColor3.isOn = true; break; }
            case 6: { SColor4.isOn = true; break; }
            case 8: { SColor5.isOn = true; break; }
        }
		
		SopwithPlayerHeight.value = Settings.PlayerHeight = PlayerPrefs.HasKey("SopwithPlayerHeight") ? PlayerPrefs.GetInt("SopwithPlayerHeight") : 20;
		
		SopwithWingmanNumber.value = Settings.WingmanNumber = PlayerPrefs.HasKey("SopwithWingmanNumber") ? PlayerPrefs.GetInt("SopwithWingmanNumber") : 0;

		// A stored 2 or a missing key turns the toggle on. Settings then takes the code from the
		// toggle, so it holds 2 or 4 even if another number was stored; a stored 7, for example,
		// gives 4.
		SopwithWingmanA.isOn = PlayerPrefs.HasKey("AlliedWingmanPlaneA") ?	(PlayerPrefs.GetInt("AlliedWingmanPlaneA") == 2 ) :true;
		Settings.WingmanPlaneA = SopwithWingmanA.isOn ? 2 : 4;
		
		// Slot B defaults to off, giving 2, so with no saved keys both wingman slots use code 2.
		SopwithWingmanB.isOn = PlayerPrefs.HasKey("AlliedWingmanPlaneB") ? (PlayerPrefs.GetInt("AlliedWingmanPlaneB") == 4 ) : false;
		Settings.WingmanPlaneB = SopwithWingmanB.isOn ? 4 : 2;
		
		
		SopwithEnemyHeight.value =  Settings.EnemyHeight = PlayerPrefs.HasKey("SopwithEnemyHeight") ? PlayerPrefs.GetInt("SopwithEnemyHeight") : 20;

		SopwithEnemyDistance.value = Settings.EnemyDistance = PlayerPrefs.HasKey("SopwithEnemyDistance") ? PlayerPrefs.GetInt("SopwithEnemyDistance") : 5;
		
		SopwithEnemyNumber.value = Settings.EnemyNumber = PlayerPrefs.HasKey("SopwithEnemyNumber") ? PlayerPrefs.GetInt("SopwithEnemyNumber") : 1;
		

		// Enemy slots work the same way with codes 3 and 5; with no saved keys both resolve to 3.
		SopwithEnemyA.isOn = PlayerPrefs.HasKey("AlliedEnemyPlaneA") ? (PlayerPrefs.GetInt("AlliedEnemyPlaneA") == 3 ) :true;
		Settings.EnemyPlaneA = SopwithEnemyA.isOn ? 3 : 5;
		
		SopwithEnemyB.isOn = PlayerPrefs.HasKey("AlliedEnemyPlaneB") ? (PlayerPrefs.GetInt("AlliedEnemyPlaneB") == 5 ) :false;
		Settings.EnemyPlaneB = SopwithEnemyB.isOn ? 5 : 3;

	}
	
	public void FokkerLoadSettings () {
        Settings.PlayerPlane = 1;
		// Fokker paint defaults to 10, the first Fokker colour index.
		Settings.PlayerPaint = PlayerPrefs.HasKey("FokkerPaint") ? PlayerPrefs.GetInt("FokkerPaint") : 10;
        switch (Settings.PlayerPaint) {
            case 10: { FColor1.isOn = true; break; }
            case 12: { FColor2.isOn = true; break; }
            case 14: { FColor3.isOn = true; break; }
            case 16: { FColor4.isOn = true; break; }
            case 18: { FColor5.isOn = true; break; }
        }
		
		FokkerPlayerHeight.value = Settings.PlayerHeight = PlayerPrefs.HasKey("FokkerPlayerHeight") ? PlayerPrefs.GetInt("FokkerPlayerHeight") : 20;
		
		FokkerWingmanNumber.value = Settings.WingmanNumber = PlayerPrefs.HasKey("FokkerWingmanNumber") ? PlayerPrefs.GetInt("FokkerWingmanNumber") : 0;

		// Fokker-side codes are swapped from the Sopwith side: wingmen use 3 or 5 and enemies 2 or
		// 4, saved under Central-prefixed keys.
		FokkerWingmanA.isOn = PlayerPrefs.HasKey("CentralWingmanPlaneA") ? (PlayerPrefs.GetInt("CentralWingmanPlaneA") == 3 ) :true;
		Settings.WingmanPlaneA = FokkerWingmanA.isOn ? 3 : 5;
		
		FokkerWingmanB.isOn = PlayerPrefs.HasKey("CentralWingmanPlaneB") ? PlayerPrefs.GetInt("CentralWingmanPlaneB") == 5 : false;
		Settings.WingmanPlaneB = FokkerWingmanB.isOn ? 5 : 3;
		
		
		FokkerEnemyHeight.value = Settings.EnemyHeight = PlayerPrefs.HasKey("FokkerEnemyHeight") ? PlayerPrefs.GetInt("FokkerEnemyHeight") : 20;

		FokkerEnemyDistance.value = Settings.EnemyDistance = PlayerPrefs.HasKey("FokkerEnemyDistance") ? PlayerPrefs.GetInt("FokkerEnemyDistance") : 5;
		 
		FokkerEnemyNumber.value = Settings.EnemyNumber = PlayerPrefs.HasKey("FokkerEnemyNumber") ? PlayerPrefs.GetInt("FokkerEnemyNumber") : 1;
		
		FokkerEnemyA.isOn = PlayerPrefs.HasKey("CentralEnemyPlaneA") ? (PlayerPrefs.GetInt("CentralEnemyPlaneA") == 2 ) :true;
		Settings.EnemyPlaneA = FokkerEnemyA.isOn ? 2 : 4;
		
		FokkerEnemyB.isOn = PlayerPrefs.HasKey("CentralEnemyPlaneB") ? (PlayerPrefs.GetInt("CentralEnemyPlaneB") == 4 ) :false;
		Settings.EnemyPlaneB = FokkerEnemyB.isOn ? 4 : 2;
	}

	/// <summary>
	/// Rounds the slider value, so 19.6 becomes 20; Mathf.RoundToInt sends an exact half to the
	/// even integer, so 2.5 becomes 2. The other Change handlers round the same way.
	/// </summary>
	public void ChangePlayerHeight(float value, bool sopwith)
	{
		Settings.PlayerHeight = Mathf.RoundToInt(value);
		if(sopwith) {
			PlayerPrefs.SetInt("SopwithPlayerHeight", Mathf.RoundToInt(value));
		}else {
			PlayerPrefs.SetInt("FokkerPlayerHeight", Mathf.RoundToInt(value));
		}
	}
	
	public void ChangeWingmanNumber(float value, bool sopwith)
	{
		Settings.WingmanNumber = Mathf.RoundToInt(value);
		if(sopwith) {
			PlayerPrefs.SetInt("SopwithWingmanNumber", Mathf.RoundToInt(value));
		}else {
			PlayerPrefs.SetInt("FokkerWingmanNumber", Mathf.RoundToInt(value));
		}
	}
	
	public void ChangeEnemyNumber(float value, bool sopwith)
	{
		Settings.EnemyNumber = Mathf.RoundToInt(value);
		if(sopwith) {
			PlayerPrefs.SetInt("SopwithEnemyNumber", Mathf.RoundToInt(value));
		}else {
			PlayerPrefs.SetInt("FokkerEnemyNumber", Mathf.RoundToInt(value));
		}
	}
	
	
	public void ChangeEnemyHeight(float value, bool sopwith)
	{
		Settings.EnemyHeight = Mathf.RoundToInt(value);
		if(sopwith) {
			PlayerPrefs.SetInt("SopwithEnemyHeight", Mathf.RoundToInt(value));
		}else {
			PlayerPrefs.SetInt("FokkerEnemyHeight", Mathf.RoundToInt(value));
		}
	}
	
	public void ChangeEnemyDistance(float value, bool sopwith)
	{
		Settings.EnemyDistance = Mathf.RoundToInt(value);
		if(sopwith) {
			PlayerPrefs.SetInt("SopwithEnemyDistance", Mathf.RoundToInt(value));
		}else {
			PlayerPrefs.SetInt("FokkerEnemyDistance", Mathf.RoundToInt(value));
		}
	}
	

	
	/// <summary>
	/// Saves the rounded slider value but keeps a tenth of the unrounded value in Settings, so 57
	/// becomes 5.7.
	/// </summary>
	public void ChangeTime(float value)
	{
		Settings.DayTime = value * 0.1f;
		PlayerPrefs.SetInt("DayTime", Mathf.RoundToInt(value));
	}
	
	public void ChangeCloudNumber(float value)
	{
		Settings.Clouds = Mathf.RoundToInt(value);
		PlayerPrefs.SetInt("Clouds", Mathf.RoundToInt(value));
	}
	
	public void ChangeAIlevel(float value)
	{
		Settings.AI = Mathf.RoundToInt(value);
		PlayerPrefs.SetInt("AI", Mathf.RoundToInt(value));
	}

	/// <summary>
	/// The mixer gets the unrounded value, while Settings and storage get the rounded one.
	/// </summary>
	public void ChangeSFXlevel(float value)
	{
		Settings.SFX = Mathf.RoundToInt(value);
		Master.SetFloat("SFXVol", (value - 100) * 0.8f);
		PlayerPrefs.SetInt("SFX", Mathf.RoundToInt(value));
	}

	public void ChangeMusiclevel(float value)
	{
		Settings.Music = Mathf.RoundToInt(value);
		Master.SetFloat("MusicVol", (value - 100) * 0.8f);
		PlayerPrefs.SetInt("Music", Mathf.RoundToInt(value));
	}

	
	/// <summary>
	/// Indices above 8 are saved under FokkerPaint, so 12 goes there; 0 to 8 go under SopwithPaint.
	/// </summary>
	public void SetPaint(int PaintIndex)
	{
		Settings.PlayerPaint = PaintIndex;
		if(PaintIndex > 8) {
			PlayerPrefs.SetInt("FokkerPaint", PaintIndex);
		}else {
			PlayerPrefs.SetInt("SopwithPaint", PaintIndex);
		}
	}
	
	/// <summary>
	/// Only updates Settings; nothing is saved, and the side loaders set the plane to 0 or 1
	/// themselves.
	/// </summary>
	public void SetPlayerPlane(int plane)
	{
		Settings.PlayerPlane = plane;
	}
	
	/// <summary>
	/// Each plane Set method recomputes the code from its toggle and saves it; the matching loader
	/// later compares against that code to restore the toggle.
	/// </summary>
	public void SetCentralEnemyPlaneA()
	{
		Settings.EnemyPlaneA = FokkerEnemyA.isOn ? 2 : 4;
		PlayerPrefs.SetInt("CentralEnemyPlaneA", Settings.EnemyPlaneA);
    }
    public void SetCentralEnemyPlaneB()
    {
        Settings.EnemyPlaneB = FokkerEnemyB.isOn ? 4 : 2; 
        PlayerPrefs.SetInt("CentralEnemyPlaneB", Settings.EnemyPlaneB);

    }
    public void SetCentralWingmanPlaneA()
	{
		Settings.WingmanPlaneA = FokkerWingmanA.isOn ? 3 : 5;
		PlayerPrefs.SetInt("CentralWingmanPlaneA", Settings.WingmanPlaneA);

    }
    public void SetCentralWingmanPlaneB()
	{
		Settings.WingmanPlaneB = FokkerWingmanB.isOn ? 5 : 3;
		PlayerPrefs.SetInt("CentralWingmanPlaneB", Settings.WingmanPlaneB);

    }
    public void SetAlliedEnemyPlaneA()
    {
        Settings.EnemyPlaneA = SopwithEnemyA.isOn ? 3 : 5;
        PlayerPrefs.SetInt("AlliedEnemyPlaneA", Settings.EnemyPlaneA);

    }
    public void SetAlliedEnemyPlaneB()
    {
        Settings.EnemyPlaneB = SopwithEnemyB.isOn ? 5 : 3;
        PlayerPrefs.SetInt("AlliedEnemyPlaneB", Settings.EnemyPlaneB);

    }
    public void SetAlliedWingmanPlaneA()
	{
		Settings.WingmanPlaneA = SopwithWingmanA.isOn ? 2 : 4;
		PlayerPrefs.SetInt("AlliedWingmanPlaneA", Settings.WingmanPlaneA);

    }
    public void SetAlliedWingmanPlaneB()
    {
        Settings.WingmanPlaneB = SopwithWingmanB.isOn ? 4 : 2;
        PlayerPrefs.SetInt("AlliedWingmanPlaneB", Settings.WingmanPlaneB);
	}


    // Options Methods

    public void SetVR (bool vr)
    {
        
        // Saved as 1 or 0, and read back in OptionsLoadSettings as true only for 1.
        Settings.SetVR = vr;
        PlayerPrefs.SetInt("VR", vr? 1:0);
    }
    


    public void SetMirrorUI () {

        // Reads the toggle's state directly, while SetVR and SetTilt2Steer take it as a parameter.
        Settings.MirrorUI = MirrorUI.isOn;
        PlayerPrefs.SetInt("MirrorUI", Settings.MirrorUI? 1:0);
    }

    public void SetInvertPitch () {

        // Saves the multiplier itself, so OptionsLoadSettings restores it without conversion.
        Settings.InvertPitch = InvertPitch.isOn ? -1 : 1;
        PlayerPrefs.SetInt("InvertPitch", Settings.InvertPitch);
    }

    public void SetTilt2Steer(bool tr) {

        Settings.Tilt2Steer = tr;

        PlayerPrefs.SetInt("Tilt2Steer", tr? 1:0);
    }

    

    public void SetGraphics(int level) {
        // Any level is stored, but only 1 turns the low-detail toggle on when the options are
        // reloaded.
        Settings.Graphics = level;
        PlayerPrefs.SetInt("Graphics", level);
    }

  

}
