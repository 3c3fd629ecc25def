/*
 * Runs the tutorial steps: one component holds 71 child panels, and at most one of them is visible
 * at a time. showTeaching(index) shows a step only the first time, marks it as seen in
 * GameManager.teachingMark and PlayerPrefs, has teachingtext rebuild the step's text bubbles and
 * sets a per-step delay. The shared index then chooses what Update does each frame, such as
 * counting delay down and waiting for a mouse release, and what a click on the panel's "finger"
 * does, such as aiming and firing the gun. Either path ends the step by hiding the whole
 * component, hiding only the panel, or chaining to another step through showTeaching.
 */
using UnityEngine;

public class newTeaching : MonoBehaviour {
	public static newTeaching instance;
	/// <summary>
	/// Sprite names for the finger animation; updateFingerAni flips between them.
	/// </summary>
	private static string[] fingerName={"教学2","教学3"};
	private GameObject[] teachpanel;
	private GameObject finger;
	private UISprite finger_ani;
	/// <summary>
	/// Current step; starts at 0 and selects the branch in both Update and fingerClick.
	/// </summary>
	private int index;
	/// <summary>
	/// Step 33 counts its delay down only after its finger click sets this; showTeaching clears it.
	/// </summary>
	private bool isCanDelay;
	public static int showTeachingIndex;
	private int fingerFrame;
	/// <summary>
	/// Seconds left before a step reacts to input; set in showTeaching and reduced in Update.
	/// </summary>
	private float delay;
	void Awake(){
		instance=this;
		// Each child "teach0" to "teach70" must exist: Find returns null for a missing one and
		// reading .gameObject then throws; a step index of 71 or more is out of range.
		teachpanel=new GameObject[71];
		for (int i=0;i<teachpanel.Length;i++){
			teachpanel[i]=transform.Find("teach"+i).gameObject;
			teachpanel[i].SetActive(false);
		}
		// Starting inactive stops Update from running until showTeaching turns the component on.
		gameObject.SetActive(false);
		}
	// Use this for initialization
	void Start () {
	}
	//显示教学
	public bool showTeaching(int index){
		// Returns true and shows nothing for a step already seen; false means the step was just
		// opened.
		if (GameManager.teachingMark[index]){return true;} 
		showTeachingIndex=index;
		Debug.Log("showTeaching==="+index);
		gameObject.SetActive(true);
		// Old bubbles are destroyed before addtexts builds the new ones, because addtexts replaces
		// its list of panels.
		teachingtext.instance.DestoryTeachingText();
		teachingtext.instance.addtexts(index);
		for(int i=0;i<teachpanel.Length;i++){
			teachpanel[i].SetActive(false);
		}
		this.index=index;
		teachpanel[index].SetActive(true);
		//手指

		Transform finger_temp=teachpanel[index].transform.Find("finger");
		if(finger_temp!=null){
			finger=finger_temp.gameObject;
			UIEventListener.Get(finger).onClick=fingerClick;
			finger_ani=finger_temp.gameObject.GetComponent<UISprite>();
		}
		// The step counts as seen as soon as it opens, stored as the string "True" under
		// "teachingMark" plus the index.
		GameManager.teachingMark[index]=true;
		PlayerPrefs.SetString("teachingMark"+index, GameManager.teachingMark[index].ToString());
		// Delay per step: 3 gives 3s, 13 gives 2s, 33 gives 0.8s, others 1s; step 23 keeps the
		// earlier delay and turns on the flame item.
		switch (index){
		case 3:
			delay=3f;
			break;
		case 13:
			delay=2f;
			break;
		case 23:
			GameManager.instance.toUseItemFlame(true);
			break;
		case 33:
			delay=0.8f;
			break;
		default :
			delay=1f;
			break;
		}
		isCanDelay=false;
		return false;
	}
	
	/// <summary>
	/// Shows fingerName[fingerFrame] and advances the frame on every 30th rendered frame, so the
	/// two sprites alternate every 30 frames; the modulo keeps the frame at 0 or 1.
	/// </summary>
	void updateFingerAni(){
		if (index==0||finger_ani==null){
			return;
		}
		finger_ani.spriteName=fingerName[fingerFrame];
		if(Time.frameCount%30==0){
			fingerFrame++;
		}
		fingerFrame%=fingerName.Length;
	}
	
