using UnityEngine;

public class ControllerRotater : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotation;
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float aimAngle;
    [SerializeField]
    private float turnSpeed;
    [SerializeField]
    private float horizontal;
    [SerializeField]
    private float vertical;

    private Quaternion aimRotation;
    private Rigidbody m_rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Store x and y axis input
        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");

        // calculate angle based on x and y
        aimAngle = Mathf.Atan2(horizontal, vertical) * Mathf.Rad2Deg;

        // Skipping zero input keeps the last heading instead of snapping to Atan2(0,0).
        if (horizontal != 0 || vertical != 0)
        {
            // create rotation
            aimRotation = Quaternion.AngleAxis(aimAngle - 90, Vector3.back);

            // perform the rotation
            transform.rotation = Quaternion.RotateTowards(transform.rotation, aimRotation, turnSpeed * Time.deltaTime);
        }

    }

    void FixedUpdate()
    {
        if (Input.GetButton("Fire1")) {
            // The thrust is applied along the local x axis, which the aim rotation turns to face
            // the stick.
            m_rigidbody.AddRelativeForce(10 * Vector3.right);
        }
    }
}
