/*
 * Turns this transform from accumulated mouse movement. Update adds scaled mouse deltas to
 * rotationX and rotationY in degrees, clamps them with ClampAngle, and applies yaw then pitch on
 * top of originalRotation. Start captures originalRotation and Reset captures it again.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

    public RotationAxes axes = RotationAxes.MouseXAndY;

    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -60F;
    public float maximumY = 60F;

	public float rotationX;
	public float rotationY;

    public Quaternion originalRotation;

    void Update ()
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            rotationX += Input.GetAxis("Mouse X")* sensitivityX;
            rotationY += Input.GetAxis("Mouse Y")* sensitivityY;

            rotationX = ClampAngle (rotationX, minimumX, maximumX);
            rotationY = ClampAngle (rotationY, minimumY, maximumY);

			// Quaternion.AxisAngle takes radians, hence Deg2Rad; turning about Vector3.left makes
			// upward mouse movement tilt the view up.
			Quaternion xQuaternion = Quaternion.AxisAngle (Vector3.up, rotationX * Mathf.Deg2Rad);
			Quaternion yQuaternion = Quaternion.AxisAngle (Vector3.left, rotationY * Mathf.Deg2Rad);
			
			// Multiplying on the right applies both turns in local space, relative to the starting
			// orientation.
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;
        }
        else if (axes == RotationAxes.MouseX)
        {
            rotationX += Input.GetAxis("Mouse X")* sensitivityX;
            rotationX = ClampAngle (rotationX, minimumX, maximumX);

			Quaternion xQuaternion = Quaternion.AxisAngle (Vector3.up, rotationX * Mathf.Deg2Rad);
			transform.localRotation = originalRotation * xQuaternion;
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y")* sensitivityY;
            rotationY = ClampAngle (rotationY, minimumY, maximumY);

            Quaternion yQuaternion = Quaternion.AxisAngle (Vector3.left, rotationY * Mathf.Deg2Rad);
			
			transform.localRotation = originalRotation * yQuaternion;
        }
    }

    void Start ()
    {
        // Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;
        originalRotation = transform.localRotation;
    }
	
	public void Reset() {
		// Taking the current rotation as the new base and zeroing the totals keeps the view from
		// snapping back after an outside rotation, such as WorldFlipper's roll.
		originalRotation = transform.localRotation;
		rotationY = 0;
		rotationX = 0;
	}

    public static float ClampAngle (float angle, float min, float max)
    {
        // Wraps only once past ±360 and then clamps: 370 becomes 10, which stays 10 within [-60,
        // 60]; with the X defaults of ±360, yaw is in effect unlimited.
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp (angle, min, max);
    }
}