	/// <summary>
	/// Handles a click on the current step's finger; shooting steps aim with a fixed vector,
	/// Vector3.zero or the argument-free overload, fire once, then close or chain.
	/// </summary>
	void fingerClick(GameObject g){
		switch (index){
			case 39:{//获取更多道具
				break;
			}
			case 14:{//点击clickObj,开炮消除指定颜色气泡
			GameManager.instance.getGunShootDirection();
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}
			break;
			case 2:
			case 18:
			case 27:
			case 28:
			case 29:{//开炮消除指定颜色气泡
			GameManager.instance.getGunShootDirection(Vector3.zero);
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}
			break;
			
			case 4:{//教学道具
			GameManager.instance.getGunShootDirection(new Vector3(-3.4f,-0.2f,-1.4f));
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}
			break;
			case 33:{//点击clickObj,开炮消除指定颜色气泡
			GameManager.instance.getGunShootDirection(new Vector3(-3.2f,-0.2f,0.2f));
			Gun.instance.toSetGunShoot();
			// Only the panel is hidden, so the component stays active and Update's step-33 branch
			// can count down 0.8s and then open step 19.
			setTeachingNoShow(33);
			//沉默时间
			isCanDelay=true;
			}break;
			case 34:{//教学挑战道具2时间   
			GameManager.instance.getGunShootDirection(new Vector3(-3.2f,-0.2f,-1.3f));
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}break;
			case 35:{//点击气泡取道具
			GameManager.instance.getGunShootDirection(new Vector3(-0.4f,-0.2f,-1.2f));
			Gun.instance.toSetGunShoot();
			// The component stays active with index 35, so isTeachingInprogress(35) stays true
			// after the panel hides.
			setTeachingNoShow(35);
					}break;
			case 59:{//点击前进按钮
			GameManager.instance.getGunShootDirection(Vector3.zero);
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}break;
			case 26:{//点击前进按钮
			GameManager.instance.getGunShootDirection(Vector3.zero);
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}break;
			case 30:{//教学得分暴增
			GameManager.instance.getGunShootDirection();
			Gun.instance.toSetGunShoot();
			// Chains to step 31, which Update closes on a mouse release once its 1s delay runs
			// out.
			showTeaching(31);
			}break;
			case 23:{//清除火焰特效
			GameManager.instance.getGunShootDirection();
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			JellysData.instance.specialFlameBoomInfo="teaching23";
				}break;
			case 12:{//开炮消除指定颜色气泡，才能点击clickObj
			}break;
			case 15:{//道具
			GameManager.instance.toUseItemFlame(true);
			destroyTeaching();
			}break;
			case 16://教学扫描器
			showTeaching(17);
			GameManager.instance.toUseItemMagic(true);
			break;
			case 19:
					GameManager.instance.toUseTimeClock(true);//教学闹钟
					setTeachingNoShow(19);
				break;
			case 20:{//教学勾选开始道具
					Itemup.instance.toShow();
					// Grants 200 gold before opening step 21.
					GameManager.addGold(200);
					showTeaching(21);
					}break;
			case 43:{//连续射击输
			break;
			}
			case 44:{
			Achievement2.instance.processTeach();//成就2验证
			destroyTeaching();
			}break;
			case 45:{
			GameManager.instance.getGunShootDirection(new Vector3(-0f,-0.2f,-1.5f));
			Gun.instance.toSetGunShoot();
			destroyTeaching();
			}break;
			case 46:{
			destroyTeaching();
			GameManager.instance.toUseItemLb(true);
			}break;
			case 47:{
			destroyTeaching();
			GameManager.instance.getGunShootDirection(new Vector3(-0f,-0.2f,-1.5f));
			Gun.instance.toSetGunShoot();
			}break;
			case 48:{
			destroyTeaching();
			GameManager.instance.getGunShootDirection();
			Gun.instance.toSetGunShoot();
			}break;
			case 49:{
			destroyTeaching();
			GameManager.instance.getGunShootDirection(new Vector3(-0f,-0.2f,-1.5f));
			Gun.instance.toSetGunShoot();
			// destroyTeaching has already deactivated the component; showTeaching(58) turns it
			// back on with a new index.
			showTeaching(58);
			}break;
			case 50:{
			destroyTeaching();
			GameManager.instance.getGunShootDirection(Vector3.zero);
			Gun.instance.toSetGunShoot();
			}break;
			case 51:{//消除一半气泡结束
			break;
			}
			case 56:{//结束
			destroyTeaching();
			RankSceneManager.instance.click_taskb2();
			}break;
			case 57:{
			break;
			}
			case 58:{
			destroyTeaching();
			GameManager.instance.getGunShootDirection(new Vector3(-0f,-0.2f,-1.5f));
			Gun.instance.toSetGunShoot();
			}break;
			case 63:
			case 64:{
			// The flag is set and the loading screen shown before the scene load starts.
			RankSceneManager.isRankingGO=true;
			destroyTeaching();
			Loading.instance.toShow();
			Application.LoadLevelAsync("newSelecthurdles");
			}break;
			default : break;
		}
		
	}
	//判断是否教学状态
	public bool isTeaching(){
		// False once setTeachingNoShow has hidden the current panel, even though the component is
		// still active.
		return gameObject.activeSelf && teachpanel[index].gameObject.activeSelf;
	}
		//判断是否教学状态
	public bool isTeaching(int index){
		// The index test comes before the array read, so an index other than the current one
		// returns false without reading the panel.
		return gameObject.activeSelf && this.index==index && teachpanel[index].gameObject.activeSelf;
	}
	//判断是否教学状态是否发生
	public bool isTeachingInprogress(int index){
		// Ignores panel visibility, so a step hidden by setTeachingNoShow still counts as in
		// progress.
		return gameObject.activeSelf &&this.index==index;
	}
	//设置当前下标教学panel不可见
	public void setTeachingNoShow(int index){	
		// Leaves the component and index alone, so Update keeps running this step's branch with
		// nothing shown.
		if (teachpanel[index].gameObject.activeSelf ){teachpanel[index].gameObject.SetActive(false);}
		teachingtext.instance.DestoryTeachingText();
	}
	//销毁教学组件
	public void destroyTeaching(){	
		// Deactivating stops Update; index keeps its value until the next showTeaching.
		gameObject.SetActive(false);
		teachingtext.instance.DestoryTeachingText();
	}
	
