// A plain stand-in for the Unity engine: objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object FindObjectOfType(Type type) {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}

		/// <summary>
		/// Takes only GameObjects and destroys at once in this stub; Unity also accepts components
		/// and other objects and finishes destruction after the current Update loop.
		/// </summary>
		public static void Destroy(Object o) {
			GameObject g = (GameObject)o;
			foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			GameObject.all.Remove(g);
		}

		public static Object Instantiate(Object original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, copies);
			copy.name = original.name + "(Clone)";
			foreach (Component c in copies.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v is Object o && copies.ContainsKey(o)) f.SetValue(c, copies[o]);
						else if (v is Array a) f.SetValue(c, a.Clone());
					}
			copy.Wake();
			return copy;
		}

		static GameObject Copy(GameObject g, Dictionary<Object, Object> copies, Transform parent = null) {
			GameObject copy = (GameObject)g.MemberwiseClone();
			copies[g] = copy;
			copy.components = g.components.Select(c => {
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copies[c] = k;
				return k;
			}).ToList();
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			GameObject.all.Add(copy);
			foreach (Transform child in g.transform.children) Copy(child.gameObject, copies, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			AddComponent(typeof(Transform));
		}

		public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity, which sends OnDisable to the enabled
		/// scripts of objects that become inactive.
		/// </summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was) Wake();
		}

		internal void Wake() {
			if (!activeInHierarchy) return;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Wake();
			foreach (Transform child in transform.children.ToList()) child.gameObject.Wake();
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
			return c;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		internal void Send(string method, object arg) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) b.Call(method, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public new string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public void SendMessageUpwards(string method, object arg) {
			for (Transform t = transform; t; t = t.parent) t.gameObject.Send(method, arg);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		internal void Wake() {
			if (!awake) {
				awake = true;
				Call("Awake");
			}
			if (enabled) Call("OnEnable");
		}

		internal void Call(string method, params object[] args) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		public void Invoke(string method, float seconds) { Engine.invokes.Add((this, method, Engine.time + seconds)); }
		public void StartCoroutine(IEnumerator routine) {
			// Whatever a step yields, the routine resumes on the next frame between physics and
			// Update, whereas Unity waits by the yielded value, for example until after
			// FixedUpdate for WaitForFixedUpdate.
			if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
		}
	}

	public class WaitForFixedUpdate {
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public int childCount { get { return children.Count; } }

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}

		public Quaternion rotation {
			get { return parent ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menu) { }
	}

	public class HideInInspector : Attribute {
	}
}
