/*
 * Drives the Game_Menu scene through Play's scripted commands and checks what the menu writes into
 * the static Settings, into PlayerPrefs and back onto its controls. Each test begins from empty
 * preferences and a reset device via Play.Start, so the values seen come from the commands or the
 * menu's defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// A missing name makes Find return null, so the GetComponent call throws and fails the test at
	/// once.
	/// </summary>
	static T Control<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void ControlsStoreSettingsAndEachPlaneKeepsItsOwn()
	{
		// The Sopwith's height goes under a Sopwith-prefixed key, while its enemy plane B choice
		// goes under an Allied-prefixed key, as the next assertion shows.
		var host = Play.Start("Game_Menu", "click Sopwith", "slide SopwithPlayerHeight 30", "click SopwithEnemyB");
		Assert.Equal((30, 5), (Settings.PlayerHeight, Settings.EnemyPlaneB));
		Assert.Equal((30, 5), (PlayerPrefs.GetInt("SopwithPlayerHeight"), PlayerPrefs.GetInt("AlliedEnemyPlaneB")));

		// Switching to the Fokker loads that plane's own values, so the Sopwith's height of 30 and
		// its enemy choice do not carry over.
		host.Run("click Fokker", "click FColor3", "run 1");
		Assert.Equal((1, 20, 14, 2), (Settings.PlayerPlane, Settings.PlayerHeight, Settings.PlayerPaint, Settings.EnemyPlaneB));

		// Returning to the Sopwith reloads its saved values and also moves its slider and toggle
		// to match them.
		host.Run("click Sopwith", "run 1");
		Assert.Equal((0, 30, 5), (Settings.PlayerPlane, Settings.PlayerHeight, Settings.EnemyPlaneB));
		Assert.Equal(30, Control<Slider>("SopwithPlayerHeight").value);
		Assert.True(Control<Toggle>("SopwithEnemyB").isOn);
	}

	[Fact]
	public void OptionsLoadFromPreferencesOrTheirDefaults()
	{
		var host = Play.Start("Game_Menu");
		// These preferences are written before a frame is run; keys left unset give the defaults
		// asserted below.
		PlayerPrefs.SetInt("VR", 1);
		PlayerPrefs.SetInt("InvertPitch", -1);
		PlayerPrefs.SetInt("SFX", 50);
		host.Run("run 1");

		Assert.True(Settings.SetVR && Control<Toggle>("OptionsVR").isOn);
		Assert.True(Control<Toggle>("InvertPitch").isOn);
		Assert.Equal((-1, 50, 100, 12, 5, 0), (Settings.InvertPitch, Settings.SFX, Settings.Music, Settings.Clouds, Settings.AI,
			Settings.Graphics));
		var mixer = Control<MenuManager>("MenuManager").Master;
		// SFX at 50 shows on the mixer as -40 decibels, and music at its default of 100 shows as
		// 0.
		mixer.GetFloat("SFXVol", out float sfx);
		mixer.GetFloat("MusicVol", out float music);
		Assert.Equal((-40f, 0f), (sfx, music));
	}

	[Fact]
	public void APluggedInGamepadIsDetected()
	{
		// Connecting a pad shows its name and swaps the touch controls for the gamepad ones.
		Play.Start("Game_Menu", "joystick Arcade Pad", "run 1");
		Assert.Equal("Arcade Pad", Control<Text>("GamepadName").text);
		Assert.True(Settings.GamePad);
		Assert.NotNull(GameObject.Find("GamepadControls"));
		Assert.Null(GameObject.Find("TouchControls"));
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		Play.Start("Game_Menu", "click Quit");
		Assert.True(Engine.QuitRequested);
	}
}
