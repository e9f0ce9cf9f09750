// Stand-in for the Unity engine: the player loop (not Unity API). Host and tests drive the game through the static class Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Runs the game without Unity: 30 frames a second of simulated time. Each Frame(): Start for new behaviours,
	/// 2D contacts (OnCollisionEnter2D), the tap's OnMouseDown/OnMouseUp, Update, Invoke timers, coroutines,
	/// end-of-frame coroutines, pending scene loads, then the destroys of the frame.
	/// </summary>
	public static partial class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static string currentScene;
		internal static string activeScene;
		internal static List<string> loadedScenes = new List<string>();
		static List<GameObject> roots = new List<GameObject>();
		internal static List<GameObject> assets = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static List<Action> pendingLoads = new List<Action>();
		static HashSet<long> contacts = new HashSet<long>();
		static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int frameCount;
		internal static double now;
		internal static bool inFrame;
		internal static GameObject tapTarget;
		internal static GameObject pointerTarget;
		internal static Action resetHooks;

		class InvokeEntry { public MonoBehaviour mb; public string name; public double at; public float repeat; }

		// ---------- public API for the host and tests ----------

		/// <summary>Drops every scene object (sending OnDisable/OnDestroy, as a quit does), asset, registration, timer and coroutine; time 0.</summary>
		public static void Reset()
		{
			foreach (var r in roots.ToArray()) if (!r.isPrefabRoot && !r.destroyed) DestroyNow(r);
			foreach (var g in assets) if (!g.destroyed) MarkDestroyed(g);
			assets.Clear(); SceneManager.pending.Clear();
			roots.Clear(); version++; behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingLoads.Clear(); contacts.Clear(); exceptions.Clear();
			loadedScenes.Clear(); currentScene = null; activeScene = null;
			frameCount = 0; now = 0; inFrame = false; tapTarget = null; pointerTarget = null;
			Input.Clear();
			// The same random draws each run, so a run of commands repeats.
			Random.InitState(0);
			resetHooks?.Invoke();
		}

		/// <summary>Runs one frame (Time.deltaTime = 1/30).</summary>
		public static void Frame()
		{
			inFrame = true;
			try
			{
				frameCount++;
				// Time advances by exactly 1/30 s per frame, whatever the wall-clock time, unlike
				// Unity's measured frame time.
				now = frameCount / 30.0;
				foreach (var op in SceneManager.pending.ToArray()) if (op.doneFrame <= frameCount) { op.finished = true; SceneManager.pending.Remove(op); }
				foreach (var mb in behaviours.ToArray())
					if (mb.startPending && !mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy) { mb.started = true; mb.startPending = false; RunStart(mb); }
				var active = new List<Component>();
				foreach (var g in ActiveObjects()) foreach (var c in g.components) if (c is CircleCollider2D || c is Animator) active.Add(c);
				Contacts(active);
				if (tapTarget != null && tapTarget.IsLive && tapTarget.activeInHierarchy)
				{
					SendToBehaviours(tapTarget, "OnMouseDown", null);
					SendToBehaviours(tapTarget, "OnMouseUp", null);
				}
				// Only Update is sent in this loop; Unity also runs FixedUpdate and LateUpdate
				// each frame.
				foreach (var mb in behaviours.ToArray())
					if (mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy) CallMessage(mb, "Update", null);
				foreach (var c in active) if (c is Animator a && !a.destroyed) a.FrameTick();
				RunInvokes();
				RunCoroutines(false);
				RunCoroutines(true);
				RunLoads();
				RunDestroys();
			}
			finally { inFrame = false; }
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Seconds(float s) => Frames((int)Math.Round(s * 30));

		/// <summary>A UI tap: pointer down, up and click to the IPointer*Handlers of the object (or of its nearest ancestor that has them). False if the object is inactive or nothing handles the click.</summary>
		public static bool Click(GameObject go)
		{
			if (go == null || !go.IsLive || !go.activeInHierarchy) return false;
			var data = new PointerEventData(EventSystem.current) { position = go.transform.position };
			pointerTarget = go;
			bool handled, wasInFrame = inFrame;
			inFrame = true;
			try
			{
				// Down, up and click each climb separately to the nearest object with a handler,
				// and no raycast picks the target. Covering objects and raycastTarget settings
				// therefore have no effect here, unlike with the Unity EventSystem.
				handled = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data)) | Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
				handled |= Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
			}
			finally { pointerTarget = null; inFrame = wasInFrame; }
			// Outside a frame, scene loads and destroys queued by the handlers run at once, where
			// Unity would wait for the end of the current frame.
			if (!inFrame) { RunLoads(); RunDestroys(); }
			return handled;
		}

		/// <summary>A finger on a world object: runs one frame in which Input reports a touch that began at the object,
		/// Physics.Raycast hits it (if its layer is in the mask) and OnMouseDown/OnMouseUp are sent to it.</summary>
		public static void Tap(GameObject go)
		{
			if (go == null || !go.IsLive) return;
			tapTarget = go;
			Vector3 p = go.transform.position;
			Input.SetTouch(new Touch { position = new Vector2(p.x, p.y), rawPosition = new Vector2(p.x, p.y), phase = TouchPhase.Began, tapCount = 1 });
			try { Frame(); }
			finally { tapTarget = null; Input.Clear(); }
		}

		/// <summary>Scene-root path such as "HUD/MenusBar/StoreButton" (inactive objects included); the first part may also be a scene name.</summary>
		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = path.Trim().Trim('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash), rest = slash < 0 ? "" : path.Substring(slash + 1);
			foreach (var r in roots) if (r.IsLive && r.name == first) { var t = Walk(r.transform, rest); if (t != null) return t.gameObject; }
			if (rest.Length > 0 && loadedScenes.Contains(first))
			{
				int s2 = rest.IndexOf('/');
				string rootName = s2 < 0 ? rest : rest.Substring(0, s2), rest2 = s2 < 0 ? "" : rest.Substring(s2 + 1);
				foreach (var r in roots) if (r.IsLive && r.scene == first && r.name == rootName) { var t = Walk(r.transform, rest2); if (t != null) return t.gameObject; }
			}
			return null;
		}

		/// <summary>Follows a child path; a name may end in "#N" to take the Nth (from 0) of the children so named.</summary>
		static Transform Walk(Transform t, string path)
		{
			foreach (string part in path.Length == 0 ? new string[0] : path.Split('/'))
			{
				int hash = part.LastIndexOf('#'), index = 0;
				string name = hash > 0 && int.TryParse(part.Substring(hash + 1), out index) ? part.Substring(0, hash) : part;
				if (hash <= 0 || name == part) index = 0;
				Transform next = null;
				foreach (Transform child in t) if (child.name == name && index-- == 0) { next = child; break; }
				if ((t = next) == null) return null;
			}
			return t;
		}

		/// <summary>The active hierarchy under path (all scene roots if path is empty): one line per object with its texts and button state.</summary>
		public static string Dump(string path)
		{
			var sb = new StringBuilder();
			if (string.IsNullOrEmpty(path)) { foreach (var r in roots.ToArray()) if (r.IsLive && r.activeSelf && (r.hideFlags & HideFlags.HideInHierarchy) == 0) DumpObject(sb, r, 0); }
			else
			{
				var go = Find(path);
				if (go == null) return "not found: " + path + "\n";
				if (!go.activeInHierarchy) return path + " (inactive)\n";
				DumpObject(sb, go, 0);
			}
			return sb.ToString();
		}

		static void DumpObject(StringBuilder sb, GameObject go, int depth)
		{
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (var c in go.components)
			{
				if (c is UI.Selectable s) sb.Append(s.IsInteractable() ? " [button]" : " [button, not interactable]");
				if (c is Transform || c is UI.Selectable) continue;
				var prop = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
				if (prop != null && prop.PropertyType == typeof(string) && prop.CanRead)
				{
					string text = prop.GetValue(c) as string;
					if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
				}
			}
			sb.Append('\n');
			foreach (var ch in go.tr.children.ToArray()) if (ch.go.activeSelf) DumpObject(sb, ch.go, depth + 1);
		}

		// ---------- hierarchy ----------

		internal static void AddRoot(GameObject g) { version++; if (!roots.Contains(g)) roots.Add(g); }
		internal static void RemoveRoot(GameObject g) { version++; roots.Remove(g); }
		internal static int RootIndex(GameObject g) => roots.IndexOf(g);

		// Bumped by every change of the hierarchy or of a component list; LiveObjects is rebuilt only then.
		internal static int version;
		static int liveVersion = -1;
		static List<GameObject> live;

		/// <summary>Every scene object, depth first (a shared list: never modify it).</summary>
		internal static List<GameObject> LiveObjects()
		{
			if (liveVersion == version && live != null) return live;
			var list = new List<GameObject>();
			foreach (var r in roots) if (!r.isPrefabRoot && !r.destroyed) AddTree(list, r);
			live = list; liveVersion = version;
			return list;
		}
		static void AddTree(List<GameObject> list, GameObject g) { list.Add(g); foreach (var c in g.tr.children) AddTree(list, c.go); }

		/// <summary>The active scene objects, depth first (inactive subtrees skipped).</summary>
		internal static List<GameObject> ActiveObjects()
		{
			var list = new List<GameObject>();
			foreach (var r in roots.ToArray()) if (!r.isPrefabRoot && !r.destroyed) AddActive(list, r);
			return list;
		}
		static void AddActive(List<GameObject> list, GameObject g) { if (!g.selfActive) return; list.Add(g); foreach (var c in g.tr.children) AddActive(list, c.go); }

		internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
		{
			foreach (var g in includeInactive ? LiveObjects() : ActiveObjects())
			{
				if (type.IsInstanceOfType(g)) yield return g;
				for (int i = 0; i < g.components.Count; i++) { var c = g.components[i]; if (type.IsInstanceOfType(c) && !c.destroyed) yield return c; }
			}
		}

		internal static GameObject FindByName(string name)
		{
			if (name.Contains("/")) { var g = Find(name); return g != null && g.activeInHierarchy ? g : null; }
			foreach (var g in LiveObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		internal static void MakeRect(GameObject go)
		{
			version++;
			var old = go.tr;
			var rt = new RectTransform();
			rt.go = go;
			rt.CopyFrom(old);
			if (old.parentTr != null) { int i = old.parentTr.children.IndexOf(old); old.parentTr.children[i] = rt; }
			foreach (var ch in rt.children) ch.parentTr = rt;
			go.components[go.components.IndexOf(old)] = rt;
			go.tr = rt;
			old.destroyed = true;
		}

		// ---------- lifecycle ----------

		internal static void ComponentAdded(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (active) Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; CallMessage(mb, "Awake", null); }
			if (mb.destroyed || !mb.go.activeInHierarchy) return;
			if (mb.enabled && !mb.enableSent) { mb.enableSent = true; CallMessage(mb, "OnEnable", null); }
			if (mb.enabled && !mb.started) mb.startPending = true;
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool value)
		{
			if (value) Wake(mb);
			else if (mb.enableSent) { mb.enableSent = false; CallMessage(mb, "OnDisable", null); }
		}

		internal static void Activate(GameObject g)
		{
			foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) Wake(mb);
			foreach (var ch in g.tr.children.ToArray()) if (ch.go.selfActive && g.activeInHierarchy) Activate(ch.go);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.enableSent)
				{
					mb.enableSent = false;
					coroutines.RemoveAll(co => co.owner == mb);
					CallMessage(mb, "OnDisable", null);
				}
			foreach (var ch in g.tr.children.ToArray()) if (ch.go.selfActive) Deactivate(ch.go);
		}

		internal static void Reparented(GameObject go, bool wasLive, bool wasActive)
		{
			version++;
			bool live = go.IsLive, active = go.activeInHierarchy;
			if (!wasLive && live)
			{
				var list = new List<GameObject>(); AddTree(list, go);
				foreach (var g in list) foreach (var c in g.components) if (c is MonoBehaviour mb && !behaviours.Contains(mb)) behaviours.Add(mb);
				if (active) Activate(go);
			}
			else if (wasLive && live)
			{
				if (!wasActive && active) Activate(go);
				else if (wasActive && !active) Deactivate(go);
			}
		}

		internal static void QueueDestroy(Object obj, double delay) => destroyQueue.Add(new KeyValuePair<Object, double>(obj, now + delay));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			version++;
			if (obj is GameObject g)
			{
				if (g.IsLive && g.activeInHierarchy) Deactivate(g);
				var list = new List<GameObject>(); AddTree(list, g);
				foreach (var x in list) foreach (var c in x.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) CallMessage(mb, "OnDestroy", null);
				if (g.tr.parentTr != null) g.tr.parentTr.children.Remove(g.transform); else roots.Remove(g);
				foreach (var x in list) MarkDestroyed(x);
			}
			else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.enableSent) { mb.enableSent = false; CallMessage(mb, "OnDisable", null); }
					if (mb.awoken) CallMessage(mb, "OnDestroy", null);
					behaviours.Remove(mb);
				}
				c.go?.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			version++;
			g.destroyed = true;
			foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); }
			foreach (var ch in g.tr.children) if (!ch.go.destroyed) MarkDestroyed(ch.go);
		}

		static void RunDestroys()
		{
			while (true)
			{
				var due = destroyQueue.FindAll(e => e.Value <= now + 1e-6);
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(e => e.Value <= now + 1e-6);
				foreach (var e in due) DestroyNow(e.Key);
			}
		}

		// ---------- scenes ----------

		internal static void QueueLoad(Action load) { pendingLoads.Add(load); }
		internal static void DropPendingLoad() { pendingLoads.RemoveAt(pendingLoads.Count - 1); }
		static void RunLoads() { while (pendingLoads.Count > 0) { var a = pendingLoads[0]; pendingLoads.RemoveAt(0); a(); } }

		internal static void LoadNow(string sceneName, bool single)
		{
			if (single)
			{
				foreach (var r in roots.ToArray()) if (!r.isPrefabRoot && r.scene != "DontDestroyOnLoad") DestroyNow(r);
				loadedScenes.Clear(); activeScene = null;
			}
			if (activeScene == null) activeScene = sceneName;
			if (!loadedScenes.Contains(sceneName)) loadedScenes.Add(sceneName);
			string prev = currentScene;
			currentScene = sceneName;
			// Scene contents come from the sceneLoader callback, not from a built scene. An
			// exception there is logged, and the scene still counts as loaded and active.
			try { SceneManager.sceneLoader?.Invoke(sceneName); }
			catch (Exception e) { LogException(e); }
			finally { currentScene = prev; }
		}

		// ---------- messages ----------

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methodCache.TryGetValue(key, out var found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; goto done; }
			done:
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name (private ones too); exceptions are logged, as Unity does. Returns the method's result.</summary>
		internal static object CallMessage(Object target, string name, object[] args)
		{
			var m = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			return null;
		}

		internal static void SendMessage(Object target, string name) => CallMessage(target, name, null);

		internal static void SendToBehaviours(GameObject g, string name, object[] args)
		{
			foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) CallMessage(mb, name, args);
		}

		/// <summary>Sends a message to every MonoBehaviour of the active objects (OnApplicationPause, OnApplicationQuit).</summary>
		internal static void Broadcast(string name, object[] args)
		{
			foreach (var g in ActiveObjects()) SendToBehaviours(g, name, args);
		}

		static void RunStart(MonoBehaviour mb)
		{
			if (CallMessage(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine);
		}

		/// <summary>The exceptions logged since the last Reset (the loop goes on after each, as in Unity).</summary>
		public static List<Exception> exceptions = new List<Exception>();

		internal static void LogException(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e.StackTrace);
		}

		internal static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) { var t = asm.GetType(name); if (t != null) return t; }
			return null;
		}

		static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			for (Transform t = go.transform; t != null; t = t.parentTr)
			{
				bool any = false;
				foreach (var c in t.go.components.ToArray())
					if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
					{
						any = true;
						try { call(h); } catch (Exception e) { LogException(e); }
					}
				if (any) return true;
			}
			return false;
		}

		// ---------- physics 2D ----------

		static void Contacts(List<Component> active)
		{
			var cols = new List<CircleCollider2D>();
			foreach (var o in active) if (o is CircleCollider2D c && c.enabled) cols.Add(c);
			var seen = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					var a = cols[i]; var b = cols[j];
					if (a.go == b.go || a.destroyed || b.destroyed || !a.go.activeInHierarchy || !b.go.activeInHierarchy) continue;
					Vector2 d = a.WorldCenter - b.WorldCenter;
					float r = a.WorldRadius + b.WorldRadius;
					if (d.sqrMagnitude > r * r) continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
					seen.Add(key);
					if (contacts.Contains(key)) continue;
					// Contact is judged by circle overlap alone, with no Rigidbody2D needed, and
					// only OnCollisionEnter2D is sent, to the colliders' own objects. Unity needs
					// a Rigidbody2D and also sends Stay and Exit messages.
					SendToBehaviours(a.go, "OnCollisionEnter2D", new object[] { new Collision2D(b) });
					if (b.go != null && !b.destroyed) SendToBehaviours(b.go, "OnCollisionEnter2D", new object[] { new Collision2D(a) });
				}
			contacts = seen;
		}

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) => invokes.Add(new InvokeEntry { mb = mb, name = name, at = now + Math.Max(0, time), repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(e => e.mb == (object)mb && (name == null || e.name == name));
		internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Exists(e => e.mb == (object)mb && (name == null || e.name == name));

		static void RunInvokes()
		{
			foreach (var e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (e.mb.destroyed) { invokes.Remove(e); continue; }
				if (e.at > now + 1e-6) continue;
				if (e.repeat < 0) invokes.Remove(e);
				else e.at = Math.Max(e.at + Math.Max(e.repeat, FrameTime), now + 1e-6);
				CallMessage(e.mb, e.name, null);
			}
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy || owner.destroyed)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, object which)
		{
			foreach (var co in coroutines.ToArray())
				if (co.owner == (object)owner && (which == null || which == co || co.stack.Contains(which as IEnumerator))) { co.done = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.done = true; return; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.waitUntil = y is WaitForSeconds w ? now + w.seconds : now;
				co.waitFrame = y is WaitForEndOfFrame && inFrame ? frameCount : frameCount + 1;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.wait is WaitForEndOfFrame) return endOfFrame && frameCount >= co.waitFrame;
			if (endOfFrame || frameCount < co.waitFrame) return false;
			switch (co.wait)
			{
				case WaitForSeconds _: return now >= co.waitUntil - 1e-6;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
				if (!Ready(co, endOfFrame)) continue;
				Advance(co);
				if (co.done) coroutines.Remove(co);
			}
		}
	}
}
