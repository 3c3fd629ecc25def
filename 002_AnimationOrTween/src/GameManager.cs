using UnityEngine;
using System;

/// <summary>
/// Static half: the save game and the meta-game rules, used from every scene. Everything here is
/// static, survives scene loads, and is read back from PlayerPrefs by loadGameData.
/// </summary>
public partial class GameManager : MonoBehaviour {

	//平台开关：安卓版，支付走计费插件
	public const bool PLATFORM_ANDROID=true;
	//推送插件
	public const bool TUISONG_ANDROID=true;
	//死亡时先弹出礼包推送
	public const bool TUISONG_FUHUO=true;

	//金币与道具
	public static int gold;
	public static int itemnum_lb;
	public static int itemnum_flame;
	public static int itemnum_magic;
	public static int timeclocknum;
	public static int fuHuoDrugNum;
	public static bool isFirstfuhuo=true;
	// In-level gold price of one use of lb, flame, magic and clock: a fifth of GameUi.itembuygold's
	// 5-pack price.
	public static int[] itemusegold=new int[]{400,190,285,190};
	//道具强化等级，从0开始，显示时加1
	public static int[] itemuprate=new int[5];
	public static bool[] isopeneditem=new bool[5];
	public static bool[] isUpGun=new bool[3];
	// GameUi.cs:844 prices the magic crystal (isUpGun[2]) at 1200; the other two take the same.
	public static int[] upGunGold=new int[]{1200,1200,1200};
	public static string[] itemName=new string[]{"破坏弹","火焰果","魔法葡萄","魔法炮"};

	//体力
	public static int strength=5;
	public static int strengthMax=5;
	public static int tiliMin=15;
	public static int tiliSec;
	// Start of the current 15-minute refill period, in ms since 1970 like bosslockmills.
	public static double tilimills;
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
	public static int isPush_libao1=-1;
	public static int isPush_libao2=-1;
	public static int huodong_valid=1;
	public static int today_huodong;
	public static int specialsTagID;
	public static int exhaustion_num;

	//关卡进度，130为RankData的关卡数
	public static bool[] isRanked=new bool[130];
	public static Rankbutton.State[] rankbuttons_st=new Rankbutton.State[130];
	public static int[] rankHighScore=new int[130];
	public static int[] rankMaxStarScore=new int[130];
	public static int[] rankDifficulty=new int[130];
	public static int[] loseGameNum=new int[130];
	public static int[] tookGoldNum=new int[130];
	// Clearing rank masterOpenRank[i] opens master level i: the eleven thresholds of RankData.
	public static int[] masterOpenRank=RankData.masterRankPonit;
	public static int[] masterRankMark=new int[11];
	// Boss levels, shown as 9,25,37,55,71,86 (RankSceneManager.nextRank); 36 and 70 are locked.
	public static int[] bossrankid=new int[]{8,24,36,54,70,85};
	// Time-mode levels: the ranks MainCamera gives an empty branch of their own, bosses and the
	// first eight levels left out.
	public static int[] fastModeid=new int[]{13,30,43,66};
	public static int[] bosslockedmark=new int[71];
	public static double bosslockmills;
	const double BOSSLOCK_MILLS=24*60*60*1000;

	//难度：0难 1普通 2、3简单
	public static int globalDifficulty=1;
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
	public static int[] tastRate=new int[5];
	public static int[] tastMaxRate=new int[5];
	public static bool[] taskisReceive=new bool[5];
	public static int[] openFunctionSt=new int[3];
	public static bool[] teachingMark=new bool[71];

	//设置
	public static bool effSwitch=true;
	public static float volume=1;

	/// <summary>
	/// Reads back every key the game writes. lasttimes keeps the stored day, so a launch on a new
	/// day still finds getNowDays() != lasttimes.
	/// </summary>
	public static void loadGameData(){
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

		strengthMax=PlayerPrefs.GetInt("strengthMax",5);
		strength=PlayerPrefs.GetInt("strength",strengthMax);
		tilimills=loadDouble("tilimills",nowMills());

		lasttimes=(int)loadDouble("lasttimes",0);
		qdday=PlayerPrefs.GetInt("qdday");
		for(int i=0;i<isqd.Length;i++){
			isqd[i]=loadBool("isqd"+i,false);
		}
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
		string str=PlayerPrefs.GetString(key);
		if(str==string.Empty){
			return def;
		}
		return bool.Parse(str);
	}

	// Days and times are saved as number strings.
	static double loadDouble(string key,double def){
		string str=PlayerPrefs.GetString(key);
		if(str==string.Empty){
			return def;
		}
		return double.Parse(str);
	}

	static double nowMills(){
		return DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalMilliseconds;
	}

	public static void addGold(int num){
		gold+=num;
		PlayerPrefs.SetInt("gold",gold);
	}

	//今天是1970年起的第几天（本地时间）
	public static int getNowDays(){
		return (int)DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalDays;
	}

	/// <summary>
	/// True when a new day began since lasttimes; the caller then writes lasttimes. Today's offer
	/// and discount are drawn here and the offer is valid again.
	/// </summary>
	public static bool updateLastTimes(){
		if(getNowDays()==lasttimes){
			return false;
		}
		huodong_valid=1;
		PlayerPrefs.SetInt("huodong_valid",huodong_valid);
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
		PlayerPrefs.SetString("tilimills",tilimills.ToString());
	}

	/// <summary>
	/// One point back every 15 minutes up to strengthMax, counting time spent away; tiliMin:tiliSec
	/// is what is left to the next point.
	/// </summary>
	public static void updateTiliTime(){
		if(strength>=strengthMax){
			// Full: the period starts whenever a point is missing again.
			tilimills=nowMills();
			tiliMin=15;
			tiliSec=0;
			return;
		}
		double pass=nowMills()-tilimills;
		if(pass>=TILI_MILLS){
			int n=(int)(pass/TILI_MILLS);
			strength=Math.Min(strength+n,strengthMax);
			PlayerPrefs.SetInt("strength",strength);
			if(strength>=strengthMax){
				resTiliTime();
				return;
			}
			tilimills+=n*TILI_MILLS;
			PlayerPrefs.SetString("tilimills",tilimills.ToString());
			pass-=n*TILI_MILLS;
		}
		int left=(int)((TILI_MILLS-pass)/1000);
		tiliMin=left/60;
		tiliSec=left%60;
	}

	//消耗一点体力，没有体力返回false
	public static bool downStrength(){
		if(strength<=0){
			return false;
		}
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
		return nowMills()-bosslockmills>=BOSSLOCK_MILLS;
	}

	/// <summary>
	/// On a first clear: no loss on the level makes the next levels one step harder, 3 or more one
	/// step easier (0 hardest, 3 easiest).
	/// </summary>
	public static void updateGlobalDifficulty(bool isBoss){
		int d=isBoss?globalDifficulty_boss:globalDifficulty;
		int lose=loseGameNum[RankData.rank];
		if(lose==0){
			d--;
		}else if(lose>=3){
			d++;
		}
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
		loseGameNum[RankData.rank]++;
		PlayerPrefs.SetInt("loseGameNum"+RankData.rank,loseGameNum[RankData.rank]);
	}

	public static void addExhaustion_num(){
		exhaustion_num++;
		PlayerPrefs.SetInt("exhaustion_num",exhaustion_num);
	}
}
