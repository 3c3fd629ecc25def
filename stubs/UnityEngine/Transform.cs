// Stands in for UnityEngine.Transform: the parent/children tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		[NotCopied] internal Transform _parent;
		[NotCopied] internal List<Transform> children = new List<Transform>();

		internal Transform(){}

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale {
			// The scale is the plain per-axis product up the chain of parents, with no account of
			// their rotations, so under a rotated parent with unequal axes it can differ from
			// Unity's.
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p){
			Vector3 v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p){
			Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(_localRotation) * (v - _localPosition);
			return new Vector3(div(v.x, _localScale.x), div(v.y, _localScale.y), div(v.z, _localScale.z));
		}
		static float div(float a, float b){ return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 d){ return rotation * d; }

		public Transform parent {
			get { return _parent; }
			set { setParent(value); }
		}
		// the world position, rotation and scale stay
		void setParent(Transform p){
			if(p == _parent) return;
			for(Transform a = p; a != null; a = a._parent) if(a == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if(_parent != null) _parent.children.Remove(this);
			_parent = p;
			if(p != null) p.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			_localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			bool now = go.activeInHierarchy;
			// Only the change from inactive to active is passed to the engine; Unity also calls
			// OnDisable when a move under an inactive parent turns the object off.
			if(!was && now) Engine.activate(go);
		}
		public Transform root { get { Transform t = this; while(t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i){ return children[i]; }
		public IEnumerator GetEnumerator(){ return children.ToArray().GetEnumerator(); }

		// a child by name, or a path "a/b" over children (inactive ones too)
		public Transform Find(string name){
			Transform t = this;
			foreach(string step in name.Split('/')){
				Transform next = null;
				foreach(Transform c in t.children) if(!c.destroyed && c.go.name == step){ next = c; break; }
				if(next == null) return null;
				t = next;
			}
			return t;
		}

		public void Translate(Vector3 v){ position += TransformDirection(v); }

		public void Rotate(Vector3 euler){ _localRotation = _localRotation * Quaternion.Euler(euler); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle){
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition){ LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp){
			Vector3 d = worldPosition - position;
			if(d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
