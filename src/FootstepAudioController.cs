/*
 * Replays the footstep clip while the player is grounded and moving, at most once every playSpeed
 * seconds.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FootstepAudioController : MonoBehaviour {
	
	public AudioClip footstep;
	public float playSpeed = 0.4f;
	
	private float playTimer;
	private RigidbodyFPSController rigidbodyController;
	
	void Start() {
		audio.clip = footstep;
		
		rigidbodyController = GetComponent<RigidbodyFPSController>();
	}
	
	void Update() {		
		// if on ground and moving, play footstep sound.
		if (rigidbodyController.IsGrounded() && Vector3.SqrMagnitude(rigidbody.velocity) > 0.5f && playTimer > playSpeed) {
			audio.Stop();
			audio.Play();
			playTimer = 0f;
		}
		
		playTimer += Time.deltaTime;
		
	}
}
