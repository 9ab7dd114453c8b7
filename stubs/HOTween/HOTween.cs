// A small working replacement for the tween library HOTween, run by the Unity stand-in's frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween {
	public enum EaseType {
		EaseInOutSine
	}

	public class TweenParms {
		internal List<(string name, object end)> props = new List<(string, object)>();
		internal float delay;
		internal Action onComplete, onUpdate;

		/// <summary>
		/// isRelative is ignored in this stub, so every end value is absolute, whereas HOTween adds
		/// a relative end value to the property's start.
		/// </summary>
		public TweenParms Prop(string name, object endValue, bool isRelative = false) {
			props.Add((name, endValue));
			return this;
		}

		public TweenParms Delay(float seconds) {
			delay = seconds;
			return this;
		}

		public TweenParms OnComplete(Action callback) {
			onComplete = callback;
			return this;
		}

		public TweenParms OnUpdate(Action callback) {
			onUpdate = callback;
			return this;
		}
	}

	public class HOTween : MonoBehaviour {
		static HOTween runner;
		List<(object target, float duration, TweenParms parms, object[] start)> tweens = new List<(object, float, TweenParms, object[])>();
		List<float> times = new List<float>();

		public static void To(object target, float duration, TweenParms parms) {
			if (!runner) runner = new GameObject("HOTween").AddComponent<HOTween>();
			runner.tweens.Add((target, duration, parms, null));
			runner.times.Add(0);
		}

		void Update() {
			for (int i = 0; i < tweens.Count; i++) {
				var (target, duration, parms, start) = tweens[i];
				float elapsed = (times[i] += Time.deltaTime) - parms.delay;
				if (elapsed < 0) continue;
				if (start == null) tweens[i] = (target, duration, parms, start = parms.props.ConvertAll(p => Property(target, p.name).GetValue(target)).ToArray());
				float t = Math.Min(elapsed / duration, 1);
				for (int p = 0; p < start.Length; p++) {
					object end = parms.props[p].end, value;
					if (end is PlugQuaternion plug) value = Quaternion.Slerp((Quaternion)start[p], plug.end, -0.5f * (MathF.Cos(MathF.PI * t) - 1));
					else value = (Vector3)start[p] + ((Vector3)end - (Vector3)start[p]) * (t == 1 ? 1 : 1 - MathF.Pow(2, -10 * t));
					Property(target, parms.props[p].name).SetValue(target, value);
				}
				parms.onUpdate?.Invoke();
				if (t == 1) {
					tweens.RemoveAt(i);
					times.RemoveAt(i--);
					parms.onComplete?.Invoke();
				}
			}
		}

		static PropertyInfo Property(object target, string name) { return target.GetType().GetProperty(name); }
	}
}

namespace Holoville.HOTween.Plugins {
	public class PlugQuaternion {
		internal Quaternion end;

		/// <summary>
		/// easeType is ignored and quaternions always ease in-out by sine here, whereas HOTween
		/// applies the given ease.
		/// </summary>
		public PlugQuaternion(Quaternion endValue, EaseType easeType, bool isRelative) { end = endValue; }

		public PlugQuaternion Beyond360(bool beyond) { return this; }
	}
}
