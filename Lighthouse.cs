/*
 * Swings the object's local rotation back and forth on two axes independently. Each axis is a
 * two-state machine: state 0 adds the step each frame and state 1 subtracts it. The state flips
 * when the angle crosses that axis's bound, and a new random step is drawn at that moment.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Lighthouse")]
public class Lighthouse : MonoBehaviour
{
    public float minSp, maxSp;
private float spx, spy;
    int st_x, st_y;


    void Start()
    {
        // The per-frame step is the random speed multiplied by the frame time at the moment it is
        // drawn, so it does not adapt if the frame rate changes later.
        spx = UnityEngine.Random.Range(minSp, maxSp) * Time.deltaTime;
        spy = UnityEngine.Random.Range(minSp, maxSp)*Time.deltaTime;
    }

    void Update()
    {
        switch (st_x)
        {
            case 0:
                transform.localEulerAngles += new Vector3(spx, 0, 0);
                // localEulerAngles reads back in the 0–360 range, so pitch rises until it passes
                // 330 and then falls until it drops below 280.
                if (transform.localEulerAngles.x > 330f)
                {
                    st_x = 1;
                    spx = UnityEngine.Random.Range(minSp, maxSp) * Time.deltaTime;
                }
                break;
            case 1:
                transform.localEulerAngles -= new Vector3(spx, 0, 0);
                if (transform.localEulerAngles.x < 280f)
                {
                    st_x = 0;
                    spx = UnityEngine.Random.Range(minSp, maxSp) * Time.deltaTime;
                }
                break;
        }

        switch (st_y)
        {
            case 0:
                transform.localEulerAngles += new Vector3(0, spy, 0);
                // Yaw climbs until it passes 90 degrees, then falls until it drops below 5.
                if (transform.localEulerAngles.y > 90f)
                {
                    st_y = 1;
                    spy = UnityEngine.Random.Range(minSp, maxSp) * Time.deltaTime;
                }
                break;
            case 1:
                transform.localEulerAngles -= new Vector3(0, spy, 0);
                if (transform.localEulerAngles.y < 5f)
                {
                    st_y = 0;
                    spy = UnityEngine.Random.Range(minSp, maxSp) * Time.deltaTime;
                }
                break;
        }
    }
}
