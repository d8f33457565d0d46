/*
 * Applies collision damage to a plane's parts and knocks the plane out of play. On each collision,
 * the collider of the first contact decides whether a Wing, Gear, Body or PlaneEngine was hit. A
 * bullet hit, recognised by the bullet clone names, costs one health point, plays a hit sound and
 * stops the bullet; other impacts break or crash the part depending on impulse. Disabling scores
 * the plane, retags it Trash and turns off its AI or player controller, once per plane. Falling
 * below y -1 does the same.
 */
using UnityEngine;

public class PlaneDamage : MonoBehaviour {

    private bool disabled;
    private float volume;

    private void Awake()
    {
        // Layer 8 stops colliding with layers 0 and 9, and layers 9 and 10 ignore each other. Wing
        // moves a detached wing to layer 8.
        Physics.IgnoreLayerCollision(0, 8, true);
        Physics.IgnoreLayerCollision(9, 8, true);
        Physics.IgnoreLayerCollision(9, 10, true);
        // SFX is divided by 100 into an AudioSource volume, so 100 plays at full volume.
        volume = Settings.SFX / 100f;
    }

    /// <summary>
    /// The disabled flag keeps the score from changing more than once per plane on repeated hits.
    /// EditScore receives the tag before it is replaced with Trash.
    /// </summary>
    void disable()
    {
        if(!disabled)
        {
            GameManager.EditScore(gameObject.tag);
            gameObject.tag = "Trash";
            if(GetComponent<PlaneAI>() != null)
            GetComponent<PlaneAI>().enabled = false;
            else
            GetComponent<PlaneController>().enabled = false;
            disabled = true;
        }
    }
    void OnCollisionEnter(Collision C)
    {

        GameObject childT =
            C.contacts[0].thisCollider.gameObject;

        if(childT.GetComponent<Wing>() != null)
        {
            // Any non-bullet contact sets wing health to 0, whatever its impulse. Wing then
            // detaches itself on its next Update.
            if(C.transform.name == "FX_Bullet_HQ(Clone)" ||
                C.transform.name == "FX_Bullet_LQ(Clone)")
                {
                childT.GetComponent<Wing>().Health--;
                // Integer Random.Range excludes the top value, so this picks clips 10 to 14.
                AudioSource.PlayClipAtPoint(
                    Audio.SoundLibrary[Random.Range(10,15)],
                    C.contacts[0].point, 
                    volume / 2);

                    C.transform.GetComponent<Rigidbody>()
                    .velocity = Vector3.zero;
                }

                else childT.GetComponent<Wing>().Health = 0;

                // A wing at zero or less health plays the break sound on this hit and on every
                // later hit that reaches this point.
                if (childT.GetComponent<Wing>().Health <= 0)
                AudioSource.PlayClipAtPoint(
                    Audio.SoundLibrary[8],
                    C.contacts[0].point, 
                    volume);

        }

        if (childT.GetComponent<Gear>() != null)
        {
            if (C.transform.name == "FX_Bullet_HQ(Clone)" ||
                C.transform.name == "FX_Bullet_LQ(Clone)")
            {
                childT.GetComponent<Gear>().Health--;
                AudioSource.PlayClipAtPoint(
                    Audio.SoundLibrary[Random.Range(10, 15)],
                    C.contacts[0].point,
                volume / 2);

                C.transform.GetComponent<Rigidbody>()
                .velocity = Vector3.zero;
            } 
            else if (C.impulse.magnitude > 1000)
                childT.GetComponent<Gear>().Health = 0;

            
        }


        if ( childT.GetComponent<Body>() != null)
        {

            if (C.transform.name == "FX_Bullet_HQ(Clone)" ||
                C.transform.name == "FX_Bullet_LQ(Clone)")
            {
                childT.GetComponent<Body>().BodyHealth--;
                AudioSource.PlayClipAtPoint(
                    Audio.SoundLibrary[Random.Range(10, 15)],
                    C.contacts[0].point,
                    volume / 2);

                C.transform.GetComponent<Rigidbody>()
                .velocity = Vector3.zero;

                // Bullets disable the plane once body health reaches 0. Non-bullet impacts over
                // 1000 zero the health, impacts over 500 call Crash, and both of these disable the
                // plane.
                if(childT.GetComponent<Body>().BodyHealth <= 0)
                {
                    disable();
                }
            }
            else if (C.impulse.magnitude > 1000)
            {
                childT.GetComponent<Body>().BodyHealth = 0;
                disable();
            }

            else if (C.impulse.magnitude > 500)
            {
                childT.GetComponent<Body>().Crash();
                disable();
            }
                             
            
        } 


        if ( childT.GetComponent<PlaneEngine>() != null)
        {

            if ( C.transform.name == "FX_Bullet_HQ(Clone)" ||
                 C.transform.name == "FX_Bullet_LQ(Clone)")
            {
                // Engine bullet hits are passed to the parent's Body. Their sound is one of clips
                // 16 to 20.
                childT.transform.parent
                    .GetComponent<Body>().EngineHit();

                AudioSource.PlayClipAtPoint(
                    Audio.SoundLibrary[Random.Range(16, 21)],
                    C.contacts[0].point,
                    volume / 2);

                C.transform.GetComponent<Rigidbody>()
                .velocity = Vector3.zero;
            }

            else
            {
                // Any non-bullet contact with the engine crashes the plane.
                childT.transform.parent
                    .GetComponent<Body>().Crash();
                disable();
            }


        }


    }

    void Update()
    {
        // Dropping below y = -1 counts the plane as destroyed.
        if(transform.position.y < -1)
        {
            disable();
        }
    }

}
