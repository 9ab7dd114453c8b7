/*
 * Holds one camera raycast result; a miss keeps both flags false and hit at its default.
 */
using UnityEngine;

public class RayHitData {
	public bool didHit;
	public bool inRange;
	public RaycastHit hit;
	
	public RayHitData() {
		didHit = false;
		inRange = false;
	}
	
	public RayHitData(bool didHit, bool inRange, RaycastHit hit) {
		this.didHit = didHit;
		this.inRange = inRange;
		this.hit = hit;
	}
}
