// A stand-in for the Unity engine, not Unity itself: objects, components and behaviours, with only
// the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Destroyed objects are only flagged here, and with no == overload a reference to one is not
	/// null; in Unity it compares equal to null.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate (Object original)
		{
			Transform source = GameObjectOf (original).transform;
			return Instantiate (original, source.position, source.rotation);
		}

		// Copies the whole GameObject; public fields are copied, and references into the copied
		// hierarchy are pointed at the copy's own objects.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = GameObjectOf (original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				// Only public fields are copied; Unity also copies private fields marked
				// SerializeField.
				foreach (FieldInfo field in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
				{
					field.SetValue (pair.Value, Remap (field.GetValue (pair.Key), map));
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Outside Engine.Run this does nothing, so Awake waits for the next frame; Unity calls
			// Awake on the copy at once.
			Engine.Wake (copy);
			return map[original];
		}

		static GameObject GameObjectOf (Object original)
		{
			return original as GameObject ?? ((Component)original).gameObject;
		}

		static GameObject Copy (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name);
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components.Skip (1))
			{
				map[component] = copy.Add (component.GetType ());
			}
			foreach (Transform child in source.transform)
			{
				Transform childCopy = Copy (child.gameObject, map).transform;
				childCopy.parent = copy.transform;
				childCopy.localPosition = child.localPosition;
				childCopy.localRotation = child.localRotation;
			}
			copy.transform.localScale = source.transform.localScale;
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object reference = value as Object;
			if (reference != null)
			{
				return map.TryGetValue (reference, out Object copy) ? copy : reference;
			}
			IList list = value as IList;
			if (list == null)
			{
				return value;
			}
			IList listCopy = (IList)(value is Array ? ((Array)value).Clone () : Activator.CreateInstance (value.GetType ()));
			for (int i = 0; i < list.Count; i++)
			{
				if (value is Array)
				{
					listCopy[i] = Remap (list[i], map);
				}
				else
				{
					listCopy.Add (Remap (list[i], map));
				}
			}
			return listCopy;
		}

		public static void Destroy (Object obj)
		{
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t)
		{
			Engine.destroys.Add ((obj, Engine.time + t));
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.Found (type).FirstOrDefault ();
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			return Engine.Found (type).ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool prefab;

		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			Add (typeof (Transform));
			Engine.scene.Add (this);
		}

		public bool activeSelf { get; internal set; } = true;

		// Active, and in the scene rather than in a prefab.
		internal bool live
		{
			get { return activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.live); }
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody> (); }
		}

		public void SetActive (bool value)
		{
			// No OnEnable or OnDisable is sent, as Unity would send.
			activeSelf = value;
			Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type componentType)
		{
			Component component = Add (componentType);
			Engine.Wake (this);
			return component;
		}

		internal Component Add (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (Component component in components.ToArray ())
			{
				received |= Engine.Send (component, methodName, out _);
			}
			if (!received)
			{
				Console.Error.WriteLine ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			// Inactive children are searched too; Unity's default leaves them out.
			List<T> found = gameObject.components.OfType<T> ().ToList ();
			foreach (Transform child in transform)
			{
				found.AddRange (child.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Invocation { target = this, method = methodName, time = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke ()
		{
			Engine.invokes.RemoveAll (invocation => invocation.target == this);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (invocation => invocation.target == this && invocation.method == methodName);
		}

		public void StartCoroutine (string methodName)
		{
			Engine.Send (this, methodName, out object routine);
			Engine.Step (this, (IEnumerator)routine);
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute (string menuName)
		{
		}
	}
}
