using System;
using UnityEngine;
using Xunit;

namespace Tests {

	// The save game is static: these run one at a time.
	[Collection("GameManager")]
	public class GameManagerTests {

		static double nowMills(){
			return DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalMilliseconds;
		}

		[Fact]
		public void saveAndLoadRoundTrip(){
			PlayerPrefs.DeleteAll();
			// Written the way the game's files write them.
			PlayerPrefs.SetInt("gold",1234);
			PlayerPrefs.SetInt("itemnum_flame",7);
			PlayerPrefs.SetString("isRanked0",true.ToString());
			PlayerPrefs.SetString("isRanked1",true.ToString());
			PlayerPrefs.SetString("isqd3",true.ToString());
			PlayerPrefs.SetInt("itemuprate"+4,5);
			PlayerPrefs.SetString("isopeneditem4",true.ToString());
			PlayerPrefs.SetString("isUpGun2",true.ToString());
			PlayerPrefs.SetInt("rankDifficulty"+6,2);
			PlayerPrefs.SetInt("masterRankMark"+3,2);
			PlayerPrefs.SetInt("bosslockedmark70",1);
			PlayerPrefs.SetString("chaozhi","20100");
			PlayerPrefs.SetString("lasttimes","20105");
			PlayerPrefs.SetString("effSwitch",false.ToString());
			PlayerPrefs.SetFloat("volume",0.25f);
			PlayerPrefs.SetString("taskisReceive"+2,true.ToString());
			PlayerPrefs.SetInt("tastMaxRate"+4,30);

			GameManager.loadGameData();

			Assert.Equal(1234,GameManager.gold);
			Assert.Equal(7,GameManager.itemnum_flame);
			Assert.True(GameManager.isqd[3]);
			Assert.False(GameManager.isqd[2]);
			Assert.Equal(5,GameManager.itemuprate[4]);
			Assert.True(GameManager.isopeneditem[4]);
			Assert.True(GameManager.isUpGun[2]);
			Assert.Equal(2,GameManager.rankDifficulty[6]);
			Assert.Equal(2,GameManager.masterRankMark[3]);
			Assert.Equal(1,GameManager.bosslockedmark[70]);
			Assert.Equal(20100,GameManager.chaozhi);
			Assert.Equal(20105,GameManager.lasttimes);
			Assert.False(GameManager.effSwitch);
			Assert.Equal(0.25f,GameManager.volume);
			Assert.True(GameManager.taskisReceive[2]);
			Assert.Equal(30,GameManager.tastMaxRate[4]);
			// Button states come from the cleared levels.
			Assert.Equal(Rankbutton.State.Ranked,GameManager.rankbuttons_st[1]);
			Assert.Equal(Rankbutton.State.Ranking,GameManager.rankbuttons_st[2]);
			Assert.Equal(Rankbutton.State.Locked,GameManager.rankbuttons_st[3]);
			// Absent keys take the defaults the callers rely on.
			Assert.Equal(5,GameManager.strengthMax);
			Assert.Equal(5,GameManager.strength);
			Assert.Equal(-1,GameManager.rankDifficulty[7]);
			Assert.Equal(-1,GameManager.isPush_libao1);
			Assert.True(GameManager.isFirstfuhuo);
			Assert.True(GameManager.isOpenBossLock());
			Assert.True(GameManager.getNowDays()-GameManager.vip>=10);
		}

		[Fact]
		public void newDayIsReportedUntilTheCallerWritesLasttimes(){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("lasttimes",(GameManager.getNowDays()-1).ToString());
			PlayerPrefs.SetInt("huodong_valid",0);
			GameManager.loadGameData();
			Assert.Equal((int)DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalDays,GameManager.getNowDays());

			Assert.True(GameManager.updateLastTimes());
			// The day's offer is valid again and lasttimes is left to the caller.
			Assert.Equal(1,GameManager.huodong_valid);
			Assert.InRange(GameManager.today_huodong,0,7);
			Assert.InRange(GameManager.specialsTagID,0,15);
			Assert.Equal((GameManager.getNowDays()-1).ToString(),PlayerPrefs.GetString("lasttimes"));

			// As Mainmenu.Update does.
			GameManager.lasttimes=GameManager.getNowDays();
			PlayerPrefs.SetString("lasttimes",GameManager.lasttimes.ToString());
			Assert.False(GameManager.updateLastTimes());
			GameManager.loadGameData();
			Assert.False(GameManager.updateLastTimes());
		}

		[Fact]
		public void strengthComesBackOverTimeAway(){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("strength",1);
			// Left 40 minutes ago: two points back, 5 minutes to the third.
			PlayerPrefs.SetString("tilimills",(nowMills()-40*60*1000).ToString());
			GameManager.loadGameData();
			GameManager.updateTiliTime();
			Assert.Equal(3,GameManager.strength);
			Assert.Equal(3,PlayerPrefs.GetInt("strength"));
			Assert.InRange(GameManager.tiliMin*60+GameManager.tiliSec,290,300);

			// Hours away fill up to the cap and no further.
			PlayerPrefs.SetString("tilimills",(nowMills()-3*60*60*1000).ToString());
			GameManager.loadGameData();
			Assert.Equal(GameManager.strengthMax,GameManager.strength);
		}

		[Fact]
		public void downStrengthSpendsUntilZero(){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("strength",2);
			PlayerPrefs.SetString("tilimills",nowMills().ToString());
			GameManager.loadGameData();
			Assert.True(GameManager.downStrength());
			Assert.True(GameManager.downStrength());
			Assert.Equal(0,GameManager.strength);
			Assert.False(GameManager.downStrength());
			Assert.Equal(0,GameManager.strength);
			Assert.Equal(0,PlayerPrefs.GetInt("strength"));

			// Spending from full starts a fresh 15-minute countdown.
			PlayerPrefs.DeleteAll();
			GameManager.loadGameData();
			Assert.True(GameManager.downStrength());
			GameManager.updateTiliTime();
			Assert.Equal(4,GameManager.strength);
			Assert.InRange(GameManager.tiliMin*60+GameManager.tiliSec,895,900);
		}

		[Fact]
		public void bossLockOpensAfter24Hours(){
			PlayerPrefs.DeleteAll();
			GameManager.loadGameData();
			GameManager.resBossLockTime();
			Assert.False(GameManager.isOpenBossLock());

			PlayerPrefs.SetString("bosslockmills",(nowMills()-23*60*60*1000).ToString());
			GameManager.loadGameData();
			Assert.False(GameManager.isOpenBossLock());

			PlayerPrefs.SetString("bosslockmills",(nowMills()-(24*60*60*1000+1000)).ToString());
			GameManager.loadGameData();
			Assert.True(GameManager.isOpenBossLock());
		}

		[Fact]
		public void addGoldIsSaved(){
			PlayerPrefs.DeleteAll();
			GameManager.loadGameData();
			GameManager.addGold(200);
			GameManager.addGold(50);
			Assert.Equal(250,PlayerPrefs.GetInt("gold"));
			GameManager.gold=0;
			GameManager.loadGameData();
			Assert.Equal(250,GameManager.gold);
		}
	}
}
