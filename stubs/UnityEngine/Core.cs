// Stand-in for Unity's engine: objects, game objects, components, transforms and the scripts' life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine objects are plain C# objects: each GameObject registers itself in Host.objects and
	/// holds its components in a list, with its transform first. Parent and child links live in the
	/// transforms. Activation, wake-up, copying and destruction are handed to Host.
	/// </summary>
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame (after t more seconds).
		public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			if (go.transform.parent != null)
				Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else
				go.keep = true;
		}

		// A live copy of the object with its children and components; a component gives the copy's same component.
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			return (T)Host.Clone(source, parent)[original];
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Host.Live(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Host.Live(typeof(T)).Cast<T>().ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true, keep, prefab;
		readonly Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, even a non-UI one, where Unity gives it a
			// plain Transform.
			t = new RectTransform { go = this };
			components.Add(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return !destroyed && Active(true); } }
		internal bool Active(bool prefabCounts) { return selfActive && !(prefabCounts && prefab) && (t.parentT == null || t.parentT.go.Active(prefabCounts)); }

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			bool was = activeInHierarchy;
			selfActive = value;
			Host.Propagate(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(c => r.m_Type0.IsInstanceOfType(c)))
					AddComponent(r.m_Type0);
			Component added = (Component)Activator.CreateInstance(type, true);
			added.go = this;
			components.Add(added);
			if (added is MonoBehaviour mb && activeInHierarchy)
				Host.Wake(mb);
			return added;
		}

		// A built-in engine component is added where missing; any other type is null where missing.
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			// Unity returns null here instead of adding the built-in component.
			return Host.BuiltIn.Contains(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || Active(false))
				Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.selfActive)
				return;
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.t.children)
				Collect(child.go, includeInactive, found);
		}

		// Calls the method of that name on every script of the object, public or not; not on inactive objects.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Host.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active object of that name (a root first); where the scene lacks it, a new one at the root.
		public static GameObject Find(string name)
		{
			// Unity returns null instead of creating an object when none matches.
			return Host.objects.FirstOrDefault(g => g.name == name && g.t.parentT == null && g.activeInHierarchy)
				?? Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy)
				?? new GameObject(name);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value)
					return;
				enabledSelf = value;
				if (this is MonoBehaviour mb)
					Host.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakeDone, startDone, liveNow;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	// Position is the parent's position plus localPosition: rotation and scale are kept but not applied.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 euler;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 eulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		public Quaternion rotation { get { return new Quaternion { euler = euler }; } set { eulerAngles = value.euler; } }
		/// <summary>
		/// Angles are added per axis here, while Unity's Rotate composes the rotation in local
		/// space, which gives a different result once more than one axis is turned.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles = euler + new Vector3(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

		public Transform parent { get { return parentT; } }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			p = p ? p : null;
			Vector3 world = position;
			bool was = go.activeInHierarchy;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
				position = world;
			Host.Propagate(go, was);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetAsLastSibling()
		{
			if (parentT == null)
				return;
			parentT.children.Remove(this);
			parentT.children.Add(this);
		}

		// The child at that '/' path, inactive ones included; where the scene lacks a part, a new active child.
		public Transform Find(string path)
		{
			Transform at = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = at.children.FirstOrDefault(c => c.name == part);
				// Unity's Transform.Find returns null here instead of creating the missing child.
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.SetParent(at, false);
				}
				at = next;
			}
			return at;
		}

		internal virtual void CopyFrom(Transform source)
		{
			localPosition = source.localPosition;
			localScale = source.localScale;
			euler = source.euler;
		}
	}

	// anchoredPosition is localPosition's x and y; rect is sizeDelta around the pivot.
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		internal override void CopyFrom(Transform source)
		{
			base.CopyFrom(source);
			RectTransform r = (RectTransform)source;
			sizeDelta = r.sizeDelta;
			anchorMin = r.anchorMin;
			anchorMax = r.anchorMax;
			pivot = r.pivot;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
