/*
 * Moves a spawned object along its local negative x at a random speed, then destroys it after ten
 * seconds. toOut sets the speed, lifetime and tilt, so it must run before the first Update.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Meteor")]
public class Meteor : MonoBehaviour
{
    float lifeTime;
    float sp;
    
    void Start()
    {
	}

    public void toOut()
    {
        lifeTime = 10f;
        // Integer Range excludes the upper bound, so the speed is 2, 3 or 4 and the tilt about z
        // is 0 to 29 degrees.
        sp = Random.Range(2, 5);
        transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 30));
    }

    Vector3 lastPos;
	void Update()
    {
        transform.Translate(new Vector3(-sp*Time.deltaTime, 0, 0));
        if (lifeTime > 0f)
        {
            lifeTime -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
