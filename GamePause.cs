/*
 * Runs the pause menu, which stays inactive until toShow. toShow starts a fresh scale animation,
 * activates the menu and pauses scene music; Update shows the tips once entry ends, then
 * deactivates and resumes music once leaving ends. Every frame the scrollbar sets both
 * AudioListener.volume and GameManager.volume, and the exit paths save it. Restart and
 * level-select buttons reload a scene and report the current mission with TDGAMission.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/GamePause")]

public class GamePause : MonoBehaviour {

	private UniversalScale us_pause;

	public static GamePause instance;


	GameObject tips;
	GameObject backgameb;
	GameObject againb;
	GameObject backrankb;
	GameObject itemshopb;

	GameObject setb;
	UIScrollBar uisb;
	public Transform trans_tiliFx;
	// Use this for initialization
	void Start () {
		
		// Start only runs on an active object, so the menu must begin active for instance to be
		// set before it hides itself.
		instance = this;
		gameObject.SetActive(false);
		
		tips = transform.Find("tips").gameObject;
		
		backgameb = transform.Find("backgameb").gameObject;
		UIEventListener.Get(backgameb).onClick=clickbackgameb;
		
		againb = transform.Find("again").gameObject;
		UIEventListener.Get(againb).onClick=clickagainb;

		backrankb = transform.Find("backrankb").gameObject;
		UIEventListener.Get(backrankb).onClick=clickbackrankb;
		
		
		itemshopb = transform.Find("itemshopb").gameObject;
		UIEventListener.Get(itemshopb).onClick=click_itemshopb;
		
		setb = transform.Find("setb").gameObject;
		UIEventListener.Get(setb).onClick=click_setb;
		
		uisb = transform.Find("Scroll Bar").GetComponent<UIScrollBar>();
		float tempvalue=GameManager.volume;
		uisb.scrollValue=tempvalue;
		AudioListener.volume =tempvalue;
	}
	
	/// <summary>
	/// Clicks and Escape are ignored while Taskinshop, GameShop or ItemShop is shown.
	/// </summary>
	bool isCanClick(){
		if(Taskinshop.instance.isShow()||GameShop.instance.isShow()||ItemShop.instance.isShow()){
			return false;
		}
		return true;
	}
	void click_setb(GameObject g){
		if(!isCanClick()){
			return;
		}
		// Saved as bool text; Update moves setb to reflect the new state.
		GameManager.effSwitch=!GameManager.effSwitch;
		Sence.instance.setIcePerformanceSwitch(GameManager.effSwitch);
		PlayerPrefs.SetString("effSwitch",GameManager.effSwitch.ToString());
	}
	void click_itemshopb(GameObject g){
		if(!isCanClick()){
			return;
		}
		ItemShop.instance.toShow();
		
	}
	void clickbackgameb(GameObject g){
		if(!isCanClick()){
			return;
		}
		if(us_pause!=null&&!GameShop.instance.isShow()){
			tips.SetActive(false);
			us_pause.toLeave();
		}
		PlayerPrefs.SetFloat("volume",GameManager.volume);
	}

	void clickagainb(GameObject g){

		if(!isCanClick()){
			return;
		}
		if(!GameShop.instance.isShow()){

			// The level restarts only when downStrength returns true; otherwise a purchase dialog
			// opens, with its wording chosen by whether gold reaches 600.
			if(GameManager.downStrength()){

				if(GameManager.instance.shootnum>10){
					GameManager.updateLoseGameNum();
				}
				
				Application.LoadLevelAsync(Application.loadedLevelName);
				GameManager.addExhaustion_num();
				
				// Pads the number to two digits: rank 8 gives "rank09", rank 9 gives "rank10".
				string missionName=string.Empty;
				if(RankData.rank+1>9){
					missionName="rank"+(RankData.rank+1);
				}else{
					missionName="rank0"+(RankData.rank+1);
				}
				TDGAMission.OnBegin(missionName);
				TDGAMission.OnFailed(missionName,"pauseagain");
			}
			else{
				if(GameManager.gold>=600){
					Taskinshop.instance.toShow("补满体力需要600金币，是否购买？",3);
				}else{
					Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？","addtili_pause",600,true);
				}
			}
		}
		PlayerPrefs.SetFloat("volume",GameManager.volume);
	}
	/// <summary>
	/// Restarts without the shootnum loss count and without checking downStrength's result.
	/// </summary>
	public void toPauseAgain() {
		Application.LoadLevelAsync(Application.loadedLevelName);
		GameManager.downStrength();
		GameManager.addExhaustion_num();
		string missionName=string.Empty;
		if(RankData.rank+1>9){
			missionName="rank"+(RankData.rank+1);
		}else{
			missionName="rank0"+(RankData.rank+1);
		}
		TDGAMission.OnBegin(missionName);
		TDGAMission.OnFailed(missionName,"pauseagain");

		PlayerPrefs.SetFloat("volume",GameManager.volume);
	}
	void clickbackrankb(GameObject g){

		if(!isCanClick()){
			return;
		}
		if(!GameShop.instance.isShow()){

			if(GameManager.instance.shootnum>10){
				GameManager.updateLoseGameNum();
			}
			
			Loading.instance.toShow();
			
			// Loads the level-select scene and reports the mission as failed with "pausebackrs".
			Application.LoadLevelAsync("newSelecthurdles");
			string missionName=string.Empty;
			if(RankData.rank+1>9){
				missionName="rank"+(RankData.rank+1);
			}else{
				missionName="rank0"+(RankData.rank+1);
			}
			TDGAMission.OnFailed(missionName,"pausebackrs");
		}
		PlayerPrefs.SetFloat("volume",GameManager.volume);
	}

	void toNoFuHuo(int leaveid){
		
	}

	public bool isPause(){
		return gameObject.active;
	}

	public void toShow(){

		tips.SetActive(false);
		// A new UniversalScale on each opening restarts the entry animation.
		us_pause=new UniversalScale(transform,1.2f,0,1,1,5);
		gameObject.SetActive(true);
		Sence.instance.pauseSceneMusic();
	}


	void Update () {
		if(us_pause!=null){
			us_pause.upDateScale();
			if(us_pause.isEnterOver()){
				tips.SetActive(true);
			}
			if(us_pause.isLeaveOver()){
				gameObject.SetActive(false);
				Sence.instance.backSceneMusic();
			}
		}
		AudioListener.volume =GameManager.volume= uisb.scrollValue;
		// When blocked, return leaves Update for this frame, so the setb positioning below is
		// skipped.
		if(Input.GetKeyDown(KeyCode.Escape)){
			
			if(!isCanClick()){
				return;
			}
			if(us_pause!=null){
				tips.SetActive(false);
				us_pause.toLeave();
			}
			PlayerPrefs.SetFloat("volume",GameManager.volume);
		}
		// setb's x position shows the effSwitch state.
		if(GameManager.effSwitch){
			setb.transform.localPosition=new Vector3( 154.5156f , -28.20118f , 0f);
		}else{
			setb.transform.localPosition=new Vector3( 90.23438f , -28.20118f , 0f);
		}
	}
}
