/*
 * Animates a plane's propeller from the RPM of the PlaneSimulation two levels up the hierarchy.
 * Below 100 RPM it shows the solid propeller and turns it by RPM/60*360 degrees per second. Above
 * 100 RPM it shows the rotating model and passes a _Revolution value to its material. At exactly
 * 100 RPM both are hidden.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlaneEngine : MonoBehaviour {
  
    public GameObject Propeller,
                        rotatingPropeller;

    float RevolutionsPerMinute;
    Renderer propellerRender;

	void Awake () {

        propellerRender = rotatingPropeller.GetComponent<Renderer>();
   
    }

    void Update() {

        RevolutionsPerMinute =
        transform.parent.parent.GetComponent
            <PlaneSimulation>().RPM;

        // The fractional part of the time, so value wraps every second. For example, 1200 RPM at
        // 0.5 s gives 10.
        float time =
            Time.time -
            Mathf.Floor(Time.time);

        float value =
            time * RevolutionsPerMinute / 60;

        Propeller.SetActive
            (RevolutionsPerMinute < 100);

        rotatingPropeller.SetActive
            (RevolutionsPerMinute > 100);

        if (RevolutionsPerMinute < 100)
            Propeller.transform.localEulerAngles += 
                new Vector3(0, 0, -RevolutionsPerMinute / 60 * 
                Time.deltaTime * 360);
              
        else propellerRender.material.
                SetFloat("_Revolution", value);
    }
}
