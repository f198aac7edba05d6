/*
 * Moves a Rigidbody with the Vertical axis and turns it with the Horizontal axis. Update stores
 * the axes, and FixedUpdate applies force and rotation on the physics step.
 */
using UnityEngine;

public class SimpleControls : MonoBehaviour
{
    [SerializeField] private float movementSpeed;

    private Rigidbody myRigidBody;
	private float horizontal;
	private float vertical;
    [SerializeField] Vector3 m_EulerAngleVelocity;
    
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
		horizontal = Input.GetAxis("Horizontal");
		vertical = Input.GetAxis("Vertical");
    }

	private void FixedUpdate()
	{
        if(vertical != 0)
            Accelerate();

        // Accelerate scales its force by vertical, so Fire1 alone adds nothing; together with
        // vertical input it doubles the push.
        if(Input.GetButton("Fire1")){
            Accelerate();
        }

        if(horizontal != 0){
            
            // Clearing angular velocity first stops physics spin from adding to the kinematic
            // turn.
            myRigidBody.angularVelocity = Vector3.zero;
			
            // With m_EulerAngleVelocity (0,0,100), a 0.02 second fixed step and horizontal 1, the
            // body turns 2 degrees per step.
            Quaternion deltaRotation = Quaternion.Euler(m_EulerAngleVelocity * Time.deltaTime * horizontal);
            myRigidBody.MoveRotation(myRigidBody.rotation * deltaRotation);
        }
    }

    void Accelerate()
    {
        myRigidBody.AddRelativeForce(Vector3.right * vertical * movementSpeed);
    }
}
