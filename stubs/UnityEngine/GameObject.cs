// Stands in for UnityEngine.GameObject: the scene's objects, their components, activity, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		[NotCopied] internal List<Component> components = new List<Component>();
		[NotCopied] internal Transform _transform;
		[NotCopied] internal bool _activeSelf = true;
		string _tag = "Untagged";
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer { get; set; }

		public GameObject(string name){
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			_transform.awoken = true;
			components.Add(_transform);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach(Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { alive(); return _transform; } }
		/// <summary>
		/// Any string is accepted here, and CompareTag just compares the strings; Unity throws when
		/// the tag being set is not defined in the project.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool CompareTag(string t){ return _tag == t; }

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get {
				for(Transform t = _transform; t != null; t = t.parent) if(!t.go._activeSelf) return false;
				return true;
			}
		}
		// Unity 4's deprecated GameObject.active: reads as activeInHierarchy, sets as SetActive
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value){
			if(_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			// Only a change from inactive to active reaches the engine; switching an object off
			// sends no OnDisable here, while Unity sends OnDisable to its enabled scripts.
			if(!was && now) Engine.activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.addComponent(this, typeof(T)); }
		public Component AddComponent(Type type){ return Engine.addComponent(this, type); }

		public T GetComponent<T>() where T : Component {
			alive();
			foreach(Component c in components) if(c is T t && !c.destroyed) return t;
			return null;
		}
		public Component GetComponent(Type type){
			alive();
			foreach(Component c in components) if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type){
			alive();
			foreach(Component c in components){
				if(c.destroyed) continue;
				for(Type b = c.GetType(); b != null; b = b.BaseType) if(b.Name == type || b.FullName == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() where T : Component {
			alive();
			List<T> l = new List<T>();
			foreach(Component c in components) if(c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			alive();
			List<T> l = new List<T>();
			collect(l, includeInactive);
			return l.ToArray();
		}
		void collect<T>(List<T> l, bool includeInactive) where T : Component {
			if(!includeInactive && !activeInHierarchy) return;
			l.AddRange(GetComponents<T>());
			foreach(Transform ch in _transform.children) ch.go.collect(l, includeInactive);
		}
		public T GetComponentInParent<T>() where T : Component {
			alive();
			for(Transform t = _transform; t != null; t = t.parent){
				if(!t.go.activeInHierarchy) continue;
				T c = t.go.GetComponent<T>();
				if(c != null) return c;
			}
			return null;
		}

		// Unity 4's shortcuts
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName, object value){ SendMessage(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options){ SendMessage(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options){ SendMessage(methodName, value, true, options); }
		void SendMessage(string methodName, object value, bool hasArg, SendMessageOptions options){
			bool got = false;
			if(activeInHierarchy && !destroyed)
				foreach(Component c in components.ToArray()) if(!c.destroyed && Messages.send(c, methodName, value, hasArg)) got = true;
			if(!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// "a/b/c" is a path (each step active, "/a/..." from a root); a single name is any active object of that name
		public static GameObject Find(string name){
			if(name == null) return null;
			bool fromRoot = name.StartsWith("/");
			string[] steps = name.Trim('/').Split('/');
			foreach(GameObject go in Engine.objects){
				if(go.destroyed || go.name != steps[steps.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go._transform;
				bool ok = true;
				for(int i = steps.Length - 2; i >= 0 && ok; i--){
					t = t.parent;
					ok = t != null && t.go.name == steps[i];
				}
				if(ok && fromRoot && t.parent != null) ok = false;
				if(ok) return go;
			}
			return null;
		}
	}
}
