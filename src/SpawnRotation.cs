using UnityEngine;

public class SpawnRotation : MonoBehaviour
{
    public Vector3 spawnRotation;

    /// <summary>
    /// Set in Awake so the rotation is in place before any Start runs. Values are Euler angles in
    /// degrees.
    /// </summary>
    void Awake()
    {
        transform.localRotation = Quaternion.Euler(spawnRotation.x, spawnRotation.y, spawnRotation.z);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
