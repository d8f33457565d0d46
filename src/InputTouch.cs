/*
 * Sets static one-frame flags from touch count changes: Down on the frame a touch begins, Up on
 * the frame all touches end.
 */
using UnityEngine;

public class InputTouch : MonoBehaviour {

    public static bool Up, Down;
    private int lastTouch = 0;

    void Start() {
        if (Settings.Mode != GameMode.Cardbord) Destroy(this);
    }

    void Update() {
        int touching = (Input.touchCount > 0) ? 1 : 0;
        Down = ((touching != lastTouch) && (touching == 1));
        Up   = ((touching != lastTouch) && (touching == 0));
        lastTouch = touching;
    }
}
