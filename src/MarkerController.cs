/*
 * Places markers on surfaces the camera centre points at, using fixed pools of three white and
 * three black markers made in Start. GameManager's WorldColor picks the pool, and each pool is
 * reused in turn, so a fourth placement moves the oldest marker.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(FPSRaycastHelper))]
public class MarkerController : MonoBehaviour {
	
	private FPSRaycastHelper raycastHelper;
	
	public GameObject whiteMarkerPrefab;
	public GameObject blackMarkerPrefab;
	public GameObject markerIndicatorPrefab;
	
	public float range;
	public float distance;
	
	private GameObject markerIndicator;

	private int lastWhiteMarkerIndex = 0;
	private int lastBlackMarkerIndex = 0;
	private List<GameObject> whiteMarkers = new List<GameObject>();
	private List<GameObject> blackMarkers = new List<GameObject>();
	private int maxMarkers = 3;
	
	void Start () {
		raycastHelper = GetComponent<FPSRaycastHelper>();
		
		for (int i = 0; i < maxMarkers; i++) {			
			GameObject whiteMarker = Instantiate(whiteMarkerPrefab) as GameObject;
			whiteMarkers.Add(whiteMarker);
			
			GameObject blackMarker = Instantiate(blackMarkerPrefab) as GameObject;
			blackMarkers.Add(blackMarker);
		}
		
		markerIndicator = Instantiate(markerIndicatorPrefab) as GameObject;
	}
	
	public void DrawIndicator() {
		RayHitData hitData = raycastHelper.CameraCenterRaycast(distance, range);
		// The indicator shows on any hit up to distance, even where PlaceMarker refuses because
		// the hit lies beyond range.
		markerIndicator.SetActive(hitData.didHit);

		if (hitData.didHit) {
			markerIndicator.transform.position = hitData.hit.point;
			markerIndicator.transform.rotation = Quaternion.LookRotation(hitData.hit.normal);
		}
	}
	
	public void DisableIndicator() {
		markerIndicator.SetActive(false);
	}
	
	public void PlaceMarker() {
		RayHitData hitData = raycastHelper.CameraCenterRaycast(distance, range);
		if (hitData.didHit && hitData.inRange)
		{
			GameObject marker;
			if (GameManager.Instance.WorldColor == WorldColor.White) {
				// The index starts at 0 and advances before use, so with three markers placements
				// go 1, 2, 0, 1.
				lastWhiteMarkerIndex = (lastWhiteMarkerIndex == maxMarkers - 1) ? 0 : lastWhiteMarkerIndex + 1;
				marker = whiteMarkers[lastWhiteMarkerIndex];
			} else {
				lastBlackMarkerIndex = (lastBlackMarkerIndex == maxMarkers - 1) ? 0 : lastBlackMarkerIndex + 1;
				marker = blackMarkers[lastBlackMarkerIndex];
			}

			TransformAndActivateMarker(marker, hitData.hit.point, Quaternion.LookRotation(hitData.hit.normal));
		}
	}
	
	void DeactivateMarker(GameObject marker) {
		marker.SetActive(false);
		
	}
	
	void TransformAndActivateMarker(GameObject marker, Vector3 pos, Quaternion rot) {
		// Deactivating first makes SetActive(true) fire OnEnable again on a reused marker, and
		// setting the pose while inactive lets MarkerAnimation read the new position and rotation.
		marker.SetActive(false);
		
		marker.transform.position = pos;
		marker.transform.rotation = rot;
		marker.SetActive(true);
	}
}
