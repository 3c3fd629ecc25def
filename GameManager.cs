/*
 * Holds two roles in one class. The static half is the save game and the meta rules: every field
 * is read back by loadGameData and written to PlayerPrefs as it changes, and the strength refill
 * and boss lock are measured against nowMills. The instance half runs the level scene. Update sets
 * up the level once, pins the three-jelly queue to the gun, and steps JellysData. It then handles
 * item taps and aiming input, and watches for running out of steps. toShootJelly launches the
 * loaded jelly and snapshots the board and queue for backLastStep; updateShootJelly then waits for
 * the jelly to stop or vanish, and toShootOver reloads and hands the landed jelly to JellysData.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Static half: the save game and the meta-game rules, used from every scene. Everything here is
/// static, survives scene loads, and is read back from PlayerPrefs by loadGameData.
/// Instance half: the shooting controller of the level scenes (gamescene*). It starts the level,
/// keeps the shot queue on the gun, turns the player's press into Gun's shot, launches the shot and
/// hands it to JellysData once it has landed.
/// </summary>
public class GameManager : MonoBehaviour {

	//平台开关：安卓版，支付走计费插件
	public const bool PLATFORM_ANDROID=true;
	//推送插件
	public const bool TUISONG_ANDROID=true;
	//死亡时先弹出礼包推送
	public const bool TUISONG_FUHUO=true;

	//金币与道具
	public static int gold;
	/// <summary>
	/// Stock of the lb, flame and magic items; with timeclocknum these are the ids 0 to 3 that
	/// payItem spends before falling back to gold.
	/// </summary>
	public static int itemnum_lb;
	public static int itemnum_flame;
	public static int itemnum_magic;
	public static int timeclocknum;
	/// <summary>
	/// When this is zero, updateNoSteps chooses between the revive interface and a gift-pack push.
	/// </summary>
	public static int fuHuoDrugNum;
	/// <summary>
	/// An absent key loads as true, so a fresh save counts as never having revived.
	/// </summary>
	public static bool isFirstfuhuo=true;
	// In-level gold price of one use of lb, flame, magic and clock: a fifth of GameUi.itembuygold's
	// 5-pack price.
	public static int[] itemusegold=new int[]{400,190,285,190};
	//道具强化等级，从0开始，显示时加1
	public static int[] itemuprate=new int[5];
	/// <summary>
	/// Loaded in the same loop as itemuprate, so both arrays must keep the same length.
	/// </summary>
	public static bool[] isopeneditem=new bool[5];
	/// <summary>
	/// Entry 2 decides whether the third queued jelly is shown at all.
	/// </summary>
	public static bool[] isUpGun=new bool[3];
	// GameUi.updateItem prices the magic crystal (isUpGun[2]) at 1200; the other two take the same.
	public static int[] upGunGold=new int[]{1200,1200,1200};
	public static string[] itemName=new string[]{"破坏弹","火焰果","魔法葡萄","魔法炮"};

	//体力
	public static int strength=5;
	/// <summary>
	/// Read before strength in loadGameData, because a fresh save starts strength at this value.
	/// </summary>
	public static int strengthMax=5;
	/// <summary>
	/// tiliMin and tiliSec are only a countdown for display, recomputed by updateTiliTime; they
	/// read 15:00 whenever strength is full.
	/// </summary>
	public static int tiliMin=15;
	public static int tiliSec;
	// Start of the current 15-minute refill period, in ms since 1970 like bosslockmills.
	public static double tilimills;
	/// <summary>
	/// 900,000 ms per strength point.
	/// </summary>
	const double TILI_MILLS=15*60*1000;

	//日期、签到、礼包
	public static int lasttimes;
	public static bool got;
	public static int qdday;
	public static bool[] isqd=new bool[8];
	public static int vip;
	public static int chaozhi;
	public static int chaozhi_mark;
	public static bool isopenwelfareb;
	// 9 resets after the purchase day give the 10 days of ItemShop's red packet.
	public static int receiveWelfarenum=9;
	public static bool isReceiveWelfare;
	/// <summary>
	/// An absent key loads as -1 for both push flags.
	/// </summary>
	public static int isPush_libao1=-1;
	public static int isPush_libao2=-1;
	public static int huodong_valid=1;
	public static int today_huodong;
	/// <summary>
	/// Drawn again from 0 to 15 by updateLastTimes on each new day.
	/// </summary>
	public static int specialsTagID;
	public static int exhaustion_num;

	//关卡进度，130为RankData的关卡数
	public static bool[] isRanked=new bool[130];
	/// <summary>
	/// Never saved; loadGameData rebuilds it from isRanked.
	/// </summary>
	public static Rankbutton.State[] rankbuttons_st=new Rankbutton.State[130];
	public static int[] rankHighScore=new int[130];
	public static int[] rankMaxStarScore=new int[130];
	/// <summary>
	/// An absent key loads as -1, which marks a level with no recorded difficulty.
	/// </summary>
	public static int[] rankDifficulty=new int[130];
	/// <summary>
	/// Losses per level. updateLoseGameNum counts them up, and updateGlobalDifficulty reads the
	/// current level's count.
	/// </summary>
	public static int[] loseGameNum=new int[130];
	/// <summary>
	/// initLevel copies the current level's entry into tookingGold.
	/// </summary>
	public static int[] tookGoldNum=new int[130];
	// Clearing rank masterOpenRank[i] opens master level i: the eleven thresholds of RankData.
	public static int[] masterOpenRank=RankData.masterRankPonit;
	public static int[] masterRankMark=new int[11];
	// Boss levels, shown as 9,25,37,55,71,86 (RankSceneManager.nextRank); 36 and 70 are locked.
	public static int[] bossrankid=new int[]{8,24,36,54,70,85};
	// Time-mode levels: the ranks MainCamera gives an empty branch of their own, bosses and the
	// first eight levels left out.
	public static int[] fastModeid=new int[]{13,30,43,66};
	/// <summary>
	/// Loaded key by key for all 71 entries, like teachingMark.
	/// </summary>
	public static int[] bosslockedmark=new int[71];
	/// <summary>
	/// Start of the 24-hour boss lock. An absent key loads as 0, so isOpenBossLock is true on a
	/// fresh save.
	/// </summary>
	public static double bosslockmills;
	/// <summary>
	/// 86,400,000 ms.
	/// </summary>
	const double BOSSLOCK_MILLS=24*60*60*1000;

	//难度：0难 1普通 2、3简单
	public static int globalDifficulty=1;
	/// <summary>
	/// Kept apart from globalDifficulty; updateGlobalDifficulty moves only the one chosen by its
	/// isBoss argument.
	/// </summary>
	public static int globalDifficulty_boss=1;

	//成就计数
	public static int frequency_Clearance_dif;
	public static int frequency_Clearance_s1;
	public static int frequency_Clearance_s2;
	public static int frequency_Clearance_s3;
	public static int frequency_Clearance_s4;
	public static int frequency_Clearance_s5;
	public static int frequency_sceneObstacle;
	public static int hitfrequency_ice;
	public static int hitfrequency_box;
	public static int hitfrequency_star;
	public static int hitfrequency_imp;
	public static int loseGamefrequency;

	//任务、功能开启、教学
	public static int[] tastbranch_id=new int[5];
	/// <summary>
	/// Five tasks. Each item or clock use passes tastbranch_id[1] to Task.updateTaskRate.
	/// </summary>
	public static int[] tastRate=new int[5];
	public static int[] tastMaxRate=new int[5];
	public static bool[] taskisReceive=new bool[5];
	public static int[] openFunctionSt=new int[3];
	public static bool[] teachingMark=new bool[71];

	//设置
	public static bool effSwitch=true;
	/// <summary>
	/// An absent key loads as 1.
	/// </summary>
	public static float volume=1;

	/// <summary>
	/// Reads back every key the game writes. lasttimes keeps the stored day, so a launch on a new
	/// day still finds getNowDays() != lasttimes.
	/// </summary>
	public static void loadGameData(){
		// GetInt without a default returns 0 for an absent key, which is the starting value for
		// counters and stocks.
		gold=PlayerPrefs.GetInt("gold");
		itemnum_lb=PlayerPrefs.GetInt("itemnum_lb");
		itemnum_flame=PlayerPrefs.GetInt("itemnum_flame");
		itemnum_magic=PlayerPrefs.GetInt("itemnum_magic");
		timeclocknum=PlayerPrefs.GetInt("timeclocknum");
		fuHuoDrugNum=PlayerPrefs.GetInt("fuHuoDrugNum");
		isFirstfuhuo=loadBool("isFirstfuhuo",true);
		for(int i=0;i<itemuprate.Length;i++){
			itemuprate[i]=PlayerPrefs.GetInt("itemuprate"+i);
			isopeneditem[i]=loadBool("isopeneditem"+i,false);
		}
		for(int i=0;i<isUpGun.Length;i++){
			isUpGun[i]=loadBool("isUpGun"+i,false);
		}

		// Must run before the strength line, whose default depends on it.
		strengthMax=PlayerPrefs.GetInt("strengthMax",5);
		strength=PlayerPrefs.GetInt("strength",strengthMax);
		// With no saved time, the refill period starts at load.
		tilimills=loadDouble("tilimills",nowMills());

		// An absent key gives day 0, so the first updateLastTimes call counts as a new day.
		lasttimes=(int)loadDouble("lasttimes",0);
		qdday=PlayerPrefs.GetInt("qdday");
		for(int i=0;i<isqd.Length;i++){
			isqd[i]=loadBool("isqd"+i,false);
		}
		// vip and chaozhi are stored as number strings and truncated here.
		vip=(int)loadDouble("vip",0);
		chaozhi=(int)loadDouble("chaozhi",0);
		chaozhi_mark=PlayerPrefs.GetInt("chaozhi_mark");
		isopenwelfareb=loadBool("isopenwelfareb",false);
		receiveWelfarenum=PlayerPrefs.GetInt("receiveWelfarenum",9);
		isReceiveWelfare=loadBool("isReceiveWelfare",false);
		isPush_libao1=PlayerPrefs.GetInt("isPush_libao1",-1);
		isPush_libao2=PlayerPrefs.GetInt("isPush_libao2",-1);
		huodong_valid=PlayerPrefs.GetInt("huodong_valid",1);
		today_huodong=PlayerPrefs.GetInt("today_huodong");
		specialsTagID=PlayerPrefs.GetInt("specialsTagID");
		exhaustion_num=PlayerPrefs.GetInt("exhaustion_num");

		for(int i=0;i<isRanked.Length;i++){
			isRanked[i]=loadBool("isRanked"+i,false);
			rankHighScore[i]=PlayerPrefs.GetInt("rankHighScore"+i);
			rankMaxStarScore[i]=PlayerPrefs.GetInt("rankMaxStarScore"+i);
			rankDifficulty[i]=PlayerPrefs.GetInt("rankDifficulty"+i,-1);
			loseGameNum[i]=PlayerPrefs.GetInt("loseGameNum"+i);
			tookGoldNum[i]=PlayerPrefs.GetInt("tookGoldNum"+i);
		}
		//按钮状态不保存，由通关记录重建
		for(int i=0;i<rankbuttons_st.Length;i++){
			// Example: isRanked T,T,F,F gives Ranked, Ranked, Ranking, Locked. The i==0 test comes
			// first, so isRanked[-1] is never read.
			if(isRanked[i]){
				rankbuttons_st[i]=Rankbutton.State.Ranked;
			}else if(i==0||isRanked[i-1]){
				rankbuttons_st[i]=Rankbutton.State.Ranking;
			}else{
				rankbuttons_st[i]=Rankbutton.State.Locked;
			}
		}
		for(int i=0;i<masterRankMark.Length;i++){
			masterRankMark[i]=PlayerPrefs.GetInt("masterRankMark"+i);
		}
		for(int i=0;i<bosslockedmark.Length;i++){
			bosslockedmark[i]=PlayerPrefs.GetInt("bosslockedmark"+i);
		}
		bosslockmills=loadDouble("bosslockmills",0);

		globalDifficulty=PlayerPrefs.GetInt("globalDifficulty",1);
		globalDifficulty_boss=PlayerPrefs.GetInt("globalDifficulty_boss",1);

		frequency_Clearance_dif=PlayerPrefs.GetInt("frequency_Clearance_dif");
		frequency_Clearance_s1=PlayerPrefs.GetInt("frequency_Clearance_s1");
		frequency_Clearance_s2=PlayerPrefs.GetInt("frequency_Clearance_s2");
		frequency_Clearance_s3=PlayerPrefs.GetInt("frequency_Clearance_s3");
		frequency_Clearance_s4=PlayerPrefs.GetInt("frequency_Clearance_s4");
		frequency_Clearance_s5=PlayerPrefs.GetInt("frequency_Clearance_s5");
		frequency_sceneObstacle=PlayerPrefs.GetInt("frequency_sceneObstacle");
		hitfrequency_ice=PlayerPrefs.GetInt("hitfrequency_ice");
		hitfrequency_box=PlayerPrefs.GetInt("hitfrequency_box");
		hitfrequency_star=PlayerPrefs.GetInt("hitfrequency_star");
		hitfrequency_imp=PlayerPrefs.GetInt("hitfrequency_imp");
		loseGamefrequency=PlayerPrefs.GetInt("loseGamefrequency");

		for(int i=0;i<tastbranch_id.Length;i++){
			tastbranch_id[i]=PlayerPrefs.GetInt("tastbranch_id"+i);
			tastRate[i]=PlayerPrefs.GetInt("tastRate"+i);
			tastMaxRate[i]=PlayerPrefs.GetInt("tastMaxRate"+i);
			taskisReceive[i]=loadBool("taskisReceive"+i,false);
		}
		for(int i=0;i<openFunctionSt.Length;i++){
			openFunctionSt[i]=PlayerPrefs.GetInt("openFunctionSt"+i);
		}
		for(int i=0;i<teachingMark.Length;i++){
			teachingMark[i]=loadBool("teachingMark"+i,false);
		}

		effSwitch=loadBool("effSwitch",true);
		volume=PlayerPrefs.GetFloat("volume",1);

		Achievement.loadAchievement();
		//离线期间的体力恢复
		updateTiliTime();
	}

	// Bools are saved as "True"/"False"; an absent key keeps the default.
	static bool loadBool(string key,bool def){
		// GetString returns an empty string for an absent key. bool.Parse accepts "True"/"False"
		// in any case and throws on other text.
		string str=PlayerPrefs.GetString(key);
		if(str==string.Empty){
			return def;
		}
		return bool.Parse(str);
	}

	// Days and times are saved as number strings.
	static double loadDouble(string key,double def){
		// Anything that does not parse as a number throws here.
		string str=PlayerPrefs.GetString(key);
		if(str==string.Empty){
			return def;
		}
		return double.Parse(str);
	}

	static double nowMills(){
		// Local time minus 1970-01-01. tilimills and bosslockmills both use this base, so their
		// differences are consistent with each other.
		return DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalMilliseconds;
	}

	public static void addGold(int num){
		// A negative num spends gold. The total is saved at once, with no floor at zero.
		gold+=num;
		PlayerPrefs.SetInt("gold",gold);
	}

	//今天是1970年起的第几天（本地时间）
	public static int getNowDays(){
		// Truncated. For example, 19000.7 days gives day 19000, so the day changes at local
		// midnight.
		return (int)DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalDays;
	}

	/// <summary>
	/// True when a new day began since lasttimes; the caller then writes lasttimes. Today's offer
	/// and discount are drawn here and the offer is valid again.
	/// </summary>
	public static bool updateLastTimes(){
		// Does not write lasttimes. Until the caller does, every call returns true and draws a new
		// offer.
		if(getNowDays()==lasttimes){
			return false;
		}
		huodong_valid=1;
		PlayerPrefs.SetInt("huodong_valid",huodong_valid);
		// Random.Range with ints excludes the upper bound: 0 to 7 here, 0 to 15 below.
		today_huodong=UnityEngine.Random.Range(0,8);
		PlayerPrefs.SetInt("today_huodong",today_huodong);
		specialsTagID=UnityEngine.Random.Range(0,16);
		PlayerPrefs.SetInt("specialsTagID",specialsTagID);
		return true;
	}

	//体力满时重新计时
	public static void resTiliTime(){
		tilimills=nowMills();
		tiliMin=15;
		tiliSec=0;
		// Saved as a string to match loadDouble.
		PlayerPrefs.SetString("tilimills",tilimills.ToString());
	}

	/// <summary>
	/// One point back every 15 minutes up to strengthMax, counting time spent away; tiliMin:tiliSec
	/// is what is left to the next point.
	/// </summary>
	public static void updateTiliTime(){
		// When already full, tilimills is moved to now but not saved; a later resTiliTime or
		// downStrength saves it.
		if(strength>=strengthMax){
			// Full: the period starts whenever a point is missing again.
			tilimills=nowMills();
			tiliMin=15;
			tiliSec=0;
			return;
		}
		// Example: strength 2 of 5 with 40 minutes passed gives n=2 and strength 4. The period
		// advances 30 minutes, leaving 10 minutes of progress, so the countdown reads 5:00.
		double pass=nowMills()-tilimills;
		if(pass>=TILI_MILLS){
			int n=(int)(pass/TILI_MILLS);
			strength=Math.Min(strength+n,strengthMax);
			PlayerPrefs.SetInt("strength",strength);
			if(strength>=strengthMax){
				resTiliTime();
				return;
			}
			// Advances by whole periods only, so the partial period carries over.
			tilimills+=n*TILI_MILLS;
			PlayerPrefs.SetString("tilimills",tilimills.ToString());
			pass-=n*TILI_MILLS;
		}
		// Truncated to whole seconds.
		int left=(int)((TILI_MILLS-pass)/1000);
		tiliMin=left/60;
		tiliSec=left%60;
	}

	//消耗一点体力，没有体力返回false
	public static bool downStrength(){
		if(strength<=0){
			return false;
		}
		// When strength was full, the 15 minutes start from this spend and not from when the last
		// point came back.
		if(strength>=strengthMax){
			resTiliTime();
		}
		strength--;
		PlayerPrefs.SetInt("strength",strength);
		return true;
	}

	//Boss锁24小时
	public static void resBossLockTime(){
		bosslockmills=nowMills();
		PlayerPrefs.SetString("bosslockmills",bosslockmills.ToString());
	}

	public static bool isOpenBossLock(){
		// True once 24 hours have passed since resBossLockTime.
		return nowMills()-bosslockmills>=BOSSLOCK_MILLS;
	}

	/// <summary>
	/// On a first clear: no loss on the level makes the next levels one step harder, 3 or more one
	/// step easier (0 hardest, 3 easiest).
	/// </summary>
	public static void updateGlobalDifficulty(bool isBoss){
		// Lower is harder. Example: globalDifficulty 1 and no losses gives 0. One or two losses
		// leave it unchanged, and three or more losses raise it by one.
		int d=isBoss?globalDifficulty_boss:globalDifficulty;
		int lose=loseGameNum[RankData.rank];
		if(lose==0){
			d--;
		}else if(lose>=3){
			d++;
		}
		// Clamped to 0..3, so a run of easy or hard levels stops at the ends.
		d=Math.Max(0,Math.Min(d,3));
		if(isBoss){
			globalDifficulty_boss=d;
			PlayerPrefs.SetInt("globalDifficulty_boss",globalDifficulty_boss);
		}else{
			globalDifficulty=d;
			PlayerPrefs.SetInt("globalDifficulty",globalDifficulty);
		}
	}

	public static void updateLoseGameNum(){
		// Counted for RankData.rank, the level being played.
		loseGameNum[RankData.rank]++;
		PlayerPrefs.SetInt("loseGameNum"+RankData.rank,loseGameNum[RankData.rank]);
	}

	public static void addExhaustion_num(){
		exhaustion_num++;
		PlayerPrefs.SetInt("exhaustion_num",exhaustion_num);
	}

	// ---- Instance half: the shooting controller of the level scenes (gamescene*). ----


	public static GameManager instance;

	//最后一击的特效，挂在飞行中的果冻上
	public Transform trans_lastShootFX;
	//第三颗果冻的显示位置（魔法水晶解锁后）
	public Transform trans_thirdJellyPos;
	//闹钟的层
	public LayerMask layer_clock;

	/// <summary>
	/// Ground point being aimed at. getGunShootDirection sets it, and both getShootDir and the
	/// grape shot read it.
	/// </summary>
	[HideInInspector]
	public Vector3 targetpos;
	[HideInInspector]
	public int score;
	[HideInInspector]
	public int combo;
	/// <summary>
	/// Counted up by addPowerNum and capped at powerMax.
	/// </summary>
	[HideInInspector]
	public int powerNum;
	/// <summary>
	/// While set, isCanPlay, isCanBackTime and updateNoSteps all refuse.
	/// </summary>
	[HideInInspector]
	public bool isGameWin;
	/// <summary>
	/// Set by each shot and cleared by backLastStep, so only one step can be undone.
	/// </summary>
	[HideInInspector]
	public bool isHaveBackTime;
	[HideInInspector]
	public bool isShooted;
	[HideInInspector]
	public int shootnum;
	[HideInInspector]
	public int tookingGold;
	/// <summary>
	/// tookingGold starts from this level's saved count, while tookingGold2 starts at zero each
	/// level.
	/// </summary>
	[HideInInspector]
	public int tookingGold2;
	/// <summary>
	/// The loaded jelly. Its state is BESHOOT while it waits at the muzzle and changes once it is
	/// launched.
	/// </summary>
	[HideInInspector]
	public Jelly m_getShootJelly;
	/// <summary>
	/// The invisible preview shot, destroyed in toShootOver.
	/// </summary>
	[HideInInspector]
	public Jelly m_SimulationJelly;

	//队列：下一颗和第三颗
	private Jelly nextJelly;
	/// <summary>
	/// Always created, but shown only when isNextShow and isUpGun[2] are both set.
	/// </summary>
	private Jelly thirdJelly;
	private bool isNextShow=true;
	/// <summary>
	/// initLevel runs on the first Update rather than in Awake, so the other scene singletons it
	/// uses have already run their own Awake.
	/// </summary>
	private bool isInit=false;
	private bool isFlying=false;
	/// <summary>
	/// True only between a press that began aiming and its release or cancellation.
	/// </summary>
	private bool isAimPress=false;
	/// <summary>
	/// At most one last-shot effect exists; addLastShootFX checks this before creating one.
	/// </summary>
	private Transform lastShootFX;
	//道具在果冻飞行时使用，装填时再变
	private Jelly.TYPE_ID pendingItem=Jelly.TYPE_ID.NULL;
	//上一步的队列，时间倒流时还原
	private Jelly.TYPE_ID[] lastQueue;
	//步数用完后等消除结束再判断
	private float noStepsDelay=-1;

	// The jelly's own default flight speed (Jelly.speed).
	private const float shootSpeed=20f;
	// The aim preview flies this far ahead of the shot, so that when it hits and bounces back in
	// its last frame it cannot reach the shot (1.33 units closing at 40/s in a 1/30 s frame, plus
	// two radii of 0.3).
	private const float simulationAhead=2f;
	/// <summary>
	/// Caps powerNum in addPowerNum; isPowerMax tests it.
	/// </summary>
	private const int powerMax=30;

	void Awake(){
		instance=this;
		targetpos=Vector3.zero;
	}

	void Update(){
		if(!isInit){
			initLevel();
		}
		// The queue is moved and the flight checked before JellysData steps.
		updateShootJelly();
		//复活界面或礼包打开时关卡暂停，否则每帧都会重新打开它
		if(!fuhuoInterface.instance.isShow()&&!PushUi.instance.isShow()){
			JellysData.instance.updateJellysData();
		}
		updateItemTrigger();
		updateInput();
		updateNoSteps();
	}

	//开始关卡：金币果冻已拿过的变成气泡，然后生成果冻和发射队列
	private void initLevel(){
		// Set first, so initLevel runs exactly once per scene.
		isInit=true;
		tookingGold=tookGoldNum[RankData.rank];
		tookingGold2=0;
		JellysData.instance.initJellysData();
		// Order fills the queue: loaded, next and third.
		m_getShootJelly=newShootJelly(getRandomShootType());
		nextJelly=newShootJelly(getRandomShootType());
		thirdJelly=newShootJelly(getRandomShootType());
		setNextJellyShow(isNextShow);
	}

	private Jelly.TYPE_ID getRandomShootType(){
		// Each array entry has equal odds. For example, {RED,RED,BLUE} gives red two times in
		// three.
		Jelly.TYPE_ID[] types=RankData.instance.m_关卡数[RankData.rank].m_射击球;
		return types[UnityEngine.Random.Range(0,types.Length)];
	}

	//生成一颗待发射的果冻：静止、无碰撞，直到发射
	private Jelly newShootJelly(Jelly.TYPE_ID type){
		Transform t=(Transform)Instantiate(JellysData.instance.FindJelly(type),Gun.instance.gunmuzzle_nextpos,Quaternion.identity);
		Jelly j=t.GetComponent<Jelly>();
		j.m_state=Jelly.State.BESHOOT;
		j.rigidbody.isKinematic=true;
		j.rigidbody.useGravity=false;
		// Queued jellies have no physics or collision until toShootJelly turns them on.
		j.collider.enabled=false;
		return j;
	}

	//队列跟着枪走；检查飞行中的果冻是否结束
	private void updateShootJelly(){
		if(isFlying){
			// jellies destroyed since the last frame (one a new boss peach replaced) leave the list before it is walked
			JellysData.instance.UpdateJellyList();
			Jelly j=m_getShootJelly;
			// The shot vanished in flight, so nothing is handed to JellysData.
			if(j==null){
				toShootOver(false);
			}else if(j.m_state==Jelly.State.STOP){
				toShootOver(true);
			}else if(j.m_state==Jelly.State.SHOOTMOVE&&j.m_type!=Jelly.TYPE_ID.MagicGrapes_葡萄){
				// rows that came in during the flight must be solid too
				JellysData.instance.changeJellyListTrigger(false);
				//穿过空隙到顶的停在顶行
				JellysData.instance.isConnectTopPoint(j);
			}
		}
		// Only a waiting jelly is pinned to the muzzle; a launched one is left to physics.
		if(m_getShootJelly!=null&&m_getShootJelly.m_state==Jelly.State.BESHOOT){
			m_getShootJelly.transform.position=Gun.instance.gunmuzzle_pos;
		}
		if(nextJelly!=null){
			nextJelly.transform.position=Gun.instance.gunmuzzle_nextpos;
		}
		if(thirdJelly!=null){
			thirdJelly.transform.position=trans_thirdJellyPos.position;
			bool isthird=isNextShow&&isUpGun[2];
			// SetActive is called only when the wanted state differs.
			if(thirdJelly.gameObject.activeSelf!=isthird){
				thirdJelly.gameObject.SetActive(isthird);
			}
		}
	}

	//果冻停下（或消失）：装填下一颗，停下的交给JellysData
	private void toShootOver(bool isLanded){
		// Cleared first, so updateShootJelly stops watching the flight.
		isFlying=false;
		Jelly j=m_getShootJelly;
		DestroyShootFX();
		if(m_SimulationJelly!=null){
			Destroy(m_SimulationJelly.gameObject);
		}
		m_SimulationJelly=null;
		//下一颗
		m_getShootJelly=nextJelly;
		// The new loaded jelly may have been hidden while it was next, so it is shown.
		m_getShootJelly.gameObject.SetActive(true);
		nextJelly=thirdJelly;
		nextJelly.gameObject.SetActive(isNextShow);
		thirdJelly=newShootJelly(getRandomShootType());
		// An item bought during the flight replaces the newly loaded jelly now.
		if(pendingItem!=Jelly.TYPE_ID.NULL){
			changeShootJelly(pendingItem);
			pendingItem=Jelly.TYPE_ID.NULL;
		}
		if(isLanded){
			JellysData.instance.addListJelly(j);
			JellysData.instance.upDateSameJelly(j,true);
			JellysData.instance.checkRoundShootJ(j);
			JellysData.instance.cleaningDeyingJellys();
		}
		// Restores trigger colliders once nothing is flying.
		JellysData.instance.changeJellyListTrigger(true);
		// Waits one second so clearing and dropping can finish before updateNoSteps decides.
		if(RankData.instance.gamemode==RankData.GameMode.StepMode&&JellysData.instance.isNoSteps()){
			noStepsDelay=1f;
		}
		Gun.instance.setTrackballColor(getShootJtype());
	}

	//步数用完：复活或失败（糖果没有了）
	private void updateNoSteps(){
		// A negative delay means idle. After a countdown crosses zero it stays negative, so the
		// check below runs once per toShootOver that armed it.
		if(noStepsDelay<0){return;}
		//暂停、商店和闹钟倒流时等待
		if(GamePause.instance.isPause()||Loading.instance.isShow()||Taskinshop.instance.isShow()||GameShop.instance.isShow()||!BackTimeClock.instance.isOver()){return;}
		// The countdown only runs while no pause, shop, loading screen or time-clock rewind is
		// active.
		noStepsDelay-=Time.deltaTime;
		if(noStepsDelay>=0){return;}
		// Rechecked at the end: a rewind or a clear may have changed the outcome while waiting.
		if(!JellysData.instance.isNoSteps()||isGameWin||JellysData.instance.isClearStepMode()
		   ||WinInterface.instance.isShow()||loseInterface.instance.isShow()||fuhuoInterface.instance.isShow()){
			return;
		}
		// Master levels go straight to losing. Otherwise the first revive is offered free of
		// pushes; after that, few items or little gold gets a gift-pack push first.
		if(RankData.isMasterRank()){
			loseInterface.instance.toShowLoseInterface(0);
		}else if(fuHuoDrugNum==0&&isFirstfuhuo){
			fuhuoInterface.instance.toShow(0);
		}else if(fuHuoDrugNum==0&&itemnum_flame+itemnum_lb+itemnum_magic<=6&&TUISONG_FUHUO){
			ScriptForEgame.fuhuoid=0;
			PushUi.instance.toShow(3);
		}else if(fuHuoDrugNum==0&&gold<1000&&TUISONG_FUHUO){
			ScriptForEgame.fuhuoid=0;
			PushUi.instance.toShow(2);
		}else{
			fuhuoInterface.instance.toShow(0);
		}
	}

	//玩家操作：按下瞄准，抬起发射（教学中只能瞄准）
	private bool isCanPlay(){
		return MainCamera.instance.isBeginOver()&&
			!GamePause.instance.isPause()&&
			!Loading.instance.isShow()&&
			!Taskinshop.instance.isShow()&&
			!GameShop.instance.isShow()&&
			!Itemup.instance.isShow()&&
			!WinInterface.instance.isShow()&&
			!loseInterface.instance.isShow()&&
			!fuhuoInterface.instance.isShow()&&
			!PushUi.instance.isShow()&&
			!GameUi.instance.isLocked()&&
			BackTimeClock.instance.isOver()&&
			!isGameWin;
	}

	private void updateInput(){
		// A press starts aiming only if play is allowed and the press is not on the clock or the
		// item bar.
		if(Input.GetMouseButtonDown(0)){
			isAimPress=false;
			if(!isCanPlay()){return;}
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			//点到闹钟
			if(Physics.Raycast(ray,100,layer_clock)&&!newTeaching.instance.isTeaching()){
				toUseTimeClock(false);
				return;
			}
			//点到道具栏的交给GameUi
			int itemlayers=GameUi.instance.layer_flame|GameUi.instance.layer_lb|GameUi.instance.layer_magic|GameUi.instance.layer_thirdbu;
			// GameUi handles these taps and raises the flags that updateItemTrigger reads.
			if(Physics.Raycast(ray,100,itemlayers)){
				return;
			}
			isAimPress=true;
		}
		if(!isAimPress){return;}
		// A menu opening mid-press cancels the aim, so its release does not fire.
		if(!isCanPlay()){
			isAimPress=false;
			return;
		}
		if(Input.GetMouseButton(0)){
			getGunShootDirection();
		}else if(Input.GetMouseButtonUp(0)){
			isAimPress=false;
			// In teaching, release aims without firing.
			if(newTeaching.instance.isTeaching()){return;}
			if(RankData.instance.gamemode==RankData.GameMode.StepMode&&JellysData.instance.isNoSteps()){return;}
			Gun.instance.toSetGunShoot();
		}
	}

	//GameUi点中的道具
	private void updateItemTrigger(){
		if(GameUi.instance.isTriggerItem_fire){
			// Each flag is cleared before the item is used, so one tap gives one use.
			GameUi.instance.isTriggerItem_fire=false;
			toUseItemFlame(false);
		}
		if(GameUi.instance.isTriggerItem_light){
			GameUi.instance.isTriggerItem_light=false;
			toUseItemLb(false);
		}
		if(GameUi.instance.isTriggerItem_magic){
			GameUi.instance.isTriggerItem_magic=false;
			toUseItemMagic(false);
		}
	}

	//==========================瞄准
	public Vector3 getShootPos(){
		return targetpos;
	}

	//瞄准手指所在的地面点
	public Vector3 getGunShootDirection(){
		Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
		if(ray.direction.y!=0){
			// Intersects the ray with the ground plane y=0. For example, origin y 10 and direction
			// y -0.5 give t=20. A non-positive t keeps the old target.
			float t=-ray.origin.y/ray.direction.y;
			if(t>0){
				targetpos=ray.GetPoint(t);
			}
		}
		return getShootDir();
	}

	public Vector3 getGunShootDirection(Vector3 target){
		// Lets toAiShootJelly aim at a jelly's position without the pointer.
		targetpos=target;
		return getShootDir();
	}

	//枪指向目标的平面方向，枪口总朝前（Gun.RotateTo）
	private Vector3 getShootDir(){
		Vector3 dir=targetpos-Gun.instance.transform.position;
		// Flattened to the ground and forced toward -z. For example, target (3,0,4) from a gun at
		// the origin becomes (3,0,-4), normalized to (0.6,0,-0.8).
		dir.y=0;
		dir.z=-Mathf.Abs(dir.z);
		// Unity's normalized returns zero for a near-zero vector, which happens when pressing on
		// the gun itself.
		if(dir.normalized==Vector3.zero){
			//按在枪上：目标移到枪正前方，枪也转向正前方
			targetpos.z-=1;
			return new Vector3(0,0,-1);
		}
		return dir.normalized;
	}

	public void roundJellytoGun(Gun gun,float deg){
		// Only a waiting jelly turns with the gun around the vertical axis.
		if(m_getShootJelly!=null&&m_getShootJelly.m_state==Jelly.State.BESHOOT){
			m_getShootJelly.transform.RotateAround(gun.transform.position,Vector3.up,deg);
		}
	}

	//==========================发射
	public Jelly getShootJelly(){
		return m_getShootJelly;
	}

	public Jelly.TYPE_ID getShootJtype(){
		// Assumes a loaded jelly exists.
		return m_getShootJelly.m_type;
	}

	public void toShootJelly(){
		if(m_getShootJelly==null||m_getShootJelly.m_state!=Jelly.State.BESHOOT){return;}
		//存档，供时间倒流
		JellysData.instance.saveLastJellyList();
		lastQueue=new Jelly.TYPE_ID[]{m_getShootJelly.m_type,nextJelly.m_type,thirdJelly.m_type};
		isHaveBackTime=true;
		shootnum++;
		isShooted=true;
		// Step mode spends one step per shot.
		if(RankData.instance.gamemode==RankData.GameMode.StepMode){
			JellysData.instance.updateSteps(-1);
		}
		Jelly j=m_getShootJelly;
		Vector3 dir=getShootDir();
		j.transform.position=Gun.instance.gunmuzzle_pos;
		j.collider.enabled=true;
		isFlying=true;
		if(j.m_type==Jelly.TYPE_ID.MagicGrapes_葡萄){
			//葡萄弧线飞向目标，碰到的果冻要是触发器
			JellysData.instance.changeJellyListTrigger(true);
			j.toShoot(targetpos,shootSpeed);
		}else{
			// Solid board and solid shot, so normal shots bounce and stop by physics.
			JellysData.instance.changeJellyListTrigger(false);
			j.collider.isTrigger=false;
			j.rigidbody.isKinematic=false;
			j.rigidbody.useGravity=false;
			// The impulse is scaled by mass, so the velocity change is shootSpeed (20) along dir
			// whatever the prefab's mass.
			j.toAddForceAtPosition(dir*shootSpeed*j.rigidbody.mass,ForceMode.Impulse);
			toShootSimulation(j,dir);
		}
		JellysData.instance.snailToMove();
	}

	//看不见的预判弹，和发射的果冻同向同速
	private void toShootSimulation(Jelly j,Vector3 dir){
		Transform simt=JellysData.instance.FindJelly(Jelly.TYPE_ID.Simulation);
		if(simt==null){return;}
		// Starts simulationAhead units ahead with the same impulse, so it travels just ahead of
		// the shot.
		Transform t=(Transform)Instantiate(simt,j.transform.position+dir*simulationAhead,Quaternion.identity);
		Jelly sim=t.GetComponent<Jelly>();
		sim.m_state=Jelly.State.BESHOOT;
		sim.rigidbody.isKinematic=false;
		sim.rigidbody.useGravity=false;
		sim.toAddForceAtPosition(dir*shootSpeed*sim.rigidbody.mass,ForceMode.Impulse);
		m_SimulationJelly=sim;
	}

	//教学：自动瞄准最近的同色果冻发射
	public void toAiShootJelly(){
		if(m_getShootJelly==null||m_getShootJelly.m_state!=Jelly.State.BESHOOT){return;}
		Jelly target=null;
		Jelly anyj=null;
		// Picks the same-coloured jelly with the largest z, skipping obstacles. The non-obstacle
		// jelly with the largest z is kept as a fallback.
		foreach(Jelly j in JellysData.instance.m_jellyList){
			if(j==null||j.m_type==Jelly.TYPE_ID.Obstacle){continue;}
			if(anyj==null||j.transform.position.z>anyj.transform.position.z){
				anyj=j;
			}
			if(j.m_type==m_getShootJelly.m_type&&(target==null||j.transform.position.z>target.transform.position.z)){
				target=j;
			}
		}
		if(target==null){
			target=anyj;
		}
		if(target!=null){
			getGunShootDirection(target.transform.position);
		}
		// Fires even when no jelly was found, at the previous targetpos.
		Gun.instance.toSetGunShoot();
	}

	//==========================队列
	public void setNextJellyShow(bool isShow){
		isNextShow=isShow;
		if(nextJelly!=null){
			nextJelly.gameObject.SetActive(isShow);
		}
		if(thirdJelly!=null){
			// The third jelly also needs isUpGun[2].
			thirdJelly.gameObject.SetActive(isShow&&isUpGun[2]);
		}
	}

	//交换当前和下一颗
	public void changeJellyColor(){
		// Only while loaded; the third jelly stays where it is.
		if(m_getShootJelly==null||m_getShootJelly.m_state!=Jelly.State.BESHOOT){return;}
		Jelly temp=m_getShootJelly;
		m_getShootJelly=nextJelly;
		nextJelly=temp;
		m_getShootJelly.gameObject.SetActive(true);
		nextJelly.gameObject.SetActive(isNextShow);
		Gun.instance.setTrackballColor(getShootJtype());
	}

	//把装填的果冻换成道具
	private void changeShootJelly(Jelly.TYPE_ID type){
		Jelly j=newShootJelly(type);
		j.transform.position=Gun.instance.gunmuzzle_pos;
		// The replaced jelly is destroyed, not kept in the queue.
		Destroy(m_getShootJelly.gameObject);
		m_getShootJelly=j;
		Gun.instance.setTrackballColor(type);
	}

	// Level data types are built as they are.
	public Jelly.TYPE_ID getNewType(Jelly.TYPE_ID t){
		return t;
	}

	//颜色对应的星星果冻
	public Jelly.TYPE_ID getNewS_JellyType(Jelly.TYPE_ID t){
		switch(t){
		case Jelly.TYPE_ID.RED:
			return Jelly.TYPE_ID.S_Red;
		case Jelly.TYPE_ID.BLUE:
			return Jelly.TYPE_ID.S_Blue;
		case Jelly.TYPE_ID.YELLOW:
			return Jelly.TYPE_ID.S_Yellow;
		case Jelly.TYPE_ID.GREEN:
			return Jelly.TYPE_ID.S_Green;
		case Jelly.TYPE_ID.WHITE:
			return Jelly.TYPE_ID.S_White;
		case Jelly.TYPE_ID.BROWN:
			return Jelly.TYPE_ID.S_Brown;
		case Jelly.TYPE_ID.PURPLE:
			return Jelly.TYPE_ID.S_Purple;
		}
		// Non-colour types have no star version and map to NULL.
		return Jelly.TYPE_ID.NULL;
	}

	//==========================分数、能量
	public void addScore(int n){
		score+=n;
	}

	public void addPowerNum(){
		if(powerNum<powerMax){
			powerNum++;
		}
	}

	public bool isPowerMax(){
		return powerNum>=powerMax;
	}

	//==========================特效
	public void addLastShootFX(){
		// Only one effect at a time, and only during a flight. It is parented so it follows the
		// jelly.
		if(lastShootFX!=null||m_getShootJelly==null||m_getShootJelly.m_state!=Jelly.State.SHOOTMOVE){return;}
		lastShootFX=(Transform)Instantiate(trans_lastShootFX,m_getShootJelly.transform.position,Quaternion.identity);
		lastShootFX.parent=m_getShootJelly.transform;
	}

	public void DestroyShootFX(){
		if(lastShootFX!=null){
			Destroy(lastShootFX.gameObject);
		}
		lastShootFX=null;
	}

	//==========================道具
	//付款：先用库存，再用金币，不够就弹快速购买
	private bool payItem(int id,string instruction){
		// Stock is spent first, then gold at itemusegold[id]. For example, flame (id 1) with no
		// stock and 500 gold leaves 310 gold.
		switch(id){
		case 0:
			if(itemnum_lb>0){
				itemnum_lb--;
				PlayerPrefs.SetInt("itemnum_lb",itemnum_lb);
				return true;
			}
			break;
		case 1:
			if(itemnum_flame>0){
				itemnum_flame--;
				PlayerPrefs.SetInt("itemnum_flame",itemnum_flame);
				return true;
			}
			break;
		case 2:
			if(itemnum_magic>0){
				itemnum_magic--;
				PlayerPrefs.SetInt("itemnum_magic",itemnum_magic);
				return true;
			}
			break;
		case 3:
			if(timeclocknum>0){
				timeclocknum--;
				PlayerPrefs.SetInt("timeclocknum",timeclocknum);
				return true;
			}
			break;
		}
		if(gold>=itemusegold[id]){
			gold-=itemusegold[id];
			PlayerPrefs.SetInt("gold",gold);
			return true;
		}
		// Otherwise the quick-buy prompt opens with this id and price, and the use is refused.
		Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？",instruction,id,itemusegold[id]);
		return false;
	}

	private void toUseItem(Jelly.TYPE_ID type,int id,string instruction,bool isTeach){
		if(m_getShootJelly==null){return;}
		//已经装着或等着一个道具，或闹钟正在倒流
		if(pendingItem!=Jelly.TYPE_ID.NULL||!BackTimeClock.instance.isOver()||(m_getShootJelly.m_state==Jelly.State.BESHOOT&&isItem(m_getShootJelly.m_type))){return;}
		// Teaching uses are free.
		if(!isTeach&&!payItem(id,instruction)){return;}
		// Swapped in now if the jelly is loaded; during a flight it waits in pendingItem for
		// toShootOver.
		if(m_getShootJelly.m_state==Jelly.State.BESHOOT){
			changeShootJelly(type);
		}else{
			pendingItem=type;
		}
		Task.updateTaskRate(1,tastbranch_id[1]);
	}

	private static bool isItem(Jelly.TYPE_ID t){
		return t==Jelly.TYPE_ID.Lightning_闪电豆||t==Jelly.TYPE_ID.Flame_火焰果||t==Jelly.TYPE_ID.MagicGrapes_葡萄;
	}

	public void toUseItemLb(bool isTeach){
		toUseItem(Jelly.TYPE_ID.Lightning_闪电豆,0,"itemlb",isTeach);
	}

	public void toUseItemFlame(bool isTeach){
		toUseItem(Jelly.TYPE_ID.Flame_火焰果,1,"itemflame",isTeach);
	}

	public void toUseItemMagic(bool isTeach){
		toUseItem(Jelly.TYPE_ID.MagicGrapes_葡萄,2,"itemmagic",isTeach);
	}

	//==========================时间倒流
	//装着道具时不倒流，否则道具丢失
	public bool isCanBackTime(){
		// Needs a shot to undo, a loaded non-item jelly and no win.
		return isHaveBackTime&&m_getShootJelly!=null&&m_getShootJelly.m_state==Jelly.State.BESHOOT&&!isItem(m_getShootJelly.m_type)&&!isGameWin;
	}

	public void toUseTimeClock(bool isTeach){
		if(!isCanBackTime()||!BackTimeClock.instance.isOver()){return;}
		// Paid only after the checks pass. The rewind itself happens later in backLastStep.
		if(!isTeach&&!payItem(3,"timeclock")){return;}
		BackTimeClock.instance.startClock();
		Task.updateTaskRate(1,tastbranch_id[1]);
	}

	//闹钟动画结束：还原上一步的果冻和发射队列
	public void backLastStep(){
		// The queue is rebuilt from the saved types, so any swap or item made since the shot is
		// undone.
		JellysData.instance.backJellyList();
		if(lastQueue!=null){
			Destroy(m_getShootJelly.gameObject);
			Destroy(nextJelly.gameObject);
			Destroy(thirdJelly.gameObject);
			m_getShootJelly=newShootJelly(lastQueue[0]);
			nextJelly=newShootJelly(lastQueue[1]);
			thirdJelly=newShootJelly(lastQueue[2]);
			setNextJellyShow(isNextShow);
			Gun.instance.setTrackballColor(getShootJtype());
			// Cleared along with isHaveBackTime, so a second rewind needs a new shot.
			lastQueue=null;
		}
		isHaveBackTime=false;
	}
}
