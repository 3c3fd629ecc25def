/*
 * Carries a balloon from a start point to a target object, then keeps it pinned at a fixed offset
 * from that target. toMove must run first to set the target; the owner then calls updateBalloons
 * each frame, since Update is empty.
 */
using UnityEngine;

public class Balloons : MonoBehaviour{
    private GameObject target;

    private Vector3 moveToPos;
    private int st;//0 yidong 1 gensui 

    // Use this for initialization
    void Start () {
    }

    public void toMove(Vector3 pos, GameObject target, float moveTime) {
        st = 0;
        this.target = target;
        this.transform.position = pos + new Vector3(0, 0.5f, -0.5f);
        this.moveToPos = target.transform.position + new Vector3(0, 0.5f, -0.5f);
        // When start and target coincide no tween is made, so the balloon already sits on
        // moveToPos and the next update switches straight to following.
        if (pos != target.transform.position) {
            iTween.moveTo(this.gameObject, moveTime, 0, moveToPos);
        }
    }

    public void updateBalloons() {
        switch (st) {
            case 0:
                if (Vector3.Distance(this.transform.position, moveToPos) < 0.05f) {
                    this.transform.position = moveToPos;
                    st = 1;
                }
                break;
            case 1:
                this.transform.position = target.transform.position + new Vector3(0, 0.5f, -0.5f);
                this.gameObject.SetActive(target.gameObject.transform.parent.gameObject.activeSelf);
                break;
        }
    }

    public bool isStop() {
        return (st == 1);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
