/*
 * Fires a player asteroid when Space is pressed, spending one unit of magma from the linked
 * PlayerResources per shot. SpawnAsteroid instantiates the prefab at the spawn transform, clears
 * its drag and pushes it along spawnDirection scaled by launchVelocity in the clone's own local
 * frame.
 */
using UnityEngine;
using System.Collections;

public class AsteroidLauncher : MonoBehaviour
{
    [SerializeField] private GameObject asteroidPrefab;
    [SerializeField] private Transform asteroidSpawnPosition;
    [SerializeField] private PlayerResources _playerResources;
    [SerializeField] private float launchVelocity;
    [SerializeField] private Vector3 spawnDirection;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (_playerResources.MagmaStored > 0)
            {
                StartCoroutine(SpawnAsteroid());
                _playerResources.MagmaStored--;
            }

            // Checked after spending, so the message also appears on the shot that uses the last
            // unit.
            if (_playerResources.MagmaStored <= 0)
            {
                Debug.Log("Not enough magma fool!");
            }
        }
    }

    IEnumerator SpawnAsteroid()
    {
        Rigidbody asteroidClone;

        asteroidClone = Instantiate(asteroidPrefab, asteroidSpawnPosition.position, asteroidSpawnPosition.transform.rotation).GetComponent<Rigidbody>();
        // With no drag the launched asteroid keeps its speed instead of slowing.
        asteroidClone.drag = 0;
        asteroidClone.AddRelativeForce(spawnDirection * launchVelocity);

        yield return new WaitForSeconds(1.5f);
    }
}
