/*
 * Checks the static InputRemap tables against a simulated input device: each test clears
 * PlayerPrefs and resets the device before InputRemap.Initiate, so saved preferences are read when
 * the mapping is built. It then holds buttons or moves axes and reads actions back through the
 * remap.
 */
using UnityEngine;
using Xunit;

public class InputRemapTests
{
	[Fact]
	public void ActionsReadTheirMappedInputsWithSavedMappingsFirst()
	{
		// Clearing both first matters because Initiate reads saved mappings, and leftovers from
		// another test would change which input an action reads.
		PlayerPrefs.DeleteAll();
		Input.ResetDevice();
		// Saved before Initiate, so Zap takes 9 in place of its default, which is why holding
		// Button 9 below makes Zap read as held.
		PlayerPrefs.SetInt("Zap", 9);
		InputRemap.Initiate();

		Assert.Equal("Button 8", InputRemap.ButtonNames[InputRemap.getInputArrayPosition(ActionType.Fire, InputType.Button)]);
		Assert.Equal("Secondary Y", InputRemap.AxisNames[InputRemap.getInputArrayPosition(ActionType.Pitch, InputType.Axis)]);
		Input.SetButton("Button 8", true);
		Input.SetButton("Button 9", true);
		Input.SetAxis("Secondary Y", 0.5f);
		Assert.True(InputRemap.GetButtonDown(ActionType.Fire));
		Assert.True(InputRemap.GetButton(ActionType.Zap));
		Assert.False(InputRemap.GetButton(ActionType.Zoom));
		Assert.Equal(0.5f, InputRemap.GetAxis(ActionType.Pitch));
	}

	[Fact]
	public void AssignStoresTheHeldInputAndFindsItMappedTwice()
	{
		PlayerPrefs.DeleteAll();
		Input.ResetDevice();
		InputRemap.Initiate();

		// With nothing held, Assign records 0 in JustAssigned; the second call, with Button 4
		// held, stores 4 both there and under the Fire preference.
		InputRemap.Assign(ActionType.Fire, InputType.Button);
		Assert.Equal(0, InputRemap.JustAssigned);
		Input.SetButton("Button 4", true);
		InputRemap.Assign(ActionType.Fire, InputType.Button);
		Assert.Equal(4, InputRemap.JustAssigned);
		Assert.Equal(4, PlayerPrefs.GetInt("Fire"));
		Assert.True(InputRemap.InputMappedTwice(ActionType.Fire, InputType.Button));
		// The duplicate clears once ZapBack is unassigned, so ZapBack was the other holder of
		// Button 4, and afterwards it reads nothing.
		InputRemap.UnassignInput(ActionType.ZapBack, InputType.Button);
		Assert.False(InputRemap.InputMappedTwice(ActionType.Fire, InputType.Button));
		Assert.False(InputRemap.GetButton(ActionType.ZapBack));

		// Axis assignment picks up the axis being moved: Tertiary X at -1 is expected as index 5,
		// and Yaw keeps the sign when read back.
		Input.SetAxis("Tertiary X", -1);
		InputRemap.Assign(ActionType.Yaw, InputType.Axis);
		Assert.Equal(5, InputRemap.JustAssigned);
		Assert.Equal(-1, InputRemap.GetAxis(ActionType.Yaw));
		Assert.False(InputRemap.InputMappedTwice(ActionType.Yaw, InputType.Axis));
	}
}
