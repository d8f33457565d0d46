/*
 * Holds static match state: win and lose flags, pause, kill counts and the player object. Pause
 * and Unpause freeze or restore time and the planes' mixer volume; ResetGame clears the state and
 * unpauses before every scene load or new wave, and Update settles the match each frame.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour 
{
	public static bool Lose;
	public static bool Win;
	public static bool Paused;

	public static int DeadWingmen;
	public static int DeadEnemies;

	public static GameObject Player1;

	void Start () 
	{
		ResetGame();
	}

	public static void Pause ()
	{
		Paused = true;
		Time.timeScale = 0.0f;

		Audio.SetPlanesLevel(-80.0f);
	}

	public static void Unpause ()
	{
		Paused = false;
		Time.timeScale = 1.0f;

		Audio.SetPlanesLevel(0.0f);
	}

	public static void ResetGame ()
	{
		Lose = Win = false;
		DeadWingmen = DeadEnemies = 0;

		Unpause();
	}

	public static void Restart ()
	{
		ResetGame ();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public static void BackToMenu ()
	{
		ResetGame ();
		SceneManager.LoadScene("Game_Menu");
	}

	public static void SetPlayer (GameObject Player)
	{
		Player1 = Player;
	}

	public static void EditScore (string tag)
	{
		// Any tag other than Team_A counts as an enemy kill; the message is shown by InGameMenu on
		// its next Update.
		if(tag == "Team_A")
		{
			DeadWingmen ++;
			//Text Infomation
			InGameMenu.Score= DeadWingmen + " OF " + Settings.WingmanNumber + " WINGMEN";
			InGameMenu.UpdateInfo = true;
		}
		else
		{
			DeadEnemies ++;
			//Text Infomation
			InGameMenu.Score= DeadEnemies + " OF " + Settings.EnemyNumber + " ENEMIES";
			InGameMenu.UpdateInfo = true;
		}
	}
	void settleGame () 
	{
		// A player retagged Trash counts as a loss; the !Lose && !Win guards make each outcome
		// fire, and pause the game, only once.
		if(Player1.tag != "Trash" && DeadEnemies >= Settings.EnemyNumber && !Lose && !Win)
		{
			Win = true;
			Pause();
		}
		
		if(Player1.tag == "Trash" && !Lose && !Win)
		{
			Lose = true;
			Pause();
		}
	}

	void Update ()
	{
		settleGame ();
	}

}
