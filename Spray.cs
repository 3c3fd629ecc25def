/*
 * Moves forward along its local Z axis at 12 units per second. On touching an object tagged
 * "jelly", it plays the elimination effect and destroys that jelly, unless the gun is returning or
 * the jelly is already in BESHOOT.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Spray")]
public class Spray : MonoBehaviour {

	private float posx;
	private int st;
	private float sp = 12;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(new Vector3(0,0,sp*Time.deltaTime));
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("jelly")){
			if(Gun.instance.isbackGun()){
				return;
			}

			Jelly jl = other.gameObject.GetComponent<Jelly>();
			if(jl.m_state != Jelly.State.BESHOOT){
				JellysData.instance.addFX_Eliminate(other.gameObject.transform.position);
				Destroy(other.gameObject);

			}
		}
	}
}
