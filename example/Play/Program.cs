/*
 * Drives the level from standard input: each line's tokens set Input axes, press keys or give a
 * frame count, that many engine frames run, and one status line is printed. Key presses last only
 * the first frame because the engine empties keysDown after each frame, mouse-look axes are
 * removed after each frame, and movement axes are cleared after the batch. Status reads private
 * script fields through Level.Get.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host: builds the level, then plays one typed command a line and prints what the scene shows.
Level level = new Level();
GameObject player = level.player;
MarkerController markers = player.GetComponent<MarkerController>();
int frame = 0;
string line;
while ((line = Console.ReadLine()) != null) {
	int frames = 1;
	foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
		// The length check keeps one-character numbers as keys: "30" runs 30 frames while "1"
		// presses the key "1"; if several counts appear, the last wins.
		if (token.Length > 1 && int.TryParse(token, out int n)) frames = n;
		else if (token == "w" || token == "s") Input.axes["Vertical"] = token == "w" ? 1 : -1;
		else if (token == "a" || token == "d") Input.axes["Horizontal"] = token == "d" ? 1 : -1;
		else if (token == "jump") Input.axes["Jump"] = 1;
		else if (token.StartsWith("look:")) {
			// "look:2.5,-1" sets Mouse X to 2.5 and Mouse Y to -1; a token with no comma throws on
			// look[1] and stops the program.
			string[] look = token.Substring(5).Split(',');
			Input.axes["Mouse X"] = float.Parse(look[0], CultureInfo.InvariantCulture);
			Input.axes["Mouse Y"] = float.Parse(look[1], CultureInfo.InvariantCulture);
		}
		else if (token == "click") Input.keysDown.Add("mouse 0");
		else Input.keysDown.Add(token);
	}
	for (int i = 0; i < frames; i++, frame++) {
		Engine.Frame();
		// So a look turns the view only in the first frame of a batch, while w, a, s, d and jump
		// stay held for every frame of it.
		Input.axes.Remove("Mouse X");
		Input.axes.Remove("Mouse Y");
	}
	Input.axes.Clear();
	Console.WriteLine(Status());
}

string Status() {
	GameManager manager = GameManager.Instance;
	GameObject indicator = Level.Get<GameObject>(player.GetComponent<FPSRaycastHelper>(), "indicator");
	List<GameObject> white = Level.Get<List<GameObject>>(markers, "whiteMarkers"), black = Level.Get<List<GameObject>>(markers, "blackMarkers");
	bool isWhite = manager.WorldColor == WorldColor.White;
	GameObject last = (isWhite ? white : black)[Level.Get<int>(markers, isWhite ? "lastWhiteMarkerIndex" : "lastBlackMarkerIndex")];
	// Destroyed shards drop out through the engine's bool conversion, and an object counts as
	// hovered when its renderer holds the very hover material that Level shares.
	IEnumerable<string> hovered = level.shards.Where(s => s).Select(s => s.GetComponent<InteractableObject>()).Concat(new[] { level.offering, level.doorLock }).Where(io => io.renderer.material == level.hover).Select(io => io.name);
	Transform inner = level.door.innerEdge, outer = level.door.outerEdge;
	// The hit indicator reads green when its green channel exceeds 0.5, red otherwise, and hidden
	// when its renderer is off.
	return string.Format(CultureInfo.InvariantCulture,
		"frame {0} | player {1} up {2:F1} grounded {3} | flipped {4} floor {5} sky {6} | locked {7} | shards {8} item {9} hover {10} | hit {11} | marker indicator {12} | markers white {13} black {14} line {15} | door shards {16} inner x {17:F1} rot {18:F0} outer x {19:F1} rot {20:F0} | enemy {21} {22} | steps {23} | animator {24}",
		frame, player.transform.position, (player.transform.rotation * Vector3.up).y, player.GetComponent<RigidbodyFPSController>().IsGrounded(),
		manager.isFlipped, level.floor.renderer.material.name, RenderSettings.skybox.name, Screen.lockCursor,
		manager.shardCount, player.GetComponent<ItemController>().equippedItem, hovered.Any() ? string.Join(",", hovered) : "-",
		indicator.renderer.enabled ? (indicator.renderer.material.color.g > 0.5f ? "green" : "red") : "hidden",
		Level.Get<GameObject>(markers, "markerIndicator").activeSelf,
		white.Count(m => m.activeSelf), black.Count(m => m.activeSelf), last.activeSelf ? last.GetComponent<LineRenderer>().positions[1].ToString() : "-",
		inner.childCount, inner.localPosition.x, inner.localRotation.eulerAngles.y, outer.localPosition.x, outer.localRotation.eulerAngles.y,
		level.enemy.GetComponent<EnemyForce>().currentState, level.enemy.transform.position,
		player.GetComponent<AudioSource>().plays, level.character.GetComponent<Animator>().trigger ?? "-");
}
