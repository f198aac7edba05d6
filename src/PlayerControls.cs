/*
 * Drives a Rigidbody with the left stick and turns the object about the z axis with the right
 * stick. Update samples input, and FixedUpdate applies the stored move direction as a force on
 * each physics step.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
	[SerializeField] private float playerMovementSpeed;

	[SerializeField] private float playerRotationSpeed;

	private Rigidbody playerRB;
	private float horizontal;
	private float vertical;


	Vector3 moveDirection;
	[SerializeField] Vector3 lookDirection;
	[SerializeField] float angle;


	// Start is called before the first frame update
	void Start()
	{
		playerRB = GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	void Update()
	{
		float fHorizontal = Input.GetAxis("RightStickHorizontal");
		float fVertical = Input.GetAxis("RightStickVertical");

		moveDirection = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);


		lookDirection = new Vector3(-fHorizontal, -fVertical, 0);

		// Each right-stick axis below 0.1 in magnitude is zeroed on its own, so rotation only
		// changes when a stick is pushed past that threshold.
		float deadZone = 0.1f;

		if (Mathf.Abs(fVertical) < deadZone)
		{
			fVertical = 0;
		}

		if (Mathf.Abs(fHorizontal) < deadZone)
		{
			fHorizontal = 0;
		}

		if (fVertical != 0 || fHorizontal != 0)
		{
			// For example, horizontal 1 and vertical 0 give Atan2(1, 0) = 90 degrees, which is
			// then applied as -90 about the forward axis.
			angle = Mathf.Atan2(fHorizontal, -fVertical) * Mathf.Rad2Deg;
			this.transform.rotation = Quaternion.AngleAxis(-angle, Vector3.forward);
		}
	}


	void Rotate()
	{
	}

	private void FixedUpdate()
	{
		// The force is not scaled by time, so its strength comes only from playerMovementSpeed and
		// the stick amount.
		playerRB.AddForce(moveDirection * playerMovementSpeed);
	}
}
