/*
 * Runs an eight-slot check-in panel indexed by GameManager.qdday. Start caches the slot labels,
 * highlights, stamps and buttons, then hides everything. init shows the panel only when the stored
 * day differs from GameManager.getNowDays() and got is unset, and picks the button set from the
 * two membership windows. A claim click only marks and saves the slot and sets isAni. The next
 * Update tweens the stamp, grants the reward through addReward, advances and saves qdday, and
 * starts a countdown that hides the panel after the reward notices.
 */
using UnityEngine;
using System;

[AddComponentMenu("MyGame/GameInterface/Registration")]
public class Registration : MonoBehaviour {
	
	
	/// <summary>
	/// Parallel to textinfonum: entry i names the reward for slot i, and that name picks the branch
	/// in addReward. The bundle entry ignores its amount of 1 because addReward grants fixed counts
	/// instead.
	/// </summary>
	private string[] textinfo=new string[]{"金币",
											"金币",
											"火焰果",
											"金币",
											"时光机",
											"金币",
											"缤纷道具包",
											"金币"};
	public static Registration instance;
	private int[] textinfonum=new int[]{200,
										400,
										5,
										500,
										3,
										800,
										1,
										 400};
	
	/// <summary>
	/// One stamp per slot. lastpos_qd and lastscale_qd keep each stamp's scene pose from Start, so
	/// a stamp enlarged at the centre can be tweened back to its slot.
	/// </summary>
	private UnityEngine.GameObject[] sprite_qd;
	
	private Vector3[] lastpos_qd;
	
	private Vector3[] lastscale_qd;
	
	private GameObject[] kuang;
	
	private GameObject closeb;
	
	private UILabel[] rewardnum;
	
	public Transform trans_notice;
	
	
	
	private GameObject bpicb_receiveb;
	
	private GameObject bpicb_chaozhib;
	
	
	private GameObject bucivb_chaozhib;
	
	private GameObject bucivb_vipb;
	
	
	
	private GameObject bpivb_receiveb;
	
	private GameObject bpivb_vipb;
	
