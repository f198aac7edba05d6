/*
 * Streams the world in square cells around the player. Start builds a mapSize_ by mapSize_ grid of
 * Field records whose level grows with distance from the centre cell, then fills the cells around
 * the player's start. Every fieldCheckInterval_ seconds Update converts the player position to
 * grid indices, generates asteroids and ships for each inactive cell in the 3 by 3 block around
 * it, adds background asteroids in a wider square, and destroys cells on a ring destroydistance
 * away and background on a ring backgroundAreaSize away. Field is a struct, so each change is
 * copied out, edited and written back to the grid.
 */
using System.Collections.Generic;
using UnityEngine;

// Top level gameobject that creates the background etc
public class GeneralSpawner : MonoBehaviour
{
    /// <summary>
    /// fieldSize_ is one cell's width in world units and mapSize_ the number of cells per side; the
    /// centre cell sits at the world origin.
    /// </summary>
    public int fieldSize_ = 100;
    public int mapSize_ = 1000;
    /// <summary>
    /// Indexed as [x][y], matching the argument order used by every helper below.
    /// </summary>
    private List<List<Field>> fields_ = new List<List<Field>>();
    private Vector3 zeroPosition_ = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// These four distances are counted in cells, from the player's cell or from the grid centre.
    /// </summary>
    public int backgroundAreaSize = 5;
    public int destroydistance = 2;
    public int level2Distance = 2;
    public int level3Distance = 5;

    /// <summary>
    /// Cells are rechecked at this interval rather than every frame.
    /// </summary>
    private float fieldCheckInterval_ = 1f;
    public GameObject player_;
    private float checkCounter_ = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (player_ == null)
        {
            Debug.LogError("PLAYER NOT SET: PLEASE SET PLAYER OBJECT");
            return;
        }

        // very simple creation of fields
        for (int i = 0; i < mapSize_; ++i)
        {
            fields_.Add(new List<Field>());

            for (int j = 0; j < mapSize_; ++j)
            {
                // With mapSize_ 1000, level2Distance 2 and level3Distance 5, cell (500, 500) gets
                // 0, cells 499..501 on both axes get 1, cells 496..504 get 2 and all others 3.
                int level = 3;

                // set zeroposition to level 1
                if (i == mapSize_ / 2 && j == mapSize_ / 2)
                {
                    level = 0;
                }
                // set some fields to level 2
                else if (i < mapSize_ / 2 + level2Distance && 
                    i > mapSize_ / 2 - level2Distance &&
                    j < mapSize_ / 2 + level2Distance &&
                    j > mapSize_ / 2 - level2Distance)
                {
                    level = 1;
                }
                // set some fields to level 3
                else if (i < mapSize_ / 2 + level3Distance && 
                    i > mapSize_ / 2 - level3Distance &&
                    j < mapSize_ / 2 + level3Distance &&
                    j > mapSize_ / 2 - level3Distance)
                {
                    level = 2;
                }
                // Each cell starts inactive with an empty object list; backObjects stays null
                // until background is created there.
                fields_[fields_.Count - 1].Add(new Field { active = false, activeBackground = false, level = level, objects = new List<GameObject>() });
            }
        }

