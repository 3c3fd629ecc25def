/*
 * Slides the object left at a random speed and, when a random lifetime ends, puts it back at its
 * start position with fresh random values, so it repeats endlessly.
 */
using UnityEngine;

[AddComponentMenu("MyGame/ice_lu")]
public class ice_lu : MonoBehaviour {
	
	// Use this for initialization
	private float lifeTime;
	private float sp;
	private Vector3 lastPos;
	void Start () {

		lastPos = transform.position;
		toOut ();
	}
	public void toOut()
	{
		// The integer overload gives whole seconds from 40 to 49.
		lifeTime = Random.Range (40, 50);
		sp = Random.Range (0.2f,1f);
		transform.eulerAngles = new Vector3 (0, 0,Random.Range(5,-10));
		transform.position = lastPos;
	}
	// Update is called once per frame
	void Update () {

		transform.Translate (new Vector3 (-sp * Time.deltaTime, 0, 0));
		if (lifeTime > 0) {
			lifeTime -= Time.deltaTime;
		}else{
			toOut();
		}
	}
}
