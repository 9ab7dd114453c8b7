/*
 * Marks an object the player can use: type picks the action, and Hover swaps in hoverMaterial
 * until LeaveHover restores the material cached in Start.
 */
using UnityEngine;

public class InteractableObject : MonoBehaviour {

	public enum Type {
		Shard,
		BloodOffering,
		FinalDoor		
	};
	
	public Type type;
	
	public string message;

	public Transform teleport;

	public Material hoverMaterial;
	private Material originalMaterial;
	
	void Start() {
		originalMaterial = renderer.material;
	}
	
	public void Hover()
	{
		if (hoverMaterial) {
			renderer.material = hoverMaterial;
		}
	}
	
	public void LeaveHover()
	{
		renderer.material = originalMaterial;
	}
}
