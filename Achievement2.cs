/*
 * Loads achievement and score-milestone definitions from an XML resource, merges saved progress
 * from PlayerPrefs, and keeps both in static arrays, so gameplay code can call addcondition while
 * no panel exists. When the panel starts, showachi sorts the achievements and builds one list item
 * per achievement and one star item per milestone, then selects milestone 0 in the detail area.
 * Marking an achievement rewarded (processAniSuc or processTeach) pays gold, adds its score to
 * jifenall, marks newly reached milestones and saves everything, while processJifenbtn pays a
 * milestone. Update runs the open and close scaling, animates the stars at changeStarID, and
 * reports unclaimed rewards before destroying the panel.
 */
using UnityEngine;


[AddComponentMenu("MyGame/GameInterface/Achievement2")]

public class Achievement2 : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awoken panel.
	/// </summary>
	public static Achievement2 instance;
	/// <summary>
	/// Created in Start; once its leave animation ends, Update destroys the panel.
	/// </summary>
	private UniversalScale us_achievement;
	GameObject backb;
	/// <summary>
	/// One entry per achievementcount node in the XML; id equals the array index, and addcondition
	/// matches type against its argument.
	/// </summary>
	public class AchievementInfo{
		public int id;
		public int curNum;//当前值
		public int maxNum;//最大值
		public int color;
		public int type;//0击败多少个怪物，1，每次射击都击打同一颜色的怪物，2，点击暂停次数，3，装备道具使用次数,4一次造成多少伤害,5不损失生命,6,剩余时间，7剩余怪
		public bool isRewarded;//是否领取了奖励
		public bool isached;//是否达成
		public int rewardGold;//奖励金币
		public int rewardScore;//奖励积分
		public string name;//名称
		public string description;//描述
		/// <summary>
		/// Progress fraction curNum/maxNum that drives the fill bar and the sort order; 3 of 10
		/// gives 0.3, and achieving forces it to 1.0.
		/// </summary>
		public float loadinglen;
	}
	/// <summary>
	/// A milestone on the total score jifenall; it counts as reached once maxNum &lt;= jifenall.
	/// </summary>
	public class AchievementScoreInfo{
		public int id;
		public int maxNum;//最大值
		
		public bool isRewarded;//是否领取了奖励
		public bool isached;//是否达成

		public int rewardGold;//奖励金币
		
		public string description;//描述
		/// <summary>
		/// Star item created for this milestone by showachi; processAniSuc and processTeach
		/// dereference it, so they need showachi to have run.
		/// </summary>
		public AchiStar one;
	}
	private static int achievementCount;
	private static int jifenCount;
	/// <summary>
	/// Running total of rewardScore from rewarded achievements, persisted under the key "jifenall".
	/// </summary>
	private static int jifenall;
	public static AchievementInfo[] achiInfos;
	private static AchievementScoreInfo[] achiScoreInfos;

	/// <summary>
	/// Achievement indices in display order; achiInfoOrderf carries their progress values and is
	/// swapped in step, so the sort compares without re-indexing. Both are allocated in showachi.
	/// </summary>
	private int[] achiInfoOrder;
	private float[] achiInfoOrderf;
	
	public Transform achione;
	
	public Transform achistar;
	
	public GameObject jifenbtn;
	/// <summary>
	/// Milestone currently shown in the detail area; processJifenbtn pays this one, and it stays -1
	/// until processJifen runs.
	/// </summary>
	private int jifenbtnid=-1;
	public UILabel jifenContext;
