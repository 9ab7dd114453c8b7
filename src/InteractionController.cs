/*
 * Tracks which tagged object sits under the camera centre and highlights it; UseObject then
 * performs that object's type action. Update keeps hoverObject and hoverHitPoint current for
 * UseObject.
 */
using UnityEngine;

[RequireComponent(typeof(FPSRaycastHelper))]
public class InteractionController : MonoBehaviour {

	public float range;
	public float distance;
	public string interactableTag;
	public Material interactableHoverMaterial;

	private FPSRaycastHelper raycastHelper;
	private GameObject hoverObject;
	private Vector3 hoverHitPoint;
	
	void Start () {
		raycastHelper = GetComponent<FPSRaycastHelper>();
	}
	
	void Update() {
		// Range is not filtered here; reach is checked against hoverHitPoint in UseObject.
		RayHitData hitData = raycastHelper.CameraCenterRaycast(distance, distance);
		
		if (hitData.didHit && hitData.hit.collider.CompareTag(interactableTag))
		{
			Collider hitCollider = hitData.hit.collider;
			hoverHitPoint = hitData.hit.point;
			
			if (hitCollider.gameObject != hoverObject) {
				// Every object carrying interactableTag needs an InteractableObject component,
				// since its hover methods are called without a check.
				if (hoverObject) hoverObject.GetComponent<InteractableObject>().LeaveHover();
				hoverObject = hitCollider.gameObject;
				hoverObject.GetComponent<InteractableObject>().Hover();
			}
		}
		// stopped hovering over current object?
		else if (hoverObject) {
			hoverObject.GetComponent<InteractableObject>().LeaveHover();
			hoverObject = null;
			hoverHitPoint = Vector3.zero;
		}
	}
	
	public void UseObject() {
		
		if (hoverObject) {
			// in range?
			float hitDistance = Vector3.Distance(hoverHitPoint, transform.position);
			// Distance runs from this object's position, not the camera, to the hit point.
			if (hitDistance > range) {
				Debug.Log(hoverObject + " out of range");
				return;
			}
			
			// interact with hovered object
			InteractableObject io = hoverObject.GetComponent<InteractableObject>();
			if (io.type == InteractableObject.Type.Shard){
				GameManager.Instance.shardCount++;
				Destroy(io.gameObject);
			} else if (io.type == InteractableObject.Type.BloodOffering) {
				transform.position = io.teleport.position;
			} else if (io.type == InteractableObject.Type.FinalDoor) {
				if (GameManager.Instance.shardCount >= GameManager.Instance.finalDoorShardCount) {
					// io.message is sent up the door's hierarchy with the door object as its
					// argument, which fits a method such as FinalDoor.Spin(GameObject).
					io.SendMessageUpwards(io.message, io.gameObject);
				}
			}
		}
	}
}
