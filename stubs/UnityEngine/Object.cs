// Stands in for UnityEngine.Object, Component, Behaviour and MonoBehaviour: names, the fake null, Instantiate (deep copy), Destroy at the end of the frame, MissingReferenceException from a destroyed object's members, messages and coroutines; plus the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	// fields of the engine's own bookkeeping, left out of Instantiate's copy
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NotCopiedAttribute : Attribute {}

	public class Object {
		[NotCopied] internal bool destroyed;
		[NotCopied] int id = ++lastId;
		static int lastId;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID(){ return id; }
		// members of a destroyed object throw, as Unity's
		internal void alive(){ if(destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); }
		internal Object cloneShallow(){ Object o = (Object)MemberwiseClone(); o.id = ++lastId; o.destroyed = false; return o; }

		public static implicit operator bool(Object o){ return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b){
			bool an = !a, bn = !b;
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b){ return !(a == b); }
		public override bool Equals(object o){ return o is Object ob ? this == ob : o == null && !this; }
		public override int GetHashCode(){ return id; }
		public override string ToString(){ return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj){ Engine.destroyLater(obj); }

		public static Object Instantiate(Object original){ return Cloner.instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){ return Cloner.instantiate(original, true, position, rotation); }

		public static Object FindObjectOfType(Type type){ Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type){
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.objects){
				if(go.destroyed || !go.activeInHierarchy) continue;
				if(type.IsInstanceOfType(go)) found.Add(go);
				foreach(Component c in go.components) if(type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message){}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object {
		[NotCopied] internal GameObject go;
		[NotCopied] internal bool awoken;
		[NotCopied] internal bool started;

		public GameObject gameObject { get { alive(); return go; } }
		public Transform transform { get { alive(); return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if(go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		// Unity 4's deprecated Component.active is the GameObject's
		public bool active { get { return go.active; } set { go.active = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type){ return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(false); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }

		// engine types' hooks: after Instantiate copied the fields, each frame
		internal virtual void onCloned(){}
		internal virtual void engineUpdate(float dt){}
		// whether the frame loop sends this component's messages (Behaviours: enabled)
		internal virtual bool isOn { get { return true; } }
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if(_enabled == value) return;
				_enabled = value;
				if(value && awoken && !destroyed && go != null && go.activeInHierarchy) Messages.send(this, "OnEnable");
			}
		}
		internal override bool isOn { get { return _enabled; } }
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message){ Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine){ return Engine.startCoroutine(this, routine); }
	}

	public class YieldInstruction {}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waiting;
		internal int startFrame;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName){}
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	// Unity's by-name dispatch: a MonoBehaviour's methods of that name, private ones and base classes' too
	internal static class Messages {
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] all(Type t, string name){
			if(cache.TryGetValue((t, name), out MethodInfo[] ms)) return ms;
			List<MethodInfo> l = new List<MethodInfo>();
			for(Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach(MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
			ms = l.ToArray();
			cache[(t, name)] = ms;
			return ms;
		}

		// the method to call: with one parameter when an argument is given (else with none), or the other form
		internal static MethodInfo find(Type t, string name, object arg, bool hasArg){
			MethodInfo[] ms = all(t, name);
			if(hasArg){
				foreach(MethodInfo m in ms){
					ParameterInfo[] ps = m.GetParameters();
					if(ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			}
			foreach(MethodInfo m in ms) if(m.GetParameters().Length == 0) return m;
			if(!hasArg) foreach(MethodInfo m in ms) return m;
			return null;
		}

		internal static bool has(Component c, string name){ return c is MonoBehaviour && all(c.GetType(), name).Length > 0; }

		// the message to one component; true when it had the method
		internal static bool send(Component c, string name){ return send(c, name, null, false); }
		internal static bool send(Component c, string name, object arg, bool hasArg){
			if(!(c is MonoBehaviour)) return false;
			MethodInfo m = find(c.GetType(), name, arg, hasArg);
			if(m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if(ps.Length == 1) args = new object[] { hasArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object r = Engine.call(c, m, args);
			// a message method that is an iterator runs as a coroutine, as Unity does for Start and the like
			if(r is IEnumerator e) Engine.startCoroutine((MonoBehaviour)c, e);
			return true;
		}
	}
}
