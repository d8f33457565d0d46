/*
 * Builds one mesh of camera-facing billboard quads from a field of cloud clusters. Start places
 * randomly yawed copies of cloudClusterMesh at points taken from clusterPointsMesh, merges them,
 * and swaps every merged vertex for a quad with its own random roll, scale and texture frame. Each
 * Update re-aims all quads at the player and rewrites corners and normals. When the player has
 * gone another OffsetLimit from the origin, billboards beyond the field's border are shifted
 * first.
 */
using UnityEngine;

public class Cloud_ParticleSystem : MonoBehaviour 
{
	public static Vector3[] quadCoordinates;
	public int Quantity;
	public int OffsetLimit;
	private int distanceClock = 0;

	private float cloudFieldBorder;

	private Vector3[] particleVertices;
	private Vector3[] particleNormals;

	private int[][] billboardQuad;
	private Vector3[] billboardPosition;
	private Vector3[] billboardNormal;
	private Quaternion[] billboardRotation;

	private int[] billboardScale;
	
	public Mesh clusterPointsMesh;
	public Mesh cloudClusterMesh;
	public Material BillboardMaterial;
	
	void Awake () 
	{
		// Entries 0–3 are the corners of a 2×2 quad in its own plane; entries 4–7 are the same
		// corners tilted slightly toward +z and normalized, used only to bend each corner's
		// normal.
		quadCoordinates = new Vector3[8];
		quadCoordinates[0] = new Vector3(-1,  1, 0);
		quadCoordinates[1] = new Vector3( 1,  1, 0);
		quadCoordinates[2] = new Vector3(-1, -1, 0);
		quadCoordinates[3] = new Vector3( 1, -1, 0);

		quadCoordinates[4] = Vector3.Normalize(new Vector3(-1,  1, 0.1f));
		quadCoordinates[5] = Vector3.Normalize(new Vector3( 1,  1, 0.1f));
		quadCoordinates[6] = Vector3.Normalize(new Vector3(-1, -1, 0.1f));
		quadCoordinates[7] = Vector3.Normalize(new Vector3( 1, -1, 0.1f));
	}
	
	void Start ()
	{
		Quantity = Settings.Clouds;

		if(Quantity <= 0)
		{
			Destroy(gameObject);
		}

		Vector3[] clusterPoints = clusterPointsMesh.vertices;
		MeshFilter[] filter = new MeshFilter[Quantity];
		Vector3[] point = new Vector3[Quantity];

		for (int i=0; i<Quantity; i++)
		{
			// The integer step spreads picks over the vertex list, e.g. 100 vertices and Quantity
			// 8 give step 12 and indices 0, 12, …, 84.
			point[i] = clusterPoints[i * (clusterPoints.Length/Quantity)];

			GameObject gameObj = new GameObject();

			gameObj.transform.parent = gameObject.transform;
			gameObj.transform.position = point[i];
			gameObj.transform.localEulerAngles = new Vector3(0,Random.Range(0,359),0);
			filter[i] = gameObj.AddComponent<MeshFilter>();
			filter[i].mesh = cloudClusterMesh;
		}

		for (int i=0; i<point.Length; i++)
		{
			// cloudFieldBorder ends as the largest distance of any chosen point from the origin;
			// offsetClouds moves only billboards beyond it.
			if(point[i].magnitude > cloudFieldBorder)
			{
				cloudFieldBorder = point[i].magnitude;
			}
		}

		CombineInstance[] combine = new CombineInstance[filter.Length];

		for (int i=0; i<Quantity; i++)
		{
			combine[i].mesh = filter[i].sharedMesh;
			combine[i].transform = filter[i].transform.localToWorldMatrix;
			Destroy(filter[i].gameObject);
		}

		MeshFilter cloudFilter = gameObject.AddComponent<MeshFilter>();
		cloudFilter.mesh = new Mesh();
		cloudFilter.mesh.CombineMeshes(combine);

		particleVertices = new Vector3[cloudFilter.mesh.vertices.Length*4];
		particleNormals = new Vector3[cloudFilter.mesh.vertices.Length*4];
		int[] triangles = new int[cloudFilter.mesh.vertices.Length*6];
		Vector2[] texCoords = new Vector2[cloudFilter.mesh.vertices.Length*4];

		billboardQuad = new int[cloudFilter.mesh.vertices.Length][];
		billboardPosition = new Vector3[cloudFilter.mesh.vertices.Length];
		billboardNormal = new Vector3[cloudFilter.mesh.vertices.Length];
		billboardRotation = new Quaternion[cloudFilter.mesh.vertices.Length];

		billboardScale = new int[cloudFilter.mesh.vertices.Length];

		for (int i=0; i<cloudFilter.mesh.vertices.Length; i++)
		{
			billboardQuad[i] = new int[4];

			billboardPosition[i] = cloudFilter.mesh.vertices[i];
			billboardNormal[i] = cloudFilter.mesh.normals[i];

			Quaternion randomRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(0,360)));
			billboardRotation[i] = reflexiveLookAt(billboardPosition[i], randomRotation);