	// Update is called once per frame
	void Update () {
		updateFingerAni();
		switch (index){
			case 0:{//滑动中
				// Step 0 forwards dragging to the rank scene and moves to step 1 once tempMoveX
				// reads 0.
				RankSceneManager.instance.touchMoveRankScene();
				if (RankSceneManager.tempMoveX==0){
					showTeaching(1);
				}
			}break;
			case 1:{//触摸进入场景
				if (Input.touchCount>0 ){
					// Only the first touch counts; the game is entered when that touch ends.
					if (Input.GetTouch(0).phase == TouchPhase.Ended){
						RankSceneManager.instance.toTouchEnterGame();
					}
				}
			}break;
			case 2:{
			}break;
			case 3:{
				delay-=Time.deltaTime;
				if (delay<0){
				}
			}break;
			case 4:{//道具
			}break;
			
			case 5:{//来势汹汹
				// Keeps the AI shooting during step 5 and opens step 7 after the default 1s.
				GameManager.instance.toAiShootJelly();
				delay-=Time.deltaTime;
				if (delay<0){
					showTeaching(7);
				}
			}break;
			case 13:{
				GameManager.instance.toAiShootJelly();
				delay-=Time.deltaTime;
				if (delay<0){
					destroyTeaching();
				}
			}break;
			case 8:{//关键字出现
				delay-=Time.deltaTime;
				// Input is taken only after the delay, so a release in the first second does
				// nothing.
				if (delay<0 && Input.GetMouseButtonUp(0)){
					setTeachingNoShow(8);
				}
				break;
			}
			case 9:
			case 25:{//点击万能泡泡
				// No delay: the first mouse release fires the gun and closes the tutorial.
				if (Input.GetMouseButtonUp(0)){
					Gun.instance.toSetGunShoot();
					destroyTeaching();
				}
				break;
			}
			case 17:case 24:
			case 31:case 32:case 36:case 37:case 38:case 40:case 42:
			case 67:case 68:case 69:{//点击关闭提示
				// Shared close-on-click rule: for example, step 31 ignores releases for 1s, then
				// the next release closes it.
				delay-=Time.deltaTime;
				if (delay<0 && Input.GetMouseButtonUp(0)){
					destroyTeaching();
				}
				break;
			}case 70:{//教学按道具，跳转
				delay-=Time.deltaTime;
				if (delay<0 && Input.GetMouseButtonUp(0)){
					// Step 70 chains to step 8 instead of closing.
					showTeaching(8);
				}
				break;
			}case 41:{//点击关闭提示,道具             失败
				delay-=Time.deltaTime;
				if (delay<0 && Input.GetMouseButtonUp(0)){
				}
				break;
			}
			case 6:
			case 7:
			case 10:
			case 11:
			case 51:
			case 52:
			case 53:
			case 54:
			case 55:
			case 57:
			case 60:
			case 62:
			case 65:
			case 66:{//教学按钮
				delay-=Time.deltaTime;
				if (delay<0 && Input.GetMouseButtonUp(0)){
					destroyTeaching();
				}
				break;
			}
			case 61:{//教学按钮
				delay-=Time.deltaTime;
				if (delay<0 && Input.GetMouseButtonUp(0)){
				}
				break;
			}
			//定点射击
			case 33:{
				// Before the finger click, the delay stays frozen at 0.8s.
				if (!isCanDelay){return;}
				delay-=Time.deltaTime;
				if (delay<0){
					showTeaching(19);
				}
			}break;
			
		}
	}
}
