using UnityEngine;
using System;


/* Simple system for custom input button remapping.
 */

public class InputRemap : MonoBehaviour {

    // Axis 0 is undefined
    // We set next axis after buttons, as user keeps in mind
    // that a number of buttons are defined, but doesn't know
    // the number of axis defined
    private static int nonAxis = 8;
    /// <summary>
    /// Index 0 of both name arrays is "Undefined", so a mapping value of 0 means the action has no
    /// input; GetButton and GetAxis then query an input named "Undefined".
    /// </summary>
    public static string[] ButtonNames;
    public static string[] AxisNames;

    /// <summary>
    /// Button mappings are indexed directly by the ActionType value; axis mappings by the
    /// ActionType value minus nonAxis, so Pitch, Yaw, Roll and Throttle must come after the buttons
    /// in the enum.
    /// </summary>
    private static int[] buttonMapping;
    private static int[] axisMapping;

    // Method to set inital button and axis mapping
    // It will read setting from storage, or set the
    // default mapping
    public static void Initiate()
    {
        // These strings must match input names defined in the Unity Input Manager, or
        // Input.GetButton and Input.GetAxis throw at runtime.
        ButtonNames = new string[10] { "Undefined", "Button 1", "Button 2", "Button 3", "Button 4",
                                                    "Button 5", "Button 6", "Button 7", "Button 8", "Button 9"};

        AxisNames = new string[7] { "Undefined", "Primary X", "Primary Y",
                                                    "Secondary X", "Secondary Y",
                                                    "Tertiary X", "Tertiary Y"};
        // botton 0 is undefined
        buttonMapping = new int[10];
        // axis 0 is undefined
        axisMapping = new int[7];

        // for undefined buttons and axis, we set mapping to zero
        for (int k = 0; k < buttonMapping.Length; k ++)  { buttonMapping[k] = 0;}
        for (int k = 0; k < axisMapping.Length; k ++)  { axisMapping[k] = 0;}

        // To read mapping to string names on Settings/Keys
        // Internal automatic mapping for Buttons too complicated, to be defined here just once.
        buttonMapping[(int)ActionType.Fire]  = loadMapping(ActionType.Fire, 8);
        // Each default is a slot in ButtonNames, e.g. 8 selects "Button 8"; a value saved by
        // Assign under the action's name takes priority.
        buttonMapping[(int)ActionType.Zap]  = loadMapping(ActionType.Zap, 2);
        buttonMapping[(int)ActionType.Ignition]  = loadMapping(ActionType.Ignition, 3);
        buttonMapping[(int)ActionType.Pause]  = loadMapping(ActionType.Pause, 1);
        buttonMapping[(int)ActionType.Focus]  = loadMapping(ActionType.Focus, 6);
        buttonMapping[(int)ActionType.ZapBack]  = loadMapping(ActionType.ZapBack, 4);
        buttonMapping[(int)ActionType.Lock]  = loadMapping(ActionType.Lock, 7);
        buttonMapping[(int)ActionType.Zoom]  = loadMapping(ActionType.Zoom, 5);

        // to read mapping to string names on Settings/Keys
        axisMapping[(int)(ActionType.Pitch-nonAxis)]  = loadMapping(ActionType.Pitch, 4);
        axisMapping[(int)(ActionType.Yaw-nonAxis)]  = loadMapping(ActionType.Yaw, 1);
        axisMapping[(int)(ActionType.Roll-nonAxis)]  = loadMapping(ActionType.Roll, 3);
        axisMapping[(int)(ActionType.Throttle-nonAxis)]  = loadMapping(ActionType.Throttle, 2);
    }

    // Aux function to load action to input mapping from PlayerPrefs slot, or set a default value
    private static int loadMapping (Enum action, int defaultMapping) {
        // The key is the enum member name, so renaming an ActionType member silently discards the
        // player's saved binding.
        if (PlayerPrefs.HasKey(action.ToString())) {
            return PlayerPrefs.GetInt(action.ToString());
        } else {
            return defaultMapping;
        }
    }

    // Takes action to be performed and type of action, and search on mapping arrays
    // to return total mapping index value
    public static int getInputArrayPosition(ActionType myAction, InputType myInput)
    {
        if (myInput == InputType.Axis) {
            // Convert.ToInt16 reads the enum's underlying value; an axis action passed with
            // InputType.Button would index buttonMapping instead.
            return axisMapping[Convert.ToInt16(myAction) - nonAxis];
        } else {
            return buttonMapping[Convert.ToInt16(myAction)];
        }
    }

