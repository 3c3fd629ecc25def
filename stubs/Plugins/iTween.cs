// Stands in for iTween's old lower-case calls: moves, turns, scales and shakes an object over time in the frame loop.
using UnityEngine;

// One running tween, a component on the object it moves. It waits out its delay, then plays
// over its time (easing out) and removes itself at the end. Positions, angles and scales are the
// local ones (for a root object they are the world ones). When a tween starts, it stops any other
// started tween of the same kind on the object, so a new moveTo replaces the running one, while a
// delayed one queued behind (a hop and its way back) takes over when its delay ends.
public class iTween : MonoBehaviour {
	enum Kind { move, rotate, scale, shake }

	Kind kind;
	float time;
	float delay;
	Vector3 from;
	Vector3 to;
	float elapsed;
	bool running;

	public static void moveTo(GameObject target, float time, float delay, Vector3 position){
		launch(target, Kind.move, time, delay, position);
	}

	// euler: the local Euler angles to turn to, each axis the short way round.
	public static void rotateTo(GameObject target, float time, float delay, Vector3 euler){
		launch(target, Kind.rotate, time, delay, euler);
	}

	public static void scaleTo(GameObject target, float time, float delay, Vector3 scale){
		launch(target, Kind.scale, time, delay, scale);
	}

	// Jolts the object's position by up to amount on each axis, less and less, then puts it back.
	public static void shake(GameObject target, float time, float delay, Vector3 amount){
		launch(target, Kind.shake, time, delay, amount);
	}

	// Called every frame: one step of the way to position, a larger share the smaller time is
	// (all of it once time is no more than a frame).
	public static void moveToUpdate(GameObject target, float time, Vector3 position){
		Transform t = target.transform;
		float f = (time > 0f) ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
		t.localPosition = t.localPosition + (position - t.localPosition) * f;
	}

	static void launch(GameObject target, Kind kind, float time, float delay, Vector3 value){
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = time;
		tween.delay = delay;
		tween.to = value;
		if (delay <= 0f) tween.begin();
	}

	void begin(){
		foreach (iTween other in GetComponents<iTween>()){
			if (other != this && other.running && other.kind == kind){
				other.running = false;
				other.enabled = false;
				Destroy(other);
			}
		}
		running = true;
		elapsed = 0f;
		switch (kind){
		case Kind.move:
		case Kind.shake:
			from = transform.localPosition;
			break;
		case Kind.rotate:
			from = transform.localEulerAngles;
			break;
		case Kind.scale:
			from = transform.localScale;
			break;
		}
	}

	void Update(){
		float dt = Time.deltaTime;
		if (!running){
			delay -= dt;
			if (delay > 0f) return;
			begin();
			dt = -delay;
		}
		elapsed += dt;
		if (elapsed >= time){
			apply(1f);
			running = false;
			Destroy(this);
			return;
		}
		apply(elapsed / time);
	}

	// Puts the object where it is at share t (0..1) of the time.
	void apply(float t){
		if (kind == Kind.shake){
			if (t >= 1f){
				transform.localPosition = from;
				return;
			}
			float left = 1f - t;
			transform.localPosition = from + new Vector3(Random.Range(-to.x, to.x), Random.Range(-to.y, to.y), Random.Range(-to.z, to.z)) * left;
			return;
		}
		float f = (t >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		switch (kind){
		case Kind.move:
			transform.localPosition = (t >= 1f) ? to : from + (to - from) * f;
			break;
		case Kind.scale:
			transform.localScale = (t >= 1f) ? to : from + (to - from) * f;
			break;
		case Kind.rotate:
			transform.localEulerAngles = new Vector3(turn(from.x, to.x, f), turn(from.y, to.y, f), turn(from.z, to.z, f));
			break;
		}
	}

	// The angle at share f of the short way from a to b.
	static float turn(float a, float b, float f){
		float d = ((b - a) % 360f + 540f) % 360f - 180f;
		return a + d * f;
	}
}
