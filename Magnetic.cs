using UnityEngine;

/// <summary>
/// Rainbow-level black hole, an in/out cycle like Jetpipe's. It sits at its level's locationx/y
/// (x = 3 - locationx / 100 * 6, z = 3 - locationy / 100 * 7.5, as the snail). toOut brings it out
/// (it grows to its prefab size); it stays in play for c_inTime seconds, pulling the jelly in
/// flight and the aim preview toward itself when they pass within radius, then shrinks away for a
/// random loseMinTime..loseMaxTime seconds and comes out again.
/// </summary>
[AddComponentMenu("MyGame/Magnetic")]
public class Magnetic : MonoBehaviour {
	[HideInInspector]
	public float c_inTime;      //出现后停留的时间
	[HideInInspector]
	public float loseMinTime;   //消失的最短时间
	[HideInInspector]
	public float loseMaxTime;   //消失的最长时间
	public float radius = 2f;   //吸引范围
	public float force = 10f;   //吸力(每秒的冲量)
	public float showTime = 0.5f;   //出现、消失的缩放时间
	private Vector3 size;
	private float inTime;
	private float loseTime;
	private int st;             //1在场，2消失

	void Awake(){
		size = transform.localScale;
		transform.localScale = Vector3.zero;
		RankData.RankDataTable.SenceTypes sc = RankData.instance.m_关卡数[RankData.rank].m_场景元素[0];
		transform.position = new Vector3(3-sc.locationx/100*6,transform.position.y,3-sc.locationy/100*7.5f);
	}

	public void toOut(){
		iTween.scaleTo(gameObject,showTime,0,size);
		inTime = c_inTime;
		st = 1;
	}

	void toIn(){
		iTween.scaleTo(gameObject,showTime,0,Vector3.zero);
		loseTime = Random.Range(loseMinTime,loseMaxTime);
		st = 2;
	}

	void Update(){
		if(st == 1){
			inTime -= Time.deltaTime;
			toPull();
			if(inTime <= 0){
				toIn();
			}
		}else if(st == 2){
			loseTime -= Time.deltaTime;
			if(loseTime <= 0){
				toOut();
			}
		}
	}

	void toPull(){
		pull(GameManager.instance.m_getShootJelly);
		pull(GameManager.instance.m_SimulationJelly);
	}

	void pull(Jelly j){
		if(j == null || j.m_state != Jelly.State.SHOOTMOVE){
			return;
		}
		Vector3 v = transform.position-j.transform.position;
		v.y = 0;
		if(v.magnitude < radius){
			j.rigidbody.AddForce(v.normalized*force*Time.deltaTime,ForceMode.Impulse);
		}
	}
}
