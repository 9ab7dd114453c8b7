/*
 * Casts rays from the main camera's centre for other components, and each frame places an
 * indicator at whatever the camera looks at: green under cutoffRange, red beyond, hidden on a
 * miss. Start caches the camera transform and spawns the indicator, so the raycast helpers need
 * Start to have run first.
 */
using UnityEngine;

public class FPSRaycastHelper : MonoBehaviour {

	public float range = 30.0f;
	public float cutoffRange = 20.0f;

	public GameObject indicatorPrefab;
	public bool drawIndicator;
	
	private Transform cameraTransform;
	private GameObject indicator;

	public bool IsLookingAtGameObject(GameObject go, float radius) 
	{
		// Compares in viewport space, where the screen spans 0 to 1: an object at (0.6, 0.5) is
		// 0.1 from the centre, so a radius of 0.15 counts it as looked at.
		Vector2 viewPos = Camera.main.WorldToViewportPoint(go.transform.position);
		Vector2 center = new Vector2(0.5f, 0.5f);
		float dist = Vector2.Distance(viewPos, center);
		
		return dist < radius;
	}
	
	void Start() {
		cameraTransform = Camera.main.transform;
		indicator = Instantiate(indicatorPrefab) as GameObject;
	}
	
	public Vector3 MainCameraForward()
	{
		return cameraTransform.TransformDirection(Vector3.forward);
	}
	
	public Vector3 MainCameraPosition()
	{
		return cameraTransform.position;
	}
	
	/// <summary>
	/// distance limits the ray and range only sets inRange; a miss returns both flags false.
	/// </summary>
	public RayHitData CameraCenterRaycast(float distance, float range)
	{
		Vector3 forwardDirection = MainCameraForward();
		Vector3 cameraPosition = MainCameraPosition();
		
		RayHitData hitData = new RayHitData();
		
		RaycastHit hit;
		if (Physics.Raycast(cameraPosition, forwardDirection, out hit, distance))
		{		
			hitData.inRange = hit.distance < range;
			hitData.didHit = true;
			hitData.hit = hit;
		}
		
		return hitData;
	}
	
	void Update() {
		Vector3 direction = cameraTransform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		
		if (Physics.Raycast(cameraTransform.position, direction, out hit, range)) {
			bool inRange = hit.distance < cutoffRange;
			if (drawIndicator) {
				DrawIndicator(hit.point, inRange);
			}
		} else {
			indicator.renderer.enabled = false;
		}
	}	
	
	void DrawIndicator(Vector3 point, bool inRange) {
		indicator.transform.position = point;
		indicator.renderer.material.color = inRange ? Color.green : Color.red;
		indicator.renderer.enabled = true;
	}
}
