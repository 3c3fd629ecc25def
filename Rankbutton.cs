/*
 * Builds one button on the level-select map and runs its press. setRankID must come first, because
 * it finds the number label and sets rankID, and setRb reads both. setRb picks one of four button
 * looks from the GameManager id tables, caches the child objects, and applies the open or locked
 * textures. setRb must also run before the first Update, since Update reads boss and only setRb
 * assigns it. After clickb, Update waits 1.5 seconds, writes the chosen level into RankData and
 * loads the scene, while a boss-locked button keeps its boss asleep until
 * GameManager.isOpenBossLock opens it.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Rankbutton")]
public class Rankbutton : MonoBehaviour {
	public enum rankButtonType
	{		
		Normal,
		Unlimited,
		Masters,
		Boss,
	}
	public enum State
	{
		Ranked,//己完成的
		Locked,//未解锁的
		Ranking,//目前的
		BossLocked,//sleep
	}

	public int linenum;
	[HideInInspector]
	public int rankID;
	public rankButtonType m_type;
	public State m_state = State.Ranking;

	private int typeIndex;
	private GameObject[] showTypeObj;

	private GameObject[] obj0;
	private GameObject[] obj1;
	private GameObject boss;
	private Animator boss_ani;
	private TweenPosition boss_tp;
	private SpriteRenderer[] lines;
	private TextMesh text;

	public Texture[] stTexture;
	public Sprite[] texture_rbline;
	public Transform trans_bossleavefx;
	public Transform trans_fxintl;

	[HideInInspector]
	public int rbInRsId;

	private int clickbst;
	private float clickFrame;
	private float clickFrame2;
	private Vector3 lastClickPos;
	private Vector3 lastClickPos_sr;
	private Vector3 lastScale;

	private float laterTime;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Sets clickbst to 3, which Update acts on once laterTime drops below zero. The icon and
	/// number dip 0.1 down over 0.5 s, then tween back after a 0.5 s delay.
	/// </summary>
	public void clickb(){
		clickbst = 3;
		clickFrame = 1;
		clickFrame2 = 1;
			lastScale = transform.localScale;


			lastClickPos = obj0[typeIndex].transform.localPosition;
			iTween.moveTo(obj0[typeIndex], 0.5f, 0f, (lastClickPos - new Vector3(0,0.1f,0)));
			iTween.moveTo(obj0[typeIndex], 0.5f, 0.5f, lastClickPos);

			lastClickPos = text.transform.localPosition;
			iTween.moveTo(text.gameObject, 0.5f, 0f, (lastClickPos - new Vector3(0,0.1f,0)));
			iTween.moveTo(text.gameObject, 0.5f, 0.5f, lastClickPos);

			
			laterTime = 1.5f;


	}

	/// <summary>
	/// A button is clickable only when no press is pending (clickbst 0) and its state is Ranking or
	/// Ranked.
	/// </summary>
	public bool isCanClickRank(){
		if(clickbst == 0 &&  m_state != State.BossLocked){
			if(m_state == Rankbutton.State.Ranking || m_state == Rankbutton.State.Ranked){
				return true;
			}
		}
	
		return false;
	}

	/// <summary>
	/// Ids of 1000 or more are masters levels: 1003 shows "M4" and is stored as 3. Ids below that
	/// show id+1, so 36 shows "37", and use character size 2.
	/// </summary>
	public void setRankID(int rankid){
		text = transform.Find("rankid").GetComponent<TextMesh>();
		rankID = rankid;
		text.text = ""+(rankID+1);

		if (rankID >= 1000) {
			text.text = "M"+(rankID - 1000 + 1);
			rankID = rankID - 1000;
		}else{
			text.characterSize = 2;
		}
	}
	/// <summary>
	/// A Masters type is kept as given. Any other type becomes Unlimited if rankID is in
	/// fastModeid, then Boss if it is in bossrankid, so Boss wins when an id is in both tables.
	/// </summary>
	public void setRb(rankButtonType type, State st){
		m_type = type;
		m_state = st;
			
		if(m_type != rankButtonType.Masters){
			for(int i  = 0; i < GameManager.fastModeid.Length; ++i){
				if(rankID == GameManager.fastModeid[i]){
					m_type = rankButtonType.Unlimited;
				}
			}
		
			for(int i = 0; i < GameManager.bossrankid.Length; ++i){
				if(rankID == GameManager.bossrankid[i]){
					m_type = rankButtonType.Boss;
				}
			}
		}

		// typeIndex picks which of the children button0 to button3 is shown and animated.
		switch(m_type){
		case rankButtonType.Normal:
			typeIndex = 0;
			break;
		case rankButtonType.Unlimited:
			typeIndex = 1;
			break;
		case rankButtonType.Masters:
			typeIndex = 2;
			break;
		case rankButtonType.Boss:
			typeIndex = 3;
			break;
		}

		// Looks for Ornaments/line0 up to line(linenum-1). Any that are not found stay null and
		// are skipped in every later loop.
		lines = new SpriteRenderer[linenum];
		for(int i = 0; i < lines.Length; ++i){
			Transform trans = transform.Find("Ornaments/line"+i);
			if(trans != null){
				lines[i] = trans.GetComponent<SpriteRenderer>();
			}
		}

		
		// For ranks 36 and 70, a mark of 1 overrides the requested state with BossLocked. Update
		// later writes 2 once the lock opens.
		if(GameManager.bosslockedmark[36] == 1 && rankID == 36){
			m_state = State.BossLocked;
		}

		if(GameManager.bosslockedmark[70] == 1 && rankID == 70){
			m_state = State.BossLocked;
		}
		
		showTypeObj = new GameObject[4];
		obj0 = new GameObject[showTypeObj.Length];
		obj1 = new GameObject[showTypeObj.Length];
		boss = transform.Find ("Boss").gameObject;
		boss_ani = boss.GetComponent<Animator> ();
		boss_ani.SetBool ("out", true);
		boss_ani.SetBool ("out", false);
		boss_tp = boss.GetComponent<TweenPosition> ();
		boss.SetActive (false);
		for(int i = 0; i < showTypeObj.Length;++i)
		{
				showTypeObj[i] = transform.Find("button"+i).gameObject;
				obj0[i] = showTypeObj[i].transform.Find("obj0").gameObject;
				obj1[i] = showTypeObj[i].transform.Find("obj1").gameObject;
				showTypeObj[i].SetActive(false);
		}
		showTypeObj[typeIndex].SetActive (true);

		// Index 0 of stTexture and texture_rbline is the open look, and index 1 is the locked
		// look. BossLocked also hides the button and number and shows the boss.
		switch(m_state){
		case State.BossLocked:
			obj0[typeIndex].renderer.material.mainTexture = stTexture[1];
			obj1[typeIndex].renderer.material.mainTexture = stTexture[1];

			for(int i = 0; i < lines.Length; ++i){
				if(lines[i] != null){
					lines[i].sprite = texture_rbline[1];
				}
			}
			boss.SetActive(true);
			showTypeObj[typeIndex].SetActive(false);
			text.gameObject.SetActive(false);
		break;
		case State.Locked:
			obj0[typeIndex].renderer.material.mainTexture = stTexture[1];
			obj1[typeIndex].renderer.material.mainTexture = stTexture[1];
			
			for(int i = 0; i < lines.Length; ++i){
				if(lines[i] != null){
					lines[i].sprite = texture_rbline[1];
				}
			}
			text.gameObject.SetActive(false);
			break;
		case State.Ranked:
		case State.Ranking:
			obj0[typeIndex].renderer.material.mainTexture = stTexture[0];
			obj1[typeIndex].renderer.material.mainTexture = stTexture[0];

			for(int i = 0; i < lines.Length; ++i){
				if(lines[i] != null){
					lines[i].sprite = texture_rbline[0];
				}
			}
			text.gameObject.SetActive(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only the current level animates. Each line starts 2 units lower and tweens up with no delay,
	/// and the icon pieces and number follow with a 0.5 s delay.
	/// </summary>
	public void toShowAniButton(){
		if(m_state != Rankbutton.State.Ranking){
			return;
		}

		Vector3 offv0 = new Vector3 (0, 2, 0);

		Vector3[] v0 = new Vector3[lines.Length];

		for(int i = 0; i < lines.Length; ++i){
			if(lines[i] != null){
				v0[i] = lines[i].transform.localPosition;
				lines[i].transform.localPosition -= offv0;
				iTween.moveTo(lines[i].gameObject, 0.5f, 0f, v0[i]);
			}
		}

		Vector3 v1 = obj0[typeIndex].transform.localPosition;
		Vector3 v2 = obj1[typeIndex].transform.localPosition;
		Vector3 v3 = text.transform.localPosition;
		obj0[typeIndex].transform.localPosition -= offv0;
		obj1[typeIndex].transform.localPosition -= offv0;
		text.transform.localPosition -= offv0;

		iTween.moveTo(obj0[typeIndex], 0.5f, 0.5f, v1);
		iTween.moveTo(obj1[typeIndex], 0.5f, 0.5f, v2);
		iTween.moveTo(text.gameObject, 0.5f, 0.5f, v3);
	}
	

	// Update is called once per frame
	void Update () {
		// If m_state is Ranking while the boss is still visible, it spawns the leave effect 1 unit
		// above the button and swaps the boss for the button.
		if(boss.activeSelf){
			if(m_state == State.Ranking){
				Instantiate(trans_bossleavefx,transform.position + new Vector3(0,1,0),Quaternion.identity);
				showTypeObj [typeIndex].SetActive (true);
				boss.SetActive (false);
			}else if(m_state == State.BossLocked){
				AnimatorStateInfo info = boss_ani.GetCurrentAnimatorStateInfo(0);
				// The out/sleep cycle starts only after the boss's position tween has disabled
				// itself. Leaving "out" sets sleep, and reaching "sleep" clears it so it is not
				// set again.
				if(!boss_tp.enabled){
					if (info.nameHash == Animator.StringToHash ("Base Layer.out")
					    && !boss_ani.IsInTransition (0)) {
						boss_ani.SetBool ("out", false);
						boss_ani.SetBool ("sleep", true);
					} else if (info.nameHash == Animator.StringToHash ("Base Layer.sleep") && !boss_ani.IsInTransition (0)) {		
						boss_ani.SetBool ("sleep", false);
					}
				}

				// When the lock opens, the mark goes from 1 to 2 and is saved to PlayerPrefs, so
				// the level stays open in later sessions, and setRb rebuilds the button as
				// Ranking.
				if(GameManager.isOpenBossLock()){
					Debug.Log ("*****************************************************");

					if(GameManager.bosslockedmark[36] == 1 && rankID == 36){
						GameManager.bosslockedmark[36] = 2;
						setRb (m_type, State.Ranking);
						PlayerPrefs.SetInt("bosslockedmark36",GameManager.bosslockedmark[36]);
					}else if(GameManager.bosslockedmark[70] == 1 && rankID == 70){
						GameManager.bosslockedmark[70] = 2;
						setRb (m_type, State.Ranking);
						PlayerPrefs.SetInt("bosslockedmark70",GameManager.bosslockedmark[70]);
					}
				}
			}
		}

		// laterTime counts down every frame, but only a pending press (clickbst 3) acts on it.
		laterTime -= Time.deltaTime;
		if (laterTime < 0) {

			switch (clickbst) {
			case 0:
				break;
			case 1:
				break;
			case 2: 
				break;
			case 3:

				// A masters level records its id in masterRank and keeps the previous rank in
				// tmpRank. Other levels reset both to -1. Clearing clickbst afterwards makes the
				// button clickable again.
				RankData.masterRank = -1;
				RankData.tmpRank = -1;
				if(m_type == rankButtonType.Masters){
					RankData.masterRank = rankID;
					RankData.tmpRank = RankData.rank;
				}

				RankData.rank = rankID;
				RankData.instance.loadScene();
				clickbst = 0;
				break;
			}
		}
	}

}
