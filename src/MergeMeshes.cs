/*
 * Bakes all child meshes into one mesh on this object's MeshFilter, then destroys the children.
 */
using UnityEngine;

public class MergeMeshes : MonoBehaviour {

	void Start () {
		Vector3 oldpos = transform.position;
		// Moving the parent to the origin without rotation makes the children's world matrices
		// equal their placement relative to the parent. The merged mesh therefore sits correctly
		// once the transform is restored.
		transform.position = Vector3.zero;
		Quaternion oldrot = transform.rotation;
		transform.rotation = Quaternion.identity;

		// GetComponentsInChildren also returns this object's own MeshFilter, so its current mesh
		// is merged too.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];

		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		}

		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.SetActive(true);

		// The children are no longer needed, since their geometry now lives in the combined mesh.
		for(int i = transform.childCount - 1; i >= 0; i--)
			Destroy(transform.GetChild(i).gameObject);

		transform.position = oldpos;
		transform.rotation = oldrot;
	}
}
