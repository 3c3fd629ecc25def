using UnityEngine;
using Xunit;

namespace Tests {

	// X1–X4: the gold shop, item shop, item upgrades and fast-buy dialog, on the panels the map and
	// the levels share (Panels.build).
	public class ShopTests {

		const string A=Panels.anchor+"/";

		// A fresh save holding gold, the panels built and started (their Start hides them).
		static void open(int gold){
			Engine.reset();
			PlayerPrefs.DeleteAll();
			TalkingDataGA.events.Clear();
			GameManager.loadGameData();
			GameManager.addGold(gold);
			Panels.build();
			Engine.frames(2);
		}

		static void tap(string path){
			Scene.tap(Scene.obj(A+path));
		}

		// The game asks the billing service for code; the answer comes in the next frame.
		static void sendsPay(string code){
			Assert.Equal("PluginsForUnitedPay.pay(activity, "+code+", Callback, callback)",AndroidJava.calls[AndroidJava.calls.Count-1]);
			Engine.frame();
		}

		static bool notice(string text){
			foreach(UILabel l in Scene.obj(Panels.anchor).GetComponentsInChildren<UILabel>()){
				if(l.name=="text" && l.text==text) return true;
			}
			return false;
		}

		// X1 -------------------------------------------------------------------------------------

		[Fact]
		public void goldShopUnpaidGrantsNothing(){
			open(100);
			GameShop.instance.toShow();
			Engine.frames(20);
			tap("GameShop/addgoldb2");
			sendsPay("2");
			Assert.Equal(100,GameManager.gold);
			Assert.Equal(100,PlayerPrefs.GetInt("gold"));
			Assert.True(GameShop.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void goldShopPaidAddsThePackOnItsLabel(){
			open(100);
			GameShop.instance.toShow();
			Engine.frames(20);
			AndroidJava.payAnswer="1";
			tap("GameShop/addgoldb3");
			sendsPay("3");
			Engine.frame();
			Assert.Equal(1180,GameManager.gold);
			Assert.Equal(1180,PlayerPrefs.GetInt("gold"));
			Assert.Equal("1180",Scene.obj(A+"GameShop/goldnum").GetComponent<UILabel>().text);
			Assert.Contains(TalkingDataGA.events,e=>e.StartsWith("TDGAVirtualCurrency.OnChargeSuccess"));
			tap("GameShop/closeb");
			Engine.frames(30);
			Assert.False(GameShop.instance.isShow());
			Assert.Empty(Engine.exceptions);
		}

		// X2 -------------------------------------------------------------------------------------

		[Fact]
		public void itemShopUnpaidGrantsNothing(){
			open(100);
			ItemShop.instance.toShow();
			Engine.frames(20);
			tap("ItemShop/libaopage/iconb1");
			Assert.Empty(AndroidJava.calls);
			tap("ItemShop/libaopage/iconb1");
			sendsPay("7");
			Assert.Equal(100,GameManager.gold);
			Assert.Equal(0,GameManager.fuHuoDrugNum);
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void itemShopPaidBundlesArrive(){
			open(100);
			ItemShop.instance.toShow();
			Engine.frames(20);
			AndroidJava.payAnswer="1";
			// The first tap selects the bundle, the second pays.
			tap("ItemShop/libaopage/iconb1");
			tap("ItemShop/libaopage/iconb1");
			sendsPay("7");
			Assert.Equal(1600,GameManager.gold);
			Assert.Equal(2,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.True(notice("恭喜获得：金币x1500"));

			tap("ItemShop/libaopage/iconb2");
			tap("ItemShop/buyb");
			sendsPay("8");
			Assert.Equal(3,PlayerPrefs.GetInt("itemnum_lb"));
			Assert.Equal(3,PlayerPrefs.GetInt("itemnum_flame"));
			Assert.Equal(2,PlayerPrefs.GetInt("itemnum_magic"));
			Assert.Equal(5,PlayerPrefs.GetInt("timeclocknum"));
			Assert.Equal(8,PlayerPrefs.GetInt("fuHuoDrugNum"));
			Assert.Empty(Engine.exceptions);
		}

		// Bundle 0 ("6") opens the bent aim line and the welfare gift, and is sold once only.
		[Fact]
		public void newcomerBundleIsSoldOnce(){
			open(0);
			ItemShop.instance.toShow();
			Engine.frames(20);
			AndroidJava.payAnswer="1";
			tap("ItemShop/buyb");
			sendsPay("6");
			Assert.Equal(400,PlayerPrefs.GetInt("gold"));
			Assert.Equal(1,PlayerPrefs.GetInt("chaozhi_mark"));
			Assert.Equal(GameManager.getNowDays().ToString(),PlayerPrefs.GetString("chaozhi"));
			Assert.Equal("True",PlayerPrefs.GetString("isopeneditem4"));
			Assert.Equal(5,PlayerPrefs.GetInt("itemuprate4"));
			Assert.Equal("True",PlayerPrefs.GetString("isopenwelfareb"));
			Assert.True(Scene.obj(A+"ItemShop/libaopage/Specials/Specials0").activeSelf);

			int calls=AndroidJava.calls.Count;
			tap("ItemShop/buyb");
			tap("ItemShop/libaopage/iconb0");
			Assert.Equal(calls,AndroidJava.calls.Count);
			Assert.Empty(Engine.exceptions);
		}

		// X3 -------------------------------------------------------------------------------------

		[Fact]
		public void itemupUpgradesOneLevelAndAll(){
			open(3000);
			Itemup.instance.toShow();
			Engine.frames(20);
			tap("Itemup/itemupb0");
			Engine.frame();
			Assert.Equal(2700,GameManager.gold);
			// Saved under "gold" (a slip mended in Itemup.toUpItemSuc/toUpItemSucAll).
			Assert.Equal(2700,PlayerPrefs.GetInt("gold"));
			Assert.Equal(1,PlayerPrefs.GetInt("itemuprate0"));
			Assert.Equal("2",Scene.obj(A+"Itemup/itemlvnum0").GetComponent<UILabel>().text);
			Assert.Equal("升级:效果3",Scene.obj(A+"Itemup/upinfo0_").GetComponent<UILabel>().text);
			// Upgrade to max costs 80% of the levels left: 300*9*80/100.
			tap("Itemup/itemupallb2");
			Engine.frame();
			Assert.Equal(540,GameManager.gold);
			Assert.Equal(540,PlayerPrefs.GetInt("gold"));
			Assert.Equal(9,PlayerPrefs.GetInt("itemuprate2"));
			Assert.True(Scene.obj(A+"Itemup/Panel/itemupmax2").activeSelf);
			Assert.False(Scene.obj(A+"Itemup/itemupb2").activeSelf);
			Assert.False(Scene.obj(A+"Itemup/itemupallb2").activeSelf);
			Assert.Empty(AndroidJava.calls);
			Assert.Empty(Engine.exceptions);
		}

		// Short of gold, an upgrade asks the billing service for a gold pack instead of upgrading.
		[Fact]
		public void itemupUnpaidUpgradesNothing(){
			open(100);
			Itemup.instance.toShow();
			Engine.frames(20);
			tap("Itemup/itemupb3");
			sendsPay("1");
			tap("Itemup/itemupallb3");
			sendsPay("3");
			Assert.Equal(100,GameManager.gold);
			Assert.Equal(0,GameManager.itemuprate[3]);
			Assert.Equal(0,PlayerPrefs.GetInt("itemuprate3"));
			Assert.Empty(Engine.exceptions);
		}

		[Fact]
		public void itemupPaidUpgradesWithThePackGold(){
			open(100);
			Itemup.instance.toShow();
			Engine.frames(20);
			AndroidJava.payAnswer="1";
			tap("Itemup/itemupb3");
			sendsPay("1");
			// +600, then one level for 300.
			Assert.Equal(400,GameManager.gold);
			Assert.Equal(1,PlayerPrefs.GetInt("itemuprate3"));
			GameManager.addGold(-400);
			tap("Itemup/itemupallb0");
			sendsPay("3");
			// +2400, then 300*9*80/100.
			Assert.Equal(240,GameManager.gold);
			Assert.Equal(9,PlayerPrefs.GetInt("itemuprate0"));
			Assert.Empty(Engine.exceptions);
		}

		// X4 -------------------------------------------------------------------------------------

		// Declining the pack opens the gold shop; closing the shop finishes the purchase only once
		// the gold covers it.
		[Fact]
		public void declinedFastBuyFinishesFromTheGoldShop(){
			open(100);
			Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？","additem",1,949);
			Engine.frames(20);
			tap("Taskinshop/closeb");
			Assert.True(GameShop.instance.isShow());
			Assert.Empty(AndroidJava.calls);
			Engine.frames(30);
			tap("GameShop/closeb");
			Engine.frames(30);
			Assert.Equal(100,GameManager.gold);
			Assert.Equal(0,GameManager.itemnum_flame);

			Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？","additem",1,949);
			Engine.frames(20);
			tap("Taskinshop/closeb");
			Engine.frames(30);
			AndroidJava.payAnswer="1";
			tap("GameShop/addgoldb3");
			sendsPay("3");
			tap("GameShop/closeb");
			Assert.Equal(100+1080-949,PlayerPrefs.GetInt("gold"));
			Assert.Equal(5,PlayerPrefs.GetInt("itemnum_flame"));
			Assert.Empty(Engine.exceptions);
		}

		// A plain question after a gold-picture dialog shows its words again, not the gold picture.
		[Fact]
		public void plainDialogAfterGoldDialogShowsItsQuestion(){
			open(100);
			Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？","addtili_pause",600,true);
			Engine.frames(20);
			Taskinshop.instance.toShow("补满体力需要600金币，是否购买？",3);
			Assert.True(Scene.obj(A+"Taskinshop/text/text").GetComponent<UILabel>().enabled);
			Assert.False(Scene.obj(A+"Taskinshop/text/showGold").activeSelf);
		}
	}
}
