/*
 * Each frame sets every target's scale to (-1,1,1) while the toggle is on, or to (1,1,1)
 * otherwise, overwriting any y and z scale.
 */
using UnityEngine.UI;
using UnityEngine;

public class ToggleScale : MonoBehaviour
{
    public Toggle ToggleMirror;
    
    public Transform[] Targets;

    // Update is called once per frame
    void Update()
    {
        float s = ToggleMirror.isOn ? -1 : 1;

        foreach (Transform Target in Targets)
        {
            Target.localScale = new Vector3(s, 1, 1);
        }
    }
}
