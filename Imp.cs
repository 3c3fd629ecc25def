/*
 * Drives a floating creature through a state cycle kept in st, dispatched from Update only once
 * MainCamera reports the opening is over. In state 0 it spins in place. In state 4 it turns toward
 * and flies to a landing point, where toDisappear spawns a host jelly of impHost_Type. It then
 * passes through state 1 to state 2 and rides that host. When the host slides, toReduction lifts
 * it back to hover height in state 3, and toMove restarts the spin. The parameterless init must
 * run before toDisappear or toReduction, since both use m_audio and imp_obj.
 */
using UnityEngine;

[AddComponentMenu ("MyGame/Imp")]
/// <summary>
/// 精灵脚本
/// </summary>
public class Imp : MonoBehaviour
{
	private AudioSource m_audio;
	public AudioClip audio_reduction;

	public enum moveType {
		type1,
	}
	public moveType m_type;
	public int st;   //0 移动 1 飞行 2 停留寄主上面
	private Vector3 targetpos;
	private Vector3 lastPos;
	public Transform trans_FX_Imp;
	private float delay_Disappear;
	private float min_delay;
	private float max_delay;
	[HideInInspector] public Jelly impHost;
	[HideInInspector] public Jelly.TYPE_ID impHost_Type;

	private float sp=1;  //随机飞行速度
	private float delay;
	private GameObject imp_obj;
     [HideInInspector] public bool isCanDestory;
	private Jelly showImpTypeJ;  //显示精灵随机类型切换
	private float changeDelay;

	//设置地图外精灵基本信息
	private float faceto=0;
	void setOutInfo(float faceto,Vector3 pos)
	{
		transform.eulerAngles=new Vector3(0,faceto,0);
		transform.position=pos;
	}

	//随机选择精灵起点
	public void init (moveType type,float min_delay,float max_delay)
	{
		sp=Random.Range(0.2f,0.8f);
		// Random.Range with ints excludes the top value, so edge is 0 to 3 and picks one of the four
		// board edges to start from.
		int edge=Random.Range(0,4);
		switch(edge)
		{
		case 0:
			// Integer Random.Range(-3,3) yields -3 to 2 and Random.Range(-5,5) yields -5 to 4;
			// each edge sets a yaw of 0, 180, 90 or -90 and the hover height 2.6 used elsewhere.
			setOutInfo(0,new Vector3(Random.Range(-3,3),2.6f,7.5f));
			break;
		case 1:
			setOutInfo(180,new Vector3(Random.Range(-5,5),2.6f,-5));
			break;
		case 2:
			setOutInfo(90,new Vector3(3,2.6f,Random.Range(-5,5)));
			break;
		case 3:
			setOutInfo(-90,new Vector3(-3,2.6f,Random.Range(-5,5)));
			break;
		}
		this. min_delay = min_delay;
		this.max_delay = max_delay;
	}

	void Start ()
	{
	}

	public void init ()
	{
		imp_obj = transform.Find ("Imp").gameObject;
		imp_obj.SetActive (false);
		m_audio = GetComponent<AudioSource> ();
	}

	public void toDisappear()
	{
		delay = 0.3f;
		st = 1;
		m_audio.PlayOneShot (audio_reduction);
		lastPos = transform.position;
		// Glides to the landing point over 0.4 s and creates the host there; the trigger collider
		// and isHaveImp mark that jelly as carrying the imp.
		iTween.moveTo (gameObject, 0.4f, 0f, targetpos);
		Instantiate (trans_FX_Imp, targetpos, Quaternion.identity);
		impHost = JellysData.instance.addJellyToScene (impHost_Type, targetpos);
		impHost.GetComponent<Collider> ().isTrigger = true;
		impHost.isHaveImp = true;
	}

	/// <summary>
	/// Rises straight up to hover height 2.6 and counts one more hit toward achievement 38. The
	/// achievement and PlayerPrefs both get the count after this hit.
	/// </summary>
	public void toReduction()
	{
		st = 3;
		m_audio.PlayOneShot (audio_reduction);
		lastPos = new Vector3 (transform.position.x, 2.6f, transform.position.z);
		iTween.moveTo (gameObject, 0.5f, 0f, lastPos);
		Achievement.updateAchRate(38,++GameManager.hitfrequency_imp);
		PlayerPrefs.SetInt ("hitfrequency_imp", GameManager.hitfrequency_imp);
		imp_obj.SetActive (true);
	}

	//开始移动
	public void toMove()
	{
		delay_Disappear =Random.Range(0.5f,1f);
		st = 0;
		// Only one preview jelly of the host type rides along, 0.5 above the imp with its shadow
		// hidden, so any earlier one is destroyed first.
		if (showImpTypeJ != null) {
			Destroy (showImpTypeJ.gameObject);
		}
		showImpTypeJ = JellysData.instance.addJellyToScene (impHost_Type, Vector3.zero, false);
		showImpTypeJ.transform.parent = transform;
		showImpTypeJ.setJellyShadowShow (false);
		showImpTypeJ.transform.localPosition = new Vector3 (0f, 0.5f, 0f);
	}

	public bool isMove()
	{
		return st == 0;
	}

	public bool isDisappear()
	{
		return st == 1;
	}

	public bool isHost()
	{
		return st == 2;
	}

