/*
 * Builds and runs the achievement screen. On Start it copies the inspector-set AchievementInfo
 * entries into static name and maximum tables, hides the panel, and instantiates four pages of ten
 * tiles each, laid out in rows of 2, 3 and 5, with one reward icon per row. Tile progress is read
 * once from the static rate_add array, so loadAchievement must run before Start for saved values
 * to show. toShow activates the panel and starts a UniversalScale animation. Update drives that
 * animation, hides the panel when the leave animation ends, and on mouse release raycasts to show
 * a tile's text or trigger a reward.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("MyGame/GameInterface/Achievement")]
public class Achievement : MonoBehaviour
{
	public static Achievement instance;
	private UniversalScale us_achievement;
	private GameObject backb;//back按钮，返回初始界面
	public Transform trans_achb;//achb的模型
	public Transform trans_achb_bg;//achb_bg的模型
	public Transform trans_achreward;//achreward的模型
	public GameObject prefabhui;
	public GameObject prefabbai;
	private GameObject bai;//用于标识所有成就下的鱼有几种
	private UILabel label_achsname;//显示图鉴类型名
	private UISprite ui_achsnameicon;//图鉴类型名旁的图标

	public AchievementInfo[] info;

	[System.Serializable]
	public class AchievementInfo
	{
		public string name;
		public string description;
		public int maxRate=10;
	}
	public string[] achsname;//成就列表的名字

	private ArrayList achslist;//成就列表
	private ArrayList achRewardList;//成就奖励列表
	//成就——鱼的积分情况，已获取值
	public static int[] rate_add=new int[40]; 	
	//成就的总分数
	private static int[] max_rateadd=new int[40];
	//成就名字
	private static string[] name_rateadd=new string[40];
	//成就是否全部达成
	public static bool[] isached=new bool[40];
	/// <summary>
	/// There is one flag per reward icon, 4 pages × 3 rows, indexed the same as the fourth argument
	/// passed to AchReward.updateRate.
	/// </summary>
	public static bool[] isRewarded=new bool[12];

	public static void loadAchievement()
	{
		for(int i=0;i<rate_add.Length;i++)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so achievements that were never
			// saved start at zero.
			rate_add[i]=PlayerPrefs.GetInt("achrate_add"+i);
		}
		for(int i=0;i<isached.Length;i++)
		{
			string temp=PlayerPrefs.GetString("isached"+i);
			// A missing key yields an empty string, which bool.Parse would reject, so such entries
			// keep their current value.
			if(temp.CompareTo(string.Empty)!=0)
			{
				isached[i]=bool.Parse(temp);
			}
		}
		for(int i=0;i<isRewarded.Length;i++)
		{
			string temp=PlayerPrefs.GetString("achisRewarded"+i);
			if(temp.CompareTo(string.Empty)!=0)
			{
				isRewarded[i]=bool.Parse(temp);
			}
		}
	}
	
	public static void updateAchRate(int id,int rate)
	{
	}
	void Awake()
	{
		instance=this;
	}
	
	// Use this for initialization
	void Start ()
	{
		Globe.ListPanel=transform.Find("achbs").gameObject;
		backb=transform.Find("backb").gameObject;
		UIEventListener.Get(backb).onClick=onClick_backb;
		label_achsname=transform.Find("achsname").GetComponent<UILabel>();
		ui_achsnameicon=transform.Find("achsnameicon").GetComponent<UISprite>();

		// oneAchievementbs reads info up to index 39 (page 3, tile 9), so info is expected to hold
		// 40 entries, matching the 40-slot static tables.
		for(int i=0;i<info.Length;i++)
		{
			max_rateadd[i]=info[i].maxRate;
			name_rateadd[i]=info[i].name;
		}

		gameObject.SetActive(false);

		initAchievementb();
	}
	//初始化成就界面,分为2个阶段：1.实例化Achievementb的预设 2.设置每个成就的进度
	private void initAchievementb()
	{
		achRewardList=new ArrayList();
		achslist=new ArrayList();

		// Each pass builds one page and its page dot at x = -50 + i*30, giving dots at -50, -20,
		// 10 and 40.
		for(int i=0;i<4;i++)
		{
			oneAchievementbs(i);
			GameObject hui=(GameObject)Instantiate(this.prefabhui);
			hui.transform.parent=transform;
			hui.transform.localPosition=new Vector3(-50+i*30,-550,0);
			hui.transform.localScale=new Vector3(30,30,1);
			hui.GetComponent<UISprite>().depth=450;
		}
		Globe.list_count=3;
		// 720 matches the page spacing index_x used in oneAchievementbs.
		Globe.list_offset=720;
		Globe.list_currentIndex=0;

		// The marker is created once. setBaiPos places it each frame over the current page's dot,
		// at depth 451 so it draws above the dots' 450.
		bai=(GameObject)Instantiate(prefabbai);
		bai.GetComponent<UISprite>().depth=451;

		updateAchsRate();
	}
	private void updateAchsRate()
	{
		// Both tables are indexed by reward number, page*3 + row (0..11), and are passed unchanged
		// to AchReward.updateRate.
		int[] tempRewardlevel={1,0,0,0,0,0,3,0,0,1,0,1};
		int[] tempRewardscore={1,1000,2000,500,1000,2000,3,1500,2500,1,500,5};
		for(int i=0;i<4;i++)
		{
			int rewardscore=0;		//这组成就最大分为多少分
			int addscore=0;				//这组成就已获得的分数
			// achRewardList holds three rewards per page in build order, and achslist holds ten
			// tiles per page, with rows spanning tiles 0-1, 2-4 and 5-9 offset by i*10. For
			// example, page 2 row 3 sums tiles 25..29 and feeds reward 8.
			AchReward temp=(AchReward)achRewardList[0+i*3];//achreward是这组成就(比如：铜牌)的奖励图标
			for(int j=0+i*10;j<2+i*10;j++)
			{
				Achievementb temp2=(Achievementb)achslist[j];	//achb是这组成就里面的一个成就
				// The sum uses the tile's rate as read back after updateRate, not rate_add
				// directly.
				temp2.updateRate(rate_add[j]);
				rewardscore+=temp2.maxRate;
				addscore+=temp2.rate;
			}
			temp.init(rewardscore);
			temp.updateRate(addscore,tempRewardlevel[0+i*3],tempRewardscore[0+i*3],0+i*3);

			addscore=0;
			rewardscore=0;
			temp=(AchReward)achRewardList[1+i*3];
			for(int j=2+i*10;j<5+i*10;j++)
			{
				Achievementb temp2=(Achievementb)achslist[j];
				temp2.updateRate(rate_add[j]);
				rewardscore+=temp2.maxRate;
				addscore+=temp2.rate;
			}
			temp.init(rewardscore);
			temp.updateRate(addscore,tempRewardlevel[1+i*3],tempRewardscore[1+i*3],1+i*3);

			addscore=0;
			rewardscore=0;
			temp=(AchReward)achRewardList[2+i*3];
			for(int j=5+i*10;j<10+i*10;j++)
			{
				Achievementb temp2=(Achievementb)achslist[j];
				temp2.updateRate(rate_add[j]);
				rewardscore+=temp2.maxRate;
				addscore+=temp2.rate;
			}
			temp.init(rewardscore);
			temp.updateRate(addscore,tempRewardlevel[2+i*3],tempRewardscore[2+i*3],2+i*3);
		}
	}
	//根据类型设置标志点
	private void setBaiPos()
	{
		bai.transform.parent=transform;
		// The x formula matches the page dots, and z = -10 places the marker in front of them.
		bai.transform.localPosition=new Vector3(-50+Globe.list_currentIndex*30,-550,-10);
		bai.transform.localScale=new Vector3(18,18,0);

		// achsname needs an entry for every page index, and the same string serves as both the
		// sprite name and the label text.
		ui_achsnameicon.spriteName=achsname[Globe.list_currentIndex];
		label_achsname.text=achsname[Globe.list_currentIndex];
	}
	//实例化成就预设，实例化某一类成就（共4类）
	private void oneAchievementbs(int index)
	{
		float index_x=720;								//每类成就之间的x间隔
		float descri_x=90;							//两列成就之间的水平距离
		float descri_y=146;							//两行成就之间垂直距离
		float baseX=-280;//左侧初始位置
		float baseY=210;							//成就列表的初始高度
		for(int i=0;i<3;i++)									//achreward
		{

			// Rewards sit at x = 240 + index*720, one per row, stepping down by 146.
			Transform tempAchReward=(Transform)Instantiate(trans_achreward);
			tempAchReward.parent=transform.Find("achbs").transform;
			tempAchReward.localScale=new Vector3(1,1,1);
			tempAchReward.localPosition=new Vector3(240+index*index_x,baseY-descri_y*i);

			AchReward temp=tempAchReward.GetComponent<AchReward>();
			achRewardList.Add(temp);
		}
		
		// Every tile is created twice at the same position, as a foreground achb and a background
		// achb_bg. Only the achb copies enter achslist, so an achslist index equals the info
		// index.
		for(int i=0;i<2;i++)													//achb
		{
			// x = -280 + 90*i + 720*index; for example, page 1 tile 2 lands at -280 + 90 + 720 =
			// 530.
			addAchb(trans_achb,Achievementb.Type.achb,
			        info[i+10*index].name,info[i+10*index].description,info[i+10*index].maxRate,new Vector3(baseX+descri_x*i+index*index_x,baseY,0));
			addAchb(trans_achb_bg,Achievementb.Type.achb_bg,
			        info[i+10*index].name,info[i+10*index].description,info[i+10*index].maxRate,new Vector3(baseX+descri_x*i+index*index_x,baseY,0));
		}
		for(int i=0;i<3;i++)
		{
			addAchb(trans_achb,Achievementb.Type.achb,
			        info[i+2+10*index].name,info[i+2+10*index].description,info[i+2+10*index].maxRate,new Vector3(baseX+descri_x*i+index*index_x,baseY-descri_y,0));
			addAchb(trans_achb_bg,Achievementb.Type.achb_bg,
			        info[i+2+10*index].name,info[i+2+10*index].description,info[i+2+10*index].maxRate,new Vector3(baseX+descri_x*i+index*index_x,baseY-descri_y,0));
		}
		for(int i=0;i<5;i++)
		{
			
			addAchb(trans_achb,Achievementb.Type.achb,
			        info[i+5+10*index].name,info[i+5+10*index].description,info[i+5+10*index].maxRate,new Vector3(baseX+descri_x*i+index*index_x,baseY-descri_y*2,0));
			addAchb(trans_achb_bg,Achievementb.Type.achb_bg,
			        info[i+5+10*index].name,info[i+5+10*index].description,info[i+5+10*index].maxRate,new Vector3(baseX+descri_x*i+index*index_x,baseY-descri_y*2,0));
		}
	}

	private void addAchb(Transform achb,Achievementb.Type type,string name,string text,int maxRate,Vector3 pos)
	{
		Transform temp=(Transform)Instantiate(achb);
		temp.parent=transform.Find("achbs").transform;
		temp.localPosition=pos;
		temp.localScale=new Vector3(95,85,0);

		Achievementb temp2=temp.GetComponent<Achievementb>();
		temp2.initAchievementb(name,text,type,maxRate);
		if(type==Achievementb.Type.achb)
		{
			achslist.Add(temp2);
		}
	}
	
	//推出游戏界面特效
	void onClick_backb(GameObject g)
	{
		// This starts the leave animation; Update deactivates the panel once isLeaveOver reports
		// it finished.
		us_achievement.toLeave();
	}
	
	public void toShow()
	{
		gameObject.SetActive(true);
		us_achievement=new UniversalScale(transform,
		                                  1,0,1,1,5);
	}
	
	public bool isShow()
	{
		return gameObject.activeSelf;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// us_achievement stays null until the first toShow.
		if(us_achievement!=null)
		{
			us_achievement.upDateScale();
			if(us_achievement.isLeaveOver())
			{
				gameObject.SetActive(false);
			}
		}
		if(Input.GetMouseButtonUp(0))//显示文字
		{
			// A release that ends a drag is ignored, so scrolling a page does not select a tile.
			if(Move.instance.isOnDraging()==false)
			{
				Vector3 temp=Input.mousePosition;
				Camera ca = GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>();
				Ray ray = ca.ScreenPointToRay(temp);
				// RaycastAll returns every hit within 100 units, so overlapping achb and achb_bg
				// colliders are both handled. The name label is set for either type, but the
				// description only for achb.
				RaycastHit[] hits = Physics.RaycastAll(ray,100);
				foreach (RaycastHit hit in hits)
				{
					
					if(hit.transform.gameObject.CompareTag("achb"))
					{
						Achievementb temp2=hit.transform.gameObject.GetComponent<Achievementb>();
						UILabel achname=transform.Find("achname").GetComponent<UILabel>();
						achname.text=temp2.achname;
						if(temp2.m_type==Achievementb.Type.achb)
						{
							UILabel achtext=transform.Find("achtext").GetComponent<UILabel>();
							// The displayed text is the description followed by "。完成度：" and
							// rate/maxRate, for example "…。完成度：3/10".
							achtext.text=temp2.achtext+"。完成度："+temp2.rate+"/"+temp2.maxRate;
						}
						
					}
					else if(hit.transform.gameObject.CompareTag("AchReward"))
					{
						AchReward achReward=hit.transform.gameObject.GetComponent<AchReward>();
						achReward.achReward();
					}
				}
			}
		}
		// The marker and page title are refreshed every frame to follow Globe.list_currentIndex.
		setBaiPos();
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape starts the same leave animation as the back button.
			us_achievement.toLeave();
		}
	}
}
