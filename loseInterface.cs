/*
 * Drives the level-failure panel. toShowLoseInterface activates it, plays the lose sound, updates
 * loss counters, achievements and the analytics failure reason, and may push one-time gift offers.
 * Update then pops it in: the panel scales 0 to 1.2 to 1, then the toy sprite grows. The again,
 * back and item-upgrade buttons are ignored while isCanClick reports another popup or teaching
 * running.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("MyGame/GameUi/loseInterface")]
public class loseInterface : MonoBehaviour {
	
	UIPanel losePanel;
	UISprite loseToy;
	
	private GameObject b_again;
	private GameObject b_back;
	
	private GameObject itemupb;
	private GameObject upitemtext;
	private GameObject againtext;

	
	private GameObject tilifx;
	
	public static loseInterface instance;
	private float losePanelscale;
	private float loseToylscale;
	
	public Transform trans_tiliFx;
	
	
	int st = 0;
	
	
	private UILabel fu1num;
	
	void Awake(){
		instance=this;
	}
	
	void Start () {
		// The panel and its children are found by absolute scene paths. Renaming any of them makes
		// Start throw.
		losePanel = GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface").GetComponent<UIPanel>();
		loseToy=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/Sprite (失败布丁)").GetComponent<UISprite>();
		
		
		b_again=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/Again");
		UIEventListener.Get(b_again).onClick = ClickAgainB;
		
		b_back=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/back");
		UIEventListener.Get(b_back).onClick = ClickBackB;
		
		itemupb=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/itemupb");
		UIEventListener.Get(itemupb).onClick=itemupb_click;
		itemupb.SetActive(false);
		
		upitemtext=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/upitemtext");
		upitemtext.SetActive(false);
		
		againtext=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/againtext");
		
		// When openFunctionSt[2] is positive, the item-upgrade button and its text replace the
		// retry text.
		if(GameManager.openFunctionSt[2]>0){
			itemupb.SetActive(true);
			upitemtext.SetActive(true);
			againtext.SetActive(false);
		}
		
		
		
		this.tilifx=GameObject.Find("UI Root (2D)/Camera/Anchor/loseInterface/tiliani");
		 
		 // Starting at zero scale and inactive means the first show begins its pop-in from
		 // nothing.
		 losePanel.transform.localScale=new Vector3(0,0,0);
		 
		 loseToy.transform.localScale=new Vector3(0,0,0);
		losePanel.active=false;
		
		dic=new Dictionary<string,object>();
	}
	public AudioClip audio_lose;
	Dictionary<string,object> dic;
	private void itemupb_click(GameObject g){
		if (isCanClick()){
			Itemup.instance.toShow();
		}
	}
	
	private void itemshopb_click(GameObject g){
		if (isCanClick()){
			ItemShop.instance.toShow();
		}
	}
	private void ClickAgainB(GameObject b_again){
		if (!isCanClick()) return;
		// With strength left, the level restarts at once. Otherwise Taskinshop offers a 600-gold
		// refill, or, when gold is short, the "addtili_lose" purchase prompt.
		if(GameManager.strength>0){
			toLoseAgain();
		}else{
			if (GameManager.gold>=600){
				Taskinshop.instance.toShow("补满体力需要600金币，是否购买？",3);
			}else{
				Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？","addtili_lose",600,true);
			}
		}
		
		
	}
	/// <summary>
	/// Spends strength and counts the attempt before reloading the current scene asynchronously.
	/// The analytics mission name is the one-based rank padded to two digits: rank 4 gives "rank05"
	/// and rank 9 gives "rank10".
	/// </summary>
	public void toLoseAgain(){
		GameManager.downStrength();
		GameManager.addExhaustion_num();
		string missionName=string.Empty;
		if (RankData.rank+1>9){
			missionName="rank"+(RankData.rank+1);
		}else{
			missionName="rank0"+(RankData.rank+1);
		}
		UnityEngine.Application.LoadLevelAsync(Application.loadedLevelName);
		
		TDGAMission.OnBegin(missionName);
	}
	private bool isCanClick(){
		// Returns false while any shop or upgrade panel is showing or a teaching step is running,
		// so lose-screen clicks never stack on top of them.
		if (Taskinshop.instance.isShow()||GameShop.instance.isShow()||Itemup.instance.isShow()||ItemShop.instance.isShow()||newTeaching.instance.isTeaching())
		{
			return false;
		}else{
			return true;	
		}
	}
	private void ClickBackB(GameObject b_back){	
		if (!isCanClick())return ;
		// A masterRank other than -1 sets RankSceneManager.isRankingGO before the selection scene
		// loads. The Loading label is shown for the duration of the async load.
		if (RankData.masterRank!=-1){
			RankSceneManager.isRankingGO=true;
		}
		Loading.instance.toShow();
		Application.LoadLevelAsync("newSelecthurdles");
	}
	private void toNoFuHuo(int leaveid){
	
	}
	public bool isShow(){
		return losePanel.active;
	}
	public void setShow(bool isshow){
		losePanel.active=isshow;
	}
	public void toShowLoseInterface(int losetype){
		JellysData.instance.playSound(this.audio_lose);
		
		GameUi.instance.setGameUiAlpha(0);
		
		losePanel.active=true;
		// Resetting st and both scales makes every show replay the pop-in from the start.
		losePanelscale=0;
		loseToylscale=0;
		
		st=0;
		
		losePanel.transform.localScale=new Vector3(0,0,0);
		loseToy.transform.localScale=new Vector3(0,0,0);
		
		
		Sence.instance.stopSceneMusic();
		
		
		GameManager.updateLoseGameNum();
		if (!GameManager.instance.isShooted){
			Achievement.updateAchRate(30,1);
		}
		if(GameUi.instance.getBossTime()==1){
			Achievement.updateAchRate(32,1);
		}
		
		GameManager.loseGamefrequency++;
		Achievement.updateAchRate(34,GameManager.loseGamefrequency);
		
		PlayerPrefs.SetInt("loseGamefrequency",GameManager.loseGamefrequency);
		
		//+---------统计战斗失误
		string missionName=string.Empty;
		if (RankData.rank+1>9){
			missionName="rank"+(RankData.rank+1);
		}else{
			missionName="rank0"+(RankData.rank+1);
		}
		// Each losetype from 0 to 2 records its own achievement condition and failure reason. Any
		// other value records neither.
		switch(losetype){
			case 0:
				//例如：失败的原因是步数用完
				Achievement2.addcondition(22,1,false);
				TDGAMission.OnFailed(missionName, "nosteps");
				break;
			case 1:
				//例如：失败的原因是时间用完
				Achievement2.addcondition(24,1,false);
				TDGAMission.OnFailed(missionName, "failedtimeout");
				break;
			case 2:
				//例如：输入是游戏失败到达失败线
				Achievement2.addcondition(23,1,false);
				TDGAMission.OnFailed(missionName, "failedloseline");
				break;
		}
		//+----统计战斗失误结束
	
		
		//失败弹出破冰送礼
		if(RankData.rank>=40&&GameManager.isopenwelfareb&&GameManager.isPush_libao1<=0&&GameManager.gold<1000)
		{
			PushUi.instance.toShow(0);
			GameManager.isPush_libao1=1;
			UnityEngine.PlayerPrefs.SetInt("isPush_libao1",GameManager.isPush_libao1);
		}
		int num=GameManager.itemnum_lb+GameManager.itemnum_magic+GameManager.itemnum_flame+GameManager.timeclocknum;
		if(RankData.rank>=100&&GameManager.isopenwelfareb&&num<4&&GameManager.isPush_libao2<=0)
		{
			PushUi.instance.toShow(1);
			GameManager.isPush_libao2=1;
			UnityEngine.PlayerPrefs.SetInt("isPush_libao2",GameManager.isPush_libao2);
		}
	}
	public void setFuHuoNum(int num){
		fu1num.text=string.Empty+num;
	}
	void Update () {
		// Runs only while the panel is shown. MoveTowards returns the exact target once within one
		// step, so the equality checks do fire.
		if (!losePanel.active) return ;
		switch(st){
		case 0:
			// At 4 units per second, 0 to 1.2 takes 0.3 s, settling to 1 takes 0.05 s, and the
			// toy's growth (to 236 by 268) takes 0.25 s. State 3 does nothing.
			losePanelscale=Mathf.MoveTowards(losePanelscale,1.2f,4*Time.deltaTime);
			losePanel.transform.localScale=new Vector3(losePanelscale,losePanelscale,0);
			if (losePanelscale==1.2f){
				st=1;
			}
			
			break;
		case 1:
			
			losePanelscale=Mathf.MoveTowards(losePanelscale,1,4*Time.deltaTime);
			losePanel.transform.localScale=new Vector3(losePanelscale,losePanelscale,0);
			if (losePanelscale==1){
				st=2;
			}
			
			break;
		case 2:
			
			loseToylscale=Mathf.MoveTowards(loseToylscale,1,4*Time.deltaTime);
			loseToy.transform.localScale=new Vector3(236*loseToylscale,268*loseToylscale,0);
			
			break;
		case 3:
			break;
		}
	}
	
}
