/*
 * Shows and runs five daily task slots. For slot i, infos[i] holds per-branch text, target, reward
 * name and amount. GameManager holds the chosen branch, progress, target and claimed flag, each
 * saved to PlayerPrefs under its name plus the slot index. startNewTask rolls a new set once per
 * day, the static updateTaskRate advances progress without needing a panel, and tapping a full
 * slot's ratebg calls receiveReward. Claiming slot 1 on branch 0, or slot 2 on a branch below 5,
 * starts a fade driven by changeSt that swaps in a follow-up branch and rebuilds the panel with
 * init.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("MyGame/GameInterface/Task")]
public class Task : MonoBehaviour {

	[System.NonSerialized]
	public string[] taskinfosa;
	[System.NonSerialized]
	public string[] taskinfosb;

	private UILabel[] label_taskinfo;
	private UILabel[] label_rewardinfo;
	private UILabel[] label_percentage;
	private UISprite[] task_rate;
	private UISprite[] receiveed_bg;
	private UIPanel[] taskpanel;
	private GameObject[] needto;
	private GameObject[] needword;
	private GameObject[] ratebg;
	private GameObject closeb;

	/// <summary>
	/// Copy of each slot's task text, refreshed on every init.
	/// </summary>
	public static string[] tempinfos=new string[5];

	private GameObject task3iconColck;
	private GameObject task3iconFlame;
	private GameObject task3iconGold;
	private GameObject task3iconLb;
	private GameObject task3iconMagic;

	public Transform trans_notice;

	private UILabel goldnum;
	private GameObject goldaddb;

	/// <summary>
	/// Indexed by slot-4 branch: a branch is offered only once the highest ranked index reaches its
	/// entry. Entry 0 is 0, so branch 0 always qualifies.
	/// </summary>
	private static int[] openedrandtaskid=new int[]{0,1,118,12,69,23,85,130,28,40,54,91,108,7};

	/// <summary>
	/// -1 means idle; 0 and 1 fade slot 1 out and back in; 2 and 3 do the same for slot 2.
	/// </summary>
	private int changeSt;

	// Use this for initialization
	void Start () {
		changeSt=-1;

		init();
	}

	[System.Serializable]
	public class TaskInfo{
		public string[] info;
		public int[] maxRate;
		public string[] rewardinfo;
		public int[] rewardnum;
		public bool[] isMarked;
	}

	public TaskInfo[] infos;

	public void init(){

		taskpanel=new UIPanel[5];
		label_taskinfo=new UILabel[5];
		label_rewardinfo=new UILabel[5];
		label_percentage=new UILabel[5];
		task_rate=new UISprite[5];
		receiveed_bg=new UISprite[5];
		needto=new GameObject[5];
		needword=new GameObject[5];
		ratebg=new GameObject[5];

		for(int i=0;i<5;i++){

			needto[i]=transform.Find("task"+(i+1)+"/needto").gameObject;
			needword[i]=transform.Find("task"+(i+1)+"/needword").gameObject;
			ratebg[i]=transform.Find("task"+(i+1)+"/ratebg"+(i+1)).gameObject;

			taskpanel[i]=transform.Find ("task"+(i+1)).GetComponent<UIPanel>();

			label_taskinfo[i]=transform.Find ("task"+(i+1)+"/taskinfo"+(i+1)).GetComponent<UILabel>();
			// Every per-slot lookup indexes an infos[i] array by the saved branch id, so each
			// array must be longer than any branch id stored for that slot.
			label_taskinfo[i].text=infos[i].info[GameManager.tastbranch_id[i]];
			tempinfos[i]=label_taskinfo[i].text;


			label_rewardinfo[i]=transform.Find ("task"+(i+1)+"/rewardinfo"+(i+1)).GetComponent<UILabel>();
			label_rewardinfo[i].text=infos[i].rewardnum[GameManager.tastbranch_id[i]].ToString();

			//百分号
			label_percentage[i]=transform.Find ("task"+(i+1)+"/percentage"+(i+1)).GetComponent<UILabel>();
			// Uses integer math: a rate of 3 with a target of 7 gives 300/7 = 42, so the label
			// shows 42% and the fill is 0.42. The fill is exactly 1 only when the rate reaches the
			// target.
			int percent=(GameManager.tastRate[i]*100/infos[i].maxRate[GameManager.tastbranch_id[i]]);
			label_percentage[i].text=string.Empty+percent+"%";

			//进度条
			task_rate[i]=transform.Find ("task"+(i+1)+"/rate"+(i+1)).GetComponent<UISprite>();
			task_rate[i].fillAmount=percent*1.0f/100.0f;
			//进度条满时
			if(task_rate[i].fillAmount==1.0f){
				label_percentage[i].enabled=false;
				task_rate[i].enabled=false;
			}

			if(GameManager.taskisReceive[i]){
				label_percentage[i].enabled=false;
				task_rate[i].enabled=false;
			}else{

			}

			receiveed_bg[i]=transform.Find ("task"+(i+1)+"/receiveed_bg"+(i+1)).GetComponent<UISprite>();
			// Three display states: a claimed slot shows the received background; a full but
			// unclaimed slot shows the claim prompts and ratebg; any other slot shows the bar and
			// percentage.
			if(GameManager.taskisReceive[i]){
				task_rate[i].enabled=false;
				label_percentage[i].enabled=false;
				receiveed_bg[i].enabled=true;
				needto[i].SetActive(false);
				needword[i].SetActive(false);
				ratebg[i].SetActive(false);
			}else{
				if(task_rate[i].fillAmount==1.0f){
					task_rate[i].enabled=false;
					label_percentage[i].enabled=false;
					receiveed_bg[i].enabled=false;
					needto[i].SetActive(true);
					needword[i].SetActive(true);
					ratebg[i].SetActive(true);
				}else{
					task_rate[i].enabled=true;
					label_percentage[i].enabled=true;
					receiveed_bg[i].enabled=false;
					needto[i].SetActive(false);
					needword[i].SetActive(false);
					ratebg[i].SetActive(true);
				}
			}


		}


		task3iconColck=transform.Find ("task3/imgIcon/colck").gameObject;
		task3iconFlame=transform.Find ("task3/imgIcon/flame").gameObject;
		task3iconGold=transform.Find ("task3/imgIcon/gold").gameObject;
		task3iconLb=transform.Find ("task3/imgIcon/lb").gameObject;
		task3iconMagic=transform.Find ("task3/imgIcon/magic").gameObject;
		updateTaskIcon();


		goldnum=transform.Find ("goldadd/goldnum").GetComponent<UILabel>();
		goldaddb=transform.Find ("goldadd/goldaddb").gameObject;
		UIEventListener.Get(goldaddb).onClick=click_goldaddb;
		//closeb
		closeb=transform.Find ("closeb").gameObject;
		UIEventListener.Get(closeb).onClick=click_closeb;



	}
	
	// Update is called once per frame
	void Update () {

		goldnum.text=string.Empty+GameManager.gold;

		switch(changeSt){
		case 0:
			// MoveTowards by deltaTime fades the alpha from 1 to 0 in about one second.
			taskpanel[1].alpha=Mathf.MoveTowards(taskpanel[1].alpha, 0,Time.deltaTime);
			if(taskpanel[1].alpha==0){
				// Once fully transparent, slot 1 moves to branch 1 with zero progress. init then
				// rebuilds the labels while the slot is hidden, and state 1 fades it back in.
				GameManager.taskisReceive[1]=false;
				PlayerPrefs.SetString("taskisReceive"+1,GameManager.taskisReceive[1].ToString());
				GameManager.tastbranch_id[1]=1;
				PlayerPrefs.SetInt("tastbranch_id"+1,GameManager.tastbranch_id[1]);
				GameManager.tastRate[1]=0;
				PlayerPrefs.SetInt("tastRate"+1,GameManager.tastRate[1]);
				GameManager.tastMaxRate[1]=infos[1].maxRate[GameManager.tastbranch_id[1]];
				PlayerPrefs.SetInt("tastMaxRate"+1,GameManager.tastMaxRate[1]);

				changeSt=1;

				init();
			}
			break;
		case 1:
			taskpanel[1].alpha=Mathf.MoveTowards(taskpanel[1].alpha, 1,Time.deltaTime);
			if(taskpanel[1].alpha==1){
				changeSt=-1;
			}
			break;
		case 2:
			taskpanel[2].alpha=Mathf.MoveTowards(taskpanel[2].alpha, 0,Time.deltaTime);
			if(taskpanel[2].alpha==0){
				GameManager.taskisReceive[2]=false;
				PlayerPrefs.SetString("taskisReceive"+2,GameManager.taskisReceive[2].ToString());

				// Follow-up branches come from the second half of the list. With 10 reward entries
				// the first roll picks 0 to 4 and this one picks 5 to 9, since the int form of
				// Random.Range excludes its upper bound.
				int followUpBranch=UnityEngine.Random.Range(infos[2].rewardinfo.Length/2, infos[2].rewardinfo.Length);
				GameManager.tastbranch_id[2]=followUpBranch;
				PlayerPrefs.SetInt("tastbranch_id"+2,GameManager.tastbranch_id[2]);
				GameManager.tastRate[2]=0;
				PlayerPrefs.SetInt("tastRate"+2,GameManager.tastRate[2]);
				GameManager.tastMaxRate[2]=infos[2].maxRate[GameManager.tastbranch_id[2]];
				PlayerPrefs.SetInt("tastMaxRate"+2,GameManager.tastMaxRate[2]);

				changeSt=3;

				
				init();
			}
			break;
		case 3:
			taskpanel[2].alpha=Mathf.MoveTowards(taskpanel[2].alpha, 1,Time.deltaTime);
			if(taskpanel[2].alpha==1){
				changeSt=-1;
			}
			break;
		}
		

		// Taps that hit the ratebg1 to ratebg5 colliders map to slots 0 to 4. receiveReward itself
		// refuses slots that are unfinished or already claimed.
		if(Input.GetMouseButtonUp(0)){
			Vector3 v_mouse=Input.mousePosition;
			Camera camera=GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>();
			Ray ray=camera.ScreenPointToRay(v_mouse);
			RaycastHit[] hits=Physics.RaycastAll(ray, 100.0f);
			foreach (RaycastHit hit in hits) { 
				string target_name=hit.transform.gameObject.name;
				if(target_name.CompareTo("ratebg1")==0){
					receiveReward(0);
				}else if(target_name.CompareTo("ratebg2")==0){
					receiveReward(1);
				}else if(target_name.CompareTo("ratebg3")==0){
					receiveReward(2);
				}else if(target_name.CompareTo("ratebg4")==0){
					receiveReward(3);
				}else if(target_name.CompareTo("ratebg5")==0){
					receiveReward(4);
				}
			} 
		}

		// Escape and the close button both refresh the task badge before destroying the panel.
		if(Input.GetKeyDown(KeyCode.Escape)){
			updateClose();
			Destroy(gameObject);
		}



	}

	void click_goldaddb(GameObject g){
		GameShop.instance.toShow();
	}

	void click_closeb(GameObject g){
		updateClose();
		Destroy(gameObject);
	}

	public static void updateTaskRate(int task_id, int tastbranch_id){

		// Progress counts only once isRanked[4] is set. Calls for a branch other than the slot's
		// current one, or for a slot already at its target, are ignored.
		if(GameManager.isRanked[4]==false) return;

		if(GameManager.tastRate[task_id]==GameManager.tastMaxRate[task_id] || tastbranch_id!=GameManager.tastbranch_id[task_id]) return;

		GameManager.tastRate[task_id]++;
		PlayerPrefs.SetInt("tastRate"+task_id,GameManager.tastRate[task_id]);

		// Clamps the rate to the target and, on completion, reports condition 31 to Achievement2.
		// Condition 30 also needs slot 1 on a follow-up branch, slot 2 on a branch above 4, and
		// every slot at its target.
		if(GameManager.tastRate[task_id]>=GameManager.tastMaxRate[task_id]){
			GameManager.tastRate[task_id]=GameManager.tastMaxRate[task_id];
			PlayerPrefs.SetInt("tastRate"+task_id,GameManager.tastRate[task_id]);

			Achievement2.addcondition(31,1,false);

			if(GameManager.tastbranch_id[1]>0 && GameManager.tastbranch_id[2]>4){

				bool isDone=true;

				for(int i=0;i<GameManager.tastRate.Length;i++){
					if(GameManager.tastRate[i]!=GameManager.tastMaxRate[i]){
						isDone=false;
					}
				}

				if(isDone){
					Achievement2.addcondition(30,1,false);
				}

			}

		}

	}

	public static int getCompleteTaskNum(){
		int num=0;
		for(int i=0;i<GameManager.taskisReceive.Length;i++){
			// The max>0 test skips slots whose arrays were just zeroed, where a rate of 0 equals a
			// target of 0.
			if(GameManager.taskisReceive[i]==false && GameManager.tastRate[i]==GameManager.tastMaxRate[i] && GameManager.tastMaxRate[i]>0){
				num++;
			}
		}
		return num;
	}

	private void receiveReward(int i){

		if(GameManager.taskisReceive[i]) return;

		if(task_rate[i].fillAmount!=1.0f) return;

		switch(i){
		// Slot 2's reward type repeats every five branches, so branch 0 and its follow-up 5 both
		// give lb items; updateTaskIcon uses the same pairing. The other slots pay gold.
		case 0: case 1: case 3: case 4:
			GameManager.addGold(infos[i].rewardnum[GameManager.tastbranch_id[i]]);
			break;
		case 2:
			switch(GameManager.tastbranch_id[i]){
			case 0: case 5:
				GameManager.itemnum_lb+=infos[i].rewardnum[GameManager.tastbranch_id[i]];
				PlayerPrefs.SetInt("itemnum_lb",GameManager.itemnum_lb);
				break;
			case 1: case 6:
				GameManager.itemnum_flame+=infos[i].rewardnum[GameManager.tastbranch_id[i]];
				PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
				break;
			case 2: case 7:
				GameManager.itemnum_magic+=infos[i].rewardnum[GameManager.tastbranch_id[i]];
				PlayerPrefs.SetInt("itemnum_magic",GameManager.itemnum_magic);
				break;
			case 3: case 8:
				GameManager.timeclocknum+=infos[i].rewardnum[GameManager.tastbranch_id[i]];
				PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
				break;
			case 4: case 9:
				GameManager.addGold(infos[i].rewardnum[GameManager.tastbranch_id[i]]);
				break;
			}
			
			
			break;
		}
		
		receiveed_bg[i].enabled=true;
		
		task_rate[i].enabled=false;
		
		// The claimed flag must be set before toChangeReplaceTask runs, because that method checks
		// it.
		GameManager.taskisReceive[i]=true;

		label_percentage[i].enabled=false;

		needto[i].SetActive(false);
		needword[i].SetActive(false);
		ratebg[i].SetActive(false);

		Transform pfb_notice=(Transform)Instantiate(trans_notice);
		pfb_notice.parent=transform;
		Notice n=pfb_notice.GetComponent<Notice>();
		// The message is the reward name, then "x", then the amount.
		n.toShow(infos[i].rewardinfo[GameManager.tastbranch_id[i]]+"x"+infos[i].rewardnum[GameManager.tastbranch_id[i]]);


		PlayerPrefs.SetString("taskisReceive"+i,GameManager.taskisReceive[i].ToString());

		toChangeReplaceTask(i);
		updateTaskIcon();

	}

	public void startNewTask(){


		// Calls on the same day keep the saved progress.
		if(GameManager.getNowDays() == GameManager.lasttimes)
			return;

		// The fresh arrays start at zero, so slots 0, 1 and 3 always begin on branch 0.
		GameManager.tastRate=new int[5];
		GameManager.tastMaxRate=new int[5];
		GameManager.taskisReceive=new bool[5];
		GameManager.tastbranch_id=new int[5];

		// Ends as the highest index with isRanked true, or 0 if none is set.
		int maxRankedIndex=0;

		for(int i=0;i<GameManager.isRanked.Length;i++){
			if(GameManager.isRanked[i]){
				maxRankedIndex=i;
			}
		}

		ArrayList al=new ArrayList();
		for(int i=0;i<infos[4].info.Length;i++){
			// Example: with maxRankedIndex 20, the entries 0, 1, 12 and 7 qualify, so branches 0,
			// 1, 3 and 13 are the candidates.
			if(maxRankedIndex>=openedrandtaskid[i]){
				al.Add(i);
			}
		}
		
		int getid=(int)al[UnityEngine.Random.Range(0, al.Count)];
		GameManager.tastbranch_id[4]=getid;
		GameManager.tastMaxRate[4]=infos[4].maxRate[getid];

		int firstBranch=UnityEngine.Random.Range(0, infos[2].rewardinfo.Length/2);
		GameManager.tastbranch_id[2]=firstBranch;

		// Also rewrites slot 4's target with the same value, then saves all four fields of every
		// slot.
		for(int i=0; i<GameManager.tastMaxRate.Length; i++){
			GameManager.tastMaxRate[i]=infos[i].maxRate[GameManager.tastbranch_id[i]];

			PlayerPrefs.SetInt("tastbranch_id"+i,GameManager.tastbranch_id[i]);
			PlayerPrefs.SetInt("tastRate"+i,GameManager.tastRate[i]);
			PlayerPrefs.SetInt("tastMaxRate"+i,GameManager.tastMaxRate[i]);
			PlayerPrefs.SetString("taskisReceive"+i,GameManager.taskisReceive[i].ToString());
		}

	}

	/**
	 * 
	 * 任务3会变的连接变图标的更新函数
	 * 
	 * */
	private void updateTaskIcon(){
		switch(GameManager.tastbranch_id[2]){
		case 0: case 5:
			task3iconColck.SetActive(false);
			task3iconFlame.SetActive(false);
			task3iconGold.SetActive(false);
			task3iconLb.SetActive(true);
			task3iconMagic.SetActive(false);
			break;
		case 1: case 6:
			task3iconColck.SetActive(false);
			task3iconFlame.SetActive(true);
			task3iconGold.SetActive(false);
			task3iconLb.SetActive(false);
			task3iconMagic.SetActive(false);
			break;
		case 2: case 7:
			task3iconColck.SetActive(false);
			task3iconFlame.SetActive(false);
			task3iconGold.SetActive(false);
			task3iconLb.SetActive(false);
			task3iconMagic.SetActive(true);
			break;
		case 3: case 8:
			task3iconColck.SetActive(true);
			task3iconFlame.SetActive(false);
			task3iconGold.SetActive(false);
			task3iconLb.SetActive(false);
			task3iconMagic.SetActive(false);
			break;
		case 4: case 9:
			task3iconColck.SetActive(false);
			task3iconFlame.SetActive(false);
			task3iconGold.SetActive(true);
			task3iconLb.SetActive(false);
			task3iconMagic.SetActive(false);
			break;
		}
	}

	/**
	 * 
	 * 通知该更替掉的任务
	 * 
	 * */
	private void toChangeReplaceTask(int i){
		// Only one swap runs at a time; a claim made during a fade starts no swap.
		if(changeSt!=-1) return;
		if(GameManager.taskisReceive[1] && GameManager.tastbranch_id[1]==0 && i==1){
			changeSt=0;
		}
		if(GameManager.taskisReceive[2] && GameManager.tastbranch_id[2]<5 && i==2){
			changeSt=2;
		}
	}

	private void changeReplaceTask(){
		
	}

	void updateClose(){

		// State 1 is bumped to 2 and saved, so this clear happens only once. The badge is then set
		// to the count of finished unclaimed tasks, or cleared when there are none.
		if(GameManager.openFunctionSt[1]==1){
			RankSceneManager.instance.setNewTaskb(string.Empty);
			GameManager.openFunctionSt[1]=2;
			PlayerPrefs.SetInt("openFunctionSt1",GameManager.openFunctionSt[1]);
		}

		int overNum=getCompleteTaskNum();

		if(overNum>0){
			RankSceneManager.instance.setNewTaskb(string.Empty+overNum);
		}else{
			RankSceneManager.instance.setNewTaskb(string.Empty);
		}

	}


}