	public bool isImpFly()
	{
		// True for states 0, 3 and 4.
		return st!= 1&&st!=2;
	}

	public void setImpHost(Jelly j)
	{
		st = 2;
		transform.position = j.transform.position;
		impHost = j;
		impHost_Type = impHost.m_type;
		// Jumps straight to state 2 without the landing glide; delay is the 0.3 s the host must
		// slide before the imp leaves it.
		delay = 0.3f;
	}

	void Update()
	{
		if (!MainCamera.instance.isBeginOver ())
			return;
		
		switch (st) {
		case 0:
			Move ();
			break;
		case 1:
			// State 1 lasts a single frame; the glide tween started in toDisappear keeps running
			// under state 2.
			st = 2;
			break;
		case 2:
			float distance = Vector3.Distance (transform.position, targetpos);
			// Within 0.01 of the landing point the glide is done, so the preview jelly and the imp
			// model are hidden.
			if (distance < 0.01f) {

				if (showImpTypeJ != null) {
					Destroy (showImpTypeJ.gameObject);
				}
				imp_obj.SetActive (false);
			}
			if (impHost != null) {
				transform.position = impHost.transform.position;
				//精灵寄主滑行
				if (impHost.m_state == Jelly.State.SLIDE) {
					// The host must slide for a total of 0.3 s before it is removed from the list
					// and the imp rises.
					delay -= Time.deltaTime;
					if (delay < 0)
					{
						JellysData.instance.removeListJelly (impHost);
						Instantiate (trans_FX_Imp, transform.position, Quaternion.identity);
						toReduction ();
					}
				}
			}
			else {
				if (impHost.m_state == Jelly.State.MARKED) {
					if (showImpTypeJ != null) {
						Destroy (showImpTypeJ.gameObject);
					}
					JellysData.instance.removeImp (this);
				} else {
					Instantiate (trans_FX_Imp, transform.position, Quaternion.identity);
					toReduction ();
				}
			}
			break;
		//精灵从寄主上面移动到浮空
		case 3:
			distance = Vector3.Distance (transform.position, lastPos);
			// Rises until within 0.1 of the hover point, then starts spinning again.
			if (distance < 0.1f) {
				toMove ();
			}
			break;
		//精灵四处飞舞
		case 4:
			movetoTarget ();
			break;
		}
		updateAni ();
	}

	void updateAni()
	{
	}

	private void Move () {
		delay_Disappear -= Time.deltaTime;
		// Spins at 2000 degrees per second for the 0.5 to 1 s drawn in toMove, then picks a
		// target.
		transform.Rotate (new Vector3(0, 2000 * Time.deltaTime , 0));
		if (delay_Disappear < 0) {
			toMoveTarget ();
		}
	}

	public void updateTargetpos(float offsetZ)
	{
		// Vector3.zero is treated as no target, which is also tested in movetoTarget, so it is
		// left unshifted.
		if (targetpos != Vector3.zero)
			targetpos.z+=offsetZ;
	}
	//开始寻找下一次着陆点
	private void toMoveTarget()
	{
		st = 4;
		targetpos = JellysData.instance.getImpStayPos(impHost_Type);
		Vector3 startPos = transform.position;
		// A hop of 0.5 up over 0.25 s, then back down by a second tween delayed 0.25 s.
		iTween.moveTo (gameObject, 0.25f, 0f, new Vector3 (startPos.x, startPos.y + 0.5f, startPos.z));
		iTween.moveTo (gameObject, 0.25f, 0.25f, startPos);
	}

	//朝着目标飞去
	private void movetoTarget()
	{
		Vector3 olde = transform.eulerAngles;
		transform.LookAt (targetpos);
		Vector3 newe = transform.eulerAngles;
		// Turns at most 400 degrees per second, and moves forward only once the yaw matches
		// exactly; for example, a 90 degree turn takes about 0.225 s.
		float endAngleY = Mathf.MoveTowards (olde.y, newe.y, 400 * Time.deltaTime);	//方向
		transform.eulerAngles =new Vector3 (olde.x, endAngleY, olde.z);
		if (endAngleY == newe.y) {
			transform.Translate (new Vector3 (0, 0, 3 * Time.deltaTime));	//朝着目标飞去
			float distance = Vector3.Distance (new Vector3 (targetpos.x, 2.6f, targetpos.z), transform.position);
			if (JellysData.instance.isNullRound (targetpos)) //如果选中的点有豆子就再找新点
			{
				targetpos = JellysData.instance.getImpStayPos(impHost_Type);
			}
			if (distance < 0.1f) {
				Jelly targetJelly = JellysData.instance.isTargetJelly (targetpos);
				// If a jelly occupies the target, a random nearest free point is used instead;
				// with none free, a new target is chosen.
				if (targetJelly != null) {
					System.Collections.ArrayList nullPoints = new System.Collections.ArrayList ();
					JellysData.instance.getNearestNullPoint (nullPoints, targetJelly.transform.position);
					if (nullPoints.Count > 0) {	
						targetpos = (Vector3)nullPoints [Random.Range (0, nullPoints.Count)];
					} else {

						toMoveTarget ();
						return;
					}
				}
				if (targetpos == Vector3.zero) {
					toMoveTarget ();
					return;
				} 
				toDisappear ();
			}
		}
	}
}
