/*
 * Runs xUnit scenario tests of a first-person game against a scripted engine by feeding keys and
 * axes through the static Input and stepping Engine.Frame, then asserting on transforms,
 * components and GameManager state. Each test gets a fresh Level from field initialisation plus
 * one settling frame in the constructor. The static Input collections and GameManager.Instance are
 * shared by every test, so test parallelization is turned off for the assembly. Helpers read
 * private marker fields through Level.Get.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	Level level = new Level();
	GameObject player;
	MarkerController markers;

	/// <summary>
	/// The first frame runs before any input, so initial hover, indicator and raycast state are
	/// already set when a test starts.
	/// </summary>
	public GameTests() {
		player = level.player;
		markers = player.GetComponent<MarkerController>();
		Run(1);
	}

	/// <summary>
	/// Keys join a set, so a duplicate key counts once. Mouse axes are deltas and are dropped after
	/// every frame so they act on one frame only. Other axes stay until Hold clears them.
	/// </summary>
	void Run(int frames, params string[] keys) {
		Input.keysDown.UnionWith(keys);
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
			Input.axes.Remove("Mouse X");
			Input.axes.Remove("Mouse Y");
		}
	}

	/// <summary>
	/// Clear removes every axis, including any a test set by hand before calling Hold.
	/// </summary>
	void Hold(string axis, float value, int frames) {
		Input.axes[axis] = value;
		Run(frames);
		Input.axes.Clear();
	}

	Vector3 Position { get { return player.transform.position; } }
	GameObject Indicator { get { return Level.Get<GameObject>(markers, "markerIndicator"); } }
	/// <summary>
	/// Counts only the active markers in the named pool, so pooled but unused markers don't count.
	/// </summary>
	int Active(string pool) { return Level.Get<List<GameObject>>(markers, pool).FindAll(m => m.activeSelf).Count; }

	[Fact]
	public void WalkAlongFacingAndJumpAndLand() {
		// Eight frames of forward input move the player between one and two units along z without
		// drifting on x.
		Hold("Vertical", 1, 8);
		Assert.InRange(Position.z, 1, 2);
		Assert.Equal(0, Position.x, 3);
		Hold("Jump", 1, 1);
		Run(20);
		Assert.InRange(Position.y, 2, 3.1f);
		Assert.False(player.GetComponent<RigidbodyFPSController>().IsGrounded());
		Run(60);
		// The precision argument compares after rounding to that many decimal places, so this
		// accepts a landing height of about 1.
		Assert.Equal(1, Position.y, 1);
		Assert.True(player.GetComponent<RigidbodyFPSController>().IsGrounded());
	}

	[Fact]
	public void MouseTurnsThePlayerAndPitchStopsAtMaximum() {
		// In one frame, a Mouse X of 6 is a quarter turn to the right. A Mouse Y of 10 would pitch
		// past the limit and is clamped to 60.
		Input.axes["Mouse X"] = 6;
		Input.axes["Mouse Y"] = 10;
		Run(1);
		Assert.Equal(0, player.transform.forward.z, 3);
		Assert.True(player.transform.forward.x > 0);
		Assert.Equal(60, player.GetComponent<MouseLook>().rotationY);
	}

	[Fact]
	public void FootstepsPlayWhileMovingNoFasterThanPlaySpeed() {
		AudioSource audio = player.GetComponent<AudioSource>();
		// Sixty frames of walking give three footsteps. The count stays at three once input stops.
		Hold("Vertical", -1, 60);
		Assert.Equal(3, audio.plays);
		Run(60);
		Assert.Equal(3, audio.plays);
	}

	[Fact]
	public void FlipSwapsMaterialsAndGravityAndTurnsThePlayerOver() {
		RigidbodyFPSController controller = player.GetComponent<RigidbodyFPSController>();
		WorldFlipper flipper = player.GetComponent<WorldFlipper>();
		// The first press starts the flip. During the turn, gravity is reversed and speed is zero.
		Run(1, "v");
		Assert.Equal("WhiteGeometry", level.floor.renderer.material.name);
		Assert.Equal("BlackSkybox", RenderSettings.skybox.name);
		Assert.Equal(-10, controller.gravity);
		Assert.Equal(0, controller.speed);
		Assert.True(flipper.CharacterProjector.enabled);
		Assert.False(flipper.CharacterLight.enabled);
		Run(1, "v");
		Assert.True(GameManager.Instance.isFlipped);
		Run(460);
		// After 460 frames the player is upside down at height 11 and control is back. A jump then
		// moves the player down toward the new floor.
		Assert.Equal(-1, (player.transform.rotation * Vector3.up).y, 3);
		Assert.Equal(11, Position.y, 1);
		Assert.Equal(10, controller.speed);
		Assert.True(player.GetComponent<MouseLook>().enabled);
		Hold("Jump", 1, 1);
		Run(20);
		Assert.InRange(Position.y, 9, 10);
	}

	[Fact]
	public void CToggleCursorLock() {
		Assert.True(Screen.lockCursor);
		Run(1, "c");
		Assert.False(Screen.lockCursor);
		Run(1, "c");
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void HoverGivesHoverMaterialAndLookingAwayGivesItBack() {
		Renderer shard = level.shards[0].renderer, other = level.shards[1].renderer;
		// This puts the second shard where a small turn right brings it under the gaze. The first
		// shard then gets its own material back, and a larger turn leaves both unhovered.
		other.transform.position = new Vector3(1.5f, 1.6f, 3);
		Assert.Same(level.hover, shard.material);
		Input.axes["Mouse X"] = 2;
		Run(1);
		Assert.Same(level.hover, other.material);
		Assert.Equal("Shard0", shard.material.name);
		Input.axes["Mouse X"] = 4;
		Run(1);
		Assert.Equal("Shard1", other.material.name);
	}

	[Fact]
	public void ShardIsPickedUpOnlyWithinRange() {
		Run(1, "e");
		Assert.Equal(1, GameManager.Instance.shardCount);
		// A destroyed Unity object compares as false, so this checks that the picked shard is
		// gone. The second shard is out of range and stays.
		Assert.False(level.shards[0]);
		Run(1);
		Run(1, "e");
		Assert.Equal(1, GameManager.Instance.shardCount);
		Assert.True(level.shards[1]);
	}

	[Fact]
	public void BloodOfferingCarriesThePlayerToItsTeleport() {
		// The extra frame lets the raycast find the offering before the use key is pressed.
		player.transform.position = new Vector3(0, 1, 14);
		Run(1);
		Run(1, "e");
		Assert.Equal(36, Position.z, 1);
	}

	[Fact]
	public void FinalDoorTakesSixShardsAndOpens() {
		Transform inner = level.door.innerEdge, outer = level.door.outerEdge;
		player.transform.position = new Vector3(0, 1, 36);
		Run(1);
		// With no shards, a press adds nothing to the door.
		Run(1, "e");
		Assert.Equal(0, inner.childCount);
		GameManager.Instance.shardCount = 6;
		Run(1, "e");
		Run(1, "e");
		Assert.Equal(1, inner.childCount);
		Run(80);
		// Each shard turns the inner edge 60 degrees. Six shards open the door: the edges slide to
		// plus and minus 10, and the outer edge ends at 300 degrees, which is -60.
		Assert.Equal(60, inner.localRotation.eulerAngles.y, 1);
		for (int i = 0; i < 5; i++) Run(80, "e");
		Assert.Equal(6, inner.childCount);
		Run(420);
		Assert.Equal(10, inner.localPosition.x, 1);
		Assert.Equal(-10, outer.localPosition.x, 1);
		Assert.Equal(300, outer.localRotation.eulerAngles.y, 1);
	}

	[Fact]
	public void ClickPlacesMarkersFromTheWorldColoursPoolWithinRange() {
		Input.axes["Mouse Y"] = -2;
		Run(1, "mouse 0");
		GameObject marker = Level.Get<List<GameObject>>(markers, "blackMarkers")[1];
		Assert.True(marker.activeSelf);
		// Looking down, the hit lands on the floor about 2.93 units ahead. The marker faces up,
		// and its line grows to 1.35 in height over 60 frames.
		Assert.Equal(2.93f, marker.transform.position.z, 2);
		Assert.Equal(1, marker.transform.forward.y, 3);
		Run(60);
		Assert.Equal(1.35f, marker.GetComponent<LineRenderer>().positions[1].y, 3);
		for (int i = 0; i < 3; i++) Run(1, "mouse 0");
		// Four clicks in all still leave three black markers active.
		Assert.Equal(3, Active("blackMarkers"));
		// After a flip, clicks draw from the white pool and leave the black markers as they were.
		Run(1, "v", "mouse 0");
		Assert.Equal(1, Active("whiteMarkers"));
		Assert.Equal(3, Active("blackMarkers"));

		level = new Level();
		markers = level.player.GetComponent<MarkerController>();
		// Turning right and only slightly down puts the hit beyond placement range, so the click
		// places nothing.
		Input.axes["Mouse X"] = 6;
		Input.axes["Mouse Y"] = -0.25f;
		Run(1);
		Run(1, "mouse 0");
		Assert.Equal(0, Active("blackMarkers"));
	}

	[Fact]
	public void OneUnequipsAndEquipsTheMarkerAndTheIndicatorFollowsTheHit() {
		Input.axes["Mouse Y"] = -2;
		// Unequipping hides the indicator and stops clicks from placing markers.
		Run(1, "1");
		Assert.False(Indicator.activeSelf);
		Run(1, "mouse 0");
		Assert.Equal(0, Active("blackMarkers"));
		Run(1, "1");
		Assert.True(Indicator.activeSelf);
		// Once re-equipped, the indicator sits at the floor hit point at height 0.
		Assert.Equal(2.93f, Indicator.transform.position.z, 2);
		Assert.Equal(0, Indicator.transform.position.y, 3);
	}

	[Fact]
	public void RReturnsToTheStart() {
		Hold("Vertical", -1, 20);
		Run(1, "r");
		Assert.Equal(0, Position.z, 1);
	}

	[Fact]
	public void HitIndicatorIsGreenInRangeRedBeyondAndHiddenOnAMiss() {
		Renderer indicator = Level.Get<GameObject>(player.GetComponent<FPSRaycastHelper>(), "indicator").renderer;
		Assert.True(indicator.enabled);
		Assert.Equal(Color.green, indicator.material.color);
		// Turning a quarter right hits nothing, so the indicator hides. Pitching slightly down
		// then hits a point past range, which shows red.
		Input.axes["Mouse X"] = 6;
		Run(1);
		Assert.False(indicator.enabled);
		Input.axes["Mouse Y"] = -0.25f;
		Run(1);
		Assert.True(indicator.enabled);
		Assert.Equal(Color.red, indicator.material.color);
	}

	[Fact]
	public void IsLookingAtGameObjectOnlyNearTheCentre() {
		FPSRaycastHelper helper = player.GetComponent<FPSRaycastHelper>();
		// The 0.1 argument is the tolerance around the screen centre. Shard 5 is straight ahead
		// and the character is not.
		Assert.True(helper.IsLookingAtGameObject(level.shards[5], 0.1f));
		Assert.False(helper.IsLookingAtGameObject(level.character, 0.1f));
	}

	[Fact]
	public void EnemyAttacksBacksOffLeapsAndIdleStays() {
		EnemyForce enemy = level.enemy.GetComponent<EnemyForce>();
		float start = Vector3.Distance(level.enemy.transform.position, Position);
		Run(240);
		Assert.Equal(EnemyForce.EnemyState.Attack, enemy.currentState);
		float near = Vector3.Distance(level.enemy.transform.position, Position);
		// The enemy closes by more than three units and attacks, then prepares, backs off, leaps
		// above height 3, lands at 1 and goes back to attacking.
		Assert.True(near < start - 3);
		Run(20);
		Assert.Equal(EnemyForce.EnemyState.PrepareLeap, enemy.currentState);
		Run(40);
		Assert.True(Vector3.Distance(level.enemy.transform.position, Position) > near);
		Run(2);
		Assert.Equal(EnemyForce.EnemyState.Leap, enemy.currentState);
		Run(50);
		Assert.InRange(level.enemy.transform.position.y, 3, 7);
		Run(140);
		Assert.Equal(EnemyForce.EnemyState.Leap, enemy.currentState);
		Assert.Equal(1, level.enemy.transform.position.y, 2);
		Run(20);
		Assert.Equal(EnemyForce.EnemyState.Attack, enemy.currentState);

		level = new Level();
		enemy = level.enemy.GetComponent<EnemyForce>();
		// The state is set before the first frame of the new level, so an idle enemy never leaves
		// z 30.
		enemy.currentState = EnemyForce.EnemyState.Idle;
		Run(300);
		Assert.Equal(EnemyForce.EnemyState.Idle, enemy.currentState);
		Assert.Equal(30, level.enemy.transform.position.z, 2);
	}

	[Fact]
	public void TriggerMovesABodyThatEntersIt() {
		// Strafing left carries the player into a trigger that moves them to z -10.
		Hold("Horizontal", -1, 40);
		Assert.Equal(-10, Position.z, 1);
	}

	[Fact]
	public void TSetsTheCutTrigger() {
		Run(1, "t");
		Assert.Equal("isCut", level.character.GetComponent<Animator>().trigger);
	}

	[Fact]
	public void InstanceIsMadeWhenMissingAndColourAndOrientationFollowFlip() {
		// Once the engine is cleared, Instance creates a new manager. Its colour and orientation
		// are read from isFlipped each time.
		Engine.Clear();
		GameManager manager = GameManager.Instance;
		Assert.True(manager);
		manager.isFlipped = true;
		Assert.Equal(WorldColor.White, manager.WorldColor);
		Assert.Equal(Orientation.Flipped, manager.WorldOrientation);
		manager.isFlipped = false;
		Assert.Equal(WorldColor.Black, manager.WorldColor);
		Assert.Equal(Orientation.Normal, manager.WorldOrientation);
	}
}
