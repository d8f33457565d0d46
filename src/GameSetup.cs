/*
 * Sets up a match. Awake starts the cardboard XR device when VR is chosen, fills a prefab path
 * table whose row is Settings.Graphics (HQ 0, LQ 1) and whose columns are player planes (0–1), AI
 * planes (2–5), ground (6) and clouds (7), and lights the scene from DayTime. Start then spawns
 * the player, enemies and wingmen, hands out targets, creates ground and clouds, and loads the UI
 * for the input mode; NewWave repeats the spawning after clearing wrecks.
 */
using System.Collections;
using UnityEngine;

public class GameSetup : MonoBehaviour 
{
	public static string[,] Prefab;
	
	public static IEnumerator LoadDevice()
    {
        UnityEngine.XR.XRSettings.LoadDeviceByName("cardboard");
        // Waits one frame before enabling XR, since a device requested by name is loaded at the
        // end of the frame.
        yield return null;
        UnityEngine.XR.XRSettings.enabled = true;
    }
	void Awake ()
	{

		if(Settings.SetVR)
		{
			StartCoroutine(LoadDevice());
		}

		Prefab = new string[2,10];
		Prefab[0,0] = "Planes/Player_SopwithCamel_HQ";
		Prefab[0,1] = "Planes/Player_FokkerDr1_HQ";
		Prefab[0,2] = "Planes/AI_SopwithCamel_HQ";
		Prefab[0,3] = "Planes/AI_FokkerDr1_HQ";
		Prefab[0,4] = "Planes/AI_SE5a_HQ";
		Prefab[0,5] = "Planes/AI_AlbatrosD3_HQ";
		Prefab[0,6] = "Environment/Ground_HQ";
		Prefab[0,7] = "Environment/Clouds_HQ";

		Prefab[1,0] = "Planes/Player_SopwithCamel_LQ";
		Prefab[1,1] = "Planes/Player_FokkerDr1_LQ";
		Prefab[1,2] = "Planes/AI_SopwithCamel_LQ";
		Prefab[1,3] = "Planes/AI_FokkerDr1_LQ";
		Prefab[1,4] = "Planes/AI_SE5a_LQ";
		Prefab[1,5] = "Planes/AI_AlbatrosD3_LQ";
		Prefab[1,6] = "Environment/Ground_LQ";
		Prefab[1,7] = "Environment/Clouds_LQ";

		/////////////////////////////////////////////////////////
		//BUILD TIME SET
		///////////////////////////////////////////////////////

		GameObject SUN = GameObject.Find("SUN");

		// Sun elevation goes from 70° at DayTime 0 to 5° at DayTime 1.
		SUN.transform.eulerAngles = new Vector3(Mathf.Lerp(70,5,Settings.DayTime),-45,0);

		// Each colour blends a pair of Environment entries by DayTime: 1–2 ambient sky, 3–4
		// ambient ground, 5–6 fog, 7–8 ground; the sun blends from white toward entry 0.
		Color sunColor 		= Color.Lerp(Color.white,	Settings.Environment[0],Settings.DayTime);
		Color ambSkyColor 	= Color.Lerp(Settings.Environment[1],Settings.Environment[2],Settings.DayTime);
		Color ambGndColor 	= Color.Lerp(Settings.Environment[3],Settings.Environment[4],Settings.DayTime);
		Color fogColor		= Color.Lerp(Settings.Environment[5],Settings.Environment[6],Settings.DayTime);
		Color gndColor		= Color.Lerp(Settings.Environment[7],Settings.Environment[8],Settings.DayTime);

		SUN.GetComponent<Light>().color = sunColor;

		RenderSettings.ambientSkyColor = ambSkyColor;

		RenderSettings.ambientGroundColor = ambGndColor;

		RenderSettings.fogColor = fogColor;

		RenderSettings.skybox.SetColor("_GroundColor", fogColor);
		RenderSettings.skybox.SetColor("_SkyTint", gndColor);
	}

	private static void CreatePlayer ()
	{

		// The player comes first because GameManager.Player1 is read by the ground, the clouds and
		// the cardboard menu.
		GameObject Player = CreateObject(Settings.PlayerPlane,new Vector3(0,Settings.PlayerHeight*100,0), Quaternion.identity);

		Player.tag = "Team_A";
		GameManager.SetPlayer(Player);
	}

	private static void CreateEnemies ()
	{
		GameObject[] Enemies = new GameObject[Settings.EnemyNumber];

		for (int i=0; i<Settings.EnemyNumber; i++)
		{
			int sideCorrection = 1;
			int EnemyPlaneIndex = Settings.EnemyPlaneA;
			
			if(i%2==0){
				sideCorrection = -1;
				EnemyPlaneIndex = Settings.EnemyPlaneB;
			}

			// Even indices sit on the -x side with plane B, odd ones on +x with plane A; (i+1)/2
			// pairs them into rows, so i = 0, 1, 2, 3 get x 0, 40, -40, 80 and sit 0, 20, 20, 40
			// units beyond EnemyDistance*100, all facing -z.
			Enemies[i] = CreateObject(EnemyPlaneIndex, new Vector3((((i+1)/2)*40)*sideCorrection,Settings.EnemyHeight*100,(((i+1)/2)*20)+(Settings.EnemyDistance*100)), Quaternion.LookRotation(new Vector3(0,0,-Settings.EnemyDistance)));
			Enemies[i].tag = "Team_B";
		}
	}

