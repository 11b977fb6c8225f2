// A stand-in for the Unity engine, not Unity itself: the scene and the frame loop that Unity runs,
// with the host's two calls, Run and MakePrefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal float time;
			internal float rate;
		}

		sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal int frame;
			internal float time;
		}

		const float FrameTime = 0.02f;

		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static List<(Object target, float time)> destroys = new List<(Object, float)> ();
		internal static float time;
		static List<Routine> routines = new List<Routine> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static int frame;
		static bool running;

		// Keeps the GameObject out of the scene, as a prefab: never woken, started or updated.
		public static void MakePrefab (GameObject original)
		{
			original.prefab = true;
		}

		// Runs the scene for the given game time in fixed frames. Each frame: Awake for what became
		// active outside a frame, Start, Update, the invoked methods and coroutines that are due, then
		// the destroys that are due.
		public static void Run (float seconds)
		{
			running = true;
			for (int n = Mathf.FloorToInt (seconds / FrameTime + 0.5f); n > 0; n--)
			{
				frame++;
				time = frame * FrameTime;
				List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
				foreach (GameObject g in scene.ToArray ())
				{
					if (g.transform.parent == null)
					{
						Wake (g);
					}
					if (g.live)
					{
						behaviours.AddRange (g.components.OfType<MonoBehaviour> ());
					}
				}
				foreach (MonoBehaviour b in behaviours.Where (b => b.enabled && !b.started))
				{
					b.started = true;
					Send (b, "Start", out _);
				}
				foreach (MonoBehaviour b in behaviours.Where (b => b.enabled && b.started))
				{
					Send (b, "Update", out _);
				}
				foreach (Invocation invocation in invokes.ToArray ())
				{
					if (invocation.time <= time && invokes.Contains (invocation))
					{
						invocation.time = time + invocation.rate;
						Send (invocation.target, invocation.method, out _);
					}
				}
				foreach (Routine routine in routines.ToArray ())
				{
					if (routine.frame < frame && routine.time <= time)
					{
						routines.Remove (routine);
						Step (routine.owner, routine.steps);
					}
				}
				var due = destroys.FindAll (d => d.time <= time);
				destroys.RemoveAll (d => d.time <= time);
				foreach (var d in due)
				{
					Remove (d.target);
				}
				scene.RemoveAll (g => g.destroyed);
				invokes.RemoveAll (invocation => invocation.target.destroyed);
				routines.RemoveAll (routine => routine.owner.destroyed);
			}
			running = false;
		}

		static void Remove (Object target)
		{
			target.destroyed = true;
			Component component = target as Component;
			if (component != null)
			{
				component.gameObject.components.Remove (component);
				return;
			}
			Transform transform = ((GameObject)target).transform;
			transform.parent?.children.Remove (transform);
			foreach (Component c in transform.gameObject.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in transform)
			{
				Remove (child.gameObject);
			}
		}

		// Awake, once, for each behaviour of a GameObject that is active in the scene during a frame.
		internal static void Wake (GameObject g)
		{
			if (!running || !g.live)
			{
				return;
			}
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ())
			{
				if (!b.awake)
				{
					b.awake = true;
					Send (b, "Awake", out _);
				}
			}
			foreach (Transform child in g.transform)
			{
				Wake (child.gameObject);
			}
		}

		internal static void Step (MonoBehaviour owner, IEnumerator steps)
		{
			if (steps.MoveNext ())
			{
				WaitForSeconds wait = steps.Current as WaitForSeconds;
				routines.Add (new Routine { owner = owner, steps = steps, frame = frame, time = time + (wait == null ? 0f : wait.seconds) });
			}
		}

		// Calls a message method by name, private ones too; false when the component has none.
		internal static bool Send (Component target, string method, out object result)
		{
			Type type = target.GetType ();
			if (!methods.TryGetValue ((type, method), out MethodInfo info))
			{
				info = type.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[(type, method)] = info;
			}
			result = info?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
			return info != null;
		}

		internal static IEnumerable<Object> Found (Type type)
		{
			return scene.Where (g => g.live).SelectMany (g => g.components).Where (type.IsInstanceOfType);
		}
	}
}
