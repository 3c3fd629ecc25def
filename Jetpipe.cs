/*
 * Fires a blast along the pipe's right axis that moves every jelly it hits, other than those in
 * SHOOTMOVE, into stay positions of that row. pe.maxEmission doubles as the state. At 50, with no
 * delay pending, it fires; it is then dropped to 49 so it fades to 0 while a random delay counts
 * down, and toJet rearms it. A lightning jelly entering the trigger while the jet is active shuts
 * the pipe for c_outTime and counts toward the obstacle achievements. toOut then restores it.
 */
using UnityEngine;

[AddComponentMenu ("MyGame/Jetpipe")]
public class Jetpipe : MonoBehaviour
{
	private ParticleEmitter  pe;
	[HideInInspector]
	public float min_delay;
	[HideInInspector]
	public float max_delay;
	[HideInInspector]
	public float c_outTime;       //超过此时间后恢复粒子
	private float outTime;
	float delayTime;

	[HideInInspector]
	public bool isLeft;
	private GameObject jet;
	public Transform trans_outFX;
	private System.Collections.ArrayList getBeJetJellys = new System.Collections.ArrayList ();

	void Start ()
	{
		pe = transform.Find ("qi").GetComponent<ParticleEmitter> ();
		jet = transform.Find ("jet").gameObject;
	}

	public void toJet()
	{
		pe.maxEmission = 50;
	}

	void Update () {
        if (outTime > 0) {
			outTime -= Time.deltaTime;
			return;
		}
		toOut();
		// Fires only when armed at exactly 50 and the cooldown has fully run out.
		if (pe.maxEmission == 50 && delayTime == 0) {
			Ray ray = new Ray (transform.position + new Vector3 (0, 1, 0), transform.right);
			RaycastHit[] hits = Physics.RaycastAll (ray, 100);
			getBeJetJellys = new System.Collections.ArrayList ();
			float rowZ = 0;
			foreach (RaycastHit hit in hits) {
				if (hit.transform.gameObject.CompareTag ("jelly")) {
					Jelly j = hit.transform.gameObject.GetComponent<Jelly> ();
					if (j.m_state != Jelly.State.SHOOTMOVE) {
						rowZ = j.transform.position.z;
						getBeJetJellys.Add (j);
					}
				}
			}
			// rowZ stays 0 when no jelly was hit. With no stay positions, the early return skips
			// the delay update, so the shot is retried next frame.
			if (rowZ != 0) {
				System.Collections.ArrayList stayPos = new System.Collections.ArrayList ();
				JellysData.instance.getDesignationStayPos (stayPos, rowZ);
				if (stayPos.Count == 0) {
					return;
				}
				for (int i = 0; i < getBeJetJellys.Count; i++) {
					// When isLeft is false, both lists are paired from their ends; with 2 jellies
					// and 3 positions, jelly 1 goes to position 2 and jelly 0 to position 1.
					Jelly j = (Jelly)getBeJetJellys [isLeft ? i : getBeJetJellys.Count - i - 1];
					Vector3 p = (Vector3)stayPos [isLeft ? i : stayPos.Count - i - 1];
					j.toMoveTarget (p, 0.1f);
				}
				delayTime = Random.Range (min_delay, max_delay);
				// Dropping to 49 fails the armed test, so the fade branch takes it to 0 in about
				// 0.98 s at 50 per second.
				pe.maxEmission--;
			}
		} else {
			pe.maxEmission = Mathf.MoveTowards (pe.maxEmission, 0, 50 * Time.deltaTime);
		}
		delayTime = Mathf.MoveTowards (delayTime, 0, Time.deltaTime);
		if (delayTime == 0 && pe.maxEmission == 0) {
			toJet ();
		}
	}

	void toDisappear()
	{
		pe.maxEmission = 0;
		outTime = c_outTime;
		GameManager.frequency_sceneObstacle++;
		Achievement.updateAchRate(14,GameManager.frequency_sceneObstacle);
		Achievement.updateAchRate(19,GameManager.frequency_sceneObstacle);

		PlayerPrefs.SetInt ("frequency_sceneObstacle",GameManager.frequency_sceneObstacle);
		jet.SetActive (false);
	}


	void toOut()
	{
		if (!jet.activeSelf) {
			Transform trans = Instantiate (trans_outFX) as Transform;
			trans.position = transform.position + new Vector3 (0, 0.7f, 0.1f);
			jet.SetActive (true);
			toJet ();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag ("jelly")) {
			Jelly j = other.gameObject.GetComponent<Jelly>();
			if (j.m_type == Jelly.TYPE_ID.Lightning_闪电豆 && jet.activeSelf) {
				toDisappear();
				Destroy(j.gameObject);
				JellysData.instance.addFX_lb (j.transform.position);

			}
		}
	}
}
