/*
 * Picks a paint index at Start and gives it to every PlaneMaterials on this object or its
 * children.
 */
using UnityEngine;

public class PlanePaint : MonoBehaviour {

    public bool Allies;
    public bool Player;

	void Start () {

        // Picks an even index in the first half of the palette; enemies add half the length.
        // Example with 20 paints: integer Random.Range(0, 5) gives 0 to 4, doubled to 0 to 8, and
        // 10 to 18 for enemies.
        int team = Mathf.RoundToInt
            (Random.Range(0, Settings.Paints.Length / 4)) * 2;

        if (!Allies)
            team += Mathf.RoundToInt(Settings.Paints.Length / 2);


        int skin = Player ? Settings.PlayerPaint : team;

        PlaneMaterials[] mat =
            GetComponentsInChildren<PlaneMaterials>();

        foreach (PlaneMaterials m in mat)
            m.Paint = skin;

	}

}