        if (fields_.Count > 0)
        {
            // Duumb print statemnet for debug purpose
            print("Create fields of size: " + fields_.Count + "x" + fields_[0].Count);
        } else
        {
            Debug.LogError("Didn't create fields");
        }
        // generate the field of the player
        zeroPosition_ = player_.transform.position;
        // Runs once so the player's surroundings exist before the first interval elapses.
        generateFields(zeroPosition_);
    }

    // Update is called once per frame
    void Update()
    {
        // Check if we have to generate the next fields every fieldCheckInterval_ seconds
        checkCounter_ += Time.deltaTime;
        if (checkCounter_ > fieldCheckInterval_)
        {
            // Subtracting keeps the leftover time, so checks stay close to the interval even with
            // uneven frames.
            checkCounter_ -= fieldCheckInterval_;
            generateFields(player_.transform.position);
        }
    }

    // Using the position of the player we will generate the players area and destriy areas that are far away from the player
    private void generateFields(Vector3 playerPosition)
    {
        // translate player position to indices of list
        int xFieldPosition = mapToFieldPosition(playerPosition.x);
        // Only x and y are mapped; z plays no part in picking a cell.
        int yFieldPosition = mapToFieldPosition(playerPosition.y);

        // this creates the map of 9 around the player
        if (xFieldPosition > 0 && xFieldPosition < mapSize_ - 1 &&
            yFieldPosition > 0 && yFieldPosition < mapSize_ - 1) {

            // The nine checks need an interior cell so that x-1, x+1, y-1 and y+1 are valid
            // indices; each inactive cell is generated at its stored level.
            if (!fields_[xFieldPosition - 1][yFieldPosition - 1].active)
                generateOneField(xFieldPosition - 1, yFieldPosition - 1,
                    fields_[xFieldPosition - 1][yFieldPosition - 1].level);
            if (!fields_[xFieldPosition - 1][yFieldPosition].active)
                generateOneField(xFieldPosition - 1, yFieldPosition,
                    fields_[xFieldPosition - 1][yFieldPosition].level);
            if (!fields_[xFieldPosition][yFieldPosition - 1].active)
                generateOneField(xFieldPosition, yFieldPosition - 1,
                    fields_[xFieldPosition][yFieldPosition - 1].level);
            if (!fields_[xFieldPosition - 1][yFieldPosition + 1].active)
                generateOneField(xFieldPosition - 1, yFieldPosition + 1, 
                    fields_[xFieldPosition - 1][yFieldPosition + 1].level);
            if (!fields_[xFieldPosition + 1][yFieldPosition - 1].active)
                generateOneField(xFieldPosition + 1, yFieldPosition - 1, 
                    fields_[xFieldPosition + 1][yFieldPosition - 1].level);
            if (!fields_[xFieldPosition][yFieldPosition].active)
                generateOneField(xFieldPosition, yFieldPosition, 
                    fields_[xFieldPosition][yFieldPosition].level);
            if (!fields_[xFieldPosition + 1][yFieldPosition].active)
                generateOneField(xFieldPosition + 1, yFieldPosition,
                    fields_[xFieldPosition + 1][yFieldPosition].level);
            if (!fields_[xFieldPosition][yFieldPosition + 1].active)
                generateOneField(xFieldPosition, yFieldPosition + 1, 
                    fields_[xFieldPosition][yFieldPosition + 1].level);
            if (!fields_[xFieldPosition + 1][yFieldPosition + 1].active)
                generateOneField(xFieldPosition + 1, yFieldPosition + 1, 
                    fields_[xFieldPosition + 1][yFieldPosition + 1].level);

            // create the background in the area around the player
            for (int i = Mathf.Max(0, xFieldPosition - backgroundAreaSize + 1); i < Mathf.Min(mapSize_, xFieldPosition + backgroundAreaSize); ++i)
            {
                // Background covers cells from x - backgroundAreaSize + 1 to x +
                // backgroundAreaSize - 1, clamped to the grid, which with backgroundAreaSize 5 is
                // a 9 by 9 block.
                for (int j = Mathf.Max(0, yFieldPosition - backgroundAreaSize + 1); j < Mathf.Min(mapSize_, yFieldPosition + backgroundAreaSize); ++j)
                {
                    if (!fields_[i][j].activeBackground) {
                        createBackground(i, j);
                    }
                }
            }
        } else
        {
            // Leaving the interior skips both generation and destruction for this check.
            print("Player outside fields");
            return;
        }

        // The strict bounds keep every ring index inside the grid; with destroydistance 2 and the
        // player at (500, 500), the ring lies on columns 498 and 502 and rows 498 and 502, outside
        // the 3 by 3 block just generated.
        if (xFieldPosition > destroydistance && xFieldPosition < mapSize_ - destroydistance &&
            yFieldPosition > destroydistance && yFieldPosition < mapSize_ - destroydistance)
        {
            // destroy all fields that are out of the player's doublefield distance
            {
                // This works, it makes a donut around the area around the player, this way we can repeat the same ring with
                // 3/4 loop without checking if we did it before
                int position = xFieldPosition - destroydistance;
                for (int i = yFieldPosition - destroydistance; i < yFieldPosition + destroydistance; ++i)
                {
                    if (fields_[position][i].active) destroyField(position, i);
                }
                position = xFieldPosition + destroydistance;
                for (int i = yFieldPosition - destroydistance; i < yFieldPosition + destroydistance; ++i)
                {
                    if (fields_[position][i].active) destroyField(position, i);
                }
                position = yFieldPosition - destroydistance;
                for (int i = xFieldPosition - destroydistance; i < xFieldPosition + destroydistance; ++i)
                {
                    if (fields_[i][position].active) destroyField(i, position);
                }
                position = yFieldPosition + destroydistance;
                for (int i = xFieldPosition - destroydistance; i <= xFieldPosition + destroydistance; ++i)
                {
                    if (fields_[i][position].active) destroyField(i, position);
                }

            }

            // destroy all background that is out of the player's background distance
            if (xFieldPosition >= backgroundAreaSize && xFieldPosition < mapSize_ - backgroundAreaSize &&
                yFieldPosition >= backgroundAreaSize && yFieldPosition < mapSize_ - backgroundAreaSize)
            {
                int position = xFieldPosition - backgroundAreaSize;
                for (int i = yFieldPosition - backgroundAreaSize; i < yFieldPosition + backgroundAreaSize; ++i)
                {
                    if (fields_[position][i].activeBackground) destroyBackground(position, i);
                }
                position = xFieldPosition + backgroundAreaSize;
                for (int i = yFieldPosition - backgroundAreaSize; i < yFieldPosition + backgroundAreaSize; ++i)
                {
                    if (fields_[position][i].activeBackground) destroyBackground(position, i);
                }
                position = yFieldPosition - backgroundAreaSize;
                for (int i = xFieldPosition - backgroundAreaSize; i < xFieldPosition + backgroundAreaSize; ++i)
                {
                    if (fields_[i][position].activeBackground) destroyBackground(i, position);
                }
                position = yFieldPosition + backgroundAreaSize;
                for (int i = xFieldPosition - backgroundAreaSize; i <= xFieldPosition + backgroundAreaSize; ++i)
                {
                    if (fields_[i][position].activeBackground) destroyBackground(i, position);
                }

            }
        } else
        {
            print("Player too close to edge to destroy");
        }
    }

    // Generate 1 field using the level of the field
    private void generateOneField(int xFieldPosition, int yFieldPosition, int level)
    {
        // Create the asteroid map
        List<GameObject> objects = GetComponentInChildren<AsteroidCreator>().
            createAsteroidField(fieldSize_, fieldSize_, 
            new Vector3(fieldToMapPosition(xFieldPosition), fieldToMapPosition(yFieldPosition),0f), level);
        // The level 0 start cell gets asteroids only; other cells also get the ships ShipSpawner
        // returns for the cell's corners around its centre.
        if (level != 0)
        {
            // Create the Ships
            List<GameObject> ships = GetComponentInChildren<ShipSpawner>().
                createShips(new Vector2(-fieldSize_ / 2, -fieldSize_ / 2),
                new Vector2(fieldSize_ / 2, fieldSize_ / 2), new Vector3(fieldToMapPosition(xFieldPosition), fieldToMapPosition(yFieldPosition), 0f), level);

            objects.AddRange(ships);
        }
        // save the information in the fields
        Field field = fields_[xFieldPosition][yFieldPosition];
        field.active = true;
        // Storing the combined list lets destroyField later remove asteroids and ships together.
        field.objects = objects;
        fields_[xFieldPosition][yFieldPosition] = field;
    }

    // Same as above but only asteroids 
    private void createBackground(int xFieldPosition, int yFieldPosition)
    {
        // Background keeps its own list and flag, so it is created and destroyed independently of
        // the cell's asteroid field.
        List<GameObject> backObjects = GetComponentInChildren<AsteroidCreator>().
            createBackgroundAsteroids(fieldSize_, fieldSize_,
            new Vector3(fieldToMapPosition(xFieldPosition), fieldToMapPosition(yFieldPosition), 0f));

        Field field = fields_[xFieldPosition][yFieldPosition];
        field.activeBackground = true;
        field.backObjects = backObjects;
        fields_[xFieldPosition][yFieldPosition] = field;
    }

    // destroys all background objects at field
    private void destroyBackground(int xFieldPosition, int yFieldPosition)
    {
        Field field = fields_[xFieldPosition][yFieldPosition];
        List<GameObject> objects = field.backObjects;
        // backObjects is null for a cell whose background was never created, and this check stops
        // the loop below from running on it.
        if (objects == null)
        {
            Debug.LogError("Found an active field without objects");
            return;
        }
        for (int i = 0; i < objects.Count; ++i)
        {
            Object.Destroy(objects[i].gameObject);
        }
        field.activeBackground = false;
        field.backObjects = new List<GameObject>();
        fields_[xFieldPosition][yFieldPosition] = field;
    }

    // destroy objects in a field
    private void destroyField(int xFieldPosition, int yFieldPosition)
    {
        Field field = fields_[xFieldPosition][yFieldPosition];
        List<GameObject> objects = field.objects;
        if (objects == null)
        {
            Debug.LogError("Found an active field without objects");
            return;
        }
        // An object that has drifted into another active cell is handed to that cell's list
        // instead of destroyed; the add reaches the grid because the list is a reference shared
        // with the struct copy.
        for (int i = 0; i < objects.Count; ++i)
        {
            Vector3 position = objects[i].gameObject.transform.position;
            // Uses the same rounding as the player lookup, so ownership follows the object's
            // current position, not where it spawned.
            int x = mapToFieldPosition(position.x);
            int y = mapToFieldPosition(position.y);
            // if the object is outside its field move/add it to the active field
            if (fields_[x][y].active && !(xFieldPosition == x && yFieldPosition == y))
                fields_[x][y].objects.Add(objects[i]);
            else
                // destroy it if it's no longer needed
                Object.Destroy(objects[i].gameObject);
        }
        field.active = false;
        field.objects = new List<GameObject>();
        fields_[xFieldPosition][yFieldPosition] = field;
    }

    // functions that translate one corrdinate system to another
    private int mapToFieldPosition(float position)
    {
        // Adding 0.5 before the int cast rounds to the nearest cell: with mapSize_ 1000 and
        // fieldSize_ 100, x = 149 gives 501.99, cell 501, and x = 151 gives 502.01, cell 502.
        return (int)((mapSize_ / 2f) + (position / (fieldSize_)) + 0.5f);
    }

    private float fieldToMapPosition(int fieldPosition)
    {
        // Gives a cell's centre in world units, the inverse of mapToFieldPosition: with mapSize_
        // 1000 and fieldSize_ 100, cell 501 maps to 100.
        return ((fieldPosition - mapSize_ / 2) * fieldSize_);
    }

    /// <summary>
    /// active marks a cell whose asteroids and ships exist, activeBackground the same for
    /// background asteroids, and the two lists hold the instances to destroy.
    /// </summary>
    private struct Field
    {
        public bool active;
        public bool activeBackground;
        public int level;
        public List<GameObject> objects;
        public List<GameObject> backObjects;
    }
}