public	Transform trans_notice;
/// <summary>
/// Each call instantiates a new Notice copy as a child at the local origin and unit scale.
/// </summary>
public	void addNotice(string s)
	{
		Transform tran= (Transform)Instantiate(trans_notice); 
		tran.parent = transform;
		tran.localPosition = new Vector3(0,0,0);
		tran.localScale = new Vector3(1,1,1);
		Notice n= tran.GetComponent<Notice>();
		n.toShow(""+s);

	}
	/// <summary>
	/// Runs once before the class is first used, so the static data is ready even when no panel is
	/// open.
	/// </summary>
	static Achievement2()
	{

		initXmlAchievementData();
	}
	void Awake(){
		instance = this;
	}
	/// <summary>
	/// Calling this again rebuilds both arrays from XML and PlayerPrefs, replacing the objects and
	/// with them any star items linked by showachi.
	/// </summary>
	public static void initXmlAchievementData(){
		TextAsset textAsset ;
		textAsset =(TextAsset)Resources.Load ("AchievementData/data", typeof(TextAsset));
		
	
		XMLParser xmlParser = new XMLParser ();  
		XMLNode xmlNode = xmlParser.Parse (textAsset.text);

		//分数成就列表
		
		XMLNodeList list = xmlNode.GetNodeList ("ROOT>0>jifen");
		// XML order defines identity: entry i is read by path index i, and its saved keys end in
		// i.
		jifenCount=list.Count;
		
		achiScoreInfos = new AchievementScoreInfo[jifenCount]; 
		for (int i = 0; i < jifenCount; i++) {
			achiScoreInfos[i]=new AchievementScoreInfo();
			achiScoreInfos[i].id=i;
			achiScoreInfos[i].maxNum=int.Parse(xmlNode.GetValue("ROOT>0>jifen>"+i+">@num"));
			achiScoreInfos[i].description=xmlNode.GetValue("ROOT>0>jifen>"+i+">@describe");
			
			achiScoreInfos[i].isRewarded=false;
			// A key never saved reads back empty, so the flag keeps false; otherwise the text
			// written by bool.ToString is parsed.
			string str=PlayerPrefs.GetString("achiSRewarded"+i);
			if(str.CompareTo(string.Empty)!=0){
				achiScoreInfos[i].isRewarded=bool.Parse(str);
			}
			
			achiScoreInfos[i].isached=false;
			str=PlayerPrefs.GetString("achiSAched"+i);
			if(str.CompareTo(string.Empty)!=0){
				achiScoreInfos[i].isached=bool.Parse(str);
			}
			
			achiScoreInfos[i].rewardGold=int.Parse(xmlNode.GetValue("ROOT>0>jifen>"+i+">@reward"));
		}
		
	//成就列表
	
		 list = xmlNode.GetNodeList ("ROOT>0>achievementcount");
		achievementCount=list.Count;
		
		achiInfos = new AchievementInfo[achievementCount]; 
		for (int i = 0; i < achievementCount; i++) {
			achiInfos[i]=new AchievementInfo();
			achiInfos[i].id=i;
			// A missing key reads as 0, so new achievements start with no progress.
			achiInfos[i].curNum=PlayerPrefs.GetInt("achievementNum"+i);
			achiInfos[i].maxNum=int.Parse(xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@num"));
			achiInfos[i].color=int.Parse(xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@color"));
			achiInfos[i].type=int.Parse(xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@type"));
			
			achiInfos[i].isRewarded=false;
			string str=PlayerPrefs.GetString("achiRewarded"+i);
			if(str.CompareTo(string.Empty)!=0){
				achiInfos[i].isRewarded=bool.Parse(str);
			}
			
			achiInfos[i].isached=false;
			str=PlayerPrefs.GetString("achiAched"+i);
			if(str.CompareTo(string.Empty)!=0){
				achiInfos[i].isached=bool.Parse(str);
			}
	
			achiInfos[i].rewardGold=int.Parse(xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@reward"));
			achiInfos[i].rewardScore=int.Parse(xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@jifen"));
			
			achiInfos[i].loadinglen=achiInfos[i].curNum*1.0f/(achiInfos[i].maxNum*1.0f);
			
			achiInfos[i].name=xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@name");
			achiInfos[i].description=xmlNode.GetValue("ROOT>0>achievementcount>"+i+">@describe");
		}
		// Milestone achieved flags read above are recomputed from this total in showachi and when
		// rewards are paid.
		jifenall=PlayerPrefs.GetInt("jifenall");
		
	}
	public void sortAchiInfo(){
		//排序
		for (int i = 0; i < achievementCount; i++) {
			achiInfoOrder[i]=i;
			achiInfoOrderf[i]=achiInfos[i].loadinglen;
		}
		// Example: progress 0.2 and 0.5 unrewarded plus 1.0 rewarded, in id order 0, 2, 1, ends as
		// 0.5, 0.2, 1.0; ties keep id order because swaps happen only on a strict condition.
		for (int i = 0; i < achievementCount; i++) {
			for (int j=1;j<achievementCount-i;j++){
				// Bubble sort: unclaimed achievements first, claimed ones at the end of the list,
				// each group by descending progress.
				if(achiInfos[achiInfoOrder[j-1]].isRewarded!=achiInfos[achiInfoOrder[j]].isRewarded ? achiInfos[achiInfoOrder[j-1]].isRewarded : achiInfoOrderf[j-1]<achiInfoOrderf[j]){
					int temp = achiInfoOrder[j];
					achiInfoOrder[j] = achiInfoOrder[j-1];
					achiInfoOrder[j-1] = temp;
					
					float temp2 = achiInfoOrderf[j];
					achiInfoOrderf[j] = achiInfoOrderf[j-1];
					achiInfoOrderf[j-1] = temp2;
				}
			}
		}
	}
	//保存成就数据
	static void saveAchievementData(){
		PlayerPrefs.SetInt("jifenall",jifenall);
		for (int i = 0; i < achievementCount; i++) {
			PlayerPrefs.SetInt("achievementNum"+i,achiInfos[i].curNum);
			PlayerPrefs.SetString("achiRewarded"+i,achiInfos[i].isRewarded.ToString());
			PlayerPrefs.SetString("achiAched"+i,achiInfos[i].isached.ToString());
		}
		for (int i = 0; i < jifenCount; i++) {
			PlayerPrefs.SetString("achiSRewarded"+i,achiScoreInfos[i].isRewarded.ToString());
			PlayerPrefs.SetString("achiSAched"+i,achiScoreInfos[i].isached.ToString());
		}
	}
	//type,添加不同类型的成就条件

	
			
	
	public static void addcondition(int type,int addvalue,bool isFinish){
		
		bool reachedMax=false;
		int i;
		for  (i = 0; i < achievementCount; i++) {
			reachedMax=false;
			// Achieved entries are skipped, so later calls never change them.
			if(achiInfos[i].isached==true||achiInfos[i].type!=type){
				continue;
			}
			if(!reachedMax){
				
				achiInfos[i].curNum+=addvalue;
				PlayerPrefs.SetInt("achievementNum"+i,achiInfos[i].curNum);
				
				if(achiInfos[i].curNum>=achiInfos[i].maxNum){
					reachedMax=true;
				}else{
					achiInfos[i].loadinglen=achiInfos[i].curNum*1.0f/(achiInfos[i].maxNum*1.0f);
				}
				
				

			}
			
			if(reachedMax||isFinish){
				//达成
				achiInfos[i].curNum=achiInfos[i].maxNum;
				achiInfos[i].isached=true;
				achiInfos[i].loadinglen=1.0f;
				// With no GameUi.instance the effect is skipped, but the achievement is still
				// recorded.
				if(GameUi.instance!=null){
					GameUi.instance.addAchFX(getImgname(achiInfos[i].color),achiInfos[i].name);
				}
				// The first achievement moves openFunctionSt[0] from 0 to 1; closing the panel in
				// Update sets it to 2.
				if(GameManager.openFunctionSt[0]==0){
					GameManager.openFunctionSt[0]=1;
					PlayerPrefs.SetInt("openFunctionSt0",GameManager.openFunctionSt[0]);
				}
				PlayerPrefs.SetInt("achievementNum"+i,achiInfos[i].curNum);
				PlayerPrefs.SetString("achiAched"+i,achiInfos[i].isached.ToString());
			}
		}
	}
//判断按钮是否显示
	public static int isHaveAchReward(){
		int count=0;
		for (int i = 0; i < achievementCount ; i++) {
			if(achiInfos[i].isached&&!achiInfos[i].isRewarded){
				count++;
			}
		}
		return count;
	}
	void Start () {
		// These child paths must exist under the panel, since Find results are dereferenced
		// directly.
		backb = transform.Find("backb").gameObject;
		UIEventListener.Get(backb).onClick=onClick_backb;
		
		
		
		us_achievement=new UniversalScale( transform,1,0,1,1,5);
		
		goldnum=transform.Find("goldadd/goldnum").GetComponent<UILabel>();
		goldaddb=transform.Find("goldadd/goldaddb").gameObject;
		UIEventListener.Get(goldaddb).onClick=click_goldaddb;
		showachi();
	}
	void click_goldaddb(GameObject g){
		
		GameShop.instance.toShow();

	}
	void onClick_backb(GameObject g){
		// While teaching is active the back button does nothing; otherwise only the leave
		// animation starts, and Update destroys the panel when it ends.
		if(newTeaching.instance.isTeaching()){
			return;
		}
		us_achievement.toLeave();

	}
	public void toShow(){
		
	}

	//显示数据
	public void showachi(){
		// Sized here because sortAchiInfo writes into them by index.
		achiInfoOrder=new int[achievementCount];
		achiInfoOrderf = new float[achievementCount];
		sortAchiInfo();
		
		// GameObject.Find searches the whole scene by name, so the first active objects named
		// UIGrid and UIGrid2 receive the items.
		GameObject uiplane = GameObject.Find("UIGrid");
		UIGrid grid = uiplane.GetComponent<UIGrid>();
		
		GameObject uiplane2 = GameObject.Find("UIGrid2");
		UIGrid grid2 = uiplane2.GetComponent<UIGrid>();
		
		
		for (int i = 0; i < achievementCount; i++) {
			int iorder=achiInfoOrder[i];
			Transform go=(Transform)Instantiate(achione);
			go.parent=uiplane.transform;
			go.localPosition=Vector3.zero;
			go.localScale=new Vector3(1,1,0);
			AchiItem ai=	go.GetComponent<AchiItem>();
			ai.id=achiInfos[iorder].id;
			ai.nameText.text=achiInfos[iorder].name;
			ai.contextText.text=achiInfos[iorder].description;
			ai.goldtText.text=""+achiInfos[iorder].rewardGold;
			ai.jifentext.text="积分+"+(achiInfos[iorder].rewardScore);
			ai.rotetext.text=""+achiInfos[iorder].curNum+"/"+achiInfos[iorder].maxNum;
			ai.power.fillAmount=achiInfos[iorder].loadinglen;
			
			ai.monster.spriteName=getImgname(achiInfos[iorder].color);
			UISprite uis = ai.anniu.transform.Find("Background").GetComponent<UISprite>() ;
			// Three button states; rewarded is checked first, so it wins over achieved.
			if(achiInfos[iorder].isRewarded){
				uis.spriteName="成就已领取按钮";
			}else if(achiInfos[iorder].isached){
				uis.spriteName="成就领取4";
			}else{
				uis.spriteName="成就未达成按钮";
			}
			
		}
		// Asks the grid to lay out the new children.
		grid.repositionNow=true;
		
		bool findFlag=true;
		changeStarID=jifenCount-1;
		for(int i = 0; i < jifenCount; i++)
		{
			Transform go=(Transform)Instantiate(achistar);
			go.parent=uiplane2.transform;
			go.localPosition=Vector3.zero;
			go.localScale=new Vector3(1,1,0);
			AchiStar as1=	go.GetComponent<AchiStar>();
			achiScoreInfos[i].one=as1;
			as1.id=achiScoreInfos[i].id;
			
			// Reached state is recomputed from jifenall rather than trusting the saved flag;
			// reached milestones get the label sprite, and the rest get the other star sprite.
			if(achiScoreInfos[i].maxNum<=jifenall){
				achiScoreInfos[i].isached=true;
				
				UISprite uisp=as1.anniu.transform.Find("Background").GetComponent<UISprite>();
				uisp.spriteName="成就标签1";
			}else{
				as1.star1.spriteName="成就点2";
				as1.star2.spriteName="成就点2";
				as1.star3.spriteName="成就点2";
				as1.star4.spriteName="成就点2";
				if(findFlag){
					findFlag=false;
					// changeStarID is the index just before the first unreached milestone, or -1
					// when the first milestone is unreached; with every milestone reached it stays
					// the last one. Update animates the stars of that entry.
					changeStarID=i-1;
				}
			}
		}
		
		jifenbtn = transform.Find("jifenbtn").gameObject;
		UIEventListener.Get(jifenbtn).onClick=processJifenbtn;
		// Shows milestone 0 in the detail area, so at least one jifen node must exist.
		processJifen(0);
		grid2.repositionNow=true;
	}
	
	/// <summary>
	/// Stores id so processJifenbtn knows which milestone to pay, then picks the button sprite; any
	/// other combination of flags shows the not-reached sprite.
	/// </summary>
	public void processJifen(int id){
		jifenbtnid=id;
		AchievementScoreInfo info = achiScoreInfos[id];
		
		jifenContext.text=info.description;
		UISprite uis = jifenbtn.transform.Find("Background").GetComponent<UISprite>();
		if(info.isRewarded&&info.isached){
			uis.spriteName="成就已领取按钮";
		}else if(info.isached&&!info.isRewarded){
			uis.spriteName="成就领取按钮3";
		}else{
			uis.spriteName="成就未达成按钮";
		}
	}
	/// <summary>
	/// Pays only an achieved, unrewarded milestone; saving the flag at once means a second click
	/// pays nothing. A reward of 500 adds 500 gold and shows a notice.
	/// </summary>
	public void processJifenbtn(GameObject g){
		AchievementScoreInfo info = achiScoreInfos[jifenbtnid];
		if(info.isached&&!info.isRewarded){
			info.isRewarded=true;
			achiScoreInfos[jifenbtnid].isRewarded=true;
			PlayerPrefs.SetString("achiSRewarded"+jifenbtnid,achiScoreInfos[jifenbtnid].isRewarded.ToString());
			
			UISprite uis = jifenbtn.transform.Find("Background").GetComponent<UISprite>();
			uis.spriteName="成就已领取按钮";
			GameManager.addGold(achiScoreInfos[jifenbtnid].rewardGold);
			addNotice("金币+"+achiScoreInfos[jifenbtnid].rewardGold);
		}
	}
	
	/// <summary>
	/// Same as processAniSuc, but it always targets achiInfoOrder[0], the first achievement in
	/// sorted order.
	/// </summary>
	public void processTeach(){
		int iorder=achiInfoOrder[0];
		AchievementInfo info = achiInfos[iorder];
		info.isRewarded=true;
		jifenall+=achiInfos[iorder].rewardScore;
		GameManager.addGold(achiInfos[iorder].rewardGold);
		addNotice("金币+"+achiInfos[iorder].rewardGold);
		bool findFlag=true;
		// Newly reached milestones are marked and labelled, and the detail button switches to
		// claimable if it shows one. For the first unreached milestone i, entry i-1 gets the lit
		// star sprite and becomes the entry Update animates, while entry i-2 has its stars reset
		// to scale 11. If every milestone is reached, changeStarID keeps its old value.
		for(int i = 0; i < jifenCount; i++){
			if(achiScoreInfos[i].maxNum<=jifenall){
				if(!achiScoreInfos[i].isached){
					if(i==jifenbtnid){
						UISprite uis = jifenbtn.transform.Find("Background").GetComponent<UISprite>();
						uis.spriteName="成就领取按钮3";
					}
					achiScoreInfos[i].isached=true;
					UISprite uisp=achiScoreInfos[i].one.anniu.transform.Find("Background").GetComponent<UISprite>();
					uisp.spriteName="成就标签1";
				}
			}else {
				if(findFlag){
					findFlag=false;
					changeStarID=i-1;
					if(changeStarID-1>=0){
						AchiStar as2=achiScoreInfos[changeStarID-1].one;
						as2.star1.transform.localScale= new Vector3(11,11,0);
						as2.star2.transform.localScale= new Vector3(11,11,0);
						as2.star3.transform.localScale= new Vector3(11,11,0);
						as2.star4.transform.localScale= new Vector3(11,11,0);
					}
					if(changeStarID>=0&&changeStarID!=jifenCount-1){
						Debug.Log("changeStarID==="+changeStarID);
						AchiStar as1=achiScoreInfos[changeStarID].one;
						as1.star1.spriteName="成就点";
						as1.star2.spriteName="成就点";
						as1.star3.spriteName="成就点";
						as1.star4.spriteName="成就点";
					}
				}
			}
		}
		saveAchievementData();
	}
	
	/// <summary>
	/// id indexes achiInfos directly, matching AchievementInfo.id.
	/// </summary>
	public void processAniSuc(int id){
		AchievementInfo info = achiInfos[id];
		info.isRewarded=true;
		jifenall+=achiInfos[id].rewardScore;
		GameManager.addGold(achiInfos[id].rewardGold);
		addNotice("金币+"+achiInfos[id].rewardGold);
		bool findFlag=true;
		// Example: if jifenall now passes milestones 0 and 1 but not 2, changeStarID becomes 1,
		// the stars of entry 0 return to scale 11, and entry 1 gets the lit sprite.
		for(int i = 0; i < jifenCount; i++)
		{
			if(achiScoreInfos[i].maxNum<=jifenall){
				if(!achiScoreInfos[i].isached){
					if(i==jifenbtnid){
						UISprite uis = jifenbtn.transform.Find("Background").GetComponent<UISprite>();
						uis.spriteName="成就领取按钮3";
					}
					achiScoreInfos[i].isached=true;
					UISprite uisp=achiScoreInfos[i].one.anniu.transform.Find("Background").GetComponent<UISprite>();
					uisp.spriteName="成就标签1";
				}
			}else {
				if(findFlag){
					findFlag=false;
					changeStarID=i-1;
					if(changeStarID-1>=0){
						AchiStar as2=achiScoreInfos[changeStarID-1].one;
						as2.star1.transform.localScale= new Vector3(11,11,0);
						as2.star2.transform.localScale= new Vector3(11,11,0);
						as2.star3.transform.localScale= new Vector3(11,11,0);
						as2.star4.transform.localScale= new Vector3(11,11,0);
					}
					if(changeStarID>=0&&changeStarID!=jifenCount-1){
						Debug.Log("changeStarID==="+changeStarID);
						AchiStar as1=achiScoreInfos[changeStarID].one;
						as1.star1.spriteName="成就点";
						as1.star2.spriteName="成就点";
						as1.star3.spriteName="成就点";
						as1.star4.spriteName="成就点";
					}
				}
			}
		}
		saveAchievementData();
	}
	
	
	
	
	/// <summary>
	/// Maps color 1 to 5 to a portrait sprite name; any other value yields an empty name.
	/// </summary>
	public static string getImgname(int id){
		switch(id){
		case 1:
			return "红色头像";
		case 2:
			return "蓝色头像";
		case 3:
			return "黄色头像";
		case 4:
			return "左绿色头像";
		case 5:
			return "紫色头像";
		default:
			return string.Empty;
		}
		
	}
	/// <summary>
	/// Reflects only this object's own active flag.
	/// </summary>
	public bool isShow(){
		return gameObject.activeSelf;
	}
	/// <summary>
	/// Score entry whose stars Update animates; -1 or the last index turns the animation off.
	/// </summary>
	int changeStarID;
	int frame=0;
	int frameindex=0;
	
	UILabel goldnum;
	GameObject goldaddb;

	
	void Update () {
		if(us_achievement!=null){
			us_achievement.upDateScale();
			// Static achievement data survives the Destroy, so reopening the panel rebuilds it
			// from memory.
			if(us_achievement.isLeaveOver()){
				int count= isHaveAchReward();
				if(count>0){

					RankSceneManager.instance.setNewAchb(""+count);
				}else{

					RankSceneManager.instance.setNewAchb("");
				}
				GameManager.openFunctionSt[0]=2;
				PlayerPrefs.SetInt("openFunctionSt0",GameManager.openFunctionSt[0]);
				Destroy(gameObject);
			}
		}
		
		// Stars 1 to 4 are enlarged to 20 in turn, then all rest at 11 for one step. frame resets
		// after passing 20, so each step lasts 21 calls and a full cycle 105; the speed follows
		// the frame rate.
		if(changeStarID!=jifenCount-1&&changeStarID>=0){
			AchiStar as1=achiScoreInfos[changeStarID].one;
			frame++;
			if(frame>20){
				frame=0;
				frameindex++;
				if(frameindex>4){
					frameindex=0;
				}
			}
			if(frameindex==0){
				as1.star1.transform.localScale= new Vector3(20,20,0);
				as1.star2.transform.localScale= new Vector3(11,11,0);
				as1.star3.transform.localScale= new Vector3(11,11,0);
				as1.star4.transform.localScale= new Vector3(11,11,0);
			}else if(frameindex==1){
				as1.star1.transform.localScale= new Vector3(11,11,0);
				as1.star2.transform.localScale= new Vector3(20,20,0);
				as1.star3.transform.localScale= new Vector3(11,11,0);
				as1.star4.transform.localScale= new Vector3(11,11,0);
			}else if(frameindex==2){
				as1.star1.transform.localScale= new Vector3(11,11,0);
				as1.star2.transform.localScale= new Vector3(11,11,0);
				as1.star3.transform.localScale= new Vector3(20,20,0);
				as1.star4.transform.localScale= new Vector3(11,11,0);
			}else if(frameindex==3){
				as1.star1.transform.localScale= new Vector3(11,11,0);
				as1.star2.transform.localScale= new Vector3(11,11,0);
				as1.star3.transform.localScale= new Vector3(11,11,0);
				as1.star4.transform.localScale= new Vector3(20,20,0);
			}else if(frameindex==4){
				as1.star1.transform.localScale= new Vector3(11,11,0);
				as1.star2.transform.localScale= new Vector3(11,11,0);
				as1.star3.transform.localScale= new Vector3(11,11,0);
				as1.star4.transform.localScale= new Vector3(11,11,0);
			}
		}
		// Refreshed every frame so gold bought through GameShop shows at once.
		goldnum.text=""+GameManager.gold;
		// Starts the leave animation like the back button, but without the teaching check.
		if(Input.GetKeyDown(KeyCode.Escape)){
			us_achievement.toLeave();
		}

	}
}
