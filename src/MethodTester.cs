using UnityEngine;
using UnityEngine.Events;

public class MethodTester : MonoBehaviour {
    public string TriggerKey;
    public UnityEvent TestMethods;
	// Update is called once per frame
	void Update () {
        // TriggerKey must be a valid Unity key name, or Input.GetKeyDown throws every frame.
        if (Input.GetKeyDown(TriggerKey)) TestMethods.Invoke();
    }
}
