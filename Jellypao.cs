/*
 * Each frame, turns this object toward the main camera's position, then tilts it ninety degrees
 * about its X axis.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Jellypao")]
public class Jellypao : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		Vector3 target = MainCamera.instance.gameObject.transform.position;
		transform.LookAt(target);
		Vector3 new_eul = transform.eulerAngles;
		// After LookAt aims local Z at the camera, adding 90 to X points the local Y axis there
		// instead.
		transform.eulerAngles = new Vector3(new_eul.x+90, new_eul.y, new_eul.z);
	}
}