	private GameObject bcivi;
	
	
	private GameObject bvi;
	
	
	void Awake(){
		instance=this;
	}
	// Use this for initialization
	float time=-1;
	private UILabel goldnum;
	void Start () {
		time=-1;
		rewardnum=new UILabel[8];
		
		kuang=new GameObject[8];
		
		sprite_qd=new UnityEngine.GameObject[8];
		lastpos_qd=new Vector3[8];
		lastscale_qd=new Vector3[8];
		
		for(int i=0;i<rewardnum.Length;i++){
			// The children must exist as labels/rewardnum0..7 and kuang/kuang0..7. A missing one
			// makes Find return null, and the chained call then throws.
			rewardnum[i]=this.transform.Find("labels/rewardnum"+i).GetComponent<UILabel>();
			kuang[i]=this.transform.Find("kuang/kuang"+i).gameObject;
			kuang[i].SetActive(false);
		}
		
		closeb=this.transform.Find("exitb").gameObject;
		UIEventListener.Get(closeb).onClick = onClick_closeb;
		closeb.SetActive(true);
		
		bpicb_receiveb=this.transform.Find("bpicb/receiveb").gameObject;
		UIEventListener.Get(bpicb_receiveb).onClick = onClick_receiveb;
		bpicb_receiveb.SetActive(false);
		
		bpicb_chaozhib=this.transform.Find("bpicb/chaozhib").gameObject;
		UIEventListener.Get(bpicb_chaozhib).onClick = onClick_chaozhi_buy;
		bpicb_chaozhib.SetActive(false);
		
		
		bucivb_chaozhib=this.transform.Find("bucivb/chaozhib").gameObject;
		UIEventListener.Get(bucivb_chaozhib).onClick = onClick_receiveb;
		bucivb_chaozhib.SetActive(false);
		
		bucivb_vipb=this.transform.Find("bucivb/vipb").gameObject;
		UIEventListener.Get(bucivb_vipb).onClick = onClick_vip_buy;
		bucivb_vipb.SetActive(false);
		
		
		
		bpivb_receiveb=this.transform.Find("bpivb/receiveb").gameObject;
		UIEventListener.Get(bpivb_receiveb).onClick = onClick_receiveb;
		bpivb_receiveb.SetActive(false);
		
		bpivb_vipb=this.transform.Find("bpivb/vipb").gameObject;
		UIEventListener.Get(bpivb_vipb).onClick = onClick_vip_buy;
		bpivb_vipb.SetActive(false);
		
		bcivi=this.transform.Find("bcivi").gameObject;
		UIEventListener.Get(bcivi).onClick = onClick_receiveb;
		bcivi.SetActive(false);
		
		bvi=this.transform.Find("bvi").gameObject;
		UIEventListener.Get(bvi).onClick = onClick_receiveb;
		bvi.SetActive(false);
		
		
		// Start keeps running after the object is deactivated, so the stamp setup below still
		// happens. The panel appears only through init, setShow or toShow.
		this.gameObject.SetActive(false);
		
		GameManager.isqd[7]=false;
		for(int i=0;i<sprite_qd.Length;i++){
			// Stamp names are one-based, so slot i uses isqd(i+1). Each stamp's visibility mirrors
			// its saved claimed flag.
			sprite_qd[i]=this.transform.Find("sprites_qd/isqd"+(i+1)).gameObject;
			lastpos_qd[i]=sprite_qd[i].transform.localPosition;
			lastscale_qd[i]=sprite_qd[i].transform.localScale;
			
			if (GameManager.isqd[i]){
				sprite_qd[i].SetActive(true);
			}else{
				sprite_qd[i].SetActive(false);
			}
		}
		
		goldnum=this.transform.Find("goldadd/goldnum").GetComponent<UILabel>();
		goldnum.text=string.Empty+GameManager.gold;
	}
	public void init(){
		// Setting got straight away makes any later call in the same session return here, even if
		// the panel is never claimed.
		if (GameManager.getNowDays()==GameManager.lasttimes||GameManager.got){
			return ;
		}
		GameManager.got=true;
		// A purchase day counts for ten days. With getNowDays() 105 and vip 96 the difference is
		// 9, so isvip is true; at 106 it is 10, so it is false.
		bool isvip=GameManager.getNowDays()-GameManager.vip<10;
		bool ischaozhi=GameManager.getNowDays()-GameManager.chaozhi<10;
		
		// Every button, including close, is hidden first, and one branch below then enables its
		// own set. This leaves the player a claim path and no way to dismiss.
		closeb.SetActive(false);
		bpicb_receiveb.SetActive(false);
		bpicb_chaozhib.SetActive(false);
		bucivb_chaozhib.SetActive(false);
		bucivb_vipb.SetActive(false);
		bpivb_receiveb.SetActive(false);
		bpivb_vipb.SetActive(false);
		bcivi.SetActive(false);
		bvi.SetActive(false);
		if (isvip&&ischaozhi){
			
			bcivi.SetActive(true);
		}else if(isvip){
			
			bvi.SetActive(true);
		}else if(ischaozhi){
			
			
			bucivb_chaozhib.SetActive(true);
			bucivb_vipb.SetActive(true);
			
		}else{
			
			if (GameManager.chaozhi_mark==0){
				
				bpicb_receiveb.SetActive(true);
			}else{
				
				bpivb_receiveb.SetActive(true);
			}
		}
		
		isAni=false;
		this.gameObject.SetActive(true);
		GameManager.isqd[7]=false;
		// For an already claimed slot the highlight hides, the stamp shows and the panel closes at
		// the end of init. Otherwise the stamp is parked at the centre, enlarged, so the claim
		// tween can shrink it back into place.
		if(GameManager.isqd[GameManager.qdday]){
			kuang[GameManager.qdday].SetActive(false);
			sprite_qd[GameManager.qdday].SetActive(true);
		}else{
			kuang[GameManager.qdday].SetActive(true);
			sprite_qd[GameManager.qdday].SetActive(false);
		}
		Debug.Log("GameManager.qdday==="+GameManager.qdday);
		if(!GameManager.isqd[GameManager.qdday]){
			
			sprite_qd[GameManager.qdday].transform.localPosition=new Vector3(0,0,0);
			sprite_qd[GameManager.qdday].transform.localScale=new Vector3(862.5f,517.5f,0);
			this.gameObject.SetActive(true);
		}else{
			this.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Opens in viewing mode: only the close button is visible, so the panel can be looked at
	/// without claiming.
	/// </summary>
	public void setShow(bool isShow){
		
		closeb.SetActive(true);
		bpicb_receiveb.SetActive(false);
		bpicb_chaozhib.SetActive(false);
		bucivb_chaozhib.SetActive(false);
		bucivb_vipb.SetActive(false);
		bpivb_receiveb.SetActive(false);
		bpivb_vipb.SetActive(false);
		bcivi.SetActive(false);
		bvi.SetActive(false);
		
		this.gameObject.SetActive(isShow);
	}
	public void toShow(){
		this.gameObject.SetActive(true);
	}
	public bool isShow(){
		return this.gameObject.activeSelf;
	}
	private void onClick_closeb(GameObject g){
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The isAni guard drops further clicks until Update has processed the pending claim. The flag
	/// is saved as the bool's text ("True") under the key isqd plus the slot number. The reward
	/// itself is granted in Update.
	/// </summary>
	public void onClick_receiveb(GameObject g){
		
		if(isAni){
			return ;
		}
		if(GameManager.qdday<GameManager.isqd.Length){
			GameManager.isqd[GameManager.qdday]=true;
			UnityEngine.PlayerPrefs.SetString("isqd"+GameManager.qdday,GameManager.isqd[GameManager.qdday].ToString());
			
			
			isAni=true;
		}
	}
	private void onClick_chaozhi_buy(GameObject g){
		// Purchases go through ScriptForEgame.Instance.pay. This panel does not change its buttons
		// afterwards.
		ScriptForEgame.Instance.pay("6",string.Empty,string.Empty,true);
	}
	private void onClick_vip_buy(GameObject g){
		
		ScriptForEgame.Instance.pay("3",string.Empty,string.Empty,true);
	}
	
	bool isAni;
	// Update is called once per frame
	void Update () {
		// Refreshed every frame, so gold granted here or elsewhere shows at once.
		goldnum.text=string.Empty+GameManager.gold;
		if (isAni){
			sprite_qd[GameManager.qdday].SetActive(true);
			// Tweens the stamp from its enlarged centre pose back to the position and scale saved
			// in Start.
			iTween.moveTo(sprite_qd[GameManager.qdday],0.4f,0f,lastpos_qd[GameManager.qdday]);
			iTween.scaleTo(sprite_qd[GameManager.qdday],0.4f,0f,lastscale_qd[GameManager.qdday]);
			
			// The membership flags are recomputed at claim time, so the bonuses match the moment
			// of the claim rather than when init ran.
			bool isvip=GameManager.getNowDays()-GameManager.vip<10;
			bool ischaozhi=GameManager.getNowDays()-GameManager.chaozhi<10;
		
		
			// addReward returns the sum of the values from every notice it creates. The close
			// countdown is that sum plus one second.
			time=1+addReward(textinfo[GameManager.qdday],textinfonum[GameManager.qdday],ischaozhi,isvip);
			kuang[GameManager.qdday].SetActive(false);
			// qdday stops at 7 and so stays inside the eight slots. Once it reaches 7, later
			// claims keep using slot 7.
			if(GameManager.qdday<7){
				GameManager.qdday++;
			}
			UnityEngine.PlayerPrefs.SetInt("qdday",GameManager.qdday)	;
			isAni=false;
			
			// With close hidden, the panel can only disappear through the countdown below.
			closeb.SetActive(false);
			bpicb_receiveb.SetActive(false);
			bpicb_chaozhib.SetActive(false);
			bucivb_chaozhib.SetActive(false);
			bucivb_vipb.SetActive(false);
			bpivb_receiveb.SetActive(false);
			bpivb_vipb.SetActive(false);
			bcivi.SetActive(false);
			bvi.SetActive(false);
		}
		// A time of -1 means no countdown. Once started, it decrements each frame, and at 0 it
		// hides the panel and returns to -1.
		if(time!=-1){
			time-=Time.deltaTime;
			if (time<=0){
				this.gameObject.SetActive(false);
				time=-1;
			}
		}
		
		
		// Escape closes the panel only after at least one notice has been created and while the
		// close button is visible.
		if (Input.GetKeyDown(KeyCode.Escape)){
			if (notice==null||!closeb.activeSelf){
				return;
			}
			this.gameObject.SetActive(false);
			return ;
		}
	}
	private Notice notice;
	/// <summary>
	/// Instantiates the notice prefab under this panel and remembers it as the latest notice. It
	/// returns whatever toShow returns, which callers add to their running total.
	/// </summary>
	private float addNotice(string s,float delay){
		
		Transform obj =  (Transform)Instantiate(trans_notice); 
		obj.parent=this.transform;
		notice=obj.GetComponent<Notice>();
		return notice.toShow(s,delay); 
	}
	private float laterTime=0;
	/// <summary>
	/// The reward name is matched by CompareTo equality. Notice texts read textinfo and textinfonum
	/// at qdday rather than s and num, which agree when called from Update. Example: a membership
	/// claim on slot 0 adds 200 gold and one revive item, with one notice for each, each later
	/// notice delayed by the running total.
	/// </summary>
	private float addReward(string s,int num,bool isChaozhi,bool isVip) {
		float ret=0;
		if (s.CompareTo("金币")==0){
			GameManager.addGold(num);
			 ret+=addNotice(textinfo[GameManager.qdday]+"+"+textinfonum[GameManager.qdday],0);
		}else if(s.CompareTo("时光机")==0){
			GameManager.timeclocknum+=num;
			PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
			ret+=addNotice(textinfo[GameManager.qdday]+"+"+textinfonum[GameManager.qdday],0);
		}else if(s.CompareTo("火焰果")==0){
			GameManager.itemnum_flame+=num;
			PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
			ret+=addNotice(textinfo[GameManager.qdday]+"+"+textinfonum[GameManager.qdday],0);
		}else if(s.CompareTo("缤纷道具包")==0){
			GameManager.itemnum_lb+=10;
			PlayerPrefs.SetInt("itemnum_lb",GameManager.itemnum_lb);
			GameManager.itemnum_flame+=7;
			PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
			GameManager.itemnum_magic+=8;
			PlayerPrefs.SetInt("itemnum_magic",GameManager.itemnum_magic);
			GameManager.timeclocknum+=8;
			PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
			
			ret+=addNotice("破坏球x10" ,0);
			ret+=addNotice("火焰果x7" ,ret);
			ret+=addNotice("魔法葡萄x8"  ,ret);
			ret+=addNotice("时光机x8"  ,ret);
			
		}
		if (isVip){
			GameManager.fuHuoDrugNum+=1;
			PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
			
			ret+=addNotice("复活药+1"  ,ret);
		}
		if (isChaozhi){
			GameManager.addGold(200);
			ret+=addNotice("金币+200"  ,ret);
		}
		return ret;
	}
}
