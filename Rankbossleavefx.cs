/*
 * Plays a departing effect: it speeds up backward from 1 toward 50 while spinning and rising, then
 * moves at full speed and destroys itself after five more seconds.
 */
using UnityEngine;

public class Rankbossleavefx : MonoBehaviour {

	private float speed;
	private float dietime;

	// Use this for initialization
	void Start () {
		speed = 1;
	}
	
	// Update is called once per frame
	void Update () {
		speed = Mathf.MoveTowards (speed, 50, 20 * Time.deltaTime);
		transform.Translate (-Vector3.forward * speed * Time.deltaTime);
		// MoveTowards reaches exactly 50, so spinning stops after about (50-1)/20 = 2.45 seconds.
		if (speed != 50) {
			transform.Rotate (new Vector3(0,500 * Time.deltaTime,0));
			transform.Translate (Vector3.up * speed / 20 * Time.deltaTime); 
		}else{
			dietime += Time.deltaTime;
			if(dietime > 5){
				Destroy(gameObject);
			}
		}
	}
}
