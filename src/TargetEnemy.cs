/*
 * Keeps a marker object pointed at the targeted plane among those tagged Team_B. TargetZap and
 * TargetZapBack step a stored index forward or back through a fresh search, wrapping at the ends.
 * When the target is retagged Trash, Update locks the nearest Team_B plane, or a Dummy object high
 * above if none remain. The marker then looks at its target every frame.
 */
using UnityEngine;

public class TargetEnemy : MonoBehaviour {

	public GameObject Target;
    GameObject[] enemies;
    /// <summary>
    /// Kept between calls while the list is fetched anew each time, so after planes are removed the
    /// same index can point at another plane.
    /// </summary>
    int targetIndex = 0;

	/// <summary>
	/// Returns the closest of enemies, or target with none.
	/// </summary>
	public static GameObject FindClosest(GameObject[] enemies, Vector3 position, GameObject target) {
 
        float distance = 1000000f;
        for (int i = 0; i < enemies.Length; i++)
        {
            float distVal = Vector3.Distance(position, enemies[i].transform.position);
            // With >=, the last of equally distant enemies wins. Anything farther than 1,000,000
            // is never picked.
            if (distance >= distVal)
            {
                distance = distVal;
                target = enemies[i];
            }

        }
        return target;
    }

	/// <summary>
	/// Returns the Dummy marker high above, made on first use.
	/// </summary>
	public static GameObject Dummy(GameObject target)
	{

		// Looked up by name, so the marker is created once and reused afterwards.
		if (GameObject.Find ("Dummy") == null) {

			GameObject marker = new GameObject();
			marker.name = "Dummy";
			marker.transform.position = new Vector3(
			                     0f,10000f,0f);

			target = marker;
		}

		else
			target = GameObject.Find ("Dummy");
		return target;
	}

    public void TargetZap()
    {
        enemies =
        GameObject.FindGameObjectsWithTag("Team_B");

        // Incremented before the check, so the first call from index 0 picks the second plane.
        // Past the end it wraps to 0. With no planes, Target stays as it was.
        targetIndex++;

        if (enemies.Length != 0)
        {

            if (enemies.Length > targetIndex)
            {
                Target = enemies[targetIndex];
            }

            else
            {
                targetIndex = 0;
                Target = enemies[targetIndex];
            }
        }

    }

    public void TargetZapBack()
    {
        enemies =
        GameObject.FindGameObjectsWithTag("Team_B");

        targetIndex--;

        if (enemies.Length != 0)
        {

            // An index below 0, or past a list that has shrunk, wraps to the last plane.
            if (0 <= targetIndex && targetIndex < enemies.Length)
            {
                Target = enemies[targetIndex];
            }

            else
            {

                targetIndex = enemies.Length - 1;
                Target = enemies[targetIndex];

            }
        }

    }

    /// <summary>
    /// Locks the closest Team_B plane. With none, Target becomes the Dummy marker.
    /// </summary>
    public void AssignTarget()
	{
			// This local list hides the field, so targetIndex and the stored list are left as they
			// were.
			GameObject[] enemies =
			GameObject.FindGameObjectsWithTag ("Team_B");
		
			if (enemies.Length != 0) {

			float distance = 1000000f;

			for (int i = 0; i < enemies.Length; i++)
			{
			    float distVal = 
				Vector3.Distance(transform.position,
				enemies[i].transform.position);

				if (distance >= distVal) {
							distance = distVal;
					Target = enemies[i];

				} 
			}

		} else {

			Target = Dummy (Target);

		}

	}

	void Update()
	{
			// PlaneDamage retags a knocked-out plane Trash. The Dummy never is, so it stays
			// targeted until a zap finds a plane.
			if(Target.tag == "Trash")
			AssignTarget();

			transform.LookAt (Target.transform);
	}
}
