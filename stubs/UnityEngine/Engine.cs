// A plain stand-in for the Unity engine: the frame loop, time, input and settings that the host sets and reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		internal static float time;
		internal static List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(MonoBehaviour b, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

		static List<MonoBehaviour> Live() {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		public static void Frame() {
			foreach (MonoBehaviour b in Live().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			// Runs exactly once per frame in this stub, whereas Unity runs FixedUpdate zero or
			// more times per frame as time accrues.
			foreach (MonoBehaviour b in Live()) b.Call("FixedUpdate");
			Physics.Step();
			foreach (var c in coroutines.ToList())
				if (!c.b || !c.routine.MoveNext()) coroutines.Remove(c);
			foreach (MonoBehaviour b in Live()) b.Call("Update");
			time += Time.deltaTime;
			foreach (var i in invokes.Where(i => i.at <= time).ToList()) {
				invokes.Remove(i);
				if (i.b) i.b.Call(i.method);
			}
			Input.keysDown.Clear();
		}

		public static void Clear() {
			GameObject.all.ToList().ForEach(Object.Destroy);
			invokes.Clear();
			coroutines.Clear();
			Input.keysDown.Clear();
			Input.axes.Clear();
		}
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 seconds per frame here; in Unity deltaTime is the measured duration of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Input {
		public static HashSet<string> keysDown = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKeyDown(string key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return keysDown.Contains("mouse " + button); }
		public static float GetAxis(string axis) { return axes.GetValueOrDefault(axis); }
		public static bool GetButton(string button) { return GetAxis(button) != 0; }
	}

	public static class Screen {
		public static bool lockCursor;
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
