/*
 * Animates a door that takes shards one at a time and opens once GameManager's finalDoorShardCount
 * is reached. Spin adds a shard and turns the inner ring 60 degrees. SpinComplete clears
 * isAnimating when that tween ends. The final shard skips the turn and goes straight to OpenDoor.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class FinalDoor : MonoBehaviour {
	
	public Transform outerEdge;
	public Transform innerEdge;
	public Transform shardPoint;
	public GameObject shardPrefab;
	
	public bool isAnimating;
	public float spinTime;
	public float delayTime;
	public Vector3 openDoorTranslateAmount = new Vector3(10, 0, 0);
	
	private int spinCount;
	private float rotationAmount = 60.0f;
	
	
	public void Spin(GameObject sender) {
		// Calls made while a turn is still tweening, or after every shard is placed, are ignored.
		if (!isAnimating && spinCount < GameManager.Instance.finalDoorShardCount)
		{		
			isAnimating = true;
			spinCount++;
			
			// place an instance of shard
			GameObject shard = Instantiate(shardPrefab) as GameObject;
			shard.transform.position = shardPoint.position;
			// Parenting to innerEdge makes placed shards turn with the ring.
			shard.transform.parent = innerEdge;
			
			// rotate around last activated shard
			Quaternion to = innerEdge.localRotation * Quaternion.AngleAxis(rotationAmount, Vector3.up);
			
			// With a count of 6, shards 1 to 5 each turn the ring 60 degrees; shard 6 triggers
			// OpenDoor, whose extra 60 degrees completes a full 360.
			if (spinCount != GameManager.Instance.finalDoorShardCount)
			{
				PlugQuaternion plugin = new PlugQuaternion(to, EaseType.EaseInOutSine, false).Beyond360(true);
				TweenParms parms = new TweenParms().Prop("localRotation", plugin).Delay(delayTime).OnComplete(SpinComplete);
				HOTween.To(innerEdge, spinTime, parms);
			} else {
				SpinComplete();
			}
		}
	}
	
	public void SpinComplete() {
		isAnimating = false;
		if (spinCount == GameManager.Instance.finalDoorShardCount)
		{
			OpenDoor();
		}
	}
	
	public void OpenDoor() {
		Quaternion to = innerEdge.localRotation * Quaternion.AngleAxis(rotationAmount, Vector3.up);
		PlugQuaternion plugin = new PlugQuaternion(to, EaseType.EaseInOutSine, false).Beyond360(true);
		TweenParms parms = new TweenParms().Prop("localRotation", plugin).Delay(3);
		// All four tweens wait 3 s and run for spinTime + 5 s, so the rings turn opposite ways and
		// slide apart by openDoorTranslateAmount together.
		HOTween.To(innerEdge, spinTime + 5f, parms);
		
		Vector3 newPosition = innerEdge.localPosition + openDoorTranslateAmount;
		TweenParms tparms = new TweenParms().Prop("localPosition", newPosition, false).Delay(3);
		HOTween.To(innerEdge, spinTime + 5f, tparms);
		
		
		to = outerEdge.localRotation * Quaternion.AngleAxis(-rotationAmount, Vector3.up);
		plugin = new PlugQuaternion(to, EaseType.EaseInOutSine, false).Beyond360(true);
		parms = new TweenParms().Prop("localRotation", plugin).Delay(3);
		HOTween.To(outerEdge, spinTime + 5f, parms);
		
		newPosition = outerEdge.localPosition - openDoorTranslateAmount;
		tparms = new TweenParms().Prop("localPosition", newPosition, false).Delay(3);
		HOTween.To(outerEdge, spinTime + 5f, tparms);
	}
}
