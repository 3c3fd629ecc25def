/*
 * Drives a statue's attack animation. toAttack starts an attack only from the still state, and
 * sets isAttack so Update spawns FX_Statue once when the clip ends.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Statue")]
public class Statue : MonoBehaviour {
	private Animator m_ani;
	public static Statue instance;
	public bool isAttack;

	public Transform FX_Statue;
	// Use this for initialization
	void Start () {
		m_ani = GetComponent<Animator>();
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
		AnimatorStateInfo info = m_ani.GetCurrentAnimatorStateInfo(0);
			// While the attack clip plays, the attack bool is cleared. At normalizedTime 1 the
			// effect is rotated -90 on Z and moved +1 on X and Y, and isAttack is reset so it
			// spawns only once.
			if (info.nameHash == Animator.StringToHash ("Base Layer.attack")) {
				m_ani.SetBool("attack", false);
				if(info.normalizedTime >= 1){
					if(isAttack){
						Transform fx = (Transform)Instantiate(FX_Statue, transform.position, Quaternion.identity);
						Vector3 v0 = fx.eulerAngles;
						v0.z -= 90;
						fx.eulerAngles = v0;
						v0 = fx.position;
						v0.y ++;
						v0.x ++;
						fx.position = v0;
					}
					m_ani.SetBool("still", true);
					isAttack = false;
				}

			}
			
	}

	public void toAttack(){
		if(m_ani.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash ("Base Layer.still")){
			isAttack = true;
			m_ani.SetBool("still", false);
			m_ani.SetBool("attack", true);
		}
	}
}
