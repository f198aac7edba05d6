/*
 * Builds lists of asteroid instances from prefabs for a caller to track and later destroy.
 * createAsteroidField scatters playable asteroids at z 0 with small random pushes and spins,
 * choosing size by level, while createBackgroundAsteroids scatters decorative ones at random
 * depth. Start checks that the three playable prefabs are assigned and, when generateStart is set,
 * makes one background batch around the origin.
 */
using UnityEngine;

public class AsteroidCreator : MonoBehaviour
{
    public GameObject smallAsteroid_;
    public GameObject mediumAsteroid_;
    public GameObject largeAsteroid_;
    public GameObject backgroundAsteroid_;

    public int backgroundAsteroidCount_ = 5;
    public int backgroundDistance_ = 200;
    public float largeProbability_ = 0.1f;
    public float mediumProbability_ = 0.3f;
    public int level1AsteroidCount = 10;
    public int level2AsteroidCount = 15;
    public int level3AsteroidCount = 15;
    public float maxRotate = 1f;
    public float maxMove = 10f;
    public bool generateStart;

    // Start is called before the first frame update
    void Start()
    {
        if ( smallAsteroid_ == null ||  mediumAsteroid_ == null || largeAsteroid_ == null ) {
            Debug.LogError("ASTEROID NOT SET: PLEASE SET ASTEROID PREFAB");
            return;
        }

        if (generateStart) {
            createBackgroundAsteroids(5, 100, new Vector3(0f, 0f, 0f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// x offsets are drawn from height and y offsets from width, both centred on position; level
    /// picks the count and which sizes may appear.
    /// </summary>
    public System.Collections.Generic.List<GameObject> createAsteroidField( int width, int height, Vector3 position, int level ) {
        System.Collections.Generic.List<GameObject> objects = new System.Collections.Generic.List<GameObject>();
        int count = 0;
        // Levels 0 and 1 both use level1AsteroidCount; any other level leaves count at 0 and
        // returns an empty list.
        switch (level) {
            case 0:
                count = level1AsteroidCount;
                break;
            case 1:
                count = level1AsteroidCount;
                break;
            case 2:
                count = level2AsteroidCount;
                break;
            case 3:
                count = level3AsteroidCount;
                break;

        }

        for ( int i = 0; i < count; ++i ) {
            // Integer Random.Range excludes the upper bound, so with height 100 x falls in
            // -50..49.
            int x = Random.Range(-height / 2, height / 2);
            int y = Random.Range(-width / 2, width / 2);
            Vector3 pos = new Vector3(x, y, 0f);
            // On level 0 an asteroid within 2 units of the field centre is skipped rather than
            // redrawn, so that field can end with fewer than count asteroids.
            if (level == 0 && Vector3.Distance(pos + position, position) < 2f) {
                print("Protected start position");
                continue;
            }
            
            float rotX = Random.Range(-maxRotate / 2, maxRotate / 2);
            float rotY = Random.Range(-maxRotate / 2, maxRotate / 2);
            float rotZ = Random.Range(-maxRotate / 2, maxRotate / 2);
            float moveX = Random.Range(-maxMove / 2, maxMove / 2);
            float moveY = Random.Range(-maxMove / 2, maxMove / 2);
            float rand = Random.Range(0f, 1f);

            GameObject asteroid = null;
            // One draw picks the size: with the defaults 0.1 and 0.3, on level 3 rand below 0.1
            // gives large, 0.1 to 0.4 medium and the rest small; on level 2 rand below 0.1 falls
            // through to small; levels 0 and 1 make only small ones.
            if ( level >= 3 && rand < largeProbability_ ) {
                asteroid = Object.Instantiate(largeAsteroid_);
            } else if ( level >= 2 && rand < largeProbability_ + mediumProbability_ && rand > largeProbability_) {
                asteroid = Object.Instantiate(mediumAsteroid_);
            } else {
                asteroid = Object.Instantiate(smallAsteroid_);
            }
            asteroid.transform.position = pos + position;
            // Each prefab needs a Rigidbody; force and torque are applied once here, at creation.
            asteroid.GetComponent<Rigidbody>().AddForce(new Vector3(moveX, moveY, 0));
            asteroid.GetComponent<Rigidbody>().AddTorque(new Vector3(rotX, rotY, rotZ));

            objects.Add(asteroid);
        }

        return objects;
                
    }

    public System.Collections.Generic.List<GameObject> createBackgroundAsteroids(int width, int height, Vector3 position)
    {
        System.Collections.Generic.List<GameObject> objects = new System.Collections.Generic.List<GameObject>();

        for (int i = 0; i < backgroundAsteroidCount_; ++i)
        {
            int x = Random.Range(-height / 2, height / 2);
            int y = Random.Range(-width / 2, width / 2);
            // Depth spreads background asteroids from z 0 to backgroundDistance_ - 1, off the z 0
            // plane the playable asteroids use.
            int z = Random.Range(0, backgroundDistance_);

            Vector3 pos = new Vector3(x, y, z);

            // Integer Random.Range gives whole degrees 0..359, used both as the starting
            // orientation and, divided by 10, as the spin torque.
            float rotX = Random.Range(0, 360);
            float rotY = Random.Range(0, 360);
            float rotZ = Random.Range(0, 360);
            float moveX = Random.Range(-maxMove / 2, maxMove / 2);
            float moveY = Random.Range(-maxMove / 2, maxMove / 2);
            float rand = Random.Range(0f, 1f);

            GameObject asteroid = Object.Instantiate(backgroundAsteroid_);
            asteroid.transform.position = pos + position;
            asteroid.transform.rotation = Quaternion.Euler(new Vector3(rotX, rotY, rotZ));
            // The push is a tenth of the playable range, so with maxMove 10 each axis gets between
            // -0.5 and 0.5.
            asteroid.GetComponent<Rigidbody>().AddForce(new Vector3(moveX/10, moveY/10, 0));
            asteroid.GetComponent<Rigidbody>().AddTorque(new Vector3(rotX/10, rotY/10, rotZ/10));

            objects.Add(asteroid);
        }

        return objects;

    }

}
