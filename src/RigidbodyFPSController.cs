using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class RigidbodyFPSController : MonoBehaviour {
  public float speed = 10.0f;
  public float gravity = 10.0f;
  public float maxVelocityChange = 10.0f;
  public bool canJump = true;
  public float jumpHeight = 2.0f;
  private bool grounded = false;
  public float slopeAngle = 0.85f;
  public float collisionAngle = 0f;

  void Awake () {
    // Gravity is custom so WorldFlipper can reverse it by negating gravity.
    rigidbody.freezeRotation = true;
    rigidbody.useGravity = false;
  }

  /// <summary>
  /// Grounded is set by OnCollisionStay during physics and cleared at the end of each step, so it
  /// means a contact in the last step.
  /// </summary>
  void FixedUpdate () {
    // ground movement
    if (grounded) {

      // local input direction
      Vector3 targetDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

      // rotate movement input to camera direction
      targetDirection = transform.TransformDirection(targetDirection);

      // set desired velocity
      targetDirection = targetDirection * speed;

      // get current movement velocity
      Vector3 velocity = rigidbody.velocity;
      // Only horizontal velocity is steered; the vertical part is set to 0 below.
      Vector3 velocityChange = (targetDirection - velocity);

      // dampen changes
      velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
      velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
      velocityChange.y = 0;

      // apply movement change via add force
      rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

      // jump action
      if (canJump && Input.GetButton("Jump"))
      {
		  // add vertical velocity change
          rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
      }
    }

    // apply gravity
    rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));

    // reset ground status
    grounded = false;
  }

  void OnCollisionStay (Collision collision) {
    // Any contact counts as ground, including walls and ceilings.
    grounded = true;
  }

  float CalculateJumpVerticalSpeed () {
    // From the jump height and gravity we deduce the upwards speed 
    // for the character to reach at the apex; flipped gravity jumps the other way.
    return Mathf.Sign(gravity) * Mathf.Sqrt(2 * jumpHeight * Mathf.Abs(gravity));
  }
  
  void OnGUI()
  {
  }
  
  public bool IsGrounded() {
	return grounded;
  }
}
