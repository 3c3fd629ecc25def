/*
 * Spawns a copy of trans_Popular at this object's position, first after 2 seconds and then every 2
 * to 7 seconds. It calls toOut on the copy's Meteor component so the copy has its speed and
 * lifetime before its first Update.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Populars")]
public class Populars : MonoBehaviour
{
    public Transform trans_Popular;

    float outTime;
    void Start()
    {
        outTime = 2f;
    }

    void Update()
    {
        outTime -= Time.deltaTime;
        if (outTime < 0f)
        {
            // Integer Range excludes 8, so the wait is a whole number of seconds from 2 to 7.
            outTime = UnityEngine.Random.Range(2, 8);
            Transform newp = (Transform)Instantiate(trans_Popular);
            Meteor meteor = newp.GetComponent<Meteor>();
            meteor.toOut();
            meteor.transform.position = transform.position;
        }
    }
}
