/*
 * Fires the Animator's isCut trigger each time the T key is pressed.
 */
using UnityEngine;

public class CharAnimator : MonoBehaviour {
	public Animator animator;
	
	void Update() {
		if (Input.GetKeyDown("t")) {
			int animationHash = Animator.StringToHash("isCut");
			animator.SetTrigger (animationHash);
		}
	}
}
