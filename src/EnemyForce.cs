/*
 * Drives a rigidbody enemy through a timed cycle of chasing, backing off and leaping at a target.
 * ChangeState reschedules itself with Invoke to advance the shared currentState, while Update
 * reads that state each frame to choose between steering forward, reversing or coasting. Leap runs
 * once, on entering the Leap state.
 */
using UnityEngine;

public class EnemyForce : MonoBehaviour {

	public Transform target;	
	public float speed;
	/// <summary>
	/// Only Attack, PrepareLeap and Leap advance; if currentState is Idle when ChangeState first
	/// runs, no branch matches, nothing is rescheduled and the enemy stays put.
	/// </summary>
	public EnemyState currentState;
	public enum EnemyState {
		Idle,
		Attack,
		PrepareLeap,
		Leap
	};

	// Rotation Control Settings
	private Quaternion targetRotation;
	private Quaternion lastRotation;
	
	// Movement Dampening and Control Settings
	public float maxVelocityChange = 10.0f;
	public float rotationRate = 2.0f;
	
	void Start() {
		// initial timer
		Invoke("ChangeState", 5f);
	}
	
	/// <summary>
	/// Each call sets the next state and schedules the following call, so after the first 5 s from
	/// Start, Attack lasts 4 s, PrepareLeap 1 s and Leap 4 s.
	/// </summary>
	void ChangeState() {
		if (currentState == EnemyState.Attack) {
			currentState = EnemyState.PrepareLeap;
			Invoke("ChangeState", 1f);
		} else if (currentState == EnemyState.PrepareLeap) {
			currentState = EnemyState.Leap;
			Leap ();
			Invoke("ChangeState", 4f);
		} else if (currentState == EnemyState.Leap) {
			currentState = EnemyState.Attack;
			Invoke("ChangeState", 4f);
		}
	}
	
	void Update() {		
		if (currentState == EnemyState.Attack) {
			SmoothLookAtTarget();
			MoveForward ();
		} else if (currentState == EnemyState.PrepareLeap) {
			MoveBack();	
		} else if (currentState == EnemyState.Leap) {
			// do nothing, just let enemy fly.
		}
	}
	
	void Leap() {
		// align to target, then leap up and forawrd
		transform.rotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
		
		Vector3 targetVelocity = transform.TransformDirection(Vector3.forward);
		// The target is speed*100, so the clamp usually decides: with speed 2, maxVelocityChange
		// 10 and the enemy at rest, x and z are each capped at ±10 while y becomes speed*5 = 10,
		// applied as one impulse.
		targetVelocity *= speed * 100;
		
		Vector3 velocity = rigidbody.velocity;
		Vector3 velocityChange = targetVelocity - velocity;
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		
		velocityChange.y = speed * 5;
		
		rigidbody.AddForce(velocityChange, ForceMode.Impulse);
	}
	
	void SmoothLookAtTarget() {		
		targetRotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
		
		// Only Smooth if target moved
		if (targetRotation != lastRotation) {
			// Each step turns a fraction deltaTime*rotationRate of the remaining angle toward the
			// target.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationRate);
			lastRotation = targetRotation;
		}
	}
	
	void MoveForward() {
		// calculate force vector
		Vector3 targetVelocity = transform.TransformDirection(Vector3.forward);
		targetVelocity *= speed;
		
		Vector3 velocity = rigidbody.velocity;
		Vector3 velocityChange = targetVelocity - velocity;
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		// Zeroing y means the push only acts across the ground and leaves vertical velocity to the
		// physics.
		velocityChange.y = 0;
		
		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
	}
	
	void MoveBack() {
		// calculate force vector
		Vector3 targetVelocity = transform.TransformDirection(-Vector3.forward);
		targetVelocity *= speed / 2;
		
		Vector3 velocity = rigidbody.velocity;
		Vector3 velocityChange = targetVelocity - velocity;
		velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
		velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
		velocityChange.y = 0;
		
		rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
	}
}
