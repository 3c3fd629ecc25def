/*
 * Moves the object forward along its local z axis at one unit per second.
 */
using UnityEngine;

[AddComponentMenu("MyGame/LightningBeans")]
public class LightningBeans : MonoBehaviour
{
    void Start()
    {
	
	}
	
	void Update()
    {
        transform.Translate(new Vector3(0, 0, 1f * Time.deltaTime));
    }
}
