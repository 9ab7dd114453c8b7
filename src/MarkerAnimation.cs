/*
 * Plays a shot effect each time a marker becomes active. A trail and a light travel for one second
 * along the marker's forward axis to the first surface hit, while a line renderer stretches behind
 * the trail.
 */
using UnityEngine;
using Holoville.HOTween;

public class MarkerAnimation : MonoBehaviour {

	public GameObject trail;
	public GameObject light;
	
	private LineRenderer lineRenderer;
	private Vector3 endPoint;
	
	void OnEnable() {
		trail.SetActive(true);
		
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, transform.position);
		
		light.transform.position = transform.position;
		light.transform.rotation = Quaternion.LookRotation(transform.forward);
		
		RaycastHit hit;
		// The ray has no length limit; a miss uses a point 1000 units ahead.
		if (Physics.Raycast(transform.position, transform.forward, out hit)) {
			endPoint = hit.point;
			
		} else {
			endPoint = transform.position + (transform.forward * 1000);
		}
		
		// tween trail
		TweenParms parms = new TweenParms().Prop("position", endPoint, false).OnComplete(TrailComplete).OnUpdate(TweenUpdate);
    	HOTween.To(trail.transform, 1f, parms);
		
		// tween light
		TweenParms lparms = new TweenParms().Prop("position", endPoint - (transform.forward * 5), false);
    	HOTween.To(light.transform, 1f, lparms);
		
	}
	
	void TweenUpdate() {
		lineRenderer.SetPosition(1, trail.transform.position);
	}
	
	/// <summary>
	/// Sets the final line explicitly and parks the hidden trail back at the marker for the next
	/// activation.
	/// </summary>
	void TrailComplete() {
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, endPoint);
		
		trail.SetActive(false);
		trail.transform.position = transform.position;
	}
}
