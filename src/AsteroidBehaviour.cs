/*
 * Holds an asteroid's resource payload and reacts to mining, collisions and capture. Unless
 * spawnedByPlayer is set, Start replaces the serialized payload with a random pick from each value
 * array. mine drains a small miningHealth pool and deactivates the asteroid once it drops below
 * zero. Hitting a Damageable deals damage, hitting an Enemy makes it drop scrap, and entering an
 * AsteroidCatcher trigger credits the payload to the catcher's PlayerResources, closes its jaws
 * and deactivates the asteroid.
 */
using UnityEngine;

public class AsteroidBehaviour : MonoBehaviour
{
    [SerializeField] private int magmaValue;
    [SerializeField] private int metalValue;
    [SerializeField] private int pMetalValue;
    [SerializeField] private int damageDoneOnCollision;
    [SerializeField] private ParticleSystem poofParticle;
    [SerializeField] private ParticleSystem explosionParticle;

    [SerializeField] private int[] magmaValues;
    [SerializeField] private int[] metalValues;
    [SerializeField] private int[] pMetalValues;

    [SerializeField] private bool spawnedByPlayer;

    public bool win_ = false;
    private float miningHealth = 2f;

    void Update()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!spawnedByPlayer)
        {
            magmaValue = GetRandomDropValues(magmaValues);
            metalValue = GetRandomDropValues(metalValues);
            pMetalValue = GetRandomDropValues(pMetalValues);
        }
        
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so an array of length 3 yields index 0, 1 or
    /// 2; each array needs at least one value.
    /// </summary>
    private int GetRandomDropValues(int[] _array)
    {
        int _randIndex = Random.Range(0, _array.Length);
        return _array[_randIndex];
    }

    public void mine( float amount ) {
        miningHealth -= amount;
        // The test is strictly below zero, so with the starting 2 and AIShooter's 1.5 per second,
        // a little over 1.33 seconds of beam time removes the asteroid.
        if ( miningHealth < 0f ) {
            gameObject.SetActive(false);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // An asteroid with win_ set passes a Damageable without hurting it or vanishing.
        if (other.collider.CompareTag("Damageable") && !win_)
        {
            other.gameObject.GetComponent<HealthSystem>().TakeDamage(damageDoneOnCollision);
            Instantiate(poofParticle, transform.position, transform.rotation);
            gameObject.SetActive(false);

            Debug.Log("Oh noes :(");
        }

        // The enemy is deactivated while this asteroid stays active.
        if (other.collider.CompareTag("Enemy"))
        {
            other.gameObject.GetComponent<SpawnScrap>().InstantiateScrap();
            Instantiate(explosionParticle, transform.position, transform.rotation);

            other.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("AsteroidCatcher"))
        {
            if (win_)
            {
                print("We win!");
                FindObjectOfType<UiManager>().ShowWinScreen();
            }
            Debug.Log("We caught an asteroid!");

            // The catcher trigger's grandparent must carry PlayerResources; the payload is
            // credited even when win_ is set.
            var _resources = other.transform.parent.parent.GetComponent<PlayerResources>();
            _resources.MagmaStored += magmaValue;
            _resources.CommonMetalStored += metalValue;
            _resources.PreciousMetalStored += pMetalValue;
            other.GetComponent<Jaws>().CloseJaws();

            Instantiate(poofParticle, transform.position, transform.rotation);

            gameObject.SetActive(false);
        }
    }
}