	private static void CreateWingmen ()
	{
		if(Settings.WingmanNumber > 0){

			GameObject[] Wingmen = new GameObject[Settings.WingmanNumber];

			// Counting from 1 puts the first wingman at x 40 and the second at x -40, both 20
			// units behind the player, with later pairs further out and back in steps of 40 and
			// 20.
			for (int i=1; i<Settings.WingmanNumber+1; i++)
			{
				int sideCorrection = 1;
				int WingmanPlaneIndex = Settings.WingmanPlaneA;

				if(i%2==0)
				{
					sideCorrection = -1;
					WingmanPlaneIndex = Settings.WingmanPlaneB;
				}

				Wingmen[i-1] = CreateObject(WingmanPlaneIndex, new Vector3((((i+1)/2)*40)*sideCorrection,Settings.PlayerHeight*100,(((i+1)/2)*-20)), Quaternion.identity);
				Wingmen[i-1].tag = "Team_A";
				Wingmen[i-1].GetComponent<PlaneAI>().SetTarget();
			}
		}
	}

	private static void SetTargets ()
	{
		GameObject.Find("Marker").GetComponent<TargetEnemy>().AssignTarget();

		GameObject[] Targets = GameObject.FindGameObjectsWithTag("Team_B");
		
		// Expects at least EnemyNumber objects tagged Team_B.
		for (int i=0; i<Settings.EnemyNumber; i++)
		{

			Targets[i].GetComponent<PlaneAI>().SetTarget();
		}

	}

	void createEnvironment ()
	{
		//Create Ground and Clouds
		GameObject Ground = Instantiate(Resources.Load(Prefab[Settings.Graphics,6],typeof(GameObject))) as GameObject;
		GameObject Clouds = Instantiate(Resources.Load(Prefab[Settings.Graphics,7],typeof(GameObject))) as GameObject;
		// Parenting clouds to the ground gives Cloud_ParticleSystem the parent position it adds
		// when aiming billboards.
		Clouds.transform.parent = Ground.transform;
	}

	void loadMainCanvas () 
	{
		Instantiate(Resources.Load("MainCanvas",typeof(GameObject)));
	}

	public static void frame (GameObject ui) 
	{
		// Needs the canvas from loadMainCanvas; scale is copied before parenting, and zeroing both
		// offsets puts the UI's edges on its anchors.
		Transform mainCanvas = GameObject.Find("MainCanvas(Clone)").transform;
		ui.transform.localScale = mainCanvas.localScale;
		ui.transform.parent = mainCanvas;
		RectTransform rectTransform = ui.GetComponent<RectTransform>();
		rectTransform.offsetMax = rectTransform.offsetMin = Vector2.zero;
	}

	void loadInstruments ()
	{
		frame(Instantiate(Resources.Load((Settings.PlayerPlane==0)?"InstrumentsUI_british":"InstrumentsUI_german",typeof(GameObject))) as GameObject);
	}

	void loadTouchInputControlles ()
	{
		string controllerID;

		if(Settings.MirrorUI)
		{
			controllerID = (Settings.Tilt2Steer)?"TiltInputUImirrored":"TouchInputUImirrored";
		}else{

			controllerID = (Settings.Tilt2Steer)?"TiltInputUI":"TouchInputUI";
		}
		frame(Instantiate(Resources.Load(controllerID,typeof(GameObject))) as GameObject);
	}

	void loadTouchInputMenu ()
	{
		frame(Instantiate(Resources.Load("InGameUI_Touch",typeof(GameObject))) as GameObject);
	}

	void loadGamepadMenu ()
	{
		frame(Instantiate(Resources.Load("InGameUI_Gamepad",typeof(GameObject))) as GameObject);
	}

	void loadVRMenu ()
	{

		GameObject overlayUI = Instantiate(Resources.Load("InGameUI_VR",typeof(GameObject))) as GameObject;

		//Attach to Camera
		overlayUI.transform.parent = Camera.main.transform;
		overlayUI.transform.localPosition = new Vector3(0,0.1f,0.45f);
	}

	void loadCardboardMenu ()
	{
	 	GameObject overlayUI = Instantiate(Resources.Load("InGameUI_Cardboard",typeof(GameObject))) as GameObject;

		//Attach to Plane
		overlayUI.transform.parent = GameManager.Player1.transform;
		// The offset is along world z from the camera, not along the camera's forward.
		overlayUI.transform.position = Camera.main.transform.position + new Vector3(0,0,0.45f);
	}

	void loadUI ()
	{
		// Only the gamepad and touch modes get the main canvas and instruments; the two VR modes
		// get just their overlay.
		switch(Settings.Mode)
		{
			case GameMode.GamePad:

				loadMainCanvas();
				loadGamepadMenu ();
				loadInstruments();

			break;

			case GameMode.TouchInput:

				loadMainCanvas();
				loadTouchInputMenu();
				loadTouchInputControlles ();
				loadInstruments();

			break;

			case GameMode.GamePadVR:

				loadVRMenu ();

			break;

			case GameMode.Cardbord:

				loadCardboardMenu ();

			break;
		}
	}

	private static void DeleteWrecks ()
	{
		GameObject[] deadPlanes = GameObject.FindGameObjectsWithTag("Trash");
		
		foreach(GameObject trash in deadPlanes)
		{
			Destroy(trash);
		}
	}

	void Start () 
	{
		CreatePlayer();
		CreateEnemies();
		CreateWingmen();
		SetTargets();
		createEnvironment();
		loadUI();
	}

	public static void NewWave () 
	{
		// The player is not respawned; ResetGame also clears the kill counts and unpauses before
		// the new planes appear.
		GameManager.ResetGame();
		DeleteWrecks();
		CreateEnemies();
		CreateWingmen();
		SetTargets();

	}

	public static GameObject CreateObject(int plane, Vector3 position, Quaternion rotation)
	{
		return Instantiate(Resources.Load(Prefab[Settings.Graphics,plane],typeof(GameObject)),position,rotation) as GameObject;

	}
}
