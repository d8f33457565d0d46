/*
 * Writes one readout of the player's plane into the TextMesh or UI Text on this object. Parameters
 * selects RPM (0), height (1) or forward speed (2). The value is multiplied by Factor, rounded to
 * an integer and followed by Unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Instruments : MonoBehaviour 
{
	GameObject Plane;
	[Range(0, 2)]
	public int Parameters;
	public float Factor;
	public string Unit;
	
	int output;

	void Start () 
	{
		Plane = GameManager.Player1;
	}

	void RPM() 
	{
		// RPM is shown as a magnitude, so negative RPM reads positive.
		output = (int)Mathf.Round((Mathf.Abs(Plane.GetComponent<PlaneSimulation>().RPM)*Factor));
		if (GetComponent<TextMesh>() != null) GetComponent<TextMesh>().text = output.ToString()+"\n"+Unit;
		if (GetComponent<Text>() != null) GetComponent<Text>().text = output.ToString()+"\n"+Unit;
	}

	void Height()
	{
		output = (int)Mathf.Round(Plane.transform.position.y*Factor);
		// On a TextMesh, height and speed keep value and unit on one line, while UI Text always
		// breaks the line.
		if (GetComponent<TextMesh>() != null) GetComponent<TextMesh>().text = output.ToString()+" "+Unit;	
		if (GetComponent<Text>() != null) GetComponent<Text>().text = output.ToString()+"\n"+Unit;
	}

	void Speed()
	{
		output = (int)Mathf.Round(Plane.GetComponent<PlaneSimulation>().Speed.z * Factor);
		if (GetComponent<TextMesh>() != null) GetComponent<TextMesh>().text = output.ToString()+" "+Unit;	
		if (GetComponent<Text>() != null) GetComponent<Text>().text = output.ToString()+"\n"+Unit;
	}

	void Update () 
	{
		switch (Parameters)
		{
			case 0:
			RPM();
			break;

			case 1:
			Height();
			break;

			case 2:
			Speed();
			break;

			default:
			break;
		}
	}
}
