/*
 * Drains the "shui" child emitter's maxEmission at 20 per second, destroying this object once it
 * reaches zero.
 */
using UnityEngine;

public class Bosshitfx : MonoBehaviour {
	ParticleEmitter pe;
	
	void Start () {
		pe = transform.Find("shui").GetComponent<ParticleEmitter>();
	}
	void Update () {
		pe.maxEmission -= 20*Time.deltaTime;
		if(pe.maxEmission<=0) {
			Destroy(gameObject);
		}
	}
}
