/*
 * Turns the player upside down whenever GameManager raises OnWorldFlip. The handler freezes
 * movement, reverses the controller's gravity and starts a coroutine that rolls the controller 180
 * degrees. The coroutine then restores speed and hands control back to MouseLook. Because of
 * isFlipping, events that arrive during a roll are ignored.
 */
using UnityEngine;
using System.Collections;

public class WorldFlipper : MonoBehaviour {
    public RigidbodyFPSController Controller;
    public MouseLook MouseLook;
    public Light CharacterLight;
	public Projector CharacterProjector;
	
    private bool isFlipping = false;
    private bool isFlipped = false;

    private float originalControllerSpeed;

    public string RotationKey = "v";
    public float RotationRate = 20.0f;

    private void OnWorldFlip(bool isFlipped) {
		if (!isFlipping) {
		    isFlipping = true;
			
			CharacterProjector.enabled = isFlipped;
			CharacterLight.enabled = !isFlipped;
			
			originalControllerSpeed = Controller.speed;
		    Controller.speed = 0;
		    // Negated gravity pulls the player the other way, and the controller's jump speed
		    // follows its sign.
		    Controller.gravity = -Controller.gravity;
		    rigidbody.velocity = Vector3.zero;
			StartCoroutine(FlipCharacterCoroutine());
		}
	}
	 
	void Start() {
        GameManager.Instance.OnWorldFlip += OnWorldFlip;
    }

    private IEnumerator FlipCharacterCoroutine() {
        // MouseLook is paused so it sets no rotations during the roll.
        MouseLook.enabled = false;

        Transform cTransform = Controller.transform;
        Quaternion fromRotation = cTransform.rotation;
        // At the default 20 degrees per second, the 180-degree roll takes 9 s.
        Quaternion toRotation = cTransform.rotation * Quaternion.AngleAxis(180.0f, Vector3.forward);

        // Quaternion equality allows for rounding, so the loop ends once RotateTowards reaches the target.
        while (cTransform.rotation != toRotation) {
            cTransform.rotation = Quaternion.RotateTowards(cTransform.rotation, toRotation, RotationRate * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }

        isFlipping = false;
        Controller.speed = originalControllerSpeed;
        MouseLook.Reset();
        
        MouseLook.enabled = true;
    }
}
