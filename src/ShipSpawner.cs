/*
 * Creates a batch of ship instances scattered at random around a position, with the number taken
 * from a per-level count. createShips returns the new objects to the caller and does not keep them
 * itself. Each ship prefab must carry a ShipMovement component, whose setDirection gives it a
 * random heading.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipSpawner : MonoBehaviour
{
    public GameObject ship_ = null;

    public int level0ShipCount = 0;
    public int level1ShipCount = 2;
    public int level2ShipCount = 4;
    public int level3ShipCount = 5;

    private int maxRotation_ = 360;

    void Start()
    {
        if (ship_ == null) {
            Debug.LogError("SET SHIP FOR SHIPSPAWNER");
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public List<GameObject> createShips(Vector2 min, Vector2 max, Vector3 position, int level) {
        // With no prefab set, an empty list is returned, so callers can still iterate the result.
        if (ship_ == null) {
            Debug.LogError("SET SHIP FOR SHIPSPAWNER");
            return new List<GameObject>();
        }

        // Set count of ships per level
        int shipCount = 0;
        // Levels outside 0 to 3 keep shipCount at 0 and produce an empty list.
        switch (level) {
            case 0:
                shipCount = level0ShipCount;
                break;
            case 1:
                shipCount = level1ShipCount;
                break;
            case 2:
                shipCount = level2ShipCount;
                break;
            case 3:
                shipCount = level3ShipCount;
                break;
        }

        List<GameObject> ships = new List<GameObject>();
        for (int i = 0; i < shipCount; i++) {
            float x = Random.Range(min.x, max.x);
            float y = Random.Range(min.y, max.y);
            // maxRotation_ is an int, so the integer Random.Range is used, which excludes the
            // upper bound: headings are whole degrees from -360 to 359.
            float rotation = Random.Range(-maxRotation_, maxRotation_);
            
            GameObject newShip = Instantiate<GameObject>(ship_);
            // The random x and y are offsets from position; with min (-5,-5), max (5,5) and
            // position (10,0,2), a ship lands within x 5 to 15 and y -5 to 5, at z 2.
            newShip.transform.position = new Vector3(x, y, 0) + position;
            newShip.GetComponent<ShipMovement>().setDirection(new Vector3(0, 0, rotation));
            ships.Add(newShip);
        }

        return ships;
    }
}
