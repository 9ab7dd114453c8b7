/*
 * Moves anything entering this trigger collider to the fixed world position teleportTo.
 */
using UnityEngine;

public class ColliderTeleport : MonoBehaviour {
	public Vector3 teleportTo;
	
	void OnTriggerEnter(Collider other) {
		other.gameObject.transform.position = teleportTo;
	}
}
