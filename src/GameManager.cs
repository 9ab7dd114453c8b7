/*
 * Holds central game state, reached through an Instance that is found or created on first use.
 * Pressing FlipKey toggles isFlipped, swaps the tagged geometry and skybox materials, and raises
 * OnWorldFlip for listeners. A cooldown of flipWaitTime seconds blocks further flips until
 * FlipWaitComplete runs. The interaction and door scripts read and write the shard counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	// Singleton
	private static GameManager instance = null;
    public static GameManager Instance
    {
        get
        {
            // Unity's object test treats a destroyed manager as missing, so lookup or creation
            // runs again.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(GameManager)) as GameManager;
     
                if (!instance)
                {
 
                    GameObject go = new GameObject("GameManager");
                    instance = go.AddComponent<GameManager>() ;
                }
            }
		    return instance;
		}
	}

	public delegate void OnWorldFlipEvent(bool isFlipped);
	public event OnWorldFlipEvent OnWorldFlip;
	
	public Material WhiteGeometry;
	public Material BlackGeometry;
	public Material WhiteSkybox;
	public Material BlackSkybox;
	
	[HideInInspector]
	public bool isFlipped;
	
	public int shardCount = 0;
	
	public string SwapMaterialTag = "_meshColorFlip";
	
	public string FlipKey = "v";
	
	private List<GameObject> SwapMaterialGeometry = new List<GameObject>();
	private bool flipWaitComplete = true;
	
	public float flipWaitTime = 3;
	public int finalDoorShardCount = 6;
		
	/// <summary>
	/// Tagged objects are gathered once here; objects tagged or spawned later are not swapped.
	/// </summary>
	void Awake() {
		// Initialize swappable material tagged objects
		SwapMaterialGeometry.AddRange(GameObject.FindGameObjectsWithTag(SwapMaterialTag));
		
		// Lock cursor
		Screen.lockCursor = true;
				
	}
	
	void Update() {
		if (Input.GetKeyDown(FlipKey) && flipWaitComplete)
		{
			flipWaitComplete = false;
			isFlipped = !isFlipped;
			
			Invoke ("FlipWaitComplete", flipWaitTime);
			
			SwapGeometryMaterial();
			SwapSkyboxMaterial();
			// The event is raised without a null check, so a subscriber such as WorldFlipper must
			// already be registered.
			OnWorldFlip(isFlipped);
		}
		
		
		// reset mouse cursor lock
		if (Input.GetKeyDown("c")) {
			Screen.lockCursor = !Screen.lockCursor;
		}
	}
	
	void FlipWaitComplete()
	{
		flipWaitComplete = true;
	}
	
	public void SwapGeometryMaterial() {
		// Flipped means white geometry under a black skybox and unflipped is the reverse;
		// WorldColor follows the geometry.
		Material to = isFlipped ? WhiteGeometry : BlackGeometry;
	
		foreach(GameObject go in SwapMaterialGeometry) {
			go.renderer.material = to;
		}
	}
	
	public void SwapSkyboxMaterial() {
		Material to = isFlipped ? BlackSkybox : WhiteSkybox;
		RenderSettings.skybox = to;
	}
	
	public Orientation WorldOrientation { 
		get { return isFlipped ? Orientation.Flipped : Orientation.Normal; }
	}
	
	public WorldColor WorldColor {
		get {
			return isFlipped ? WorldColor.White : WorldColor.Black;
		}
	}
}
