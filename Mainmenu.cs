/*
 * Runs the main menu scene. Awake starts TalkingData analytics, ties an account to the device ID,
 * loads saved game data and starts the looping menu music. Start wires the NGUI buttons and makes
 * a Task panel only to roll the day's tasks, then destroys it. On a new day it also resets the
 * welfare and gift-push flags. Every button handler goes through isCanClick, so no button responds
 * while another dialog or the task panel is open. Update ticks stamina time, handles the day
 * rollover, opens the exit box on Escape and hides the 360 icon after five seconds.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/Mainmenu")]
public class Mainmenu : MonoBehaviour {

	private GameObject setb;
	private GameObject rankgamemodeb;
	private GameObject warehouseb;
	private GameObject achievementb;
	private GameObject taskb;
	private GameObject itemshopb;
	private GameObject Registrationb;
	private GameObject aboutb;
	private GameObject moregameb;

	private UISprite icon_360;
	public static bool is_360channel=true;

	public Transform trans_task;
	private Transform task;

	public static int sceneID;

	/// <summary>
	/// Stays null when the device ID is null, which is why setUserLevel checks it before use.
	/// </summary>
	public static TDGAAccount TDGAA;

	public static string channelNo_talkingData="baidu";

	AudioSource m_audio;


	/**
	 * 
	 * 设置玩家等级
	 * 
	 * 区间从1-5000
	 * 
	 */
	public static void setUserLevel(int lv){
		if(TDGAA!=null){
			TDGAA.SetLevel(lv);
		}
	}


	void Awake(){

		/**
		 * 接入 TalkingDataGA
		 * 
		 * 参数一：Game ID
		 * 参数二：标记渠道
		 */
		TalkingDataGA.OnStart("YOUR_TALKINGDATA_GAME_ID", channelNo_talkingData);
		
		/**
		 * 得到设备ID 并设置帐号
		 * 
		 * 这个是必须要接入的内容
		 */
		string deviceId=TalkingDataGA.GetDeviceId();
		if(deviceId!=null){

			TDGAA=TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());

			/**
			 * 设置游戏服务器号
			 * 
			 * 参数：游戏服务器编号，最大支持十位字符，int 32
			 */
			TDGAA.SetGameServer("1.01");
			
			setUserLevel(1);
		}



		m_audio=audio;

		// Saved data is loaded in Awake so GameManager values are ready before Start compares days
		// and rolls tasks.
		GameManager.loadGameData();

		m_audio.Play();
		m_audio.loop=true;

		// Screens 720 pixels wide or narrower run with effects switched off.
		if(Screen.width<=720){
			GameManager.effSwitch=false;
		}

	}

	// Use this for initialization
	void Start () {

		setb=transform.Find("setb").gameObject;
		UIEventListener.Get(setb).onClick=click_setb;

		rankgamemodeb=transform.Find("rankgamemodeb").gameObject;
		UIEventListener.Get(rankgamemodeb).onClick=click_rankgamemodeb;

		Registrationb=transform.Find("Registrationb").gameObject;
		UIEventListener.Get(Registrationb).onClick=click_Registrationb;

		aboutb=transform.Find("aboutb").gameObject;
		UIEventListener.Get(aboutb).onClick=click_aboutb;

		moregameb=transform.Find("moregameb").gameObject;
		UIEventListener.Get(moregameb).onClick=click_moregameb;

		moregameb.SetActive(false);

		// The Task instance is used only for startNewTask, which needs its inspector data infos
		// but not its own Start. It is destroyed right after, and until the destroy takes effect
		// isCanClick treats it as an open panel.
		addTask();

		//更新任务
		Task t=task.GetComponent<Task>();
		t.startNewTask();
		Destroy (t.gameObject);

		//在新的一天的时候返回重置福利的状态
		if(GameManager.getNowDays() != GameManager.lasttimes){
			if(GameManager.isopenwelfareb && GameManager.receiveWelfarenum>0){
				GameManager.isReceiveWelfare=false;
				GameManager.receiveWelfarenum--;
				PlayerPrefs.SetInt("receiveWelfarenum",GameManager.receiveWelfarenum);
				PlayerPrefs.SetString("isReceiveWelfare",GameManager.isReceiveWelfare.ToString());
			}
			
			if(GameManager.isPush_libao1>=1){
				GameManager.isPush_libao1=0;
				PlayerPrefs.SetInt("isPush_libao1",GameManager.isPush_libao1);
			}

			if(GameManager.isPush_libao2>=1){
				GameManager.isPush_libao2=0;
				PlayerPrefs.SetInt("isPush_libao2",GameManager.isPush_libao2);
			}

		}



		icon_360=transform.Find("360icon").GetComponent<UISprite>();
		icon_360.gameObject.SetActive(false);
		
		// The static is_360channel survives scene loads, so the 360 icon shows at most once per
		// app run.
		if(channelNo_talkingData.CompareTo("360")==0){
			if(is_360channel){
				icon_360.gameObject.SetActive(true);
				icon_360_PresenceTime=0.0f;
				is_360channel=false;
			}
		}

	}

	public float icon_360_PresenceTime;
	private float laterTime;
	
	bool isCanClick(){

		// task!=null uses Unity's overloaded equality, so a destroyed task panel compares equal to
		// null and stops blocking clicks.
		if(GameSet.instance.isShow() || Registration.instance.isShow()
		   || (task!=null)|| Loading.instance.isShow() || ExitBox.instance.isShow()
		   || About.instance.isShow()){
			return false;
		}

		return true;

	}

	void click_Registrationb(GameObject g){
		if(isCanClick()){

			Registration.instance.setShow(true);


		}
		
	}
	
	void click_aboutb(GameObject g){
		if(isCanClick()){
			About.instance.toShow();
		}
	}
	
	
	void click_moregameb(GameObject g){
		if(isCanClick()){
			ScriptForEgame.Instance.moreGame();
		}		
	}

	void addTask(){
		
		task=(Transform)Instantiate(trans_task);
		task.parent=GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		task.localPosition=new Vector3(0.0f,0.0f,0.0f);
		task.localScale=new Vector3(1.0f,1.0f,1.0f);
		
	}

	void click_setb(GameObject g){
		if(isCanClick()){
			GameSet.instance.toShow();
		}
	}

	void click_rankgamemodeb(GameObject g){

		if(isCanClick()){
			RankSceneManager.isFromMenu=true;
			// Showing Loading also makes isCanClick return false, so a second tap cannot start
			// another level load.
			Loading.instance.toShow();
			Application.LoadLevelAsync("newSelecthurdles");
		}
	}

	// Update is called once per frame
	void Update () {

		ScriptForPushSDK.Instance.Update();

		GameManager.updateTiliTime();

		// On rollover Registration is re-initialised and the new day is saved as a string under
		// lasttimes.
		if(GameManager.updateLastTimes()){

			if(Registration.instance!=null){

				GameManager.got=false;

				Registration.instance.init();
			}

			GameManager.lasttimes=GameManager.getNowDays();
			PlayerPrefs.SetString("lasttimes",GameManager.lasttimes.ToString());
		}


		if(isCanClick() && Input.GetKeyDown(KeyCode.Escape)){
			ExitBox.instance.toShow();
		}

		// Adds up frame time while the icon is visible and hides it once the total passes 5
		// seconds.
		if(icon_360.gameObject.activeSelf){
			icon_360_PresenceTime+=Time.deltaTime;
			if(icon_360_PresenceTime>5.0f){
				icon_360.gameObject.SetActive(false);
			}
		}
		
	}
}
