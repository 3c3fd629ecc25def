/*
 * Flies a collect effect toward a world point with a sideways offset that fades to zero, and
 * destroys the object once it is within 0.1 units. toStart must be called to set the destination.
 */
using UnityEngine;


[AddComponentMenu("MyGame/CollectFX")]
public class CollectFX : MonoBehaviour{
    private Vector3 target;

    private float toTime;

    private float randAngle;
    private float yVelocity = 5f;

    void Start() {
	
	}

    public void toStart(Vector3 target) {
        this.target = target;
        toTime = Random.Range(0.07f, 0.12f);
        randAngle = Random.Range(-1f, 1f);
    }

    void Update() {
        // The offset starts between -1 and 1 and shrinks by one unit per second, so it is gone
        // within a second.
        randAngle = Mathf.MoveTowards(randAngle, 0, Time.deltaTime);
        iTween.moveToUpdate(this.gameObject, toTime, new Vector3(target.x + randAngle, target.y, target.z));

        float distance = Vector3.Distance(this.transform.position,target);
        if (distance < 0.1f) {
            Destroy(this.gameObject);
        }
    }
}
