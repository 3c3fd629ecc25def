using UnityEngine;

public class U_jellydiefx : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		// Destroys the effect once its world scale is exactly zero on every axis.
		if(transform.lossyScale == Vector3.zero)
		{
			Destroy(gameObject);
		}
	}
}
