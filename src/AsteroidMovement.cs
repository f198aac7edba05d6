using UnityEngine;

public class AsteroidMovement : MonoBehaviour
{
    public Vector3 rotation_ = new Vector3(0f, 0f, 0f);
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        // rotation_ is in degrees per second.
        transform.Rotate(rotation_ * Time.deltaTime);
    }
}
