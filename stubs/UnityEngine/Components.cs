// A plain stand-in for the Unity engine: camera, rendering, sound, light and animation parts, which keep what they are told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}

		/// <summary>
		/// Assumes a fixed 60-degree vertical field of view and a square view, whereas Unity uses
		/// the camera's fieldOfView and aspect.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = p.z * MathF.Tan(30 * Mathf.Deg2Rad) * 2;
			return new Vector3(0.5f + p.x / h, 0.5f + p.y / h, p.z);
		}
	}

	public class Material : Object {
		public Color color;
	}

	public class Renderer : Component {
		public Material material;
		public bool enabled = true;
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public int plays;
		public void Play() { plays++; }
		public void Stop() { }
	}

	public class Light : Behaviour {
	}

	public class Projector : Behaviour {
	}

	public class Animator : Behaviour {
		static Dictionary<int, string> names = new Dictionary<int, string>();
		public string trigger;
		public static int StringToHash(string name) {
			names[name.GetHashCode()] = name;
			return name.GetHashCode();
		}
		public void SetTrigger(int hash) { trigger = names[hash]; }
	}
}
