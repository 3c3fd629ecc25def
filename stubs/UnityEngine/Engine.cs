// Stands in for the Unity player loop and its services: the frame loop (Engine, for the host), Time, Input, Screen, Application, Debug, PlayerPrefs (in memory), Resources, and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	// the host's handle on the player loop
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static float fixedAccumulator;

		// exceptions thrown by the scripts' messages (Unity logs them and goes on)
		public static readonly List<Exception> exceptions = new List<Exception>();

		// every live GameObject, in creation order
		public static GameObject[] allObjects { get { return objects.FindAll(g => !g.destroyed).ToArray(); } }

		public static void reset(){
			foreach(GameObject go in objects.ToArray()) if(!go.destroyed && go.transform.parent == null) destroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			coroutines.Clear();
			fixedAccumulator = 0;
			Physics.reset();
			Time.reset();
			Input.reset();
			Application.reset();
			Debug.log.Clear();
			AndroidJava.reset();
			exceptions.Clear();
		}

		public static void frames(int count, float deltaTime = 1f / 60f){ for(int i = 0; i < count; i++) frame(deltaTime); }
		public static void seconds(float s, float deltaTime = 1f / 60f){ frames((int)Math.Ceiling(s / deltaTime - 1e-4), deltaTime); }

		public static void frame(float deltaTime = 1f / 60f){
			Time.beginFrame(deltaTime);
			Input.beginFrame();
			AndroidJava.tick(deltaTime);
			AndroidJava.beginFrame();
			startPass();
			if(Time.fixedDeltaTime > 0){
				fixedAccumulator += Time.deltaTime;
				while(fixedAccumulator >= Time.fixedDeltaTime - 1e-6f){
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.inFixed = true;
					Time.fixedTime += Time.fixedDeltaTime;
					messagePass("FixedUpdate");
					Physics.step(Time.fixedDeltaTime);
					Time.inFixed = false;
				}
			}
			messagePass("Update");
			stepCoroutines();
			foreach(GameObject go in objects.ToArray())
				if(!go.destroyed && go.activeInHierarchy) foreach(Component c in go.components.ToArray()) if(!c.destroyed && c.isOn) c.engineUpdate(Time.deltaTime);
			AndroidJava.deliver();
			endOfFrame();
		}

		static IEnumerable<MonoBehaviour> liveBehaviours(){
			foreach(GameObject go in objects.ToArray()){
				if(go.destroyed || !go.activeInHierarchy) continue;
				foreach(Component c in go.components.ToArray())
					if(c is MonoBehaviour mb && !c.destroyed && c.awoken && mb.enabled && go.activeInHierarchy) yield return mb;
			}
		}
		static void startPass(){
			for(int pass = 0; pass < 10; pass++){
				bool any = false;
				foreach(MonoBehaviour mb in liveBehaviours()){
					if(mb.started) continue;
					mb.started = true;
					any = true;
					Messages.send(mb, "Start");
				}
				if(!any) break;
			}
		}
		// as in Unity, a behaviour woken or enabled during the pass is first called in the next frame
		static void messagePass(string name){
			foreach(MonoBehaviour mb in new List<MonoBehaviour>(liveBehaviours()))
				if(mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy && Messages.has(mb, name)) Messages.send(mb, name);
		}

		static void endOfFrame(){
			// every Destroy of the frame, physics callbacks' too, is done by its end
			foreach(Object o in toDestroy.ToArray()) destroyNow(o);
			toDestroy.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		internal static void destroyLater(Object obj){
			if(obj) toDestroy.Add(obj);
		}
		internal static void destroyNow(Object obj){
			if(!obj) return;
			if(obj is GameObject go){
				destroyTree(go);
				if(go._transform._parent != null) go._transform._parent.children.Remove(go._transform);
				go._transform._parent = null;
			}else if(obj is Transform){
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}else if(obj is Component c){
				c.destroyed = true;
				c.go.components.Remove(c);
			}else{
				obj.destroyed = true;
			}
		}
		static void destroyTree(GameObject go){
			foreach(Transform ch in go.transform.children.ToArray()) destroyTree(ch.go);
			foreach(Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		internal static Component addComponent(GameObject go, Type t){
			if(t == typeof(Transform)) return go.transform;
			Component c = create(t);
			c.go = go;
			go.components.Add(c);
			if(go.activeInHierarchy) awake(c);
			return c;
		}
		internal static Component create(Type t){
			try {
				return (Component)Activator.CreateInstance(t, true);
			} catch(MissingMethodException){
				return (Component)RuntimeHelpers.GetUninitializedObject(t);
			}
		}
		static void awake(Component c){
			c.awoken = true;
			Messages.send(c, "Awake");
			if(c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) Messages.send(c, "OnEnable");
		}
		// go just became active in the hierarchy: Awake what never woke, OnEnable the rest
		internal static void activate(GameObject go){
			if(!go.activeInHierarchy || go.destroyed) return;
			foreach(Component c in go.components.ToArray()){
				if(c.destroyed || !go.activeInHierarchy) continue;
				if(!c.awoken) awake(c);
				else if(c is Behaviour b && b.enabled) Messages.send(c, "OnEnable");
			}
			foreach(Transform ch in go.transform.children.ToArray()) activate(ch.go);
		}

		internal static object call(Component c, MethodInfo m, object[] args){
			try {
				return m.Invoke(c, args);
			} catch(TargetInvocationException e){
				record(e.InnerException ?? e);
				return null;
			}
		}
		static void record(Exception e){
			exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine){
			if(routine == null) return null;
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.startFrame = Time.frameCount;
			coroutines.Add(co);
			advance(co);
			return co;
		}
		static void advance(Coroutine co){
			try {
				if(!co.routine.MoveNext()){ co.done = true; return; }
			} catch(Exception e){
				co.done = true;
				record(e);
				return;
			}
			object y = co.routine.Current;
			co.waiting = null;
			// Only a Coroutine or an IEnumerator is waited on here; any other yielded value, an
			// AsyncOperation included, resumes the routine the next frame, whereas Unity holds it
			// until that operation is done.
			if(y is Coroutine c) co.waiting = c;
			else if(y is IEnumerator e) co.waiting = startCoroutine(co.owner, e);
		}
		static void stepCoroutines(){
			foreach(Coroutine co in coroutines.ToArray()){
				if(co.done) continue;
				if(!co.owner || !co.owner.gameObject.activeInHierarchy){ co.done = true; continue; }
				if(co.startFrame == Time.frameCount) continue;
				if(co.waiting is Coroutine inner && !inner.done) continue;
				advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	// Instantiate: a deep copy of the object's tree, its components' fields copied, references inside the tree moved to the copies
	internal static class Cloner {
		internal static Object instantiate(Object original, bool placed, Vector3 position, Quaternion rotation){
			if(!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if(src == null){
				Object o = original.cloneShallow();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = cloneTree(src, map);
			foreach(var kv in new List<KeyValuePair<object, object>>(map))
				if(kv.Key is Component c){ copyFields(c, kv.Value, map); ((Component)kv.Value).onCloned(); }
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = placed ? position : src.transform.position;
			t.localRotation = placed ? rotation : src.transform.rotation;
			if(root.activeInHierarchy) Engine.activate(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject cloneTree(GameObject src, Dictionary<object, object> map){
			GameObject dst = new GameObject(src.name);
			dst._activeSelf = src._activeSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach(Component c in src.components){
				if(c is Transform || c.destroyed) continue;
				Component dc = Engine.create(c.GetType());
				dc.go = dst;
				dst.components.Add(dc);
				map[c] = dc;
			}
			foreach(Transform ch in src.transform.children){
				if(ch.destroyed) continue;
				GameObject dc = cloneTree(ch.go, map);
				dc.transform._parent = dst.transform;
				dst.transform.children.Add(dc.transform);
			}
			return dst;
		}

		static void copyFields(object src, object dst, Dictionary<object, object> map){
			for(Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType){
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(f.IsDefined(typeof(NotCopiedAttribute), false)) continue;
					if(typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					// collections other than arrays and List<> are not serialized by Unity: the copy keeps its own
					if(v is IEnumerable && !(v is string) && !(v is Object) && !(v is Array) && !(v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))) continue;
					f.SetValue(dst, remap(v, map));
				}
			}
		}

		static object remap(object v, Dictionary<object, object> map){
			if(v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			if(map.TryGetValue(v, out object m)) return m;
			if(v is Object) return v;
			if(v is Array a){
				Array c = (Array)a.Clone();
				map[v] = c;
				if(c.Rank == 1 && !a.GetType().GetElementType().IsPrimitive)
					for(int i = 0; i < c.Length; i++) c.SetValue(remap(a.GetValue(i), map), i);
				return c;
			}
			Type t = v.GetType();
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)){
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach(object e in (IList)v) l.Add(remap(e, map));
				return l;
			}
			// [Serializable] classes of the game are copied by value, as Unity serializes them; other objects are shared
#pragma warning disable SYSLIB0050
			bool serializable = (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
			if(serializable && !(v is IEnumerable) && !(t.Namespace ?? "").StartsWith("System")){
				object c = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = c;
				copyFields(v, c, map);
				return c;
			}
			return v;
		}
	}

	public static class Time {
		static float _deltaTime;
		internal static bool inFixed;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : _deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		static float _time;
		public static float time { get { return inFixed ? fixedTime : _time; } }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void beginFrame(float dt){
			unscaledDeltaTime = dt;
			_deltaTime = dt * timeScale;
			_time += _deltaTime;
			frameCount++;
		}
		internal static void reset(){
			_deltaTime = unscaledDeltaTime = 0; _time = 0; fixedTime = 0; inFixed = false;
			timeScale = 1f; fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Unity also defines Stationary (2) and Canceled (4); this stub has neither, so no touch here
	/// can report them.
	/// </summary>
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

	public struct Touch {
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Only Escape exists here, with Unity's value; Unity's KeyCode defines the whole keyboard,
	/// mouse and joystick set.
	/// </summary>
	public enum KeyCode { Escape = 27 }

	// what the host sets is read by the next frame; Down/Up are the edges between frames
	public static class Input {
		static readonly bool[] hostMouse = new bool[3], curMouse = new bool[3], prevMouse = new bool[3];
		static Vector3 hostMousePos, curMousePos, prevMousePos;
		static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>(), curKeys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
		static Touch[] hostTouches = new Touch[0], curTouches = new Touch[0];

		public static void setMouse(Vector3 position, bool held){ hostMousePos = position; hostMouse[0] = held; }
		public static void setKey(KeyCode key, bool held){ if(held) hostKeys.Add(key); else hostKeys.Remove(key); }
		public static void setTouches(params Touch[] touches){ hostTouches = touches ?? new Touch[0]; }

		internal static void beginFrame(){
			for(int i = 0; i < 3; i++){ prevMouse[i] = curMouse[i]; curMouse[i] = hostMouse[i]; }
			prevMousePos = curMousePos;
			curMousePos = hostMousePos;
			prevKeys.Clear(); prevKeys.UnionWith(curKeys);
			curKeys.Clear(); curKeys.UnionWith(hostKeys);
			curTouches = (Touch[])hostTouches.Clone();
		}
		internal static void reset(){
			for(int i = 0; i < 3; i++){ hostMouse[i] = curMouse[i] = prevMouse[i] = false; }
			hostMousePos = curMousePos = prevMousePos = Vector3.zero;
			hostKeys.Clear(); curKeys.Clear(); prevKeys.Clear();
			hostTouches = new Touch[0]; curTouches = new Touch[0];
		}

		public static Vector3 mousePosition { get { return curMousePos; } }
		public static bool GetMouseButton(int button){ return curMouse[button]; }
		public static bool GetMouseButtonDown(int button){ return curMouse[button] && !prevMouse[button]; }
		public static bool GetMouseButtonUp(int button){ return !curMouse[button] && prevMouse[button]; }
		public static bool GetKeyDown(KeyCode key){ return curKeys.Contains(key) && !prevKeys.Contains(key); }
		public static int touchCount { get { return curTouches.Length; } }
		public static Touch GetTouch(int index){ return curTouches[index]; }
		// "Mouse X": the mouse's travel since the last frame, at Unity's default sensitivity (0.1)
		public static float GetAxis(string name){ return name == "Mouse X" ? (curMousePos.x - prevMousePos.x) * 0.1f : 0f; }
	}

	public static class Screen {
		/// <summary>
		/// Settable here and fixed at 1280 by 720 until the host changes them; Unity's are
		/// read-only and report the real window or screen size.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	/// <summary>
	/// Empty, unlike Unity's, which exposes isDone and progress, so code here cannot tell when a
	/// load has finished.
	/// </summary>
	public class AsyncOperation : YieldInstruction {
	}

	public static class Application {
		// the last level asked for (the host builds it), whether Quit was called
		public static string levelRequested;
		public static bool quitRequested;
		public static string loadedLevelName { get; set; } = "";
		/// <summary>
		/// Only records the name: no scene is loaded, the live objects stay and loadedLevelName is
		/// left unchanged, unlike Unity, which replaces the current scene.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name){ levelRequested = name; return new AsyncOperation(); }
		/// <summary>
		/// Only sets the flag and the frame loop keeps running, whereas a Unity player shuts down.
		/// </summary>
		public static void Quit(){ quitRequested = true; }
		internal static void reset(){ levelRequested = null; quitRequested = false; }
	}

	public static class Debug {
		public static readonly List<string> log = new List<string>();
		public static bool echo = false;
		static void add(string s){ log.Add(s); if(echo) Console.WriteLine(s); }
		static string str(object m){ return m == null ? "Null" : m.ToString(); }
		public static void Log(object message){ add(str(message)); }
		/// <summary>
		/// Warnings and errors go to the same list as Log lines, with no severity or prefix, so log
		/// cannot tell them apart as Unity's console does.
		/// </summary>
		public static void LogWarning(object message){ add(str(message)); }
		public static void LogError(object message){ add(str(message)); }
		/// <summary>
		/// Only the type name and message are kept; Unity logs the exception with its stack trace.
		/// </summary>
		public static void LogException(Exception e){ add("Exception: " + e.GetType().Name + ": " + e.Message); }
	}

	// the save game, in memory for the process (the host may read and fill prefs to keep it in a file)
	public static class PlayerPrefs {
		public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value){ prefs[key] = value; }
		public static void SetFloat(string key, float value){ prefs[key] = value; }
		public static void SetString(string key, string value){ prefs[key] = value; }
		public static int GetInt(string key){ return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue){ return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key){ return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue){ return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key){ return GetString(key, ""); }
		public static string GetString(string key, string defaultValue){ return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void DeleteAll(){ prefs.Clear(); }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
		public TextAsset(string text){ this.text = text; }
		public override string ToString(){ return text; }
	}

	// assets from <directory of this assembly>/Resources, by path without the file's extension, as Unity
	public static class Resources {
		public static string folder { get { return Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources"); } }

		/// <summary>
		/// Only text is loaded: for any type but TextAsset or Object it gives null, and for Object
		/// it reads whatever file matches as UTF-8 text, where Unity would load the asset as its
		/// own type, such as a texture or a prefab.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance){
			if(!(systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))) return null;
			string file = find(path);
			if(file == null) return null;
			byte[] b = File.ReadAllBytes(file);
			TextAsset t = new TextAsset(new StreamReader(new MemoryStream(b), System.Text.Encoding.UTF8, true).ReadToEnd());
			t.name = Path.GetFileNameWithoutExtension(file);
			return t;
		}
		static string find(string path){
			string full = Path.Combine(folder, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), n = Path.GetFileName(full);
			if(!Directory.Exists(dir)) return null;
			foreach(string f in Directory.GetFiles(dir))
				if(Path.GetFileNameWithoutExtension(f) == n && !f.EndsWith(".meta")) return f;
			return null;
		}
	}
}
