/*
 * When it hits an object tagged "Damageable", heals the HealthSystem on that object or one of its
 * parents by a random amount, plays a repair particle and destroys itself.
 */
using UnityEngine;

public class Scrap : MonoBehaviour
{
    public float maxRepairValue;
    public float minRepairValue;
    [SerializeField] ParticleSystem repairParticle;

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.CompareTag("Damageable"))
        {
            // The float overload of Random.Range picks a value between minRepairValue and
            // maxRepairValue, both ends included.
            other.transform.GetComponentInParent<HealthSystem>().Repair(Random.Range(minRepairValue,maxRepairValue));
            Instantiate(repairParticle, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
