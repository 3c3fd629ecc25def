// Stands in for the Unity player loop and its services: the frame loop (Engine, for the host), Time, Input, Screen, Application, Debug, PlayerPrefs (in memory), Resources, and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	// the host's handle on the player loop
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static float fixedAccumulator;

		// exceptions thrown by the scripts' messages (Unity logs them and goes on); rethrown instead when throwExceptions
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static bool throwExceptions = false;

		// every live GameObject, in creation order
		public static GameObject[] allObjects { get { return objects.FindAll(g => !g.destroyed).ToArray(); } }

		public static void reset(){
			foreach(GameObject go in objects.ToArray()) if(!go.destroyed && go.transform.parent == null) destroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			fixedAccumulator = 0;
			Physics.reset();
			Time.reset();
			Input.reset();
			Application.reset();
			Debug.log.Clear();
			Gizmos.icons.Clear();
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
			stepInvokes();
			stepCoroutines();
			foreach(GameObject go in objects.ToArray())
				if(!go.destroyed && go.activeInHierarchy) foreach(Component c in go.components.ToArray()) if(!c.destroyed && c.isOn) c.engineUpdate(Time.deltaTime);
			messagePass("LateUpdate");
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
		static void messagePass(string name){
			foreach(MonoBehaviour mb in liveBehaviours()) if(mb.started && Messages.has(mb, name)) Messages.send(mb, name);
		}

		static void endOfFrame(){
			for(int pass = 0; pass < 10 && toDestroy.Count > 0; pass++){
				var due = toDestroy.FindAll(d => d.at <= Time.time + 1e-6f);
				if(due.Count == 0) break;
				toDestroy.RemoveAll(d => d.at <= Time.time + 1e-6f);
				foreach(var d in due) destroyNow(d.obj);
			}
			objects.RemoveAll(g => g.destroyed);
		}

		internal static void destroyLater(Object obj, float t){
			if(!obj) return;
			toDestroy.Add((obj, Time.time + t));
		}
		internal static void destroyNow(Object obj){
			if(!obj) return;
			if(obj is GameObject go){
				if(go.activeInHierarchy) deactivateTree(go, true);
				destroyTree(go);
				if(go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
				go.transform._parent = null;
			}else if(obj is Transform){
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}else if(obj is Component c){
				if(c is Behaviour b && c.awoken && b.enabled && c.go.activeInHierarchy) Messages.send(c, "OnDisable");
				if(c.awoken) Messages.send(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
			}else{
				obj.destroyed = true;
			}
		}
		static void destroyTree(GameObject go){
			foreach(Transform ch in go.transform.children.ToArray()) destroyTree(ch.go);
			foreach(Component c in go.components.ToArray()) if(c.awoken && !(c is Transform)) Messages.send(c, "OnDestroy");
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
		internal static void deactivate(GameObject go){ deactivateTree(go, false); }
		static void deactivateTree(GameObject go, bool self){
			foreach(Component c in go.components.ToArray())
				if(!c.destroyed && c.awoken && c is Behaviour b && b.enabled) Messages.send(c, "OnDisable");
			foreach(Transform ch in go.transform.children.ToArray()) if(ch.go._activeSelf) deactivateTree(ch.go, self);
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
			if(throwExceptions) ExceptionDispatchInfo.Capture(e).Throw();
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
			if(y is WaitForSeconds w){ co.waiting = w; co.waitUntil = Time.time + w.seconds; }
			else if(y is Coroutine c) co.waiting = c;
			else if(y is IEnumerator e) co.waiting = startCoroutine(co.owner, e);
		}
		static void stepCoroutines(){
			foreach(Coroutine co in coroutines.ToArray()){
				if(co.done) continue;
				if(!co.owner || !co.owner.gameObject.activeInHierarchy){ co.done = true; continue; }
				if(co.startFrame == Time.frameCount) continue;
				if(co.waiting is WaitForSeconds && Time.time < co.waitUntil - 1e-6f) continue;
				if(co.waiting is Coroutine inner && !inner.done) continue;
				advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
		internal static void stopCoroutines(MonoBehaviour owner, IEnumerator routine){
			foreach(Coroutine co in coroutines) if(co.owner == owner && (routine == null || co.routine == routine)) co.done = true;
		}

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; public bool done; }
		internal static void invokeLater(MonoBehaviour owner, string method, float t, float repeat){
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + t, repeat = repeat });
		}
		internal static void cancelInvoke(MonoBehaviour owner, string method){
			foreach(Invocation i in invokes) if(i.owner == owner && (method == null || i.method == method)) i.done = true;
		}
		internal static bool isInvoking(MonoBehaviour owner, string method){
			return invokes.Exists(i => !i.done && i.owner == owner && i.method == method);
		}
		static void stepInvokes(){
			foreach(Invocation i in invokes.ToArray()){
				if(i.done) continue;
				if(!i.owner){ i.done = true; continue; }
				if(Time.time + 1e-6f < i.at || !i.owner.gameObject.activeInHierarchy) continue;
				Messages.send(i.owner, i.method);
				if(i.repeat > 0) i.at += i.repeat; else i.done = true;
			}
			invokes.RemoveAll(i => i.done);
		}

		internal static Type findType(string name){
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies()){
				Type[] ts;
				try { ts = a.GetTypes(); } catch(ReflectionTypeLoadException e){ ts = e.Types; }
				foreach(Type t in ts) if(t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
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
			dst.isStatic = src.isStatic;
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
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		static float _time;
		public static float time { get { return inFixed ? fixedTime : _time; } }
		public static float fixedTime { get; internal set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return _time; } }
		public static float smoothDeltaTime { get { return _deltaTime; } }
		public static int frameCount { get; private set; }

		internal static void beginFrame(float dt){
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			_deltaTime = dt * timeScale;
			_time += _deltaTime;
			frameCount++;
		}
		internal static void reset(){
			_deltaTime = 0; _time = 0; fixedTime = 0; inFixed = false;
			timeScale = 1f; fixedDeltaTime = 0.02f;
			unscaledDeltaTime = 0; unscaledTime = 0; realtimeSinceStartup = 0;
			frameCount = 0;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	// what the host sets is read by the next frame; Down/Up are the edges between frames
	public static class Input {
		static readonly bool[] hostMouse = new bool[3], curMouse = new bool[3], prevMouse = new bool[3];
		static Vector3 hostMousePos, curMousePos;
		static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>(), curKeys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
		static Touch[] hostTouches = new Touch[0], curTouches = new Touch[0];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool multiTouchEnabled { get; set; } = true;

		public static void setMouse(Vector3 position, bool held){ hostMousePos = position; hostMouse[0] = held; }
		public static void setMouse(Vector3 position, bool held, int button){ hostMousePos = position; hostMouse[button] = held; }
		public static void setKey(KeyCode key, bool held){ if(held) hostKeys.Add(key); else hostKeys.Remove(key); }
		public static void setTouches(params Touch[] touches){ hostTouches = touches ?? new Touch[0]; }
		public static void setAxis(string name, float value){ axes[name] = value; }

		internal static void beginFrame(){
			for(int i = 0; i < 3; i++){ prevMouse[i] = curMouse[i]; curMouse[i] = hostMouse[i]; }
			curMousePos = hostMousePos;
			prevKeys.Clear(); prevKeys.UnionWith(curKeys);
			curKeys.Clear(); curKeys.UnionWith(hostKeys);
			curTouches = (Touch[])hostTouches.Clone();
		}
		internal static void reset(){
			for(int i = 0; i < 3; i++){ hostMouse[i] = curMouse[i] = prevMouse[i] = false; }
			hostMousePos = curMousePos = Vector3.zero;
			hostKeys.Clear(); curKeys.Clear(); prevKeys.Clear();
			hostTouches = new Touch[0]; curTouches = new Touch[0];
			axes.Clear();
		}

		public static Vector3 mousePosition { get { return curMousePos; } }
		public static bool GetMouseButton(int button){ return curMouse[button]; }
		public static bool GetMouseButtonDown(int button){ return curMouse[button] && !prevMouse[button]; }
		public static bool GetMouseButtonUp(int button){ return !curMouse[button] && prevMouse[button]; }
		public static bool GetKey(KeyCode key){ return curKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key){ return curKeys.Contains(key) && !prevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key){ return !curKeys.Contains(key) && prevKeys.Contains(key); }
		public static bool anyKey { get { return curKeys.Count > 0 || curMouse[0] || curMouse[1] || curMouse[2]; } }
		public static int touchCount { get { return curTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])curTouches.Clone(); } }
		public static Touch GetTouch(int index){ return curTouches[index]; }
		public static float GetAxis(string name){ return axes.TryGetValue(name, out float v) ? v : 0f; }
		public static float GetAxisRaw(string name){ return GetAxis(name); }
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320;
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class Application {
		// the last level asked for (the host builds it), whether Quit was called
		public static string levelRequested;
		public static bool quitRequested;
		public static string loadedLevelName { get; set; } = "";
		public static int loadedLevel { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return false; } }
		public static AsyncOperation LoadLevelAsync(string name){ levelRequested = name; return new AsyncOperation(); }
		public static void LoadLevel(string name){ levelRequested = name; }
		public static void Quit(){ quitRequested = true; }
		internal static void reset(){ levelRequested = null; quitRequested = false; }
	}

	public static class Debug {
		public static readonly List<string> log = new List<string>();
		public static bool echo = false;
		public static bool isDebugBuild { get { return true; } }
		static void add(string s){ log.Add(s); if(echo) Console.WriteLine(s); }
		static string str(object m){ return m == null ? "Null" : m.ToString(); }
		public static void Log(object message){ add(str(message)); }
		public static void Log(object message, Object context){ add(str(message)); }
		public static void LogWarning(object message){ add(str(message)); }
		public static void LogWarning(object message, Object context){ add(str(message)); }
		public static void LogError(object message){ add(str(message)); }
		public static void LogError(object message, Object context){ add(str(message)); }
		public static void LogException(Exception e){ add("Exception: " + e.GetType().Name + ": " + e.Message); }
		public static void DrawLine(Vector3 start, Vector3 end){}
		public static void DrawLine(Vector3 start, Vector3 end, Color color){}
		public static void DrawRay(Vector3 start, Vector3 dir){}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color){}
		public static void Break(){}
	}

	// the save game, in memory for the process
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value){ prefs[key] = value; }
		public static void SetFloat(string key, float value){ prefs[key] = value; }
		public static void SetString(string key, string value){ prefs[key] = value; }
		public static int GetInt(string key){ return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue){ return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key){ return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue){ return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key){ return GetString(key, ""); }
		public static string GetString(string key, string defaultValue){ return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key){ return prefs.ContainsKey(key); }
		public static void DeleteKey(string key){ prefs.Remove(key); }
		public static void DeleteAll(){ prefs.Clear(); }
		public static void Save(){}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
		public TextAsset(){ text = ""; bytes = new byte[0]; }
		public TextAsset(string text){ this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public override string ToString(){ return text; }
	}

	// assets from <directory of this assembly>/Resources, by path with or without the file's extension
	public static class Resources {
		public static string folder { get { return Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources"); } }

		public static Object Load(string path){ return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance){
			if(!(systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))) return null;
			string file = find(path);
			if(file == null) return null;
			byte[] b = File.ReadAllBytes(file);
			TextAsset t = new TextAsset(new StreamReader(new MemoryStream(b), System.Text.Encoding.UTF8, true).ReadToEnd());
			t.bytes = b;
			t.name = Path.GetFileNameWithoutExtension(file);
			return t;
		}
		static string find(string path){
			string full = Path.Combine(folder, path.Replace('\\', '/'));
			if(File.Exists(full)) return full;
			string dir = Path.GetDirectoryName(full), n = Path.GetFileName(full);
			if(!Directory.Exists(dir)) return null;
			foreach(string f in Directory.GetFiles(dir))
				if(Path.GetFileNameWithoutExtension(f) == n && !f.EndsWith(".meta")) return f;
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets(){ return new AsyncOperation { isDone = true, progress = 1 }; }
	}
}