    // Returns true if pressed on any device input binded
    public static bool AnyInput () {
        bool anyAxisMoved = false;
        // Starting at 1 skips "Undefined"; the loop stops at the first moved axis, so the else
        // branch only keeps the flag false.
        for (int k = 1; k < axisMapping.Length; k++) {
            if (Input.GetAxis(AxisNames[k]) != 0) {
                anyAxisMoved = true;
                break;
            } else {
                anyAxisMoved = false;
            }
        }
        // Input.anyKey covers keys and joystick buttons, while axes need the explicit scan above.
        return (Input.anyKey || anyAxisMoved);
    }

    // Save to mapping arrays whatever just pressed by user on device
    // Debug info is printed for Axis just assigned, to check axis mapping correctness
    public static void Assign(ActionType myAction, InputType myInput) {
        // Reset first so callers can tell from JustAssigned being 0 that nothing was pressed this
        // call.
        JustAssigned = 0;
        if (myInput == InputType.Axis) {
            for (int k = 1; k < axisMapping.Length; k++) {
                if (Input.GetAxis(AxisNames[k]) != 0)
                {
                    axisMapping[Convert.ToInt16(myAction) - nonAxis] = JustAssigned = k;
                    PlayerPrefs.SetInt(myAction.ToString(), k);
                    // Prints the action's slot, to check that it holds the axis just stored.
                    Debug.Log(AxisNames[k] + " mapped to " + myAction.ToString() + " / Mapping[" + (Convert.ToInt16(myAction) - nonAxis) + "] = " + axisMapping[Convert.ToInt16(myAction) - nonAxis]);
                    return;
                }
            }
        } else {
            // The first held button wins; with several held, the lowest numbered is taken.
            for (int k = 1; k < buttonMapping.Length; k++) {
                if (Input.GetButton(ButtonNames[k]))
                {
                    buttonMapping[Convert.ToInt16(myAction)] = JustAssigned = k;
                    PlayerPrefs.SetInt(myAction.ToString(), k);
                    return;
                }
            }
        }
    }

    // test if assigned input is mapped twice, to prevent the same
    // button is setted two several actions at the same time.
    public static bool InputMappedTwice(ActionType myAction, InputType myInput) {
        if (myInput == InputType.Axis) {
            for (int k = 1; k < axisMapping.Length; k++) {
                // A slot is a duplicate only when it holds the same nonzero input and is not the
                // action's own slot; unmapped actions (0) never collide.
                if (axisMapping[Convert.ToInt16(myAction) - nonAxis] == axisMapping[k] && axisMapping[k] != 0 && Convert.ToInt16(myAction) - nonAxis != k) {
                    Debug.Log (myAction.ToString() + " is mapped twice");
                    return true;
                }
            }
        } else {
            for (int k = 1; k < buttonMapping.Length; k++) {
                if (buttonMapping[Convert.ToInt16(myAction)] == buttonMapping[k] && buttonMapping[k] != 0 &&  Convert.ToInt16(myAction) != k) {
                    Debug.Log (myAction.ToString() + " is mapped twice");
                    return true;
                }
            }
        }
        return false;
    }

    // Unassignt (remove mapping) of input (Button or Axis)
    public static void UnassignInput(ActionType myAction, InputType myInput) {
        if (myInput == InputType.Axis) {
            axisMapping[Convert.ToInt16(myAction) - nonAxis] = 0;
        } else {
            buttonMapping[Convert.ToInt16(myAction)] = 0;
        }
        // Saved as 0, so the next Initiate loads no binding rather than the default.
        PlayerPrefs.SetInt(myAction.ToString(), 0);
    }

    // on update call Input.GetButton, passing the correct button Name
    public static bool GetButton(ActionType action) {
        // An unmapped action resolves to ButtonNames[0], "Undefined".
        return Input.GetButton(ButtonNames[buttonMapping[Convert.ToInt16(action)]]);
    }

    // on update call Input.GetButtonDown, passing the correct button Name
    public static bool GetButtonDown(ActionType action) {
        return Input.GetButtonDown(ButtonNames[(buttonMapping[Convert.ToInt16(action)])]);
    }

    // on update call Input.GetAxis, passing the correct axis Name
    public static float GetAxis(ActionType action) {
        return Input.GetAxis(AxisNames[(axisMapping[Convert.ToInt16(action)-nonAxis])]);
    }

    // Track last assigned mapping
    public static int JustAssigned = 0;
}