			billboardScale[i] = Random.Range(600,1200);

			// quadCoordinates.Length/2 is 4, so only the plain corners become vertices and merged
			// vertex i owns vertices i*4 to i*4+3.
			for (int j=0; j<quadCoordinates.Length/2; j++)
			{
				particleVertices[i*4+j] = cloudFilter.mesh.vertices[i] + quadCoordinates[j];
				billboardQuad[i][j] = i*4+j;
				particleNormals[i*4+j] = cloudFilter.mesh.normals[i];
			}

			// Two triangles per quad, (0,1,2) and (2,1,3) relative to i*4, fill the six index
			// slots reserved per vertex.
			triangles[i*6] = i*4;
			triangles[i*6+1] = triangles[i*6+4] = i*4+1;
			triangles[i*6+2] = triangles[i*6+3] = i*4+2;
			triangles[i*6+5] = i*4+3;

			// Picks one of three frames laid side by side in the texture; frame 2 gives u from 2/3
			// to 1.
			int frame = Random.Range(0,3);
			Vector2 offset = new Vector2(frame/3.0f, 0);

			texCoords[i*4] = new Vector2(0.0f,1.0f) + offset;
			texCoords[i*4+1] = new Vector2((float)1/3,1.0f) + offset;
			texCoords[i*4+2] = new Vector2(0.0f,0.0f) + offset;
			texCoords[i*4+3] = new Vector2((float)1/3,0.0f) + offset;
		}

		cloudFilter.mesh = new Mesh();

		cloudFilter.mesh.vertices = particleVertices;
		cloudFilter.mesh.triangles = triangles;
		cloudFilter.mesh.normals = particleNormals;
		cloudFilter.mesh.uv = texCoords;

		MeshRenderer cloudRenderer = gameObject.AddComponent<MeshRenderer>();
		// The brightness factor runs from 2 at DayTime 0 to 0.75 at DayTime 1, applied to a colour
		// blended from Environment[1] toward Environment[6].
		BillboardMaterial.SetColor("_ColorBase", (2-Settings.DayTime*1.25f)*Color.Lerp(Settings.Environment[1], Settings.Environment[6],Settings.DayTime));

		cloudRenderer.material = BillboardMaterial;
	}
	
	void updateClouds ()
	{
		for (int i=0; i<billboardPosition.Length; i++)
		{
			billboardRotation[i] = reflexiveLookAt(billboardPosition[i], billboardRotation[i]);

			for (int j=0; j<quadCoordinates.Length/2; j++)
			{
				// Corner = centre + rotated unit corner × scale, so a scale of 600 gives a quad
				// 1200 units wide.
				particleVertices[billboardQuad[i][j]] = billboardPosition[i] + (billboardRotation[i]*quadCoordinates[j] * billboardScale[i]);
				particleNormals[billboardQuad[i][j]] = Vector3.Normalize(billboardRotation[i]*quadCoordinates[j+4]+billboardNormal[i]);
			}
		}

		GetComponent<MeshFilter>().mesh.vertices = particleVertices;
		GetComponent<MeshFilter>().mesh.normals = particleNormals;
	}

	void offsetClouds ()
	{
		for (int i=0; i<billboardPosition.Length; i++)
		{
			if(billboardPosition[i].magnitude > cloudFieldBorder)
			{
				// Only x and z change, and distanceClock is at least 1 here; the shifted positions
				// reach the mesh through updateClouds later in the same Update.
				billboardPosition[i] -= 2*(new Vector3(billboardPosition[i].x,0,billboardPosition[i].z)-new Vector3(PlanePosition.PositionMemory.x,0,PlanePosition.PositionMemory.z)/distanceClock);
			}
		}
		GetComponent<MeshFilter>().mesh.vertices = particleVertices;
	}

	Quaternion reflexiveLookAt (Vector3 origin, Quaternion orientation)
	{
		// Forward points from the player to the billboard's world position, which needs the clouds
		// to have a parent (GameSetup parents them to the ground); up comes from the given
		// orientation, keeping the roll.
		return Quaternion.LookRotation(Vector3.Normalize(origin + transform.parent.position - GameManager.Player1.transform.position), orientation*new Vector3(0,1,0));
	}

	void Update ()
	{
		// Fires once per OffsetLimit band: with OffsetLimit 1000 and clock 0, a distance of 1500
		// passes and raises the clock to 1; the next trigger needs more than 2000.
		if((PlanePosition.PositionMemory.magnitude - distanceClock * OffsetLimit) > OffsetLimit)
		{
			distanceClock++;
			offsetClouds();

			Debug.Log("Offset Billboards");
		}

		updateClouds ();
	}
}
