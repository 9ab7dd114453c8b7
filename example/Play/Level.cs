/*
 * Builds the whole playable scene in code and keeps handles to the objects the host inspects.
 * After clearing the engine it makes the colour materials, floor and ceiling, the game manager, an
 * inactive holder for templates, the player and its controllers, the shards, offering, door and
 * lock, an enemy, a trigger teleporter and an animated character. The helpers stack on Make, which
 * names, parents and places each object, and Get reads private fields by reflection.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's level, built in code as its scene would hold it; art is blank, materials are named with a colour.
/// </summary>
public class Level {
	public GameObject player, floor, enemy, character;
	public GameObject[] shards = new GameObject[6];
	public InteractableObject offering, doorLock;
	public FinalDoor door;
	public Material hover;

	public Level() {
		// Destroys every existing GameObject and drops pending invokes, coroutines and input, so a
		// second Level starts from an empty scene instead of adding to the old one.
		Engine.Clear();
		Material black = Paint("BlackGeometry", 0), white = Paint("WhiteGeometry", 1);
		hover = Paint("Hover", 0.5f);
		floor = Solid("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), black, "_meshColorFlip");
		Solid("Ceiling", new Vector3(0, 12.5f, 0), new Vector3(200, 1, 200), black, "_meshColorFlip");
		RenderSettings.skybox = Paint("WhiteSkybox", 1);

		GameManager manager = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
		manager.WhiteGeometry = white;
		manager.BlackGeometry = black;
		manager.WhiteSkybox = RenderSettings.skybox;
		manager.BlackSkybox = Paint("BlackSkybox", 0);

		GameObject prefabs = Make("Prefabs", Vector3.zero);
		// Deactivated before its children are added, so every template under it stays out of the
		// frame loop and tag searches; only clones made from them take part.
		prefabs.SetActive(false);
		GameObject indicator = Part("HitIndicator", prefabs.transform, Paint("Indicator", 1));
		GameObject markerIndicator = Part("MarkerIndicator", prefabs.transform, Paint("MarkerIndicator", 1));
		GameObject doorShard = Part("DoorShard", prefabs.transform, white);

		player = Make("Player", new Vector3(0, 1, 0));
		RigidbodyFPSController controller = player.AddComponent<RigidbodyFPSController>();
		// Make sets the world position after parenting, so the camera sits at world y 1.6, which
		// is 0.6 above the player's origin at y 1.
		GameObject eye = Make("Camera", new Vector3(0, 1.6f, 0), player.transform);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		MouseLook look = player.AddComponent<MouseLook>();
		player.AddComponent<FootstepAudioController>().footstep = new AudioClip { name = "Footstep" };
		player.AddComponent<ItemController>().hasMarker = true;
		// This and the two controllers below are fetched, not added, so they must already be
		// attached by the AddComponent calls above, or the field assignments throw on null.
		FPSRaycastHelper raycast = player.GetComponent<FPSRaycastHelper>();
		raycast.indicatorPrefab = indicator;
		raycast.drawIndicator = true;
		MarkerController markers = player.GetComponent<MarkerController>();
		markers.whiteMarkerPrefab = Marker("WhiteMarker", prefabs.transform, white);
		markers.blackMarkerPrefab = Marker("BlackMarker", prefabs.transform, black);
		markers.markerIndicatorPrefab = markerIndicator;
		markers.range = 15;
		markers.distance = 30;
		InteractionController interaction = player.GetComponent<InteractionController>();
		interaction.range = 3;
		interaction.distance = 10;
		interaction.interactableTag = "Interactable";
		WorldFlipper flipper = player.AddComponent<WorldFlipper>();
		flipper.Controller = controller;
		flipper.MouseLook = look;
		flipper.CharacterLight = eye.AddComponent<Light>();
		flipper.CharacterProjector = eye.AddComponent<Projector>();
		flipper.CharacterProjector.enabled = false;

		for (int i = 0; i < shards.Length; i++) {
			// Shards sit 2 units apart along z from 3: Shard0 at 3 and Shard5 at 13, all before
			// the offering at 16.
			shards[i] = Use("Shard" + i, new Vector3(0, 1.6f, 3 + 2 * i), InteractableObject.Type.Shard, null).gameObject;
		}
		offering = Use("BloodOffering", new Vector3(0, 1.6f, 16), InteractableObject.Type.BloodOffering, null);
		offering.teleport = Make("NearDoor", new Vector3(0, 1, 36)).transform;

		door = Make("FinalDoor", new Vector3(0, 2, 40)).AddComponent<FinalDoor>();
		door.outerEdge = Part("OuterEdge", door.transform, black).transform;
		door.innerEdge = Part("InnerEdge", door.transform, black).transform;
		door.shardPoint = Make("ShardPoint", new Vector3(0, 2, 39), door.transform).transform;
		door.shardPrefab = doorShard;
		door.spinTime = 1;
		door.delayTime = 0.5f;
		// Use parents the lock to the door after placing it; the parent setter keeps world
		// position, so the lock stays at (0, 1.6, 39).
		doorLock = Use("DoorLock", new Vector3(0, 1.6f, 39), InteractableObject.Type.FinalDoor, door.transform);
		doorLock.message = "Spin";

		enemy = Make("Enemy", new Vector3(15, 1, 30));
		enemy.AddComponent<Rigidbody>();
		enemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		EnemyForce force = enemy.AddComponent<EnemyForce>();
		force.target = player.transform;
		force.speed = 2;
		force.currentState = EnemyForce.EnemyState.Attack;

		GameObject teleporter = Solid("Teleporter", new Vector3(-6, 1, 0), new Vector3(2, 2, 2), null, "Untagged");
		teleporter.GetComponent<BoxCollider>().isTrigger = true;
		teleporter.AddComponent<ColliderTeleport>().teleportTo = new Vector3(0, 1, -10);

		character = Make("Character", new Vector3(4, 0, 4));
		// The left operand runs first, so CharAnimator is added, and its Awake and OnEnable run,
		// before the Animator exists and is assigned to it.
		character.AddComponent<CharAnimator>().animator = character.AddComponent<Animator>();
	}

	/// <summary>
	/// Finds a non-public instance field on the script's runtime type, not one private to a base
	/// class; an unknown name makes GetField return null so the call throws, and a wrong T fails
	/// the cast.
	/// </summary>
	public static T Get<T>(object script, string field) {
		return (T)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
	}

	static Material Paint(string name, float shade) {
		return new Material { name = name, color = new Color(shade, shade, shade) };
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static GameObject Part(string name, Transform parent, Material material) {
		GameObject go = Make(name, parent.position, parent);
		go.AddComponent<Renderer>().material = material;
		return go;
	}

	static GameObject Solid(string name, Vector3 position, Vector3 size, Material material, string tag) {
		GameObject go = Make(name, position);
		go.tag = tag;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<Renderer>().material = material;
		return go;
	}

	/// <summary>
	/// Not static because it reads hover, which must be set before the first call; each
	/// interactable is a 0.5 cube with its own grey 0.8 material, tagged to match interactableTag.
	/// </summary>
	InteractableObject Use(string name, Vector3 position, InteractableObject.Type type, Transform parent) {
		GameObject go = Solid(name, position, new Vector3(0.5f, 0.5f, 0.5f), Paint(name, 0.8f), "Interactable");
		go.transform.parent = parent;
		InteractableObject io = go.AddComponent<InteractableObject>();
		io.type = type;
		io.hoverMaterial = hover;
		return io;
	}

	static GameObject Marker(string name, Transform parent, Material material) {
		GameObject marker = Make(name, parent.position, parent);
		// Deactivated before its scripts are added; since Instantiate copies activeSelf, each
		// marker clone also starts hidden until something activates it.
		marker.SetActive(false);
		marker.AddComponent<LineRenderer>().material = material;
		MarkerAnimation animation = marker.AddComponent<MarkerAnimation>();
		animation.trail = Part("Trail", marker.transform, material);
		animation.light = Make("Light", Vector3.zero, marker.transform);
		animation.light.AddComponent<Light>();
		return marker;
	}
}
