/*
 * Drifts a cloud along its local x axis at a random 1 to 2 units per second and destroys it after
 * 22 seconds.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Cloud")]
public class Cloud : MonoBehaviour{
    private Transform m_trans;
    private float speed;
    private float lifeTime;

    void Start() {
        m_trans = this.transform;
        speed = Random.Range(1f, 2f);
    }

    void Update() {
        m_trans.Translate(new Vector3(speed * Time.deltaTime, 0, 0));
        lifeTime += Time.deltaTime;
        if (lifeTime > 22f) {
            Destroy(gameObject);
        }
    }
}
