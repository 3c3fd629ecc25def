/*
 * Tests of the main menu scene, each run on a save it writes into PlayerPrefs before launching.
 * save() clears every key and sets the last launch day, then launch() rebuilds the scene on that
 * save and runs its first two frames. The assertions read PlayerPrefs, GameManager's statics, the
 * recorded AndroidJava calls and reminders, and the TalkingDataGA events. PlayerPrefs survive a
 * launch, so changing a key between two launches plays out a restart on the same or the next day.
 * For purchases, AndroidJava.payAnswer is set before the tap, and the billing answer lands in the
 * frame after the call.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests {

	// M1–M11: the boot scene mainmenu (play/MainmenuScene), launched on a save the test writes.
	public class MenuTests {

		const string A=MainmenuScene.anchor+"/";

		/// <summary>
		/// The game's own day count, so values written as today-n match what the game compares them
		/// with on launch.
		/// </summary>
		static int today { get { return GameManager.getNowDays(); } }

		/// <summary>
		/// Milliseconds since 1970 on the local clock, the unit tilimills is stored in; the tests
		/// subtract minutes times 60000 to place the last stamina tick in the past.
		/// </summary>
		static double nowMills(){
			return DateTime.Now.Subtract(new DateTime(1970,1,1)).TotalMilliseconds;
		}

		// A save whose last launch was `daysAgo` days ago (0: today already handled, no sign-in popup).
		static void save(int daysAgo){
			// Clearing first keeps keys from an earlier test out of this one; lasttimes is the
			// only key set, so save(1) writes today-1 and the launch treats it as a new day.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("lasttimes",(today-daysAgo).ToString());
		}

		// The scene loads on the save as it stands: Awake reads it, the first frames start the menu.
		static void launch(){
			// Only the scene is reset, not PlayerPrefs, so a second launch reads whatever the
			// first one wrote back, such as lasttimes set to today.
			Engine.reset();
			// Cleared so that Contains checks on events see only this launch.
			TalkingDataGA.events.Clear();
			MainmenuScene.build();
			Engine.frames(2);
		}

		static GameObject obj(string path){ return Scene.obj(A+path); }
		static void tap(string path){ Scene.tap(obj(path)); }


		static bool notice(string text){
			// Searches every label under the sign-in popup, so it matches a notice wherever it
			// sits in that panel.
			foreach(UILabel l in obj("Registration").GetComponentsInChildren<UILabel>()){
				if(l.name=="text" && l.text==text) return true;
			}
			return false;
		}

		// M1 -------------------------------------------------------------------------------------

		[Fact]
		public void newDayLaunchResetsTasksWelfareAndOffers(){
			// Yesterday's save with task progress, an open welfare gift with five days left
			// already claimed today, and both bundles marked as pushed.
			save(1);
			PlayerPrefs.SetInt("tastRate0",50);
			PlayerPrefs.SetInt("tastMaxRate0",1);
			PlayerPrefs.SetString("isopenwelfareb","True");
			PlayerPrefs.SetInt("receiveWelfarenum",5);
			PlayerPrefs.SetString("isReceiveWelfare","True");
			PlayerPrefs.SetInt("isPush_libao1",1);
			PlayerPrefs.SetInt("isPush_libao2",2);
			launch();
			Assert.Equal(0,PlayerPrefs.GetInt("tastRate0"));
			Assert.Equal(100,PlayerPrefs.GetInt("tastMaxRate0"));
			Assert.Equal(3,PlayerPrefs.GetInt("tastMaxRate3"));
			// A new day spends one welfare day, so 5 becomes 4, and the claim flag is cleared for
			// the day.
			Assert.Equal(4,PlayerPrefs.GetInt("receiveWelfarenum"));
			Assert.Equal("False",PlayerPrefs.GetString("isReceiveWelfare"));
			Assert.Equal(0,PlayerPrefs.GetInt("isPush_libao1"));
			Assert.Equal(0,PlayerPrefs.GetInt("isPush_libao2"));
			// Rewritten to today, which is why a second launch on the same day finds nothing to
			// reset.
			Assert.Equal(today.ToString(),PlayerPrefs.GetString("lasttimes"));
			Assert.True(Registration.instance.isShow());
			// The task panel was only borrowed for its tables.
			Assert.Null(Scene.find("Task(Clone)"));
			Assert.True(obj("Mainmenu").GetComponent<AudioSource>().isPlaying);
			Assert.Contains(TalkingDataGA.events,e=>e.StartsWith("TalkingDataGA.OnStart"));
			Assert.Empty(Engine.exceptions);
		}

		// The same day again: nothing is re-rolled, no popup, no welfare day spent.
		[Fact]
		public void sameDayRestartKeepsTasksAndWelfare(){
			save(1);
			PlayerPrefs.SetString("isopenwelfareb","True");
			launch();
			// Written between the two launches: a second reset would turn this back to 0, so
			// reading 7 shows the task was not re-rolled.
			PlayerPrefs.SetInt("tastRate0",7);
			launch();
			Assert.Equal(7,GameManager.tastRate[0]);
			// Only the first launch spends a welfare day; the second leaves the count the first
			// one wrote.
			Assert.Equal(8,PlayerPrefs.GetInt("receiveWelfarenum"));
			Assert.False(Registration.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// Yesterday's claimed tasks stay reset after a second launch the same day.
		[Fact]
		public void claimedTasksStayResetAfterSameDayRestart(){
			save(1);
			PlayerPrefs.SetString("taskisReceive2","True");
			launch();
			// The new-day launch clears the claimed flag and saves it, so the second launch reads
			// False rather than the old True.
			Assert.False(GameManager.taskisReceive[2]);
			launch();
			Assert.False(GameManager.taskisReceive[2]);
		}

		// M2 -------------------------------------------------------------------------------------

		[Fact]
		public void signInClaimsTheDaysReward(){
			// With no lasttimes at all, the launch counts as a new day and shows the sign-in
			// popup.
			PlayerPrefs.DeleteAll();
			launch();
			Assert.True(Registration.instance.isShow());
			Assert.True(obj("Registration/bpicb/receiveb").activeInHierarchy);
			tap("Registration/bpicb/receiveb");
			Engine.frame();
			// The day-one reward of 200 gold is in both memory and the save; qdday counts the days
			// claimed.
			Assert.Equal(200,GameManager.gold);
			Assert.Equal(200,PlayerPrefs.GetInt("gold"));
			Assert.Equal("True",PlayerPrefs.GetString("isqd0"));
			Assert.Equal(1,PlayerPrefs.GetInt("qdday"));
			Assert.True(notice("恭喜获得：金币+200"));
			Assert.False(obj("Registration/bpicb/receiveb").activeSelf);
			// After a claim the popup closes by itself within three seconds.
			Engine.seconds(3);
			Assert.False(Registration.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void secondClaimOnTheSameDayIsRefused(){
			PlayerPrefs.DeleteAll();
			launch();
			tap("Registration/bpicb/receiveb");
			Engine.seconds(3);
			// The first launch set lasttimes to today, so this one shows no popup, and gold and
			// qdday keep their one claim.
			launch();
			Engine.seconds(1);
			Assert.False(Registration.instance.isShow());
			Assert.Equal(200,GameManager.gold);
			Assert.Equal(1,GameManager.qdday);
		}

		// Day 7 is the item pack; from day 8 on, qdday stays 7 and pays 400 gold every day.
		[Fact]
		public void signInPackDayAndEveryDayAfterTheWeek(){
			save(1);
			// Six days already claimed makes today's claim day 7, the item pack; the counts
			// asserted below are the pack's amounts on an empty save.
			PlayerPrefs.SetInt("qdday",6);
			launch();
			tap("Registration/bpicb/receiveb");
			Engine.frame();
			Assert.Equal(10,PlayerPrefs.GetInt("itemnum_lb"));
			Assert.Equal(7,PlayerPrefs.GetInt("itemnum_flame"));
			Assert.Equal(8,PlayerPrefs.GetInt("itemnum_magic"));
			Assert.Equal(8,PlayerPrefs.GetInt("timeclocknum"));
			Assert.Equal(7,PlayerPrefs.GetInt("qdday"));

			for(int day=0;day<2;day++){
				// Each pass moves the last launch back one day to stand for the next day; gold
				// grows by 400 per claim, 400 and then 800, while qdday stays at 7.
				PlayerPrefs.SetString("lasttimes",(today-1).ToString());
				launch();
				Assert.True(obj("Registration/bpicb/receiveb").activeInHierarchy);
				tap("Registration/bpicb/receiveb");
				Engine.frame();
				Assert.Equal(400*(day+1),PlayerPrefs.GetInt("gold"));
				Assert.Equal(7,PlayerPrefs.GetInt("qdday"));
			}
			Assert.Empty(Engine.exceptions);
		}

		// M3 -------------------------------------------------------------------------------------

		[Fact]
		public void calendarOnlyShowsAndBlocksTheMenu(){
			// save(0) suppresses the popup, so here it is opened from the menu button in view-only
			// mode with every claim and offer button hidden.
			save(0);
			launch();
			tap("Mainmenu/Registrationb");
			Assert.True(Registration.instance.isShow());
			Assert.True(obj("Registration/exitb").activeSelf);
			foreach(string b in new string[]{"bpicb/receiveb","bpicb/chaozhib","bucivb/chaozhib","bucivb/vipb","bpivb/receiveb","bpivb/vipb","bcivi","bvi"}){
				Assert.False(obj("Registration/"+b).activeSelf);
			}
			// While the calendar is open the play button does nothing, so no scene is requested.
			tap("Mainmenu/rankgamemodeb");
			Assert.Null(Application.levelRequested);
			tap("Registration/exitb");
			Assert.False(Registration.instance.isShow());
			Assert.Equal(0,GameManager.gold);
			Assert.Equal("",PlayerPrefs.GetString("isqd0"));
			Assert.Empty(Engine.exceptions);
		}

		// M4 -------------------------------------------------------------------------------------

		// Inside a chaozhi window the popup offers VIP ("3"); paying claims the day with the +200 bonus.
		static void chaozhiWindow(){
			// chaozhi_mark set and a window that started yesterday put today inside the chaozhi
			// window; save(1) makes today an unclaimed day.
			save(1);
			PlayerPrefs.SetInt("chaozhi_mark",1);
			PlayerPrefs.SetString("chaozhi",(today-1).ToString());
			launch();
			Assert.True(obj("Registration/bucivb/vipb").activeInHierarchy);
		}

		[Fact]
		public void vipUnpaidClaimsNothing(){
			chaozhiWindow();
			tap("Registration/bucivb/vipb");
			Assert.Equal("PluginsForUnitedPay.pay(activity, 3, Callback, callback)",AndroidJava.calls[AndroidJava.calls.Count-1]);
			// The billing answer lands in these frames; with no payment there is still no gold and
			// no claim, and the VIP button stays up.
			Engine.frames(2);
			Assert.Equal(0,GameManager.gold);
			Assert.Equal("",PlayerPrefs.GetString("isqd0"));
			Assert.True(obj("Registration/bucivb/vipb").activeInHierarchy);
			Assert.Empty(Engine.exceptions);
		}

		// Paid, VIP starts today: the day is claimed with the chaozhi bonus and VIP's revive drug,
		// and the next day's popup offers the claim for both, which carries the drug again.
		[Fact]
		public void vipPaidClaimsTheDayWithTheChaozhiBonus(){
			chaozhiWindow();
			AndroidJava.payAnswer="1";
			tap("Registration/bucivb/vipb");
			Engine.frames(2);
			// 400 is the day's 200 plus the chaozhi bonus of 200.
			Assert.Equal(400,PlayerPrefs.GetInt("gold"));
			Assert.Equal("True",PlayerPrefs.GetString("isqd0"));
			Assert.True(notice("恭喜获得：金币+200"));
			Assert.Equal(today.ToString(),PlayerPrefs.GetString("vip"));
			Assert.Equal(1,PlayerPrefs.GetInt("fuHuoDrugNum"));
			// Rewinding the last launch stands for the next day, where the combined claim raises
			// the drugs from 1 to 2.
			PlayerPrefs.SetString("lasttimes",(today-1).ToString());
			launch();
			tap("Registration/bcivi");
			Engine.frame();
			Assert.Equal(2,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Empty(Engine.exceptions);
		}

		// The item shop's first bundle ("6", the first recharge), unpaid then paid, starts the chaozhi
		// window: the next day's popup offers the chaozhi set, whose claim adds 200 gold.
		[Fact]
		public void firstRechargeBundleOpensTheChaozhiSignIn(){
			save(0);
			Engine.reset();
			// Only the shared panels are built, on the save loaded just before, to reach the item
			// shop without the menu.
			GameManager.loadGameData();
			Panels.build();
			Engine.frames(2);
			ItemShop.instance.toShow();
			Engine.frames(20);
			// The first pass is unpaid and the second paid; chaozhi_mark follows the answer, 0 and
			// then 1.
			foreach(string answer in new[]{"0","1"}){
				AndroidJava.payAnswer=answer;
				Scene.tap(Scene.obj(Panels.anchor+"/ItemShop/buyb"));
				Assert.Equal("PluginsForUnitedPay.pay(activity, 6, Callback, callback)",AndroidJava.calls[AndroidJava.calls.Count-1]);
				Engine.frame();
				Assert.Equal(answer,PlayerPrefs.GetInt("chaozhi_mark").ToString());
			}
			PlayerPrefs.SetString("lasttimes",(today-1).ToString());
			launch();
			Assert.True(obj("Registration/bucivb/chaozhib").activeInHierarchy);
			Assert.True(obj("Registration/bucivb/vipb").activeInHierarchy);
			// In the chaozhi set the plain claim button is hidden.
			Assert.False(obj("Registration/bpivb/receiveb").activeSelf);
			tap("Registration/bucivb/chaozhib");
			Engine.frame();
			// The bundle's 400, the day's 200 and the window's 200.
			Assert.Equal(800,PlayerPrefs.GetInt("gold"));
			Assert.Equal("True",PlayerPrefs.GetString("isqd0"));
			Assert.Empty(Engine.exceptions);
		}

		// M5 -------------------------------------------------------------------------------------

		[Fact]
		public void settingsToggleEffectsAndSaveVolume(){
			save(0);
			launch();
			tap("Mainmenu/setb");
			Assert.True(GameSet.instance.isShow());
			tap("GameSet/setb");
			Assert.Equal("False",PlayerPrefs.GetString("effSwitch"));
			obj("GameSet/soundset").GetComponent<UIScrollBar>().scrollValue=0.3f;
			// The volume is applied to the listener on the next frame but written to the save only
			// on close.
			Engine.frame();
			Assert.Equal(0.3f,AudioListener.volume);
			Assert.Equal(155.6689f,obj("GameSet/setb").transform.localPosition.x,3);
			tap("GameSet/close");
			Assert.Equal(0.3f,PlayerPrefs.GetFloat("volume"));
			Engine.frames(30);
			Assert.False(GameSet.instance.isShow());
			// Reloading from the save shows that both settings were stored, not just held in
			// memory.
			GameManager.loadGameData();
			Assert.False(GameManager.effSwitch);
			Assert.Equal(0.3f,GameManager.volume);
			Assert.Empty(Engine.exceptions);
		}

		// M6 -------------------------------------------------------------------------------------

		[Fact]
		public void aboutOpensAndCloses(){
			save(0);
			launch();
			tap("Mainmenu/aboutb");
			Assert.True(About.instance.isShow());
			Engine.frames(20);
			tap("About/closeb");
			Engine.frames(30);
			Assert.False(About.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// M8 -------------------------------------------------------------------------------------

		[Fact]
		public void playLoadsTheLevelMap(){
			save(0);
			launch();
			// Cleared first so the assertion after the tap shows that the tap set it.
			RankSceneManager.isFromMenu=false;
			tap("Mainmenu/rankgamemodeb");
			Assert.Equal("newSelecthurdles",Application.levelRequested);
			Assert.True(RankSceneManager.isFromMenu);
			Assert.True(Loading.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// M9 -------------------------------------------------------------------------------------

		[Fact]
		public void escapeAsksThenQuitsThroughTheBillingService(){
			save(0);
			launch();
			Scene.escape();
			Assert.True(ExitBox.instance.isShow());
			tap("ExitBox/nob");
			Engine.frames(30);
			Assert.False(ExitBox.instance.isShow());
			Assert.False(Application.quitRequested);

			Scene.escape();
			// Quitting goes through the billing service with the exit code; the quit request, the
			// push SDK wakeup and OnEnd follow in the next frame.
			tap("ExitBox/yesb");
			Assert.Equal("PluginsForUnitedPay.pay(activity, exit, Callback, callback)",AndroidJava.calls[AndroidJava.calls.Count-1]);
			Engine.frame();
			Assert.True(Application.quitRequested);
			Assert.Contains("PluginsForPushSDK.wakeup()",AndroidJava.calls);
			Assert.Contains("TalkingDataGA.OnEnd()",TalkingDataGA.events);
			Assert.Empty(Engine.exceptions);
		}

		// M10 ------------------------------------------------------------------------------------

		// Launched full, then with strength given back by time away (M11), then full again.
		[Fact]
		public void strengthChangeReschedulesReminders(){
			save(0);
			launch();
			PlayerPrefs.SetInt("strength",1);
			// The asserted numbers fit a 15-minute point: 31 = 2×15 + 1 gives back two points (1
			// to 3).
			PlayerPrefs.SetString("tilimills",(nowMills()-31*60000).ToString());
			launch();
			Assert.Equal(3,GameManager.strength);
			// One reminder is the daily one at 86400000 ms (24 hours); the other is for full
			// stamina: two points short means 15 minutes plus the 14 left of the running point,
			// hence 28 to 29 minutes.
			Assert.Equal(2,AndroidJava.reminders.Count);
			Assert.Equal("登录即领10元奖励！",AndroidJava.reminders[0].text);
			Assert.Equal(86400000,AndroidJava.reminders[0].startMs);
			// Two points short: a full period plus what is left of the running one.
			Assert.InRange(AndroidJava.reminders[1].startMs,28*60000,29*60000);
			// Full stamina again, so only the daily reminder is scheduled.
			save(0);
			launch();
			Assert.Single(AndroidJava.reminders);
			// After 61 seconds the push SDK is sent a sleep of 1800000 ms (30 minutes).
			Engine.seconds(61);
			Assert.Contains("PluginsForPushSDK.sleep(1800000)",AndroidJava.calls);
			Assert.Empty(Engine.exceptions);
		}

		// M11 ------------------------------------------------------------------------------------

		// 31 minutes away give back two points; the next one is 14 minutes off.
		[Fact]
		public void staminaComesBackWhileAway(){
			save(0);
			// Two points given back for 31 minutes raise 2 to 4, in memory and in the save.
			PlayerPrefs.SetInt("strength",2);
			PlayerPrefs.SetString("tilimills",(nowMills()-31*60000).ToString());
			launch();
			Assert.Equal(4,GameManager.strength);
			Assert.Equal(4,PlayerPrefs.GetInt("strength"));
			// The countdown to the next point is what is left of the running 15 minutes, about 14.
			Assert.InRange(GameManager.tiliMin*60+GameManager.tiliSec,13*60,14*60);
			// Hours away fill up to the cap and no further.
			PlayerPrefs.SetString("tilimills",(nowMills()-3*3600000).ToString());
			launch();
			Assert.Equal(GameManager.strengthMax,GameManager.strength);
			Assert.Empty(Engine.exceptions);
		}
	}
}
