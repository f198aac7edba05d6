/*
 * Spawns one prefab, chosen at random from scrapPrefab, at this object's position, using that
 * prefab's own rotation.
 */
using UnityEngine;

public class SpawnScrap : MonoBehaviour
{
    public GameObject[] scrapPrefab;
    
    public void InstantiateScrap()
    {
        // The integer Range excludes the upper bound, so any valid index is possible; the array
        // needs at least one entry.
        int randIndex = Random.Range(0, scrapPrefab.Length);
        Instantiate(scrapPrefab[randIndex], transform.position, scrapPrefab[randIndex].transform.rotation);
    }
}
