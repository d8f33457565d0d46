/*
 * Holds game options in static fields, so their values survive scene loads. StartGame derives Mode
 * from SetVR and GamePad and then loads the Game_Dogfight scene; EndGame quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour
{
    public static GameMode Mode = GameMode.TouchInput;
    public static bool GamePad = false;
    public static bool SetVR = false;
    public static bool MirrorUI = false;
    public static int InvertPitch = 0;
    public static bool Tilt2Steer = false;

    public static int Graphics = 0;
    public static float DayTime = 0;
    public static int Clouds = 0;
    public static int AI = 0;

    public static int SFX = 0;
    public static int Music = 0;

    public static int WingHealth = 4;
    public static int BodyHealth = 5;
    public static int GearHealth = 5;
    
    public static Color[] Paints;
    public static Color[] Environment;

    public static int PlayerPaint = 0;

    public static int PlayerPlane = 0;
    public static int PlayerHeight = 0;

    public static int WingmanNumber = 0;
    public static int WingmanPlaneA = 0;
    public static int WingmanPlaneB = 0;

    public static int EnemyNumber = 0;
    public static int EnemyPlaneA = 0;
    public static int EnemyPlaneB = 0;
    public static int EnemyHeight = 0;
    public static int EnemyDistance = 0;

    public void StartGame()
    {
        // There are four cases: VR with a pad gives GamePadVR, VR without one gives Cardbord, a
        // pad without VR gives GamePad, and otherwise TouchInput.
        if (SetVR)
            Mode = GamePad ? GameMode.GamePadVR: GameMode.Cardbord;
        else
            Mode = GamePad ? GameMode.GamePad : GameMode.TouchInput;

        SceneManager.LoadScene("Game_Dogfight");
    }

    public void EndGame()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}
