/*
 * Colors a renderer's material slots from the shared Settings.Paints palette at Start. Slots
 * flagged in SkipIndex keep their material. Every other slot gets color Paints[Paint +
 * PaintIndex[i]], plus a _NS value in high quality. In high quality, paints 4, 6, 14 and 16 first
 * swap the PaintIndex 0 slots for AltMaterials. Paints 6 and 16 also set _IV.
 */
using UnityEngine;

public class PlaneMaterials : MonoBehaviour {

    public int Paint;

    public int[] SkipIndex;
    public int[] NormalSign;
    public int[] PaintIndex;

    public Material[] AltMaterials;

    public bool Lowquality;

	void Start ()
    {
		
		// The swap runs before coloring, so the swapped-in materials receive the colors too.
		if(Paint == 4 || Paint == 6 || Paint == 14 || Paint == 16)
        {
            if(!Lowquality)
            changeMaterial();
        }

        // SkipIndex, NormalSign and PaintIndex need at least as many entries as the renderer has
        // materials.
        for(int i = 0; i < GetComponent<Renderer>().materials.Length; i++)
        {
            if(SkipIndex[i] == 0)
            {
                GetComponent<Renderer>()
                .materials[i].color =
                Settings.Paints[Paint + PaintIndex[i]];

                if (!Lowquality)
                    GetComponent<Renderer>()
                    .materials[i].SetInt(
                    "_NS", NormalSign[i]);

                if (Paint == 6 || Paint == 16)
                {
                    GetComponent<Renderer>()
                    .materials[i].SetInt(
                    "_IV", 1);
                }
            }

        }
	}

    void changeMaterial()
    {
        Material[] tempMat
            = GetComponent<Renderer>().materials;

        // m counts alternates used, so AltMaterials needs one entry per unskipped slot with
        // PaintIndex 0, in slot order.
        int m = 0;

        for (int i = 0; i < tempMat.Length; i++)
        {
            if (SkipIndex[i] == 0)
                if (PaintIndex[i] == 0)
                {
                    tempMat[i] = AltMaterials[m];
                    m++;
                }
        }
        // Renderer.materials hands back an array, so assigning it back is what applies the swaps.
        GetComponent<Renderer>().materials = tempMat;
    }

}
