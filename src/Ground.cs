/*
 * Keeps the ground object still and scrolls its texture against the player's movement each physics
 * step, so the plane seems to travel over it.
 */
using UnityEngine;

public class Ground : MonoBehaviour 
{
	public float Size;

	private PlanePosition referenceSource;
	private Renderer GroundRenderer;
	private Vector2 texOffset;
	private float textureScale;

	void Start () 
	{
		transform.parent = null;
		referenceSource = GameManager.Player1.GetComponent<PlanePosition>();
		GroundRenderer = GetComponent<Renderer>();
		GroundRenderer.material.SetFloat("_Intensity",1-Settings.DayTime*0.5f);
		texOffset = Vector2.zero;
		// UV per world unit: tiling 10, Size 100 and x scale 2 give 0.05.
		textureScale = GroundRenderer.material.GetTextureScale("_MainTex").x/(Size*transform.localScale.x);
	}

	void FixedUpdate () 
	{
		texOffset = new Vector2(texOffset.x + referenceSource.PositionDelta.x, texOffset.y + referenceSource.PositionDelta.z);

		GroundRenderer.material.SetTextureOffset("_MainTex", texOffset*-textureScale);
	}
}
