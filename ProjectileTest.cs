/*
 * Flies the object along an arc to a fixed target point, using a coroutine that runs once per
 * frame. Each frame it faces the target and tilts upward by an angle that shrinks with the
 * remaining distance, then moves forward without overshooting.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("MyGame/ProjectileTest")]
public class ProjectileTest : MonoBehaviour
{
    public Vector3 target;
    float distanceToTarget;
    public float speed = 20;
    bool move = true;

    void Start()
    {
        // The starting distance is the reference for the tilt ratio, so target must be set before
        // Start runs.
        distanceToTarget = Vector3.Distance(transform.position, target);
        StartCoroutine(Shoot());
    }
    IEnumerator Shoot()
    {
        while (move)
        {
            //perform an angle change along the journey
            //particularly useful when the target is very high above or below
            Vector3 targetPos = target;
            transform.LookAt(targetPos);
            // The tilt is 45 times the fraction of the distance still to go, limited to 42 by the
            // clamp. At launch it is 42 degrees, and with a quarter of the distance left it is
            // 11.25 degrees.
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
            transform.rotation = (transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0));

            // translate towards the target
            float currentDist = Vector3.Distance(transform.position, target);

            // The loop ends after this iteration; that last step still moves up to currentDist.
            if (currentDist < 0.5f)
            {
                move = false;
            }

            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            yield return null;
        }
    }
}
