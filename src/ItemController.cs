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
		// The start position becomes the reset point used by the r key.
		returnPoint = transform.position;
		
		markerController = GetComponent<MarkerController>();
		interactionController = GetComponent<InteractionController>();
				
		// Marker is equipped even when hasMarker is false, since SwitchItemInput is not called in
		// Update.
		equippedItem = Item.Marker;	 
	}
	
	void Update() {
		if (Input.GetKeyDown("r")) {
			transform.position = returnPoint;
		}
		
		UseItemInput();
		
		if (Input.GetKeyDown(interactionKey)) {
			interactionController.UseObject();
		}
	}
	
	void SwitchItemInput() {
		if (Input.GetKeyDown(markerKey) && hasMarker) {
			if (equippedItem == Item.Marker) {
				equippedItem = Item.None;
				markerController.DisableIndicator();
			} else {
				equippedItem = Item.Marker;
			}
		}
	}
	
	void UseItemInput() {		
		// Left click uses the equipped item; only Marker does anything.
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
			break;
		default:
			// do nothing
			break;
		}
	}
	
	
}
