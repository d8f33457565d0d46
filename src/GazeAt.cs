/*
 * Casts a ray forward from this object each physics step and places a cursor at the hit point.
 * When the hit is on the GetInput layer, it marks that object's GazeInput as gazed at and tints
 * the cursor yellow.
 */
using UnityEngine;

public class GazeAt : MonoBehaviour
{
    public GameObject Cursor;
    public LayerMask Default;
    public LayerMask GetInput;
    Vector3 origin;
    RaycastHit Focus;
    Renderer cursorRend;

    void Start()
    {
        cursorRend = GameObject.Find("Cursor_Geo").GetComponent<Renderer>();
        origin = Cursor.transform.localPosition;
    }

    void FixedUpdate()
    {
        // The cursor is reset to its start offset and to white first, so it falls back there
        // whenever nothing is hit.
        Cursor.transform.localPosition = origin;
        cursorRend.material.SetColor("_Color", Color.white);

        if (Physics.Raycast(transform.position, transform.rotation * new Vector3(0, 0, 1), out Focus, Default | GetInput))
        {
            if (Focus.collider.gameObject.layer == LayerMask.NameToLayer("GetInput"))
            {
                Cursor.transform.position = Focus.point;
                Focus.collider.GetComponent<GazeInput>().GazedAt = true;
                cursorRend.material.SetColor("_Color", Color.yellow);
            }
            else
            {
                Cursor.transform.position = Focus.point;
            }
        }
    }
}
