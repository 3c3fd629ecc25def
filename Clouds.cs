/*
 * Spawns a cloud at this object's position when the countdown runs out, then every 10 seconds; the
 * inspector value of time sets the first delay.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Clouds")]
public class Clouds : MonoBehaviour{
    public Transform trans_cloud;

    public float time;

    void Start() {
	
	}

    void Update() {
        time -= Time.deltaTime;

        if (time <= 0) { 
            Instantiate(trans_cloud,this.transform.position, Quaternion.identity);
            time = 10f;
        }
	}


    void OnDrawGizmos(){
        Gizmos.DrawIcon(transform.position, "System.tif");

    }
}
