/*
 * Drives a factory background Animator between a still state and a one-shot push animation started
 * by toPush.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Factorybg")]
public class Factorybg : MonoBehaviour{
    private Animator ani;

    void Start() {
        ani = GetComponent<Animator>();
        ani.SetBool("still", true);
        
	}

    public void toPush() {
        ani.SetBool("still", false);
        ani.SetBool("push", true);
    }

    void Update() {
        // Once the base layer is in push with no transition pending, the flags flip back so the
        // animator returns to still.
        if (ani.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.push") && !ani.IsInTransition(0)) {
            ani.SetBool("push", false);
            ani.SetBool("still", true);
        }
    }
}
