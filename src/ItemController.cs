/*
 * Reads player input each frame: R returns to the start position, key 1 toggles the marker, left
 * click places one, and E uses the hovered object. The equipped item decides whether
 * MarkerController draws its indicator and places markers.
 */
using UnityEngine;

[RequireComponent(typeof(MarkerController))]
[RequireComponent(typeof(InteractionController))]
public class ItemController : MonoBehaviour {
	
	public enum Item {
		None,
		Marker,
		Rock		
	};
	
	public bool hasMarker;
	public bool hasRock;
	
	public Item equippedItem;
	public Vector3 returnPoint;
	
	private MarkerController markerController;
	private InteractionController interactionController;
	
	private string markerKey = "1";
	private string rockKey = "2";
	private string ropeKey = "3";
	private string shardKey = "4";
	private string interactionKey = "e";
		
	void OnGUI()
	{
	}
	
	void Start () {
		// Captured once here; R always returns to this point.
		returnPoint = transform.position;
		
		markerController = GetComponent<MarkerController>();
		interactionController = GetComponent<InteractionController>();
				
		// Marker is equipped at the start; key 1 toggles it when hasMarker is set.
		equippedItem = Item.Marker;	 
	}
	
	void Update() {
		if (Input.GetKeyDown("r")) {
			transform.position = returnPoint;
		}
		
		// Switching runs first, so a toggle and a click in the same frame act on the newly chosen
		// item.
		SwitchItemInput();
		UseItemInput();
		EquippedItemPassive();
		
		if (Input.GetKeyDown(interactionKey)) {
			interactionController.UseObject();
		}
	}
	
	void SwitchItemInput() {
		if (Input.GetKeyDown(markerKey) && hasMarker) {
			if (equippedItem == Item.Marker) {
				equippedItem = Item.None;
				// The indicator is hidden here because EquippedItemPassive stops updating it once
				// nothing is equipped.
				markerController.DisableIndicator();
			} else {
				equippedItem = Item.Marker;
			}
		}
	}
	
	void UseItemInput() {		
		if (Input.GetMouseButtonDown(0)) {
			switch(equippedItem) {
			case Item.Marker:
				markerController.PlaceMarker();
				break;
			default:
				// do nothing 
				break;
			}
		}
	}
	
	void EquippedItemPassive() {
		switch(equippedItem) {
		case Item.Marker:
			markerController.DrawIndicator();
			break;
		default:
			// do nothing
			break;
		}
	}
	
	
}
