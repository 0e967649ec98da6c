// Stand-in for the Unity engine's player loop: the host entry that the example and the tests drive.
// It keeps the scene, ticks frames and fixed steps, sends the engine's messages by name, runs Invoke and
// coroutines, destroys objects at the end of a frame and loads scenes through builders that the host registers.
// Nothing is rendered; this is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
		static readonly List<Tuple<Object, float>> destroyQueue = new List<Tuple<Object, float>>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static string pendingLevel;
		static int pendingFrames;
		static float fixedAccumulator;
		internal static bool inFrame;

		/// <summary>Folder behind Application.persistentDataPath; GAME_DATA_PATH or ./PersistentData when not set.</summary>
		public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "PersistentData");
		/// <summary>Errors the scripts raised while the engine called them (the engine logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Calls the game made to its hosting page (Application.ExternalCall/ExternalEval), as the page receives them.</summary>
		public static readonly List<string> ExternalCalls = new List<string>();
		public static bool QuitRequested;
		// frames an async scene load takes in the background (about a second), the current scene running meanwhile
		internal const int AsyncLoadFrames = 50;

		// Input as the host sets it
		public static Vector3 MousePosition;
		public static bool MouseHeld;
		public static int TouchCount;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>Ends the scene and every setting, and starts again at game time 0.</summary>
		public static void Reset() {
			foreach (GameObject g in scene) g.destroyed = true;
			scene.Clear(); builders.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear();
			Errors.Clear(); ExternalCalls.Clear(); keysDown.Clear(); axes.Clear();
			pendingLevel = null; fixedAccumulator = 0; inFrame = false; QuitRequested = false;
			MousePosition = Vector3.zero; MouseHeld = false; TouchCount = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Screen.width = 1024; Screen.height = 768; Screen.fullScreen = false;
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			PlayerPrefs.Reload();
			Social.Reset();
			Advertisements.Advertisement.Result = Advertisements.ShowResult.Finished;
			Physics2D.Reset();
			RenderSettings.ambientIntensity = 1f;
		}

		/// <summary>Makes a prefab: the object and its children leave the scene; Instantiate brings copies in.</summary>
		public static GameObject Prefab(GameObject go) {
			foreach (GameObject g in Hierarchy(go)) { g.isAsset = true; scene.Remove(g); }
			return go;
		}

		/// <summary>Registers the builder of a scene; its build index is the order of registration.</summary>
		public static void AddScene(string name, Action builder) { builders.Add(new KeyValuePair<string, Action>(name, builder)); }
		internal static string SceneName(int index) { return index >= 0 && index < builders.Count ? builders[index].Key : "#" + index; }

		internal static void RequestLevel(string name, int frames = 0) {
			pendingLevel = name;
			pendingFrames = frames;
			if (!inFrame && frames == 0) LoadPending();
		}
		static void LoadPending() {
			string name = pendingLevel; pendingLevel = null;
			// A scene name with no registered builder still empties the current scene here before
			// it is reported, whereas the engine logs that the scene is not in the build and keeps
			// the current scene loaded.
			foreach (GameObject g in scene.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
			destroyQueue.Clear();
			int index = builders.FindIndex(b => b.Key == name);
			Application.loadedLevelName = name; Application.loadedLevel = index;
			Console.WriteLine("[scene] " + name);
			if (index < 0) Console.WriteLine("[scene] no builder for scene " + name);
			else builders[index].Value();
		}

		/// <summary>Runs frames of dt seconds until the given span has passed (counted in frames, so it ends while the game is paused too).</summary>
		public static void Run(float seconds, float dt = 0.02f) {
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame(dt);
		}

		/// <summary>One frame: pending Awake/OnEnable, Start, fixed steps with physics, Update, Invoke, coroutines, LateUpdate, then the end of the frame.</summary>
		public static void Frame(float dt = 0.02f) {
			inFrame = true;
			try {
				Flush();
				StartPending();
				float frameEnd = Time.time + dt * Time.timeScale;
				fixedAccumulator += dt * Time.timeScale;
				// Nothing here caps how many fixed steps one frame may run. The engine limits a
				// long frame by Time.maximumDeltaTime, a third of a second by default, so a large
				// dt or timeScale gives more FixedUpdate calls here than the engine would make.
				while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f) {
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.time += Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Broadcast("FixedUpdate");
					Physics2D.Step(Time.fixedDeltaTime);
				}
				Time.time = frameEnd;
				Time.deltaTime = dt * Time.timeScale;
				Broadcast("Update");
				RunInvokes();
				RunRoutines();
				Broadcast("LateUpdate");
				foreach (var d in destroyQueue.Where(d => d.Item2 <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Item1); }
				keysDown.Clear();
			} finally { inFrame = false; }
			if (pendingLevel != null && pendingFrames-- <= 0) LoadPending();
		}

		// ---- scene bookkeeping ----
		internal static void Register(GameObject g) { scene.Add(g); }
		internal static List<GameObject> ActiveObjects() { return scene.Where(g => g.activeInHierarchy).ToList(); }
		internal static IEnumerable<GameObject> Hierarchy(GameObject g) {
			yield return g;
			foreach (Transform c in g.transform.children.ToList()) foreach (GameObject d in Hierarchy(c.gameObject)) yield return d;
		}
		internal static IEnumerable<Behaviour> Behaviours(GameObject g, bool children) {
			return (children ? Hierarchy(g) : new[] { g }).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => !b.destroyed).ToList();
		}
		static IEnumerable<Behaviour> Live() {
			return ActiveObjects().SelectMany(g => g.components.OfType<Behaviour>().ToList()).Where(b => !b.destroyed);
		}
		internal static void ReplaceTransform(GameObject g, Transform t) {
			Transform old = g.transform;
			t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
			t.parentT = old.parentT;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
			t.children.AddRange(old.children);
			foreach (Transform c in t.children) c.parentT = t;
			g.components[0] = t;
		}

		// ---- life cycle ----
		internal static void Activate(Behaviour b) {
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.onEnableSent && !b.destroyed) { b.onEnableSent = true; Call(b, "OnEnable"); }
		}
		internal static void Disable(Behaviour b) {
			if (!b.onEnableSent) return;
			b.onEnableSent = false;
			Call(b, "OnDisable");
		}
		// Awake and OnEnable to the scene's components that have not had them yet
		static void Flush() {
			foreach (Behaviour b in Live()) if (!b.awoken || (b.enabled && !b.onEnableSent)) Activate(b);
		}
		static void StartPending() {
			foreach (Behaviour b in Live()) if (b.awoken && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
		}
		static void Broadcast(string message) {
			foreach (Behaviour b in Live()) if (b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
		}

		static MethodInfo Find(Type t, string name) {
			var key = Tuple.Create(t, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			methods[key] = m;
			return m;
		}
		internal static bool Call(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour)) return false;
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				object r = m.Invoke(c, args);
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			} catch (TargetInvocationException e) {
				Errors.Add(e.InnerException);
				Debug.LogError(c.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}
		internal static bool Deliver(GameObject g, string name, object arg) {
			bool found = false;
			foreach (Component c in g.components.ToList()) if (!c.destroyed) found |= Call(c, name, arg);
			return found;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour b, string name, float time) { invokes.Add(Tuple.Create(b, name, time)); }
		internal static void CancelInvokes(MonoBehaviour b, string name) { invokes.RemoveAll(i => ReferenceEquals(i.Item1, b) && (name == null || i.Item2 == name)); }
		internal static bool IsInvoking(MonoBehaviour b, string name) { return invokes.Any(i => ReferenceEquals(i.Item1, b) && i.Item2 == name); }
		// what comes due now runs; an Invoke made while these run (even with time 0) waits for the next frame
		static void RunInvokes() {
			foreach (var due in invokes.Where(i => i.Item3 <= Time.time).OrderBy(i => i.Item3).ToList()) {
				if (!invokes.Remove(due)) continue;
				if (due.Item1 != null) Call(due.Item1, due.Item2);
			}
		}

		// ---- coroutines ----
		class Routine {
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public Func<bool> ready = () => true;
		}
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e) {
			Routine r = new Routine { owner = owner };
			r.stack.Push(e);
			routines.Add(r);
			Step(r);
			return r.handle;
		}
		internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }
		static void Step(Routine r) {
			try {
				while (r.stack.Count > 0) {
					IEnumerator top = r.stack.Peek();
					if (!top.MoveNext()) { r.stack.Pop(); continue; }
					object y = top.Current;
					if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
					float until = Time.time + (y is WaitForSeconds ? ((WaitForSeconds)y).seconds : 0);
					if (y is WWW) r.ready = () => ((WWW)y).isDone;
					else if (y is Coroutine) r.ready = () => ((Coroutine)y).done;
					else if (y is AsyncOperation) r.ready = () => ((AsyncOperation)y).isDone;
					else r.ready = () => Time.time >= until;
					return;
				}
			} catch (Exception e) {
				r.stack.Clear();
				Errors.Add(e);
				Debug.LogError(e.ToString());
			}
			r.handle.done = true;
			routines.Remove(r);
		}
		static void RunRoutines() {
			foreach (Routine r in routines.ToList()) {
				if (r.owner == null) { routines.Remove(r); continue; }
				if (r.owner.gameObject.activeInHierarchy && r.ready()) Step(r);
			}
		}

		// ---- Instantiate and Destroy ----
		internal static void ScheduleDestroy(Object o, float time) {
			if (!inFrame && time <= Time.time) DestroyNow(o);
			else destroyQueue.Add(Tuple.Create(o, time));
		}
		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject) {
				GameObject g = (GameObject)o;
				List<GameObject> all = Hierarchy(g).ToList();
				foreach (Behaviour b in all.SelectMany(x => x.components.OfType<Behaviour>()).ToList()) {
					if (b.gameObject.activeInHierarchy) Disable(b);
					if (b.awoken) Call(b, "OnDestroy");
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				foreach (GameObject x in all) { x.destroyed = true; foreach (Component c in x.components) c.destroyed = true; scene.Remove(x); }
			} else if (o is Component) {
				Component c = (Component)o;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour) { Disable((Behaviour)c); if (((Behaviour)c).awoken) Call(c, "OnDestroy"); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else o.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original;
			var map = new Dictionary<object, object>();
			List<GameObject> originals = Hierarchy(src).ToList();
			foreach (GameObject o in originals) {
				GameObject n = new GameObject(o == src ? o.name + "(Clone)" : o.name) { tag = o.tag, layer = o.layer };
				map[o] = n;
				if (o.transform.GetType() != typeof(Transform)) n.AddComponent(o.transform.GetType());
				map[o.transform] = n.transform;
				foreach (Component c in o.components.Skip(1)) {
					Component k = (Component)Activator.CreateInstance(c.GetType(), true);
					k.gameObject = n;
					n.components.Add(k);
					map[c] = k;
				}
			}
			foreach (GameObject o in originals) {
				GameObject n = (GameObject)map[o];
				Transform t = n.transform;
				t.localPosition = o.transform.localPosition; t.localRotation = o.transform.localRotation; t.localScale = o.transform.localScale;
				if (o != src) { t.parentT = (Transform)map[o.transform.parent]; t.parentT.children.Add(t); }
				for (int i = 0; i < o.components.Count; i++) {
					CopyFields(o.components[i], n.components[i], map);
					if (o.components[i] is Behaviour) ((Behaviour)n.components[i]).isEnabled = ((Behaviour)o.components[i]).isEnabled;
				}
			}
			GameObject root = (GameObject)map[src];
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			foreach (GameObject o in originals) if (!o.activeSelf) ((GameObject)map[o]).SetActive(false);
			foreach (GameObject n in Hierarchy(root).ToList()) if (n.activeInHierarchy) foreach (Behaviour b in Behaviours(n, false)) Activate(b);
			return (Object)map[original];
		}

		// as the engine's serializer does: a serialized string, list, array or serializable class is never null
		internal static void FillSerialized(object o, int depth) {
			if (depth > 7 || IsEngine(o.GetType())) return;
			foreach (FieldInfo f in Serialized(o.GetType(), false)) {
				Type t = f.FieldType;
				if (f.GetValue(o) != null) continue;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					object v = Activator.CreateInstance(t);
					FillSerialized(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		static bool IsEngine(Type t) { return (t.Namespace ?? "").StartsWith("UnityEngine"); }
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Transform), typeof(Behaviour), typeof(MonoBehaviour) };
		static IEnumerable<FieldInfo> Serialized(Type t, bool engine) {
			for (Type x = t; x != null && !engineBases.Contains(x); x = x.BaseType)
				foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
						yield return f;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (FieldInfo f in Serialized(from.GetType(), IsEngine(from.GetType()))) f.SetValue(to, Map(f.GetValue(from), map));
		}
		static object Map(object v, Dictionary<object, object> map) {
			// A public delegate field is copied into the clone by reference here. The engine does
			// not serialize delegates, so its copy would keep the field's default value instead.
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object) return v;
			if (v is Array) {
				Array a = (Array)v, b = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList) {
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Map(e, map));
				return l;
			}
			if (v.GetType().IsSerializable) {
				object c = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, c, map);
				return c;
			}
			return v;
		}
	}
}
