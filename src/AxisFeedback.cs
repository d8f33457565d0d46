/*
 * Tints the attached UI Image red while any of the listed cross-platform input axes reads
 * non-zero, and white otherwise, checking again every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class AxisFeedback : MonoBehaviour {

    public string[] Axes;
    Image buttonColor;


    void Start () 
    {

        buttonColor = GetComponent<Image>();

    }
	
	void Update () 
    {
        Color on = new Color(1, .4f, .4f, 1);
        Color off = new Color(1, 1, 1, 1);

        // The return at the first active axis stops a later idle axis from resetting the color. An
        // empty Axes array leaves the color unchanged.
        foreach (string s in Axes)
        {
            if (CrossPlatformInputManager.GetAxisRaw(s) != 0)
            {
                buttonColor.color = on;
                return;
            }
            else
            {
                buttonColor.color = off;
            }

        } 
    }
}
