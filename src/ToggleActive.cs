/*
 * Each frame shows or hides Target to match the toggle's isOn state.
 */
using UnityEngine.UI;
using UnityEngine;

public class ToggleActive : MonoBehaviour
{
    public Toggle ToggleSelection;
    public GameObject Target;

    void Update()
    {
        Target.SetActive(ToggleSelection.isOn);
    }
}
