// Stand-in for the game engine's API: scripts, coroutines and the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Resume();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.Invoke(this, methodName, value, out bool found);
			if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return result is IEnumerator e ? StartCoroutine(e) : null;
		}
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToArray()) co.Stop(); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only ever 0 or 1 in this stub; Unity reports values in between while the
		/// operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private object waitingOn;
		private float resumeAt;
		private int frame = -1;
		internal bool endOfFrame;
		internal bool done;
		internal readonly IEnumerator Root;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			Root = routine;
			if (routine != null) stack.Push(routine);
		}

		private readonly List<Coroutine> waiters = new List<Coroutine>();

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (done || endOfFrame || frame == Time.frameCount) return false;
			switch (waitingOn)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= resumeAt;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		// Runs the routine up to its next yield.
		internal void Resume()
		{
			waitingOn = null;
			endOfFrame = false;
			frame = Time.frameCount;
			while (!done)
			{
				if (!owner || stack.Count == 0)
				{
					Stop();
					// A coroutine waiting on this one goes on at once, as in the engine.
					foreach (Coroutine waiter in waiters) if (!waiter.done && waiter.waitingOn == this) waiter.Resume();
					return;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waitingOn = y;
				if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) endOfFrame = true;
				if (y is Coroutine c) { if (c.done) continue; c.waiters.Add(this); }
				return;
			}
		}
	}

	/// <summary>The engine's frame loop and object registry; the host and tests drive it.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<Action> endOfFrame = new List<Action>();
		internal static readonly List<GameObject> built = new List<GameObject>();
		internal static bool building;
		internal static bool inFrame;
		/// <summary>The platform stand-ins look for news here, on the main thread, as the engine hands on the device's callbacks.</summary>
		internal static event Action FrameStarted;

		/// <summary>Runs one frame: time advances, scripts start and update, coroutines resume, destroyed objects go.</summary>
		public static void Step(float deltaTime)
		{
			inFrame = true;
			try
			{
				Time.Advance(deltaTime);
				FrameStarted?.Invoke();
				MonoBehaviour[] live = Behaviours();
				// A script destroyed before its first frame, as an input handler may do between frames, never starts.
				foreach (MonoBehaviour mb in live)
					if (Live(mb) && !mb.started && !destroyQueue.Contains(mb)) { mb.started = true; Start(mb); }
				// FixedUpdate runs exactly once per Step here, whatever deltaTime is; Unity runs
				// it zero or more times per frame to keep a fixed timestep.
				foreach (MonoBehaviour mb in live) if (Live(mb) && mb.started) Call(mb, "FixedUpdate");
				foreach (MonoBehaviour mb in live) if (Live(mb) && mb.started) Call(mb, "Update");
				foreach (MonoBehaviour mb in Behaviours())
					foreach (Coroutine co in mb.coroutines.ToArray())
						if (co.Ready()) co.Resume();
				foreach (MonoBehaviour mb in live) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
				foreach (MonoBehaviour mb in Behaviours())
					foreach (Coroutine co in mb.coroutines.ToArray())
						if (co.endOfFrame && !co.done) co.Resume();
				EndOfFrame();
				Input.EndFrame();
			}
			finally { inFrame = false; }
		}

		/// <summary>Destroys every object and clears scene state, time and input (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (go && go.transform.parent == null) DestroyNow(go);
			scene.Clear();
			keep.Clear();
			destroyQueue.Clear();
			endOfFrame.Clear();
			built.Clear();
			building = false;
			inFrame = false;
			Time.Reset();
			Input.EndFrame();
			Resources.Clear();
			Application.loadedLevelName = "";
			Application.quitRequested = false;
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as the engine does when the app loses or regains focus.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Invoke(mb, "OnApplicationPause", paused, out _);
		}

		/// <summary>Sends OnApplicationQuit to every script.</summary>
		public static void ApplicationQuit()
		{
			foreach (MonoBehaviour mb in Behaviours()) if (mb) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Creates game objects without running their scripts (an asset or a scene being built).</summary>
		public static void BeginBuild() { building = true; built.Clear(); }

		/// <summary>Ends a build: as an asset the objects stay out of the scene; else they join it and wake.</summary>
		public static void EndBuild(bool asAsset)
		{
			building = false;
			GameObject[] objects = built.ToArray();
			built.Clear();
			if (asAsset) foreach (GameObject go in objects) { go.isAsset = true; scene.Remove(go); }
			else Awaken(objects);
		}

		/// <summary>Runs code once the current frame ends (at once outside a frame).</summary>
		internal static void AtEndOfFrame(Action action, bool evenOutsideFrame = false)
		{
			if (inFrame || evenOutsideFrame) endOfFrame.Add(action); else action();
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
			if (building) built.Add(go);
		}

		private static MonoBehaviour[] Behaviours()
		{
			return scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		private static bool Live(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

		private static void Start(MonoBehaviour mb)
		{
			if (Invoke(mb, "Start", null, out _) is IEnumerator routine) mb.StartCoroutine(routine);
		}

		private static void EndOfFrame()
		{
			while (destroyQueue.Count > 0 || endOfFrame.Count > 0)
			{
				Object[] doomed = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in doomed) DestroyNow(o);
				Action[] actions = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Action a in actions) a();
			}
		}

		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// A loaded type of that base by its full or short name; null or an error when there is none.
		internal static Type FindType(string name, Type baseType, bool required = true)
		{
			string key = baseType.Name + ":" + name;
			if (!types.TryGetValue(key, out Type found))
			{
				foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] all;
					try { all = asm.GetTypes(); }
					catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
					found = all.FirstOrDefault(t => (t.FullName == name || t.Name == name) && baseType.IsAssignableFrom(t));
					if (found != null) break;
				}
				if (found != null) types[key] = found;
			}
			if (found == null && required) throw new ArgumentException("No type named " + name);
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb && !building && !go.isAsset && go.activeInHierarchy) Wake(mb);
			return c;
		}

		// A script's first Awake, then OnEnable if it is enabled and still there.
		private static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && mb) Call(mb, "OnEnable");
		}

		// Wakes the scripts of newly built objects that are active: Awake and OnEnable.
		internal static void Awaken(IEnumerable<GameObject> objects)
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
						if (!mb.awoken && mb) Wake(mb);
		}

		// Calls OnEnable/OnDisable (and a first Awake) on the objects whose activeInHierarchy changed.
		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (building || go.isAsset || go.activeInHierarchy == before) return;
			Activate(go, !before);
		}

		private static void Activate(GameObject go, bool now)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!mb) continue;
				if (now)
				{
					if (!mb.awoken) Wake(mb);
					else if (mb.enabled) Call(mb, "OnEnable");
				}
				else if (mb.awoken)
				{
					if (mb.enabled) Call(mb, "OnDisable");
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject, now);
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (!obj) return;
			if (immediate) DestroyNow(obj);
			else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.parent?.children.Remove(go.transform);
				scene.Remove(go);
				keep.Remove(go);
				go.destroyed = go.transform.destroyed = true;
			}
			else if (obj is Component c)
			{
				// Destroying a Transform does nothing here and logs nothing; Unity logs an error
				// and keeps the Transform.
				if (c is Transform) return;
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					mb.StopAllCoroutines();
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				if (obj is ScriptableObject) Call(obj, "OnDestroy");
				obj.destroyed = true;
			}
		}

		// Destroys the scene's objects that are not kept across level loads.
		internal static void UnloadScene()
		{
			foreach (GameObject go in scene.ToArray())
				if (go && go.transform.parent == null && !keep.Contains(go)) DestroyNow(go);
		}

		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool found = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!mb) continue;
				if (Invoke(mb, methodName, value, out bool f) is IEnumerator routine) mb.StartCoroutine(routine);
				found |= f;
			}
			return found;
		}

		internal static void Call(object target, string method) { Invoke(target, method, null, out _); }

		private static readonly Dictionary<(Type, string), System.Reflection.MethodInfo[]> methods = new Dictionary<(Type, string), System.Reflection.MethodInfo[]>();

		// Calls a script's method by name, private or public, with no argument or the one given.
		internal static object Invoke(object target, string method, object value, out bool found)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, method), out var candidates))
			{
				var list = new List<System.Reflection.MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
						| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
						.Where(m => m.Name == method && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				methods[(type, method)] = candidates = list.ToArray();
			}
			foreach (var m in candidates)
			{
				var ps = m.GetParameters();
				object[] args;
				if (ps.Length == 0) args = new object[0];
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) args = new[] { value };
				else if (ps[0].IsOptional) args = new[] { ps[0].DefaultValue };
				else continue;
				found = true;
				try { return m.Invoke(target, args); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			}
			found = false;
			return null;
		}

		internal static Object Instantiate(Object original, Action<Transform> place)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original is ScriptableObject ? (Object)Activator.CreateInstance(original.GetType(), true) : original.Clone();
				if (copy is ScriptableObject) Serialization.CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				copy.destroyed = false;
				return copy;
			}
			bool wasBuilding = building;
			var before = built.ToList();
			building = true;
			built.Clear();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, pair.Value, map);
			clone.name = source.name + "(Clone)";
			place?.Invoke(clone.transform);
			GameObject[] made = built.ToArray();
			building = wasBuilding;
			built.Clear();
			built.AddRange(before);
			if (building) built.AddRange(made);
			else Awaken(made);
			return (Object)map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.layer = source.layer;
			if (!source.activeSelf) go.SetActive(false);
			Transform s = source.transform, t = go.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = parent == null ? s.position : s.localPosition;
			t.localRotation = parent == null ? s.rotation : s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && c)
				{
					Component copy = AddComponent(go, c.GetType());
					map[c] = copy;
				}
			foreach (Transform child in s.children.ToArray()) CloneTree(child.gameObject, t, map);
			return go;
		}
	}
}
