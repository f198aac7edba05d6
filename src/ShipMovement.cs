/*
 * Moves the object forward along its local up axis at speed_ units per second. setDirection
 * replaces its rotation outright.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour
{
    public float speed_ = 1.0f;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.up * Time.deltaTime * speed_;
    }

    public void setDirection(Vector3 rotation) {
        transform.rotation = Quaternion.Euler(rotation);
    }
}
