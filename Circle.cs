/*
 * Keeps a marker on the ground plane under the game manager's target position and spins it one
 * degree per frame.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Circle")]
public class Circle : MonoBehaviour {

    void Start() {
	
	}

    void Update() {
        Vector3 v = GameManager.instance.targetpos;
        this.transform.position = new Vector3(v.x, 0, v.z);
        Vector3 angle = this.transform.eulerAngles;
        angle.y += 1;
        angle.y %= 360;
        this.transform.eulerAngles = angle;
    }
}
