// Stand-in for Unity's engine: the simulated frame loop, time, coroutines, Invoke, messages and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// The host's own calls (not Unity's). Frames are a fixed 1/30 s of simulated time. In each frame: Start of the
	// scripts not started yet, Update, due Invoke/Later calls, resumed coroutines, WaitForEndOfFrame coroutines,
	// then Destroy and a pending scene load take effect.
	// While a scene builder runs (and while Instantiate copies), Awake/OnEnable wait until the build is done, as
	// Unity wakes a loaded scene only after all its objects and references are in place.
	public static class Host
	{
		/// <summary>
		/// Run calls Frame once per 1/30 s of simulated time. All engine state lives in these
		/// static collections, shared with Core: live objects, coroutines, timers for Later and
		/// Invoke, pending destroys and scene builders. Activation changes go through Propagate, to
		/// Activate and Wake or to Deactivate and Disable. Clone and LoadPending raise building so
		/// that Activate runs once, after the tree is complete.
		/// </summary>
		internal const float FrameTime = 1f / 30f;
		internal static int frame, building;
		internal static double now;
		static bool inFrame, endPhase;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		internal static string activeScene = "", pendingScene;
		internal static readonly bool[] mouse = new bool[3];
		internal static readonly Dictionary<string, string> remoteSettings = new Dictionary<string, string>();
		internal static readonly HashSet<Type> BuiltIn = new HashSet<Type>
		{
			typeof(UI.Text), typeof(UI.Image), typeof(UI.Button), typeof(UI.Toggle), typeof(RectTransform), typeof(Transform),
			typeof(CanvasGroup), typeof(Animation), typeof(AudioSource), typeof(UI.Shadow), typeof(UI.LayoutElement),
			typeof(UI.GridLayoutGroup), typeof(LineRenderer), typeof(ParticleSystem), typeof(EventSystems.EventTrigger)
		};

		class Timer { public MonoBehaviour owner; public string method; public Action action; public double due; public int frame; }

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--)
				Frame();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void SetMouseButton(int button, bool held) { mouse[button] = held; }
		public static void SetRemoteSetting(string key, string value) { remoteSettings[key] = value; }

		// Makes the object (with its children) a prefab: an asset outside every scene, never updated, found or
		// unloaded, that Instantiate copies. Mark it before the end of the builder or Instantiate call that made it.
		public static GameObject MakePrefab(GameObject go)
		{
			bool was = go.activeInHierarchy;
			go.prefab = true;
			Propagate(go, was);
			return go;
		}

		// For the other stand-ins: runs the action during a later frame, at least delay simulated seconds from now.
		internal static void Later(Action action, float delay = 0f)
		{
			lock (timers)
				timers.Add(new Timer { action = action, due = now + delay, frame = frame });
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			lock (timers)
				timers.Add(new Timer { owner = owner, method = method, due = now + delay, frame = frame });
		}

		static void Frame()
		{
			frame++;
			now = frame * (double)FrameTime;
			inFrame = true;
			MonoBehaviour[] scripts = Scripts();
			foreach (MonoBehaviour mb in scripts)
				if (mb.liveNow && !mb.startDone)
				{
					mb.startDone = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in Scripts())
				if (mb.liveNow && mb.startDone)
					Call(mb, "Update");
			Timer[] due;
			lock (timers)
			{
				due = timers.Where(t => t.frame < frame && now >= t.due - 1e-4).ToArray();
				timers.RemoveAll(due.Contains);
			}
			foreach (Timer t in due)
				if (t.action != null)
					Guard(t.action);
				else if (!t.owner.destroyed && !Call(t.owner, t.method))
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
			Resume();
			endPhase = true;
			Resume();
			DestroyDue();
			LoadPending();
			DestroyDue();
			inFrame = endPhase = false;
		}

		static MonoBehaviour[] Scripts()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { LogException(e); }
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.Error.WriteLine(e);
		}

		// Messages: the method of that name on the object's actual type, public or not, else on its nearest base type
		// that has it. A number argument is converted to the parameter's type; a missing one is the type's default.
		internal static bool Call(Component target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name, arg != null);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
				if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour mb)
					mb.StartCoroutine(routine);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}

		static MethodInfo Method(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found))
			{
				found = new MethodInfo[0];
				for (Type t = type; t != null && found.Length == 0; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).ToArray();
				methods[key] = found;
			}
			return found.OrderBy(mi => mi.GetParameters().Length == (withArgument ? 1 : 0) ? 0 : 1).FirstOrDefault();
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg) || !(arg is IConvertible))
				return arg;
			if (type.IsEnum)
				return Enum.ToObject(type, arg);
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		// Life cycle
		internal static void Propagate(GameObject go, bool was)
		{
			bool active = go.activeInHierarchy;
			if (active && !was)
				Activate(go);
			else if (was && !active)
				Deactivate(go);
		}

		internal static void Activate(GameObject go)
		{
			if (building > 0)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (c is MonoBehaviour mb && !mb.destroyed)
					Wake(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.go.activeInHierarchy)
					Activate(child.go);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (building > 0)
				return;
			if (!mb.awakeDone)
			{
				mb.awakeDone = true;
				Call(mb, "Awake");
			}
			if (mb.enabledSelf && !mb.liveNow && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.liveNow = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					Disable(mb);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.go.selfActive && !child.go.prefab)
					Deactivate(child.go);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.liveNow)
				return;
			mb.liveNow = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.enabledSelf)
				Disable(mb);
			else if (mb.awakeDone)
				Wake(mb);
		}

		// Destroy
		internal static void Destroy(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, now + delay));
		}

		static void DestroyDue()
		{
			KeyValuePair<Object, double>[] due = doomed.Where(d => d.Value <= now + 1e-4).ToArray();
			doomed.RemoveAll(due.Contains);
			foreach (KeyValuePair<Object, double> d in due)
				if (d.Key is GameObject go)
					DestroyNow(go);
				else
					DestroyNow((Component)d.Key);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			if (go.activeInHierarchy)
				Deactivate(go);
			Teardown(go);
			if (go.transform.parentT != null)
				go.transform.parentT.children.Remove(go.transform);
		}

		static void Teardown(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb);
					if (mb.awakeDone)
						Call(mb, "OnDestroy");
				}
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Teardown(child.go);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyNow(Component c)
		{
			// Destroying a Transform is silently ignored here, where Unity logs an error.
			if (c.destroyed || c is Transform)
				return;
			if (c is MonoBehaviour mb)
			{
				Disable(mb);
				StopCoroutines(mb);
				if (mb.awakeDone)
					Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		// Scenes
		static void LoadPending()
		{
			string name = pendingScene;
			pendingScene = null;
			if (name == null)
				return;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT == null && !go.keep && !go.prefab)
					DestroyNow(go);
			activeScene = name;
			building++;
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally { building--; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT == null && go.activeInHierarchy)
					Activate(go);
		}

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go))
						yield return go;
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							yield return c;
				}
		}

		// Instantiate: copies the tree; a script's fields as Unity serializes them (public or [SerializeField]; an engine
		// component's all), lists and arrays as new ones; references into the copied tree point to the copy.
		internal static Dictionary<object, object> Clone(GameObject source, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				copy.transform.SetParent(parent, false);
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Value is Component c && !(c is Transform))
						CopyFields((Component)pair.Key, c, map);
			}
			finally { building--; }
			if (copy.activeInHierarchy)
				Activate(copy);
			return map;
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { selfActive = source.selfActive };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyFrom(source.transform);
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component added = (Component)Activator.CreateInstance(c.GetType(), true);
					added.go = copy;
					copy.components.Add(added);
					map[c] = added;
				}
			foreach (Transform child in source.transform.children)
				CopyTree(child.go, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			if (source is Behaviour b)
				((Behaviour)copy).enabledSelf = b.enabledSelf;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
						f.SetValue(copy, CopyValue(f.GetValue(source), map));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (map.TryGetValue(value, out object mapped))
				return mapped;
			if (value is Events.UnityEventBase e)
				return e.Copy();
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Any other object, such as an instance of a serializable class, stays shared with the
			// source here, where Unity's serialization gives the copy its own instance.
			return value;
		}

		// Coroutines run to their first yield at once. null waits a frame, WaitForEndOfFrame the end of this frame,
		// WaitForSeconds(Realtime) simulated seconds, a Coroutine its end; a yielded IEnumerator runs nested.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in routines)
				if (c.owner == (object)mb)
					c.done = true;
			routines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					c.done = true;
				}
				if (c.done)
					break;
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitFor = y as Coroutine;
				c.atEnd = y is WaitForEndOfFrame;
				c.waitFrame = c.atEnd && inFrame && !endPhase ? frame : frame + 1;
				c.waitUntil = now + (y is WaitForSeconds w ? w.seconds : y is WaitForSecondsRealtime r ? r.waitTime : 0);
				return;
			}
			routines.Remove(c);
			foreach (Coroutine waiter in routines.ToArray())
				if (waiter.waitFor == c && !waiter.done)
					Step(waiter);
		}

		static void Resume()
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.atEnd == endPhase && frame >= c.waitFrame && now >= c.waitUntil - 1e-4 && (c.waitFor == null || c.waitFor.done))
					Step(c);
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Host.now; } }
		public static float deltaTime { get { return Host.FrameTime; } }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, atEnd;
		internal int waitFrame;
		internal double waitUntil;
		internal Coroutine waitFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string sceneName;
		public string name { get { return sceneName; } }
	}

	// A load takes effect at the end of the frame: the objects not kept by DontDestroyOnLoad go, then the scene's
	// builder (Host.RegisterScene) makes the new scene.
	public static class SceneManager
	{
		/// <summary>
		/// The mode is ignored, so Additive also removes the current scene's objects, unlike Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Host.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { sceneName = Host.activeScene }; }
	}
}
