/*
 * Drives the level-select map through the game's own scripts on a scripted engine and asserts what
 * they leave behind. Each test calls open (or a helper built on it), which resets the engine,
 * seeds PlayerPrefs, loads the save into the GameManager statics, builds the map and runs its
 * first frames. The test then presses, taps or swipes, and checks GameManager, PlayerPrefs,
 * RankData, the shown UI paths and Application.levelRequested. Payment results are chosen through
 * AndroidJava.payAnswer before the tap that starts a payment. The recorded call strings are
 * checked to confirm which product was charged.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests {

	// The level-select map (newSelecthurdles), jobs S1-S12 of jobs.md, through the game's own scripts.
	[Collection("GameManager")]
	public class MapTests {

		/// <summary>
		/// Path prefixes owned by MapScene; helpers build GameObject.Find paths by appending child
		/// names to these.
		/// </summary>
		const string anchor=MapScene.anchor;
		const string panel2=MapScene.panel2;

		// A fresh save (tutorial steps 0 and 32 seen unless save says otherwise) and the map after
		// its first frames. fromMenu: entered from the menu; rankingGO: back from a won level.
		static void open(Action save=null,bool fromMenu=true,bool rankingGO=false,bool fresh=true){
			// Runs before any PlayerPrefs write, so the save seeded below is not wiped by the
			// reset.
			Engine.reset();
			// With fresh false the existing prefs are kept. lockedBoss and s8 rely on this to
			// reopen the map on a save an earlier step wrote.
			if(fresh){
				PlayerPrefs.DeleteAll();
				// These defaults are written before save runs, so a save action can set either
				// mark back to "False", as the s12 tests do.
				PlayerPrefs.SetString("teachingMark0","True");
				PlayerPrefs.SetString("teachingMark32","True");
			}
			if(save!=null){
				save();
			}
			// Must follow the seeding so the GameManager statics read the seeded values; strength
			// then reads 5 on a fresh save, per s2.
			GameManager.loadGameData();
			Achievement2.initXmlAchievementData();
			// Pinned so that RankData values checked after a tap come only from that tap. For
			// example, entering master 0 leaves masterRank 0 and tmpRank 1.
			RankData.rank=0;
			RankData.tmpRank=-1;
			RankData.masterRank=-1;
			// Set before MapScene.build so the built map sees them; s5 passes rankingGO true to
			// get the balloon run into the next level.
			RankSceneManager.isFromMenu=fromMenu;
			RankSceneManager.isRankingGO=rankingGO;
			RankSceneManager.needWait=false;
			MapScene.build();
			// Three frames let the map's start-up work finish before the test acts on it.
			Engine.frames(3);
		}

		/// <summary>
		/// Marks levels 0..n-1 as won through isRanked{i}. For example, cleared(3) writes
		/// isRanked0, isRanked1 and isRanked2.
		/// </summary>
		static void cleared(int n){
			for(int i=0;i<n;i++){
				PlayerPrefs.SetString("isRanked"+i,"True");
			}
		}

		/// <summary>
		/// Milliseconds since 1970-01-01 for DateTime.Now, less the given hours, as a string. For
		/// example, 24 hours subtracts 86,400,000.
		/// </summary>
		static string millsAgo(double hours){
			return (DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalMilliseconds-hours*3600000).ToString();
		}

		// The live button of level id (0-based; master levels by their master index).
		static Rankbutton level(int id,bool master=false){
			// Objects under the "prefabs" root are skipped, so only instantiated buttons match.
			// The master flag must agree with the button type, which makes level(0) and
			// level(0,true) different buttons.
			foreach(GameObject g in Engine.allObjects){
				Rankbutton rb=g.GetComponent<Rankbutton>();
				if(rb!=null && g.transform.root.name!="prefabs" && rb.rankID==id && (rb.m_type==Rankbutton.rankButtonType.Masters)==master){
					return rb;
				}
			}
			// Null when no live button matches; tapLevel would then fail on the null.
			return null;
		}

		// A finger put down on the level's button and lifted without moving.
		static void tapLevel(int id,bool master=false){
			// Projects through the main camera; a z of 0 or less means the button is behind the
			// camera, and its screen point would be meaningless.
			Vector3 p=Camera.main.WorldToScreenPoint(level(id,master).transform.position);
			Assert.True(p.z>0);
			Scene.press(p);
			// One frame so the press is handled before the caller asserts.
			Engine.frame();
		}

		static void tap(string path){
			GameObject g=GameObject.Find(path);
			// Fails at once on a missing or inactive path instead of tapping nothing.
			Assert.NotNull(g);
			Scene.tap(g);
			Engine.frame();
		}

		// A mouse press and release over a UI collider, as the task panel reads it.
		static void release(GameObject target){
			// Uses the UI camera rather than Camera.main, since the task panel's colliders are
			// placed in that camera's space.
			Camera ui=GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>();
			Scene.press(ui.WorldToScreenPoint(target.transform.position));
		}

		static bool shown(string path){
			// GameObject.Find returns only active objects, so this is false for hidden as well as
			// destroyed UI.
			return GameObject.Find(path)!=null;
		}

		static string text(string path){
			return Scene.obj(path).GetComponent<UILabel>().text;
		}

		static bool noticed(string s){
			// Scans every label under the map anchor for the reward notice text, which is a fixed
			// prefix followed by the reward, such as "金币x200".
			foreach(UILabel l in GameObject.Find(anchor).GetComponentsInChildren<UILabel>()){
				if(l.text=="恭喜获得："+s){
					return true;
				}
			}
			return false;
		}

		static RankScene[] rankScenes(){
			// Keeps only instantiated sections, skipping the templates under "prefabs".
			return Array.ConvertAll(Array.FindAll(Engine.allObjects,g=>g.GetComponent<RankScene>()!=null && g.transform.root.name!="prefabs"),g=>g.GetComponent<RankScene>());
		}

		// ---- S1-S12: one test a job ----

		[Fact]
		public void s1_swipeTurnsTheMapWithinItsRangeAndEscapeGoesToTheMenu(){
			open();
			// A fresh save starts the map turned to 0.
			Assert.Equal(0f,RankSceneManager.tempMoveX);
			Scene.swipe(-8,10);
			Engine.seconds(1);
			float x=RankSceneManager.tempMoveX;
			Assert.True(x< -20);
			// Ten more frames with no change show that the turn has stopped and does not drift.
			Engine.frames(10);
			Assert.Equal(x,RankSceneManager.tempMoveX);
			// Every globe section turned with it; those turned past -90..180 are hidden.
			foreach(RankScene rs in rankScenes()){
				// Each section sits 45 degrees per id from the map offset. For example, with x at
				// -30, section 2 is at 60 and is shown because 60 lies within -90..180.
				Assert.Equal(rs.id*45+x,rs.tempMoveRotX,2);
				Assert.Equal(rs.tempMoveRotX>=-90 && rs.tempMoveRotX<=180,rs.isShow());
			}
			// Lifting a swiping finger is no tap; a swipe past the top stops there.
			Assert.Null(Application.levelRequested);
			// A large swipe the other way clamps at 0 rather than passing it.
			Scene.swipe(400,5);
			Engine.seconds(1);
			Assert.Equal(0f,RankSceneManager.tempMoveX);
			Assert.Equal(0f,rankScenes()[0].tempMoveRotX,2);
			// Escape held for one frame requests the menu scene and raises the loading screen.
			Input.setKey(KeyCode.Escape,true);
			Engine.frame();
			Assert.Equal("mainmenu",Application.levelRequested);
			Assert.True(Loading.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s2_tapOnAReachedLevelSpendsStrengthAndLoadsTheSceneOfItsFirstSceneType(){
			// cleared(1) reaches level 2 (id 1) only; fromMenu false is passed to build.
			open(()=>cleared(1),fromMenu:false);
			// Level 3 is locked: nothing happens.
			tapLevel(2);
			// A locked tap spends nothing; a fresh save's strength is 5.
			Assert.Equal(5,GameManager.strength);
			Assert.Equal(Rankbutton.State.Locked,level(2).m_state);
			// Level 2 (rank2: first scene type Snow).
			tapLevel(1);
			// Spending is written through to the prefs as well as the static.
			Assert.Equal(4,GameManager.strength);
			Assert.Equal(4,PlayerPrefs.GetInt("strength"));
			// Spent from full: a fresh 15-minute countdown to the next point.
			Assert.InRange(GameManager.tiliMin*60+GameManager.tiliSec,895,900);
			// The scene load is delayed; nothing is requested until the two seconds below have
			// run.
			Assert.Null(Application.levelRequested);
			Engine.seconds(2);
			Assert.Equal(1,RankData.rank);
			Assert.Equal("gamescene_ice",Application.levelRequested);
			Assert.True(Loading.instance.isShow());
			// Level data is written to prefs as the level is entered.
			Assert.Equal(3000,PlayerPrefs.GetInt("rankMaxStarScore1"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s2_masterLevelLoadsItsOwnDataAndKeepsTheLevelToReturnTo(){
			// masterRankMark0 set to 1 makes master index 0 tappable; cleared(1) supplies the
			// level to return to.
			open(()=>{ cleared(1); PlayerPrefs.SetInt("masterRankMark0",1); });
			// Master index 0 is labelled M1 on its button.
			Assert.Equal("M1",level(0,true).transform.Find("rankid").GetComponent<TextMesh>().text);
			tapLevel(0,true);
			Engine.seconds(2);
			Assert.Equal(0,RankData.masterRank);
			Assert.Equal(1,RankData.tmpRank);
			// The master level's own step count is loaded into RankData before the scene is
			// requested.
			Assert.Equal(20,RankData.instance.m_关卡数[0].step_步数);
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s3_noStrengthWith600GoldBuysAFullBarAndEnters(){
			// With strength 0 and at least 600 gold, the tap opens the refill prompt instead of
			// the level.
			open(()=>{ PlayerPrefs.SetInt("strength",0); PlayerPrefs.SetInt("gold",700); });
			tapLevel(0);
			Assert.True(Taskinshop.instance.isShow());
			Assert.Equal("补满体力需要600金币，是否购买？",text(anchor+"/Taskinshop/text/text"));
			tap(anchor+"/Taskinshop/yesb");
			Assert.Equal(100,GameManager.gold);
			Assert.Equal(100,PlayerPrefs.GetInt("gold"));
			// 700 − 600 leaves 100 gold. The bar is refilled to 5, and one point is then spent on
			// the level, leaving 4.
			Assert.Equal(4,GameManager.strength);
			Engine.seconds(2);
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		/// <summary>
		/// With 100 gold, below the 600 needed, the prompt shows the gold pack instead. Saying yes
		/// starts payment product 3, and the answer set beforehand decides the callback.
		/// </summary>
		static void shortOfGoldAndStrength(string answer){
			open(()=>{ PlayerPrefs.SetInt("strength",0); PlayerPrefs.SetInt("gold",100); });
			AndroidJava.payAnswer=answer;
			tapLevel(0);
			Assert.True(shown(anchor+"/Taskinshop/text/showGold"));
			tap(anchor+"/Taskinshop/yesb");
			Assert.Contains("PluginsForUnitedPay.pay(activity, 3, Callback, callback)",AndroidJava.calls);
			// Time for the pay callback and any level load to finish.
			Engine.seconds(2);
		}

		[Fact]
		public void s3_noStrengthNoGold_unpaidPackLeavesTheLevelShut(){
			shortOfGoldAndStrength("0");
			// An unpaid answer changes neither gold nor strength.
			Assert.Equal(100,GameManager.gold);
			Assert.Equal(0,GameManager.strength);
			Assert.Null(Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s3_noStrengthNoGold_paidPackRefillsAndEnters(){
			shortOfGoldAndStrength("1");
			// +2400 for the pack, -600 for the bar, one point spent on the level.
			Assert.Equal(1900,GameManager.gold);
			Assert.Equal(4,GameManager.strength);
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		// Level 36 won (its first win locks boss level 37) and, hoursLater, the map on that save,
		// swiped until 37's section faces the camera, the finger held still before lifting.
		static Rankbutton lockedBoss(double hoursLater=0){
			// Wins level index 35 through LevelTests and leaves by the next button, so the win and
			// the boss lock land in prefs. The map is then reopened on that save.
			LevelTests.winLevel1(35);
			Engine.seconds(3);
			Scene.tap(Scene.obj(LevelScene.anchor+"/winInterface/b_next"));
			open(()=>{
				// Re-written because fresh false skips the defaults in open.
				PlayerPrefs.SetString("teachingMark0","True");
				PlayerPrefs.SetString("teachingMark32","True");
				// A positive hoursLater backdates the lock start so that the given hours appear to
				// have passed.
				if(hoursLater>0){
					PlayerPrefs.SetString("bosslockmills",millsAgo(hoursLater));
				}
			},fresh:false);
			// level(36) is the boss, level 37; its section is the button's parent.
			Rankbutton boss=level(36);
			RankScene rs=boss.transform.parent.GetComponent<RankScene>();
			Vector3 p=new Vector3(640,360,0);
			Scene.touch(p,TouchPhase.Began);
			// Drags from the screen centre in steps of -20 until the section is within 3 degrees
			// of facing the camera. The 100-step bound ends the loop if it never gets there.
			for(int i=0;i<100 && rs.tempMoveRotX>3;i++){
				Scene.touch(p,TouchPhase.Moved,-20);
			}
			// A zero-length move before lifting, so the lift is of a finger held still.
			Scene.touch(p,TouchPhase.Moved,0);
			Scene.touch(p,TouchPhase.Ended);
			// Clears the touch list so no touch carries into later frames.
			Input.setTouches();
			return boss;
		}

		[Fact]
		public void s4_lockedBossShowsItsTime_unpaidFastOpenKeepsTheLock(){
			Rankbutton boss=lockedBoss();
			Assert.Equal(Rankbutton.State.BossLocked,boss.m_state);
			tapLevel(36);
			Assert.True(RankLockUi.instance.isShow());
			// With no backdating, the remaining time reads 23:59.
			Assert.Equal("剩余时间:23:59",text(anchor+"/RankLockUi/time"));
			tap(anchor+"/RankLockUi/fastopen");
			Engine.seconds(1);
			Assert.True(RankLockUi.instance.isShow());
			Assert.Equal(Rankbutton.State.BossLocked,boss.m_state);
			// Mark 1 stays at index 36 while the boss is locked; a paid open sets it to 2, as s4
			// below shows.
			Assert.Equal(1,GameManager.bosslockedmark[36]);
			// Still the 4 the win left.
			Assert.Equal(4,GameManager.strength);
			Assert.Null(Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s4_lockedBoss_paidFastOpenUnlocksIt(){
			Rankbutton boss=lockedBoss();
			tapLevel(36);
			AndroidJava.payAnswer="1";
			tap(anchor+"/RankLockUi/fastopen");
			Engine.seconds(1);
			// A paid fast open zeroes the lock time in prefs.
			Assert.Equal("0",PlayerPrefs.GetString("bosslockmills"));
			Assert.False(RankLockUi.instance.isShow());
			Assert.Equal(Rankbutton.State.Ranking,boss.m_state);
			Assert.Equal(2,PlayerPrefs.GetInt("bosslockedmark36"));
			Assert.True(boss.isCanClickRank());
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s5_afterAWinTheBalloonCarriesThePlayerIntoTheNextLevel(){
			// rankingGO true with cleared(1) starts the balloon toward level 2 without a tap.
			open(()=>cleared(1),fromMenu:false,rankingGO:true);
			Assert.Equal(5,GameManager.strength);
			Engine.seconds(2);
			Balloons b=Array.Find(Engine.allObjects,g=>g.GetComponent<Balloons>()!=null && g.transform.root.name!="prefabs").GetComponent<Balloons>();
			// After two seconds the balloon rests 0.5 up and 0.5 toward negative z from level 2's
			// button, within 0.01.
			Assert.True(Vector3.Distance(level(1).transform.position+new Vector3(0,0.5f,-0.5f),b.transform.position)<0.01f);
			Assert.False(RankSceneManager.isRankingGO);
			// The balloon run spends a point just as a tap does, and clears the flag so it does
			// not run again.
			Assert.Equal(4,GameManager.strength);
			Engine.seconds(2);
			Assert.Equal(1,RankData.rank);
			Assert.Equal("gamescene_ice",Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s6_nextGoalNamesTheNextBossLevel(){
			open();
			// A fresh save shows no next-goal panel; three cleared levels do.
			Assert.False(shown(panel2+"/next"));
			open(()=>cleared(3));
			Assert.True(shown(panel2+"/next"));
			Assert.Equal("第9关",text(panel2+"/next/nextLv"));
			Assert.True(shown(panel2+"/next/ele0"));
			Assert.False(shown(panel2+"/next/ele1"));
			// Tapping the panel opens a copy under the anchor; confirm closes it within a second.
			tap(panel2+"/next");
			Assert.True(shown(anchor+"/next/ele0"));
			tap(anchor+"/next/confirm");
			Engine.seconds(1);
			Assert.False(shown(anchor+"/next"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s7_dailyGoldOfferPopsUpAndSellsLightningBeans(){
			// qdday 2 and today_huodong 1 select the gold offer. 1500 − 1000 leaves 500 gold for 5
			// beans, and huodong_valid drops to 0.
			open(()=>{ PlayerPrefs.SetInt("qdday",2); PlayerPrefs.SetInt("today_huodong",1); PlayerPrefs.SetInt("gold",1500); });
			Assert.True(shown(anchor+"/huodong/item1"));
			tap(anchor+"/huodong/buy");
			Assert.Equal(500,PlayerPrefs.GetInt("gold"));
			Assert.Equal(5,PlayerPrefs.GetInt("itemnum_lb"));
			Assert.Equal(0,PlayerPrefs.GetInt("huodong_valid"));
			Assert.True(noticed("破坏弹x5"));
			Engine.seconds(1);
			Assert.False(shown(anchor+"/huodong"));
			Assert.Empty(Engine.exceptions);
		}

		static void buyPaidOffer(string answer){
			// today_huodong 0 selects the paid offer; buying starts payment product 5.
			open(()=>{ PlayerPrefs.SetInt("qdday",2); PlayerPrefs.SetInt("today_huodong",0); });
			AndroidJava.payAnswer=answer;
			tap(anchor+"/huodong/buy");
			Assert.Contains("PluginsForUnitedPay.pay(activity, 5, Callback, callback)",AndroidJava.calls);
			Engine.frames(2);
		}

		[Fact]
		public void s7_dailyPaidOffer_unpaidGrantsNothing(){
			buyPaidOffer("0");
			Assert.Equal(0,GameManager.fuHuoDrugNum);
			// Unpaid, the offer stays valid at 1 and no revives are granted.
			Assert.Equal(1,GameManager.huodong_valid);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s7_dailyPaidOffer_paidGrantsTwoRevives(){
			buyPaidOffer("1");
			Assert.Equal(2,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Equal(0,PlayerPrefs.GetInt("huodong_valid"));
			Assert.True(noticed("复活次数x2"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s8_redPacketPays200OnceAndStaysClaimed(){
			// isopenwelfareb "True" shows the red packet on the side panel.
			open(()=>PlayerPrefs.SetString("isopenwelfareb","True"));
			tap(panel2+"/welfareb");
			Assert.Equal(200,PlayerPrefs.GetInt("gold"));
			Assert.True(noticed("金币x200"));
			Assert.False(shown(panel2+"/welfareb"));
			Assert.Equal("True",PlayerPrefs.GetString("isReceiveWelfare"));
			// Reopening on the same save keeps the packet hidden and the gold at 200, so it pays
			// once.
			open(fresh:false);
			Assert.False(shown(panel2+"/welfareb"));
			Assert.Equal(200,GameManager.gold);
		}

		[Fact]
		public void s9_bundleButton_unpaidClosesThePopupGrantingNothingAndTheMapWaitsMeanwhile(){
			// exhaustion_num 5 is the save the bundle button is shown on in these tests.
			open(()=>PlayerPrefs.SetInt("exhaustion_num",5));
			tap(panel2+"/libaob0");
			// WinPushUi.isShow reads the popup, not the object carrying the script.
			Assert.True(WinPushUi.instance.isShow());
			// While the popup is shown, a level tap spends nothing.
			tapLevel(0);
			Assert.Equal(5,GameManager.strength);
			tap(anchor+"/winPushUi/buyb");
			Engine.seconds(1);
			Assert.False(WinPushUi.instance.isShow());
			Assert.Equal(0,GameManager.chaozhi_mark);
			// Unpaid, the bundle grants no gold, leaves chaozhi_mark at 0 and keeps the button.
			Assert.Equal(0,GameManager.gold);
			Assert.Equal(5,PlayerPrefs.GetInt("exhaustion_num"));
			Assert.True(shown(panel2+"/libaob0"));
			// Once it is closed the map takes taps again.
			tapLevel(0);
			Assert.Equal(4,GameManager.strength);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s9_bundleButton_paidGrantsBundle0AndOpensTheRedPacket(){
			open(()=>PlayerPrefs.SetInt("exhaustion_num",5));
			tap(panel2+"/libaob0");
			AndroidJava.payAnswer="1";
			tap(anchor+"/winPushUi/buyb");
			Engine.seconds(1);
			// Paid, the bundle sets chaozhi_mark to 1, adds 400 gold and item 4, shows the red
			// packet and hides the bundle button.
			Assert.Equal(1,PlayerPrefs.GetInt("chaozhi_mark"));
			Assert.Equal(400,PlayerPrefs.GetInt("gold"));
			Assert.True(GameManager.isopeneditem[4]);
			Assert.True(shown(panel2+"/welfareb"));
			Assert.False(shown(panel2+"/libaob0"));
			Assert.False(WinPushUi.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s10_achievementsClaimAnAchievementOnceThenTheMilestoneItReaches(){
			// Achievement 0 is complete and unclaimed, 1 has progress 25, and 2 is already
			// claimed; points start at 40.
			open(()=>{
				PlayerPrefs.SetInt("openFunctionSt0",2);
				PlayerPrefs.SetString("achiAched0","True");
				PlayerPrefs.SetInt("achievementNum0",100);
				PlayerPrefs.SetInt("jifenall",40);
				PlayerPrefs.SetInt("achievementNum1",25);
				PlayerPrefs.SetInt("achievementNum2",1);
				PlayerPrefs.SetString("achiAched2","True");
				PlayerPrefs.SetString("achiRewarded2","True");
			});
			// The badge counts claimable achievements, which here is only achievement 0.
			Assert.Equal("1",text(panel2+"/achb/text"));
			tap(panel2+"/achb");
			Engine.frame();
			// Unclaimed ones first by progress, a claimed one last whatever its progress.
			AchiItem[] items=Achievement2.instance.GetComponentsInChildren<AchiItem>();
			Assert.Equal(new[]{0,1},new[]{items[0].id,items[1].id});
			Assert.Equal(2,items[items.Length-1].id);
			AchiItem item=Array.Find(items,a=>a.id==0);
			Assert.Equal("100/100",item.rotetext.text);
			// Tapped twice, it pays 200 gold once and raises the points from 40 to 60.
			Scene.tap(item.transform.Find("getb").gameObject);
			Scene.tap(item.transform.Find("getb").gameObject);
			Assert.Equal(200,GameManager.gold);
			Assert.Equal("True",PlayerPrefs.GetString("achiRewarded0"));
			Assert.Equal(60,PlayerPrefs.GetInt("jifenall"));
			// 60 points reach the first milestone (50), selected by default.
			tap(anchor+"/Achievement2(Clone)/jifenbtn");
			Assert.Equal(400,PlayerPrefs.GetInt("gold"));
			Assert.Equal("True",PlayerPrefs.GetString("achiSRewarded0"));
			tap(anchor+"/Achievement2(Clone)/backb");
			Engine.seconds(1);
			// After back and one second the panel is destroyed and the badge clears.
			Assert.True(Achievement2.instance==null);
			Assert.Equal("",text(panel2+"/achb/text"));
			Assert.Empty(Engine.exceptions);
		}

		static void openTasks(Action save){
			// openFunctionSt1 2 is written before the caller's save. The panel then opens with one
			// frame to lay out.
			open(()=>{ PlayerPrefs.SetInt("openFunctionSt1",2); save(); });
			tap(panel2+"/taskb");
			Engine.frame();
		}

		[Fact]
		public void s11_finishedTaskIsClaimedFromThePanel(){
			openTasks(()=>{ PlayerPrefs.SetInt("tastRate0",100); PlayerPrefs.SetInt("tastMaxRate0",100); });
			// Task 0 at 100/100 counts as one claimable task on the badge.
			Assert.Equal("1",text(panel2+"/taskb/text"));
			release(Scene.find("task1/ratebg1"));
			Assert.Equal(100,PlayerPrefs.GetInt("gold"));
			Assert.Equal("True",PlayerPrefs.GetString("taskisReceive0"));
			// The claimed marker sprite is enabled on the task row.
			Assert.True(Scene.find("task1/receiveed_bg1").GetComponent<UISprite>().enabled);
			Assert.True(noticed("金币x100"));
			tap(anchor+"/Task(Clone)/closeb");
			Assert.Null(Scene.find("Task(Clone)"));
			Assert.Equal("",text(panel2+"/taskb/text"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s11_claimedItemTaskFadesIntoItsFollowUp(){
			// Task 2 on branch 1 at 1/1; claiming it grants 2 flame items.
			openTasks(()=>{ PlayerPrefs.SetInt("tastbranch_id2",1); PlayerPrefs.SetInt("tastRate2",1); PlayerPrefs.SetInt("tastMaxRate2",1); });
			release(Scene.find("task3/ratebg3"));
			Assert.Equal(2,PlayerPrefs.GetInt("itemnum_flame"));
			// After the fade, the task's branch becomes one of 5..9 in both prefs and GameManager.
			// Progress resets to 0/2 and the task is unclaimed again.
			Engine.seconds(2.5f);
			int branch=PlayerPrefs.GetInt("tastbranch_id2");
			Assert.InRange(branch,5,9);
			Assert.Equal(branch,GameManager.tastbranch_id[2]);
			Assert.Equal(0,PlayerPrefs.GetInt("tastRate2"));
			Assert.Equal(2,PlayerPrefs.GetInt("tastMaxRate2"));
			Assert.Equal("False",PlayerPrefs.GetString("taskisReceive2"));
			Assert.Equal("打败2个Boss",text(anchor+"/Task(Clone)/task3/taskinfo3"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s12_firstVisitTeachesTheSwipeThenTheTapIntoLevel1(){
			// teachingMark0 "False" starts tutorial step 0, with the map turned to -135 and the
			// swipe prompt shown.
			open(()=>PlayerPrefs.SetString("teachingMark0","False"));
			Assert.True(newTeaching.instance.isTeaching(0));
			Assert.Equal(-135f,RankSceneManager.tempMoveX);
			Assert.NotEmpty(Array.FindAll(GameObject.Find(anchor+"/teachingtext").GetComponentsInChildren<UILabel>(),l=>l.text=="[ffffff]滑"));
			// The swipe returns the map to 0, records step 1 as seen and moves on to it. Tapping
			// level 1 then ends the tutorial and spends a point.
			Scene.swipe(100,8);
			Engine.frames(2);
			Assert.Equal(0f,RankSceneManager.tempMoveX);
			Assert.True(newTeaching.instance.isTeaching(1));
			Assert.Equal("True",PlayerPrefs.GetString("teachingMark1"));
			tapLevel(0);
			Assert.False(newTeaching.instance.isTeaching());
			Assert.Equal(4,GameManager.strength);
			Engine.seconds(2);
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void s12_strengthTipShowsOnceAMouseReleaseClosesItAfterASecond(){
			// Strength 4 with mark 32 unseen shows the strength tip. The first tap is taken by the
			// tip and spends nothing.
			open(()=>{ PlayerPrefs.SetInt("strength",4); PlayerPrefs.SetString("teachingMark32","False"); });
			Assert.True(newTeaching.instance.isTeaching(32));
			tapLevel(0);
			Assert.Equal(4,GameManager.strength);
			Engine.seconds(1);
			// After a second, a mouse press anywhere closes the tip; the next tap spends 4 to 3.
			Scene.press(Vector3.zero);
			Assert.False(newTeaching.instance.isTeaching());
			tapLevel(0);
			Assert.Equal(3,GameManager.strength);
			Assert.Empty(Engine.exceptions);
		}

		// ---- rules ----

		[Fact]
		public void levelWithoutStrengthIsNotEntered(){
			// With gold for a refill, declined.
			open(()=>{ PlayerPrefs.SetInt("strength",0); PlayerPrefs.SetInt("gold",700); });
			tapLevel(0);
			tap(anchor+"/Taskinshop/closeb");
			Engine.seconds(2);
			Assert.False(Taskinshop.instance.isShow());
			Assert.Equal(700,GameManager.gold);
			Assert.Equal(0,GameManager.strength);
			Assert.Null(Application.levelRequested);
			// Without: declining the pack opens the gold shop for it, still no level.
			open(()=>{ PlayerPrefs.SetInt("strength",0); PlayerPrefs.SetInt("gold",100); });
			tapLevel(0);
			tap(anchor+"/Taskinshop/closeb");
			Engine.seconds(2);
			Assert.True(GameShop.instance.isShow());
			Assert.Equal(0,GameManager.strength);
			Assert.Null(Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void bossLevelOpensAfter24HoursAndNotBefore(){
			// At 23 hours the boss stays locked and a tap still opens the lock panel.
			Rankbutton boss=lockedBoss(23);
			Engine.seconds(1);
			Assert.Equal(Rankbutton.State.BossLocked,boss.m_state);
			tapLevel(36);
			Assert.True(RankLockUi.instance.isShow());

			// Just past 24 hours the boss opens by itself, and the mark becomes 2.
			boss=lockedBoss(24.001);
			Assert.Equal(Rankbutton.State.Ranking,boss.m_state);
			Assert.Equal(2,PlayerPrefs.GetInt("bosslockedmark36"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void claimedTaskCannotBeClaimedAgain(){
			// After one claim, a second release on the same row pays nothing more.
			openTasks(()=>{ PlayerPrefs.SetInt("tastRate0",100); PlayerPrefs.SetInt("tastMaxRate0",100); });
			GameObject rb=Scene.find("task1/ratebg1");
			Vector3 at=rb.transform.position;
			release(rb);
			Assert.Equal(100,GameManager.gold);
			release(rb);
			tap(anchor+"/Task(Clone)/closeb");
			// Reopened, the row's claim target is gone and only the claimed marker shows.
			tap(panel2+"/taskb");
			Engine.frame();
			Assert.Null(Scene.find("task1/ratebg1"));
			Assert.True(Scene.find("task1/receiveed_bg1").GetComponent<UISprite>().enabled);
			// A bare object at the old position is pressed; gold stays 100, so nothing claimable
			// is left at that spot.
			GameObject spot=new GameObject("spot");
			spot.transform.position=at;
			release(spot);
			Assert.Equal(100,GameManager.gold);
			Assert.Empty(Engine.exceptions);
		}

		// The start's tap by name on a level button on the far side of the globe, behind level 5's:
		// nothing is pressed.
		[Fact]
		public void startTapsNoButtonOutOfView(){
			// cleared(4) makes level 5 reachable. Program.step taps the named button, and strength
			// 5 shows no level was entered.
			open(()=>cleared(4));
			Program.step("rs4(Clone)/RankButton4");
			Assert.Equal(5,GameManager.strength);
			Assert.Empty(Engine.exceptions);
		}
	}
}
