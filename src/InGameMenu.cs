/*
 * Drives the in-match overlay panels through UI_Scale. Each Update releases the VR ready prompt on
 * any key, shows score messages posted by GameManager.EditScore through the static Score and
 * UpdateInfo, turns Pause, Ignition and Zap presses into pause, menu, restart or next wave, and
 * keeps the win or lose panels up while those flags are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class InGameMenu : MonoBehaviour
{
	public UI_Scale ReadyUnit;
	public UI_Scale PauseUnit;
	public UI_Scale ExitUnit;
	public UI_Scale NextWaveUnit;
	public UI_Scale InfoUnit;
	public Text InfoText;
	
	public static string Score;
	public static bool UpdateInfo;

	bool ready;

	IEnumerator ShowInfo ()
	{
		InfoUnit.ScaleUp();

		// WaitForSeconds runs on scaled time, so while the game is paused the banner stays up.
		yield return new WaitForSeconds(3);

		InfoUnit.ScaleDown();
	}

	void Start () 
	{
		// In VR the game starts paused behind a ready prompt until any key is pressed in Update;
		// elsewhere it starts ready.
		ready = !Settings.SetVR;
		if(Settings.SetVR)
		{
			GameManager.Pause();
			ReadyUnit.ScaleUp();
		}
	}
	
	void pauseGame ()
	{
		PauseUnit.ScaleUp();
		ExitUnit.ScaleUp();
		InfoUnit.ScaleDown();

		GameManager.Pause();
	}

	void unpauseGame ()
	{
		PauseUnit.ScaleDown();
		ExitUnit.ScaleDown();

		GameManager.Unpause();
	}

	void winGame ()
	{
		InfoText.text = "ALL ENEMIES";
		InfoUnit.ScaleUp();
		ExitUnit.ScaleUp();
		NextWaveUnit.ScaleUp();
	}

	void loseGame ()
	{
		InfoText.text = "YOU";
		InfoUnit.ScaleUp();
		ExitUnit.ScaleUp();
	}

	void loadLoadingScreen ()
	{
		GameSetup.frame(Instantiate(Resources.Load("Loading_Screen",typeof(GameObject))) as GameObject);
	}

	void loadLoadingScreenVR ()
	{
		if(Settings.Mode == GameMode.TouchInput)
		{
			GameObject.Find("TouchInputUI").SetActive(false);
		}

		GameObject loadingScreen = Instantiate(Resources.Load("Loading_Screen_VR",typeof(GameObject))) as GameObject;

		// With a near clip of 0.3 the screen is 30 units wide, scaled to 37.5, and placed 15 units
		// ahead of the camera.
		float screenWidth = (Camera.main.nearClipPlane*100);
		float halfWidth = screenWidth/2;

		loadingScreen.transform.localScale = Vector3.one * screenWidth * 1.25f;
		loadingScreen.transform.parent = Camera.main.transform;
		loadingScreen.transform.rotation = Camera.main.transform.rotation;
		loadingScreen.transform.position = Camera.main.transform.position + Camera.main.transform.forward*halfWidth;
	}

	public void Restart ()
	{
		// VR reloads the cardboard device before the scene reload and puts the loading screen in
		// front of the camera.
		if(Settings.SetVR)
		{
			StartCoroutine(GameSetup.LoadDevice());
			loadLoadingScreenVR();
		}else{

			loadLoadingScreen();
		}

		GameManager.Restart();
	}

	public void Menu ()
	{
		GameManager.BackToMenu();
	}

	public void NewWave ()
	{
		InfoUnit.ScaleDown();
		ExitUnit.ScaleDown();
		NextWaveUnit.ScaleDown();
		
		GameSetup.NewWave();
	}

	void input ()
	{
		bool conclude = (GameManager.Win||GameManager.Lose);

		bool pausePressed = CrossPlatformInputManager.GetButtonDown("Pause") || InputRemap.GetButtonDown(ActionType.Pause);
		bool ignitionPressed = CrossPlatformInputManager.GetButtonDown("Ignition") || InputRemap.GetButtonDown(ActionType.Ignition);
		bool zapPressed = CrossPlatformInputManager.GetButtonDown("Zap") || InputRemap.GetButtonDown(ActionType.Zap);

		// All flags are computed before acting, so one Pause press cannot both pause and unpause
		// in the same frame.
		bool doPause = pausePressed && !conclude && !GameManager.Paused;
		bool doUnpause = pausePressed && !conclude && GameManager.Paused;
		// Once paused, Ignition leaves for the menu and Zap restarts; after a win, which pauses
		// through GameManager, Pause starts the next wave instead of unpausing.
		bool doMenu = ignitionPressed && GameManager.Paused;
		bool doRestart = zapPressed && GameManager.Paused;
		bool doNewWave = pausePressed && GameManager.Paused && GameManager.Win;

		if(doPause)
		{
			pauseGame();
		}

		if(doUnpause)
		{
			unpauseGame();
		}

		if(doMenu)
		{
			Menu();
		}

		if(doRestart)
		{
			Restart();
		}

		if(doNewWave)
		{
			NewWave();
		}
	}

	void Update () 
	{
		if(!ready && Input.anyKeyDown)
		{
			ReadyUnit.ScaleDown();
			GameManager.Unpause();
			ready = true;
		}

		if(UpdateInfo)
		{
			InfoText.text = Score;
			// UpdateInfo is cleared right after, so each posted score starts the banner only once.
			StartCoroutine("ShowInfo");
			UpdateInfo = false;
		}

		input();

		if(GameManager.Lose)
		{
			loseGame();
		}

		if(GameManager.Win)
		{
			winGame();
		}
	}
}
