/*
 * Shows a combo background that grows along z from nothing to full size each time toShow is
 * called.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Combobg")]
public class Combobg : MonoBehaviour{
    public static Combobg instance;

    private float scale;

    void Start() {
        instance = this;
        this.gameObject.SetActive(false);
    }

    public void toShow() {
        this.gameObject.SetActive(true);
        this.scale = 0f;
    }

    public void noShow() {
        this.gameObject.SetActive(false);
    }

    void Update() {
        scale = Mathf.MoveTowards(scale, 1, 5 * Time.deltaTime);
        // Only z follows scale, which rises 5 per second; at scale 0.5 z is -0.75, and it reaches
        // -1.5 after 0.2 seconds.
        transform.localScale = new Vector3(7.793439f,-0.02071258f, -1.5f * scale); 
	}
}
