using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

	// G9–G20: the offers, pause, revive, lose and tutorial jobs of a level, on LevelScene with
	// GameManager driving the level; the test does the host's part (the save, taps, frames).
	public class LevelTests2 {

		const string A=LevelScene.anchor+"/";

		// A fresh save shaped by save (PlayerPrefs, as the game wrote them), the level built and
		// played through its intro. Tutorials are marked seen unless save clears a mark. Levels 1-40
		// ship: a level past them is played on dataRank's layout. kept: on the save as it stands, as
		// a reload finds it.
		static void level(int rank,Action save=null,int dataRank=-1,Action built=null,int masterRank=-1,bool kept=false){
			Engine.reset();
			if(!kept){
				PlayerPrefs.DeleteAll();
			}
			TalkingDataGA.events.Clear();
			for(int i=0;i<GameManager.teachingMark.Length;i++){
				PlayerPrefs.SetString("teachingMark"+i,"True");
			}
			if(save!=null){
				save();
			}
			GameManager.loadGameData();
			Achievement2.initXmlAchievementData();
			UnityEngine.Random.seed=7;
			if(dataRank<0){
				LevelScene.build(rank,masterRank);
			}else{
				LevelScene.build(dataRank);
				RankData.instance.m_关卡数[rank]=RankData.instance.m_关卡数[dataRank];
				RankData.rank=rank;
			}
			if(built!=null){
				built();
			}
			Engine.frame();
			for(int n=0;n<600&&!MainCamera.instance.isBeginOver();n++){
				Engine.frame();
			}
			Assert.True(MainCamera.instance.isBeginOver());
			Engine.frames(30);
		}

		static GameObject ui(string path){ return Scene.obj(A+path); }

		static void tap(string path){
			Scene.tap(ui(path));
		}

		static bool shown(string path){ return ui(path).activeInHierarchy; }

		static string text(string path){ return ui(path).GetComponent<UILabel>().text; }

		// A press and release on a point of the board or a 3D button, then the frames a shot needs.
		static void press(Vector3 world,int after=40){
			Scene.press(Camera.main.WorldToScreenPoint(world));
			Engine.frames(after);
		}

		// The jelly of the loaded colour nearest the gun that has a neighbour of its colour.
		static Vector3 pair(){
			Jelly.TYPE_ID t=GameManager.instance.getShootJtype();
			Jelly best=null;
			foreach(Jelly j in JellysData.instance.m_jellyList){
				if(j==null||j.m_type!=t){ continue; }
				bool twin=false;
				foreach(Jelly k in JellysData.instance.m_jellyList){
					if(k!=null&&k!=j&&k.m_type==t&&Vector3.Distance(k.transform.position,j.transform.position)<LevelScene.spacing*1.2f){
						twin=true;
					}
				}
				if(twin&&(best==null||j.transform.position.z>best.transform.position.z)){
					best=j;
				}
			}
			return best.transform.position;
		}

		// The last step is spent on a shot; a second later the game judges it.
		static void lastStep(){
			JellysData.instance.updateSteps(1-JellysData.instance.gameSteps);
			press(new Vector3(0,0,-2));
			Engine.frames(90);
		}

		// The game asks the billing service for code; the answer comes in the next frame.
		static void sendsPay(string code){
			Assert.Equal("PluginsForUnitedPay.pay(activity, "+code+", Callback, callback)",AndroidJava.calls.Last());
			Engine.frame();
		}

		static bool notice(string s){
			return Scene.obj(LevelScene.anchor).GetComponentsInChildren<UILabel>().Any(l=>l.name=="text"&&l.text==s);
		}

		// G9 -------------------------------------------------------------------------------------

		// From level 18 an item under 3 in stock is offered after the intro; 2000 gold buys 5.
		[Fact]
		public void buyItemOfferWithGold(){
			level(17,()=>PlayerPrefs.SetInt("gold",2500));
			Assert.True(shown("buy/lb"));
			Assert.False(shown("buy/magic"));
			tap("buy/buy");
			Assert.Equal(500,PlayerPrefs.GetInt("gold"));
			Assert.Equal(5,PlayerPrefs.GetInt("itemnum_lb"));
			Assert.True(notice("恭喜获得：破坏弹x5"));
			Engine.frames(30);
			Assert.False(shown("buy"));
			Assert.Empty(Engine.exceptions);
		}

		// Short of gold the fast-buy dialog offers the 2400-gold pack: unpaid nothing, paid the pack
		// and the item at the item shop's price.
		[Fact]
		public void buyItemOfferShortOfGold(){
			foreach(string answer in new[]{"0","1"}){
				level(17,()=>PlayerPrefs.SetInt("gold",100));
				tap("buy/buy");
				Engine.frames(30);
				Assert.True(Taskinshop.instance.isShow());
				AndroidJava.payAnswer=answer;
				tap("Taskinshop/yesb");
				sendsPay("3");
				if(answer=="0"){
					Assert.Equal(100,GameManager.gold);
					Assert.Equal(0,GameManager.itemnum_lb);
				}else{
					Assert.Equal(5,PlayerPrefs.GetInt("itemnum_lb"));
					// The item shop's price: lb is today's 20% special (specialsTagID 0).
					Assert.Equal(100+2400-1600,PlayerPrefs.GetInt("gold"));
				}
				Assert.Empty(Engine.exceptions);
			}
		}

		// G10 ------------------------------------------------------------------------------------

		// From level 23 with over 1500 gold and items in stock, the guide offers the first item not
		// at its top level, lb, then magic, then flame, each with its own level; "update" raises it.
		[Fact]
		public void upgradeGuideOffersTheItemBelowTop(){
			level(22,()=>{
				PlayerPrefs.SetInt("gold",2000);
				stocked();
				PlayerPrefs.SetInt("itemuprate0",9);
				PlayerPrefs.SetInt("itemuprate2",3);
				PlayerPrefs.SetString("isopeneditem2","True");
			});
			Assert.False(shown("buy"));
			Assert.True(shown("guide/magic"));
			Assert.False(shown("guide/lb"));
			Assert.Equal("4",text("guide/magic/lvInfo/LVNum"));
			tap("guide/update");
			Assert.Equal(4,PlayerPrefs.GetInt("itemuprate2"));
			Assert.Equal(2000-Panels.upGold,PlayerPrefs.GetInt("gold"));
			Engine.frames(30);
			Assert.False(shown("guide"));

			level(22,()=>{
				PlayerPrefs.SetInt("gold",2000);
				stocked();
				PlayerPrefs.SetInt("itemuprate2",9);
			});
			Assert.True(shown("guide/lb"));
			Assert.False(shown("guide/magic"));
			Assert.Empty(Engine.exceptions);
		}

		// G11 ------------------------------------------------------------------------------------

		static Vector3 crystal(){ return Scene.obj("GameUi/bu").transform.position; }

		// With 1200 gold the crystal is bought at once and shows the third jelly; it stays bought.
		[Fact]
		public void crystalShowsTheThirdJelly(){
			level(0,()=>PlayerPrefs.SetInt("gold",1500));
			Assert.True(Scene.obj("GameUi/bu").activeSelf);
			press(crystal(),30);
			Assert.True(Taskinshop.instance.isShow());
			tap("Taskinshop/yesb");
			Assert.Equal(300,PlayerPrefs.GetInt("gold"));
			Assert.Equal("True",PlayerPrefs.GetString("isUpGun2"));
			Assert.False(Scene.obj("GameUi/bu").activeSelf);
			Engine.frames(30);
			Vector3 third=Scene.obj("GameUi/thirdpos").transform.position;
			Assert.Contains(Engine.allObjects,g=>g.activeInHierarchy&&g.GetComponent<Jelly>()!=null&&Vector3.Distance(g.transform.position,third)<0.01f);
			Assert.Empty(Engine.exceptions);

			Engine.reset();
			GameManager.loadGameData();
			LevelScene.build(0);
			Engine.frame();
			Assert.False(Scene.obj("GameUi/bu").activeSelf);
			Assert.Empty(Engine.exceptions);
		}

		// Under 1200 gold the dialog offers the 2400-gold pack for it: unpaid nothing, paid the
		// pack less the crystal's 1200.
		[Fact]
		public void crystalFastBuy(){
			foreach(string answer in new[]{"0","1"}){
				level(0,()=>PlayerPrefs.SetInt("gold",100));
				press(crystal(),30);
				AndroidJava.payAnswer=answer;
				tap("Taskinshop/yesb");
				sendsPay("3");
				Assert.Equal(answer=="1" ? 1300 : 100,GameManager.gold);
				Assert.Equal(answer=="1",GameManager.isUpGun[2]);
				Assert.Empty(Engine.exceptions);
			}
		}

		// Declined, the dialog hands the crystal to the gold shop; a pack too small for 1200 leaves
		// the crystal unbought and the gold whole.
		[Fact]
		public void crystalDeclinedWaitsFor1200(){
			level(0,()=>PlayerPrefs.SetInt("gold",100));
			press(crystal(),30);
			tap("Taskinshop/closeb");
			Engine.frames(30);
			Assert.True(GameShop.instance.isShow());
			AndroidJava.payAnswer="1";
			tap("GameShop/addgoldb1");
			sendsPay("1");
			tap("GameShop/closeb");
			Engine.frames(30);
			Assert.Equal(300,GameManager.gold);
			Assert.False(GameManager.isUpGun[2]);
			Assert.True(Scene.obj("GameUi/bu").activeSelf);
			Assert.Empty(Engine.exceptions);
		}

		// G12 ------------------------------------------------------------------------------------

		// Pause (the back key or its button) stops the board, the back key again closes it;
		// effects and volume are set and saved; resume plays on; the item shop opens from it.
		[Fact]
		public void pauseResumeAndSettings(){
			level(0);
			Scene.escape();
			Engine.frames(30);
			Assert.True(GamePause.instance.isPause());
			press(new Vector3(0,0,-2));
			Assert.Equal(0,GameManager.instance.shootnum);
			Scene.escape();
			Engine.frames(30);
			Assert.False(GamePause.instance.isPause());
			tap("gameui/pause");
			Engine.frames(30);
			tap("GamePause/setb");
			Assert.Equal("False",PlayerPrefs.GetString("effSwitch"));
			ui("GamePause/Scroll Bar").GetComponent<UIScrollBar>().scrollValue=0.25f;
			tap("GamePause/itemshopb");
			Engine.frames(30);
			Assert.True(ItemShop.instance.isShow());
			tap("ItemShop/backb");
			Engine.frames(30);
			tap("GamePause/backgameb");
			Engine.frames(30);
			Assert.False(GamePause.instance.isPause());
			Assert.Equal(0.25f,PlayerPrefs.GetFloat("volume"));
			press(new Vector3(0,0,-2));
			Assert.Equal(1,GameManager.instance.shootnum);
			Assert.Empty(Engine.exceptions);
		}

		// Restart takes a point of stamina and reloads the level; with none it offers stamina for
		// 600 gold. Leaving loads the map.
		[Fact]
		public void pauseRestartAndLeave(){
			level(0);
			tap("gameui/pause");
			Engine.frames(30);
			tap("GamePause/again");
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Equal(4,PlayerPrefs.GetInt("strength"));
			Assert.Equal(1,PlayerPrefs.GetInt("exhaustion_num"));

			level(0,()=>{ PlayerPrefs.SetInt("strength",0); PlayerPrefs.SetInt("gold",700); });
			tap("gameui/pause");
			Engine.frames(30);
			Assert.True(GamePause.instance.isPause());
			tap("GamePause/again");
			Assert.Null(Application.levelRequested);
			Engine.frames(30);
			tap("Taskinshop/yesb");
			Assert.Equal(100,PlayerPrefs.GetInt("gold"));
			Assert.Equal(5,PlayerPrefs.GetInt("strength"));
			Engine.frames(30);
			tap("GamePause/backrankb");
			Assert.Equal("newSelecthurdles",Application.levelRequested);
			Assert.True(Loading.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// G13 ------------------------------------------------------------------------------------

		// Three of each item: no item offer from level 18 on, and too many for the item bundle.
		static void stocked(){
			foreach(string k in new[]{"itemnum_lb","itemnum_flame","itemnum_magic","timeclocknum"}){
				PlayerPrefs.SetInt(k,3);
			}
		}

		// Enough gold and items that a revive is offered without a bundle.
		static void noBundles(){
			PlayerPrefs.SetInt("gold",1000);
			PlayerPrefs.SetInt("itemnum_lb",7);
		}

		// The first revive is paid "4": unpaid it ends on the lose screen, paid it gives 10 steps
		// and play goes on; the next revive is "5".
		[Fact]
		public void reviveFirstPaid(){
			level(0);
			lastStep();
			tap("fuhuoInterface/Panel/yesb");
			sendsPay("4");
			Assert.True(loseInterface.instance.isShow());

			level(0,noBundles);
			lastStep();
			AndroidJava.payAnswer="1";
			tap("fuhuoInterface/Panel/yesb");
			sendsPay("4");
			Assert.Equal(10,JellysData.instance.gameSteps);
			Assert.True(notice("恭喜获得：步数+10"));
			Assert.Contains(TalkingDataGA.events,e=>e.Contains("fuhuo"));
			Engine.frames(40);
			Assert.False(fuhuoInterface.instance.isShow());
			Assert.False(loseInterface.instance.isShow());
			press(pair());
			Assert.Equal(2,GameManager.instance.shootnum);

			JellysData.instance.updateSteps(-JellysData.instance.gameSteps+1);
			press(new Vector3(0,0,-2),130);
			Assert.True(fuhuoInterface.instance.isShow());
			tap("fuhuoInterface/Panel/yesb");
			sendsPay("5");
			Assert.Equal(10,JellysData.instance.gameSteps);
			Assert.Empty(Engine.exceptions);
		}

		// A revive drug revives for free; without a choice the countdown ends on the lose screen.
		[Fact]
		public void reviveFreeAndCountdown(){
			level(0,()=>{ noBundles(); PlayerPrefs.SetInt("fuHuoDrugNum",1); PlayerPrefs.SetString("isFirstfuhuo","False"); });
			lastStep();
			int calls=AndroidJava.calls.Count;
			tap("fuhuoInterface/Panel/yesb");
			Assert.Equal(calls,AndroidJava.calls.Count);
			Assert.Equal(0,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Equal(10,JellysData.instance.gameSteps);
			Engine.frames(40);

			JellysData.instance.updateSteps(-9);
			press(new Vector3(0,0,-2),130);
			Assert.True(fuhuoInterface.instance.isShow());
			Engine.seconds(5.2f);
			Assert.False(fuhuoInterface.instance.isShow());
			Assert.True(loseInterface.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// Out of steps while paused, or while the clock undoes the last shot: the revive screen
		// waits for the pause to close, and the clock gives the step back.
		[Fact]
		public void outOfStepsWaitsForThePauseAndTheClock(){
			foreach(bool pause in new[]{true,false}){
				level(0,()=>PlayerPrefs.SetInt("timeclocknum",1));
				JellysData.instance.updateSteps(1-JellysData.instance.gameSteps);
				press(new Vector3(0,0,-2));
				if(pause){
					tap("gameui/pause");
				}else{
					press(Scene.obj("Clock").transform.position,0);
				}
				Engine.seconds(4);
				Assert.False(fuhuoInterface.instance.isShow());
				if(pause){
					tap("GamePause/backgameb");
					Engine.seconds(2);
					Assert.True(fuhuoInterface.instance.isShow());
				}else{
					Assert.Equal(1,JellysData.instance.gameSteps);
				}
				Assert.Empty(Engine.exceptions);
			}
		}

		// A master level has no revive: its last step ends on the lose screen.
		[Fact]
		public void masterLevelLosesWithoutRevive(){
			level(0,null,-1,null,0);
			lastStep();
			Assert.False(fuhuoInterface.instance.isShow());
			Assert.True(loseInterface.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// A jelly resting on the lose line opens the revive screen once; its countdown runs out.
		[Fact]
		public void loseLineOpensTheReviveScreen(){
			level(0,()=>PlayerPrefs.SetString("isFirstfuhuo","True"));
			Jelly j=JellysData.instance.m_jellyList.Cast<Jelly>().First(k=>k!=null);
			Vector3 p=j.transform.position;
			j.transform.position=new Vector3(p.x,0,LevelScene.loseLine+0.1f);
			Engine.frames(3);
			Assert.True(fuhuoInterface.instance.isShow());
			Assert.Equal("糖果压线咯\n要接着玩么？",text("fuhuoInterface/Panel/content"));
			Engine.seconds(5.5f);
			Assert.True(loseInterface.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// Rules of the board ----------------------------------------------------------------------

		// A shot up a gap to the top row, above which the hidden anchor row has no colliders,
		// sticks in the top row's slot.
		[Fact]
		public void aShotThroughAGapSticksInTheTopRow(){
			level(0,null,-1,()=>{
				foreach(RankData.RankDataTable.Jellys row in RankData.instance.m_关卡数[0].m_果冻行数.Skip(2)){
					for(int c=3;c<6;c++){
						row.m_行果冻数[c]=Jelly.TYPE_ID.NULL;
					}
				}
			});
			float z=JellysData.instance.m_jellyList.Cast<Jelly>().Where(j=>j!=null&&j.m_type!=Jelly.TYPE_ID.Obstacle).Min(j=>j.transform.position.z);
			Vector3 top=new Vector3(0,0,z);
			press(top);
			Assert.Contains(JellysData.instance.m_jellyList.Cast<Jelly>(),j=>j!=null&&Vector3.Distance(j.transform.position,top)<0.01f);
			Assert.Empty(Engine.exceptions);
		}

		// A monitor's air brushes dye jellies into the colours the level shoots (here only green).
		[Fact]
		public void airBrushesDyeIntoTheColoursTheLevelShoots(){
			level(0,null,-1,()=>RankData.instance.m_关卡数[0].m_射击球=new[]{Jelly.TYPE_ID.GREEN});
			Jelly[] board=JellysData.instance.m_jellyList.Cast<Jelly>().Where(j=>j!=null).ToArray();
			for(int i=0;i<3;i++){
				JellysData.instance.addAirBrush(board[0],i);
			}
			Engine.seconds(3);
			Assert.Equal(3,board.Count(j=>j!=null&&j.m_type==Jelly.TYPE_ID.GREEN));
			Assert.Empty(Engine.exceptions);
		}

		// G14 ------------------------------------------------------------------------------------

		// With no drug, few items, the bundle spc_15 is offered instead: unpaid it grants nothing and
		// closing it opens the revive screen; paid it grants the bundle and revives with one of its
		// six drugs.
		[Fact]
		public void reviveBundleItems(){
			level(0,()=>PlayerPrefs.SetString("isFirstfuhuo","False"));
			lastStep();
			Assert.True(PushUi.instance.isShow());
			Assert.Equal("超值大礼包",text("PushUi/name"));
			tap("PushUi/buyb");
			sendsPay("8");
			Assert.Equal(0,GameManager.fuHuoDrugNum);
			Assert.True(PushUi.instance.isShow());
			tap("PushUi/closeb");
			Engine.frames(30);
			Assert.False(PushUi.instance.isShow());
			Assert.True(fuhuoInterface.instance.isShow());

			level(0,()=>PlayerPrefs.SetString("isFirstfuhuo","False"));
			lastStep();
			AndroidJava.payAnswer="1";
			tap("PushUi/buyb");
			sendsPay("8");
			Assert.Equal(3,PlayerPrefs.GetInt("itemnum_lb"));
			Assert.Equal(3,PlayerPrefs.GetInt("itemnum_flame"));
			Assert.Equal(2,PlayerPrefs.GetInt("itemnum_magic"));
			Assert.Equal(5,PlayerPrefs.GetInt("timeclocknum"));
			Assert.Equal(5,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Equal(10,JellysData.instance.gameSteps);
			Engine.frames(40);
			Assert.False(PushUi.instance.isShow());
			Assert.False(fuhuoInterface.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// With items but under 1000 gold the bundle spc_14 is offered: 1500 gold and two drugs, one
		// spent on the revive.
		[Fact]
		public void reviveBundleGold(){
			level(0,()=>{ PlayerPrefs.SetString("isFirstfuhuo","False"); PlayerPrefs.SetInt("itemnum_lb",7); PlayerPrefs.SetInt("gold",100); });
			lastStep();
			Assert.Equal("优惠礼包",text("PushUi/name"));
			AndroidJava.payAnswer="1";
			tap("PushUi/buyb");
			sendsPay("7");
			Assert.Equal(1600,PlayerPrefs.GetInt("gold"));
			Assert.Equal(1,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Equal(10,JellysData.instance.gameSteps);
			Assert.Empty(Engine.exceptions);
		}

		// G15 ------------------------------------------------------------------------------------

		// Giving up counts a loss; retry takes stamina and reloads, back goes to the map, and the
		// upgrade button opens the item upgrades once that feature is open.
		[Fact]
		public void loseScreen(){
			level(0,()=>{ noBundles(); PlayerPrefs.SetInt("openFunctionSt2",1); });
			lastStep();
			tap("fuhuoInterface/backb");
			Engine.frames(30);
			Assert.True(loseInterface.instance.isShow());
			Assert.Equal(1,PlayerPrefs.GetInt("loseGameNum0"));
			Assert.Equal(1,PlayerPrefs.GetInt("loseGamefrequency"));
			Assert.Equal(1,PlayerPrefs.GetInt("achievementNum21"));
			Assert.Contains(TalkingDataGA.events,e=>e.Contains("OnFailed")&&e.Contains("nosteps"));
			tap("loseInterface/itemupb");
			Engine.frames(30);
			Assert.True(Itemup.instance.isShow());
			tap("Itemup/backb");
			Engine.frames(30);
			tap("loseInterface/Again");
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Equal(4,PlayerPrefs.GetInt("strength"));
			tap("loseInterface/back");
			Assert.Equal("newSelecthurdles",Application.levelRequested);
			Assert.Empty(Engine.exceptions);
		}

		// G16 ------------------------------------------------------------------------------------

		// From level 41, once the welfare gift is open, a loss under 1000 gold offers bundle "7" once:
		// unpaid nothing, paid 1500 gold and two drugs.
		[Fact]
		public void loseOffersBundle1(){
			foreach(string answer in new[]{"0","1"}){
				level(40,()=>{ stocked(); PlayerPrefs.SetInt("gold",100); PlayerPrefs.SetString("isopenwelfareb","True"); },0);
				lastStep();
				tap("fuhuoInterface/backb");
				Engine.frames(30);
				Assert.True(PushUi.instance.isShow());
				Assert.Equal("优惠礼包",text("PushUi/name"));
				Assert.Equal(1,PlayerPrefs.GetInt("isPush_libao1"));
				AndroidJava.payAnswer=answer;
				tap("PushUi/buyb");
				sendsPay("7");
				Assert.Equal(answer=="1" ? 1600 : 100,GameManager.gold);
				Assert.Equal(answer=="1" ? 2 : 0,GameManager.fuHuoDrugNum);
				Engine.frames(30);
				Assert.False(PushUi.instance.isShow());
				Assert.Empty(Engine.exceptions);
			}
		}

		// From level 101 with under 4 items in all, bundle "8" (items and drugs) is offered.
		[Fact]
		public void loseOffersBundle2(){
			level(100,()=>{ PlayerPrefs.SetInt("gold",1000); PlayerPrefs.SetString("isopenwelfareb","True"); },0);
			tap("buy/close");
			Engine.frames(30);
			lastStep();
			tap("fuhuoInterface/backb");
			Engine.frames(30);
			Assert.Equal("超值大礼包",text("PushUi/name"));
			Assert.Equal(1,PlayerPrefs.GetInt("isPush_libao2"));
			AndroidJava.payAnswer="1";
			tap("PushUi/buyb");
			sendsPay("8");
			Assert.Equal(5,PlayerPrefs.GetInt("timeclocknum"));
			Assert.Equal(6,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Empty(Engine.exceptions);
		}

		// G17 ------------------------------------------------------------------------------------

		// A match counts toward the "clear 100" achievement (a banner when it completes, the
		// achievement button opened) and, once level 5 is cleared, the daily task.
		[Fact]
		public void achievementAndTaskProgress(){
			level(0,()=>{
				PlayerPrefs.SetInt("achievementNum0",98);
				PlayerPrefs.SetString("isRanked4","True");
				PlayerPrefs.SetInt("tastMaxRate0",50);
			});
			press(pair(),90);
			Assert.True(PlayerPrefs.GetInt("tastRate0")>=3);
			Assert.Equal(100,PlayerPrefs.GetInt("achievementNum0"));
			Assert.Equal("True",PlayerPrefs.GetString("achiAched0"));
			Assert.Equal(1,PlayerPrefs.GetInt("openFunctionSt0"));
			Assert.Contains(ui("gameui").GetComponentsInChildren<UILabel>(),l=>l.name=="achname"&&l.text=="消除新手");
			Assert.Empty(Engine.exceptions);
		}

		// G18 ------------------------------------------------------------------------------------

		// Every third loss of an uncleared level makes it one step easier, and that is kept; a
		// time level is played on its easiest table after three losses.
		[Fact]
		public void thirdLossEasesTheLevel(){
			level(0,()=>{ noBundles(); PlayerPrefs.SetInt("rankDifficulty0",1); });
			for(int i=0;i<3;i++){
				Assert.Contains("本关难度是n",Debug.log);
				lastStep();
				loseAndAgain(0);
			}
			Assert.Equal(2,PlayerPrefs.GetInt("rankDifficulty0"));
			Assert.Contains("本关难度是e",Debug.log);
			level(13,noBundles,-1,shortClock);
			for(int i=0;i<3;i++){
				Assert.DoesNotContain("本关难度是low",Debug.log);
				Engine.seconds(2);
				loseAndAgain(13);
			}
			Assert.Contains("本关难度是low",Debug.log);
			Assert.Empty(Engine.exceptions);
		}

		// Given up on the revive screen, then "again" on the lose screen reloads the level.
		static void loseAndAgain(int rank){
			tap("fuhuoInterface/backb");
			Engine.frames(30);
			tap("loseInterface/Again");
			level(rank,null,-1,rank==13 ? shortClock : null,-1,true);
		}

		// The time level's 90-second clock cut to one.
		static void shortClock(){
			RankData.instance.m_关卡数[13].bosstime=1;
		}

		// G19 ------------------------------------------------------------------------------------

		// On the first boss level, after the intro, step 35 shows its captions and waits for its
		// finger, which fires the shot the step points at.
		[Fact]
		public void bossLevelTutorialStep35(){
			level(8,()=>PlayerPrefs.SetString("teachingMark35","False"));
			Assert.True(newTeaching.instance.isTeaching(35));
			Assert.Equal("True",PlayerPrefs.GetString("teachingMark35"));
			Assert.True(ui("teachingtext").transform.childCount>1);
			press(new Vector3(0,0,-2));
			Assert.Equal(0,GameManager.instance.shootnum);
			tap("newTeaching/teach35/finger");
			Engine.frames(5);
			Assert.Equal(1,GameManager.instance.shootnum);
			Assert.False(newTeaching.instance.isTeaching());
			Assert.Empty(Engine.exceptions);
		}

		// G20 ------------------------------------------------------------------------------------

		// The gold and upgrade buttons open their shops, not during the intro nor under an offer.
		[Fact]
		public void hudShortcuts(){
			Engine.reset();
			PlayerPrefs.DeleteAll();
			for(int i=0;i<GameManager.teachingMark.Length;i++){
				PlayerPrefs.SetString("teachingMark"+i,"True");
			}
			PlayerPrefs.SetInt("openFunctionSt2",1);
			GameManager.loadGameData();
			LevelScene.build(0);
			Engine.frames(60);
			tap("gameui/goldaddb");
			Engine.frames(30);
			Assert.False(GameShop.instance.isShow());
			for(int n=0;n<600&&!MainCamera.instance.isBeginOver();n++){
				Engine.frame();
			}
			tap("gameui/goldaddb");
			Engine.frames(30);
			Assert.True(GameShop.instance.isShow());
			tap("GameShop/closeb");
			Engine.frames(30);
			tap("gameui/itemupb");
			Engine.frames(30);
			Assert.True(Itemup.instance.isShow());

			level(17,()=>PlayerPrefs.SetInt("openFunctionSt2",1));
			Assert.True(shown("buy"));
			tap("gameui/goldaddb");
			tap("gameui/itemupb");
			Engine.frames(30);
			Assert.False(GameShop.instance.isShow());
			Assert.False(Itemup.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}
	}
}
