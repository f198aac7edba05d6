/*
 * Drives an automatic beam that, while in its working phase, picks the nearest asteroid or
 * Damageable collider inside shootRadius_ each frame and either mines or damages it, drawing the
 * LineRenderer from this object to the target. Update alternates between that working phase and a
 * rest phase of restDuration_ seconds in which the beam is hidden. getClosestObject feeds
 * mineClosest, which reports whether anything was hit, so only frames with a target count toward
 * mineDuration_.
 */
using UnityEngine;

public class AIShooter : MonoBehaviour {
    public float shootRadius_ = 10f;
    public float restDuration_ = 10f;
    public float mineDuration_ = 10f;

    private float mineCounter_ = 0;
    private float restCounter_ = 0;

    // Start is called before the first frame update
    void Start() {
        // Two vertices give the beam a start at this object and an end at the target, matching the
        // indices 0 and 1 set in mineClosest.
        GetComponent<LineRenderer>().SetVertexCount(2);
    }

    /// <summary>
    /// Returns false and hides the beam when nothing is in range, which tells Update not to count
    /// this frame as working time.
    /// </summary>
    bool mineClosest( float amount ) {
        amount *= 1.5f; // miner is 50% more effective than laser
        GameObject closest = getClosestObject();
        if (closest == null) {
            GetComponent<LineRenderer>().enabled = false;
            return false;
        }
        GetComponent<LineRenderer>().enabled = true;
        GetComponent<LineRenderer>().SetPosition(0, transform.position);
        GetComponent<LineRenderer>().SetPosition(1, closest.transform.position);
        // Asteroid-tagged targets must carry AsteroidBehaviour, while Damageable targets take
        // damage through a HealthSystem on themselves or a parent.
        if (closest.tag == "asteroid")
            closest.GetComponent<AsteroidBehaviour>().mine( amount );
        else if (closest.tag == "Damageable")
            closest.GetComponentInParent<HealthSystem>().TakeDamage( amount );
        return true;
    }

    // Update is called once per frame
    void Update() {
        float dTime = Time.deltaTime;
        // Once counted hit time exceeds mineDuration_, the beam stays hidden until rest time
        // exceeds restDuration_.
        if (mineCounter_ > mineDuration_) {
            GetComponent<LineRenderer>().enabled = false;
            restCounter_ += dTime;
            if (restCounter_ > restDuration_) {
                // Subtracting rather than zeroing carries the overshoot, so mineCounter_ at 10.02
                // with mineDuration_ 10 restarts at 0.02.
                restCounter_ -= restDuration_;
                mineCounter_ -= mineDuration_;
            }
        } else {
            if ( mineClosest( dTime ) ) {
                mineCounter_ += dTime;
            }
        }
    }

    GameObject getClosestObject() {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, shootRadius_);
        Collider closest = null;
        foreach (Collider c  in hitColliders) {
            // Skips the collider on this object itself.
            if ( c.GetComponent<Collider>() == GetComponent<Collider>() )
            {
                continue;
            }
            if (c.gameObject.tag != "asteroid" && c.gameObject.tag != "Damageable" )
            {
                continue;
            }
            if ( closest == null ) {
                closest = c;
            }
            // The first match compares with itself and is kept, and with <= a later collider at
            // the same distance replaces an earlier one.
            if ( Vector3.Distance( transform.position, c.transform.position ) <= 
                 Vector3.Distance( transform.position, closest.transform.position )
            ){
                closest = c;
            }
        }
        if (closest == null) {
            return null;
        }   

        return closest.gameObject;

    }
}
