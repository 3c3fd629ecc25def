// Stands in for Unity's physics, plainly: Rigidbody, sphere and box colliders, contact and trigger messages, a simple contact response, Physics.Raycast/RaycastAll.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode { Impulse = 1 }

	public class PhysicMaterial : Object {
		public float bounciness { get; set; }
	}

	public class Rigidbody : Component {
		Vector3 _velocity;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		/// <summary>
		/// Set only by Sleep, and cleared only by the velocity setter and AddForce; Unity also puts
		/// slow bodies to sleep by itself.
		/// </summary>
		internal bool sleeping;

		public Vector3 velocity { get { return _velocity; } set { _velocity = value; sleeping = false; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>
		/// The mode is ignored and every call acts as Unity's ForceMode.Impulse. Velocity changes
		/// at once by f / mass, so f = (0, 10, 0) on mass 2 adds (0, 5, 0). Unity's default
		/// ForceMode.Force would instead scale the change by the step time.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode){
			sleeping = false;
			_velocity += f / mass;
		}
		// along the line from the centre (lowered by upwardsModifier), fading to nothing at the radius
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode){
			Vector3 p = position;
			Vector3 d = p - explosionPosition;
			if(explosionRadius > 0 && d.magnitude > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - d.magnitude / explosionRadius : 1f;
			Vector3 c = explosionPosition - new Vector3(0, upwardsModifier, 0);
			Vector3 dir = (p - c).normalized;
			if(dir.sqrMagnitude == 0) dir = Vector3.up;
			AddForce(dir * explosionForce * falloff, mode);
		}
		public void Sleep(){ _velocity = Vector3.zero; sleeping = true; }
		internal bool moving { get { return !isKinematic; } }
	}

	public class Collider : Component {
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody { get { return go == null ? null : go.GetComponentInParent<Rigidbody>() ?? go.GetComponent<Rigidbody>(); } }
		internal override bool isOn { get { return _enabled; } }
		internal virtual Shape shape(){ return new Shape { center = transform.position, radius = 0 }; }
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal override Shape shape(){
			Vector3 s = transform.lossyScale;
			float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Shape { center = transform.TransformPoint(center), radius = radius * k };
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override Shape shape(){
			Vector3 s = transform.lossyScale;
			return new Shape { box = true, center = transform.TransformPoint(center), rotation = transform.rotation,
				half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f };
		}
	}

	// a collider placed in the world: a sphere, or an oriented box
	internal struct Shape {
		public bool box;
		public Vector3 center, half;
		public float radius;
		public Quaternion rotation;

		public Vector3 axis(int i){ return rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward); }
		public Vector3 extent(){
			if(!box) return new Vector3(radius, radius, radius);
			Vector3 e = Vector3.zero;
			for(int i = 0; i < 3; i++){ Vector3 a = axis(i) * half[i]; e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)); }
			return e;
		}

		// ray entry distance; none from inside
		public bool raycast(Ray ray, out float t){
			t = 0;
			if(!box){
				Vector3 oc = ray.origin - center;
				float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius;
				if(c <= 0) return false;
				float disc = b * b - c;
				if(disc < 0) return false;
				t = -b - (float)Math.Sqrt(disc);
				return t >= 0;
			}
			Quaternion inv = Quaternion.Inverse(rotation);
			Vector3 o = inv * (ray.origin - center), d = inv * ray.direction;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for(int i = 0; i < 3; i++){
				if(Math.Abs(d[i]) < 1e-9f){
					if(o[i] < -half[i] || o[i] > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				if(t1 > t2){ float x = t1; t1 = t2; t2 = x; }
				if(t1 > tmin) tmin = t1;
				if(t2 < tmax) tmax = t2;
				if(tmin > tmax) return false;
			}
			t = tmin;
			return tmin >= 0;
		}
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		// the rigidbody's transform when the collider has one, as Unity's
		public Transform transform { get { Rigidbody r = rigidbody; return r != null ? r.transform : collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = -5;
		// the largest move of a body within one sub-step (keeps fast shots from passing through)
		internal static float maxStepMove = 0.1f;
		const float skin = 0.01f;

		// pairs in touch, by the colliders' instance ids
		static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();
		struct Pair { public Collider a, b; public bool trigger; }
		internal static void reset(){ touching.Clear(); }

		static List<Collider> liveColliders(){
			List<Collider> l = new List<Collider>();
			foreach(GameObject go in Engine.objects){
				if(go.destroyed || !go.activeInHierarchy) continue;
				foreach(Component c in go.components) if(c is Collider col && !col.destroyed && col.enabled) l.Add(col);
			}
			return l;
		}

		internal static void step(float dt){
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach(GameObject go in Engine.objects){
				if(go.destroyed || !go.activeInHierarchy) continue;
				foreach(Component c in go.components) if(c is Rigidbody r && !r.destroyed && !r.isKinematic && !r.sleeping) bodies.Add(r);
			}
			float fastest = 0;
			foreach(Rigidbody r in bodies){
				Vector3 v = r.velocity + (r.useGravity ? gravity : Vector3.zero) * dt;
				fastest = Math.Max(fastest, v.magnitude * dt);
			}
			// Sub-steps follow speed rather than a fixed timestep, unlike Unity, which steps at
			// its fixed timestep. For example, dt = 0.02 with the fastest body at 100 units per
			// second moves 2, and 2 / 0.1 gives 20 sub-steps of 0.001 each. The count is clamped
			// to at least 1 and at most 32.
			int n = Math.Max(1, Math.Min(32, (int)Math.Ceiling(fastest / maxStepMove)));
			float h = dt / n;
			for(int s = 0; s < n; s++){
				foreach(Rigidbody r in bodies){
					if(r.destroyed || r.isKinematic || r.sleeping) continue;
					Vector3 v = r.velocity;
					if(r.useGravity) v += gravity * h;
					if(r.drag > 0) v *= 1f / (1f + r.drag * h);
					r.velocity = v;
					r.transform.position += v * h;
				}
				contacts();
			}
		}

		struct Contact { public Collider a, b; public Vector3 normal, point; public float depth; public bool trigger; }

		static void contacts(){
			List<Collider> cols = liveColliders();
			int count = cols.Count;
			Shape[] shapes = new Shape[count];
			Vector3[] lo = new Vector3[count], hi = new Vector3[count];
			Rigidbody[] rbs = new Rigidbody[count];
			bool[] off = new bool[count];
			for(int i = 0; i < count; i++){
				shapes[i] = cols[i].shape();
				Vector3 e = shapes[i].extent() + new Vector3(skin, skin, skin);
				lo[i] = shapes[i].center - e; hi[i] = shapes[i].center + e;
				rbs[i] = cols[i].attachedRigidbody;
				// a body with detectCollisions off touches nothing
				if(rbs[i] != null && !rbs[i].detectCollisions) off[i] = true;
			}
			var now = new Dictionary<(int, int), Pair>();
			var enters = new List<Contact>();
			for(int i = 0; i < count; i++){
				if(off[i]) continue;
				Rigidbody ra = rbs[i];
				for(int j = i + 1; j < count; j++){
					if(off[j]) continue;
					Rigidbody rb = rbs[j];
					if(ra == null && rb == null) continue;
					if(ra == rb) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					bool dynamic = (ra != null && ra.moving) || (rb != null && rb.moving);
					if(!trigger && !dynamic) continue;
					if(lo[i].x > hi[j].x || lo[j].x > hi[i].x || lo[i].y > hi[j].y || lo[j].y > hi[i].y || lo[i].z > hi[j].z || lo[j].z > hi[i].z) continue;
					int ia = cols[i].GetInstanceID(), ib = cols[j].GetInstanceID();
					var key = ia < ib ? (ia, ib) : (ib, ia);
					bool was = touching.ContainsKey(key);
					if(!overlap(shapes[i], shapes[j], out Vector3 normal, out float depth, out Vector3 point)) continue;
					if(depth <= (was ? -skin : 0)) continue;
					now[key] = new Pair { a = cols[i], b = cols[j], trigger = trigger };
					Contact c = new Contact { a = cols[i], b = cols[j], normal = normal, depth = depth, point = point, trigger = trigger };
					if(!trigger && depth > 0) respond(c, ra, rb);
					if(!was) enters.Add(c);
				}
			}
			var exits = new List<Pair>();
			foreach(var kv in touching) if(!now.ContainsKey(kv.Key)) exits.Add(kv.Value);
			touching = now;
			foreach(Contact c in enters){
				if(c.trigger){
					send(c.a, "OnTriggerEnter", c.b);
					send(c.b, "OnTriggerEnter", c.a);
				}else{
					send(c.a, "OnCollisionEnter", collision(c.b, c.point));
					send(c.b, "OnCollisionEnter", collision(c.a, c.point));
				}
			}
			foreach(Pair p in exits){
				// Pairs that were triggers send nothing when they part, and no Stay message is
				// sent for any pair; Unity sends OnTriggerExit, OnTriggerStay and OnCollisionStay.
				if(p.trigger || !eligible(p.a) || !eligible(p.b)) continue;
				send(p.a, "OnCollisionExit", collision(p.b, p.a.transform.position));
				send(p.b, "OnCollisionExit", collision(p.a, p.b.transform.position));
			}
		}

		static bool eligible(Collider c){ return c && c.enabled && c.gameObject.activeInHierarchy; }

		static Collision collision(Collider other, Vector3 point){
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
		}

		// to the collider's object, and to its rigidbody's when that is another object
		static void send(Collider to, string message, object arg){
			if(!eligible(to)) return;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = to.attachedRigidbody;
			if(r != null && r.gameObject != to.gameObject && r.gameObject.activeInHierarchy) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// push the moving side out and reflect its velocity along the normal (the materials' bounciness, full when none is set)
		static void respond(Contact c, Rigidbody ra, Rigidbody rb){
			bool ma = ra != null && ra.moving && !ra.sleeping, mb = rb != null && rb.moving && !rb.sleeping;
			if(!ma && !mb) return;
			// With no material on either collider, e is 1 and the bounce is fully elastic, while
			// Unity's default material has bounciness 0. With a material set, the larger
			// bounciness wins here, whereas Unity's default combine averages the two.
			float e = 1f;
			if(c.a.material != null || c.b.material != null)
				e = Math.Max(c.a.material != null ? c.a.material.bounciness : 0, c.b.material != null ? c.b.material.bounciness : 0);
			Vector3 n = c.normal;
			if(ma && mb){
				float ia = 1f / Math.Max(ra.mass, 1e-6f), ib = 1f / Math.Max(rb.mass, 1e-6f);
				ra.transform.position -= n * (c.depth * ia / (ia + ib));
				rb.transform.position += n * (c.depth * ib / (ia + ib));
				float rv = Vector3.Dot(rb.velocity - ra.velocity, n);
				if(rv < 0){
					float j = -(1 + e) * rv / (ia + ib);
					ra.velocity -= n * (j * ia);
					rb.velocity += n * (j * ib);
				}
			}else if(ma){
				ra.transform.position -= n * c.depth;
				float vn = Vector3.Dot(ra.velocity, n);
				if(vn > 0) ra.velocity -= n * ((1 + e) * vn);
			}else{
				rb.transform.position += n * c.depth;
				float vn = Vector3.Dot(rb.velocity, n);
				if(vn < 0) rb.velocity -= n * ((1 + e) * vn);
			}
		}

		// normal points from a to b; depth > 0 when they overlap
		internal static bool overlap(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point){
			if(!a.box && !b.box){
				Vector3 d = b.center - a.center;
				float dist = d.magnitude;
				normal = dist > 1e-6f ? d / dist : Vector3.up;
				depth = a.radius + b.radius - dist;
				point = a.center + normal * a.radius;
				return depth > -skin;
			}
			if(!a.box) return sphereBox(a, b, out normal, out depth, out point);
			if(!b.box){
				bool r = sphereBox(b, a, out normal, out depth, out point);
				normal = -normal;
				return r;
			}
			return boxBox(a, b, out normal, out depth, out point);
		}
		static Vector3 closestOnBox(Shape b, Vector3 p, out Vector3 local, out bool inside){
			local = Quaternion.Inverse(b.rotation) * (p - b.center);
			Vector3 cl = local;
			inside = true;
			for(int i = 0; i < 3; i++){
				if(cl[i] < -b.half[i]){ cl[i] = -b.half[i]; inside = false; }
				else if(cl[i] > b.half[i]){ cl[i] = b.half[i]; inside = false; }
			}
			return b.center + b.rotation * cl;
		}
		static bool sphereBox(Shape s, Shape b, out Vector3 normal, out float depth, out Vector3 point){
			Vector3 p = closestOnBox(b, s.center, out Vector3 local, out bool inside);
			if(inside){
				int best = 0; float pen = float.MaxValue;
				for(int i = 0; i < 3; i++){ float q = b.half[i] - Math.Abs(local[i]); if(q < pen){ pen = q; best = i; } }
				normal = -b.axis(best) * (local[best] >= 0 ? 1 : -1);
				depth = s.radius + pen;
				point = s.center;
				return true;
			}
			Vector3 d = p - s.center;
			float dist = d.magnitude;
			normal = dist > 1e-6f ? d / dist : Vector3.up;
			depth = s.radius - dist;
			point = p;
			return depth > -skin;
		}
		static bool boxBox(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point){
			Vector3 t = b.center - a.center;
			List<Vector3> axes = new List<Vector3>();
			for(int i = 0; i < 3; i++){ axes.Add(a.axis(i)); axes.Add(b.axis(i)); }
			for(int i = 0; i < 3; i++) for(int j = 0; j < 3; j++){
				Vector3 c = Vector3.Cross(a.axis(i), b.axis(j));
				if(c.sqrMagnitude > 1e-6f) axes.Add(c.normalized);
			}
			depth = float.MaxValue; normal = Vector3.up;
			foreach(Vector3 l in axes){
				float ra = 0, rb = 0;
				for(int i = 0; i < 3; i++){ ra += Math.Abs(Vector3.Dot(a.axis(i) * a.half[i], l)); rb += Math.Abs(Vector3.Dot(b.axis(i) * b.half[i], l)); }
				float dist = Vector3.Dot(t, l);
				float o = ra + rb - Math.Abs(dist);
				if(o < depth){ depth = o; normal = dist >= 0 ? l : -l; }
			}
			point = closestOnBox(b, a.center, out _, out _);
			return depth > -skin;
		}

		internal static RaycastHit hit(Collider c, Ray ray, float t){
			return new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance){ return RaycastAll(ray, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask){
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach(Collider c in liveColliders()){
				if((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if(c.shape().raycast(ray, out float t) && t <= distance) hits.Add(hit(c, ray, t));
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
		public static bool Raycast(Ray ray, float distance, int layerMask){ return Raycast(ray, out _, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance){ return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask){
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
	}
}
