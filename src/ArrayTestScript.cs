/*
 * Writes three float properties into the shared material on wake, so every renderer using that
 * material is affected.
 */
using UnityEngine;

public class ArrayTestScript : MonoBehaviour
{
    private void Awake()
    {
        Material materialClone = GetComponent<Renderer>().sharedMaterial;
        materialClone.SetFloat("myarray0", 1);
        materialClone.SetFloat("myarray1", 1);
        materialClone.SetFloat("myarray2", 0);
    }
}
