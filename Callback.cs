/*
 * Handles the string result of a payment or exit request, read from ScriptForEgame.payCode, which
 * must be set before the result arrives. An argument of "1" grants the goods for that pay code,
 * "0" runs the cancel path for a few codes, and "exit" shuts the app down. Each grant updates a
 * static counter on GameManager, saves it to PlayerPrefs under the same key name, and then
 * refreshes a UI singleton. On Android, most grants are also reported through the TDGA analytics
 * calls.
 */
using System;
using UnityEngine;



public class Callback : MonoBehaviour
{	
	public static Callback instance;

    /// <summary>
    /// Instance entry point with one string parameter, so it can be called by name through Unity
    /// messaging on a scene object. It passes the argument unchanged to callbackstatic, so every
    /// caller shares the same handling.
    /// </summary>
    private void callback(string arg)
    {
       
		callbackstatic(arg);
		
    }

	/// <summary>
	/// Compares arg with Equals, so a null arg throws and any other unmatched value does nothing. A
	/// null payCode also throws inside the "0" and "1" branches.
	/// </summary>
	public static void callbackstatic(string arg){

		// A "0" result only acts for pay codes 4, 5 and spc_16: codes 4 and 5 take the revive
		// failure path, and spc_16 closes the win push panel. Every other code is ignored and
		// grants nothing.
		if (arg.Equals("0")) {
			
			string item = ScriptForEgame.payCode;
			if(item.Equals("4")||item.Equals("5")){
				fuhuoInterface.instance.toFailFuhuo();
			}else if (item.Equals("spc_16")){
				WinPushUi.instance.clickWinPushClose(null);
			}
			
			
			
		} else if (arg.Equals("exit")) {
			// Wakes the push SDK and ends the analytics session before Quit, because no code runs
			// after the application exits.
			ScriptForPushSDK.Instance.wakeup();
			TalkingDataGA.OnEnd();
			Application.Quit();
			
		} else if (arg.Equals("1")) {
			
			// A "1" result grants the goods for exactly one pay code. An unknown code grants
			// nothing but still reaches the isHaveBackTime reset at the end.
			string item = ScriptForEgame.payCode; //获取当前计费点ID
			
			if(item.Equals("1"))
			{
				Debug.Log ("买金币前");
				GameShop.instance.addGold1();
				Debug.Log ("买金币后。。。");
				
			}else if(item.Equals("2")){
				
				GameShop.instance.addGold2();
				
			}else if(item.Equals("3")){
				
				// When the registration flag is set, code 3 stores today's day number as the VIP
				// value, saved as a string, and hands off to the registration receive handler.
				// Otherwise it grants the third gold pack.
				if (ScriptForEgame.registration) {
					GameManager.vip = GameManager.getNowDays();
					PlayerPrefs.SetString("vip",GameManager.vip.ToString());
					Registration.instance.onClick_receiveb(null);
				} else {
					GameShop.instance.addGold3();
				}
				
			}else if(item.Equals("6")){
                //首次充值

				if(GameManager.chaozhi_mark==0){
					// Setting and saving chaozhi_mark makes this pack one-time: a later success
					// with code 6 finds the mark at 1 and grants nothing.
					GameManager.chaozhi_mark = 1;
					PlayerPrefs.SetInt("chaozhi_mark",GameManager.chaozhi_mark);
					GameManager.chaozhi = GameManager.getNowDays();
					PlayerPrefs.SetString("chaozhi",GameManager.chaozhi.ToString());
				if (ScriptForEgame.registration) {
					Registration.instance.onClick_receiveb(null);
				} else {
					ItemShop.instance.addlibao0();
				}
				}
				
			}else if(item.Equals("7"))
            {
                ItemShop.instance.addlibao1();
            }else if(item.Equals("8"))
            {
                ItemShop.instance.addlibao2();
            }else if(item.Equals("4")||item.Equals("5")){
				// The success counterpart of the codes 4 and 5 failure call in the "0" branch.
				fuhuoInterface.instance.toSucFuhuo();
			}else if(item.Equals("9"))
			{
				RankLockUi.instance.tofastopen();
			}else if(item.Equals("buy_gold2_intask")){
				Taskinshop.instance.toSucFastBuy();
			}else if(item.Equals("spc_0")){
				// The event packs all follow the same order: change the static value, save it,
				// queue notices, then call updateHuodong to redraw the event panel.
				GameManager.fuHuoDrugNum = GameManager.fuHuoDrugNum + 2;
				PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
				RankSceneManager.instance.addNotice("复活次数x2");
				RankSceneManager.instance.updateHuodong();

				
				if(GameManager.PLATFORM_ANDROID){
					TDGAItem.OnPurchase("fuhuo",2, 0.0);
				}

			}else if(item.Equals("spc_1")){
				GameManager.gold = GameManager.gold + 1600;
				PlayerPrefs.SetInt("gold",GameManager.gold);
				RankSceneManager.instance.addNotice("金币x1600");
				RankSceneManager.instance.updateHuodong();

				if(GameManager.PLATFORM_ANDROID)
				{
					// Builds an order id from the current time text plus Random.Range(0, 10000),
					// which for ints gives 0 to 9999. For example, "orderId" + the date text +
					// 4821. The same id is passed to the request and the success calls so the two
					// records pair up.
					String orderId = "orderId" + System.DateTime.Now + UnityEngine.Random.Range(0, 10000);
					double moneys = 10;
					int gold = 1600;
					String paymentTypes = "egame";
					String items = "getgold";
					TDGAVirtualCurrency.OnChargeRequest(orderId, items, moneys, "CNY", gold, paymentTypes);
					TDGAVirtualCurrency.OnChargeSuccess(orderId);
				}
			}else if(item.Equals("spc_2")){
				// spc_2 combines 2400 gold with 2 revives, reported as a charge of 19 and an item
				// purchase of 2.
				GameManager.gold = GameManager.gold + 2400;
				PlayerPrefs.SetInt("gold",GameManager.gold);
				GameManager.fuHuoDrugNum = GameManager.fuHuoDrugNum +2;
				PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
				RankSceneManager.instance.addNotice("金币x2400");
				RankSceneManager.instance.addNotice("复活次数x2",1.5f);
				RankSceneManager.instance.updateHuodong();
				if(GameManager.PLATFORM_ANDROID)
				{
					String orderId = "orderId" + System.DateTime.Now + UnityEngine.Random.Range(0, 10000);
					
					double moneys = 19;
					int gold = 2400;
					String paymentTypes = "egame";
					String items = "getgold";
					TDGAVirtualCurrency.OnChargeRequest(orderId,items,moneys, "CNY", gold, paymentTypes);
					TDGAVirtualCurrency.OnChargeSuccess(orderId);
					TDGAItem.OnPurchase("fuhuo",2, 0.0);
				}
			}else if(item.Equals("spc_3")){
				GameManager.gold = GameManager.gold + 2400;
				PlayerPrefs.SetInt("gold",GameManager.gold);
				// spc_3 raises the strength cap by 3 instead of adding revives, and saves it under
				// the strengthMax key.
				GameManager.strengthMax = GameManager.strengthMax + 3;
				PlayerPrefs.SetInt("strengthMax",GameManager.strengthMax);
				RankSceneManager.instance.addNotice("金币x2400");
				RankSceneManager.instance.addNotice("体力上限+3",1.5f);
				RankSceneManager.instance.updateHuodong();
				if(GameManager.PLATFORM_ANDROID)
				{
					String orderId = "orderId" + System.DateTime.Now + UnityEngine.Random.Range(0, 10000);
					
					double moneys = 19;
					int gold = 2400;
					String paymentTypes = "egame";
					String items = "getgold";
					TDGAVirtualCurrency.OnChargeRequest(orderId,items,moneys, "CNY", gold, paymentTypes);
					TDGAVirtualCurrency.OnChargeSuccess(orderId);
					TDGAItem.OnPurchase("strengthMax",3, 0.0);
				}
			}else if(item.Equals("spc_4")){
				// Uses GameManager.addGold instead of the direct add-and-save used by spc_1 to
				// spc_3.
				GameManager.addGold(1500);
				GameManager.fuHuoDrugNum = GameManager.fuHuoDrugNum +2;
				PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
				GameManager.strengthMax = GameManager.strengthMax + 2;
				PlayerPrefs.SetInt("strengthMax",GameManager.strengthMax);
				RankSceneManager.instance.addNotice("金币x1500");
				RankSceneManager.instance.addNotice("免费复活次数+2",1.5f);
				RankSceneManager.instance.addNotice("体力上限+2",3);
				RankSceneManager.instance.updateHuodong();
				if(GameManager.PLATFORM_ANDROID)
				{
					TDGAItem.OnPurchase("libao1",1, 1500.0);
					TDGAItem.OnUse("libao1", 1);
					
					TDGAItem.OnPurchase("fuhuo",2, 0.0);
					TDGAItem.OnPurchase("strengthMax",2, 0.0);
				}
				// Two charge records are sent, with amounts 0 and 15 and 1500 gold each. Each gets
				// its own id built just before it, and the ids are built on every platform but
				// only used on Android.
				String orderId = "orderId" + System.DateTime.Now + UnityEngine.Random.Range(0, 10000);
				if(GameManager.PLATFORM_ANDROID)
				{
					//充值统计
					TDGAVirtualCurrency.OnChargeRequest(orderId, "getgold", 0, "CNY", 1500, "egame");
					TDGAVirtualCurrency.OnChargeSuccess(orderId);
				}
				orderId = "orderId" + System.DateTime.Now + UnityEngine.Random.Range(0, 10000);
				if(GameManager.PLATFORM_ANDROID){
					//充值统计
					TDGAVirtualCurrency.OnChargeRequest(orderId, "getgold", 15, "CNY", 1500, "egame");
					TDGAVirtualCurrency.OnChargeSuccess(orderId);
				}
			}else if(item.Equals("spc_5"))
			{
				
				// Bundle contents are 3 lb, 3 flame, 2 magic, 5 clock, 6 revives and +5 strength
				// cap, and each is saved right after it changes.
				GameManager.itemnum_lb = GameManager.itemnum_lb +3;
				PlayerPrefs.SetInt("itemnum_lb",GameManager.itemnum_lb);
				GameManager.itemnum_flame = GameManager.itemnum_flame +3;
				PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
				GameManager.itemnum_magic = GameManager.itemnum_magic +2;
				PlayerPrefs.SetInt("itemnum_magic",GameManager.itemnum_magic);
				GameManager.timeclocknum = GameManager.timeclocknum +5;
				PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
				GameManager.fuHuoDrugNum = GameManager.fuHuoDrugNum +6;
				PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
				GameManager.strengthMax = GameManager.strengthMax + 5;
				PlayerPrefs.SetInt("strengthMax",GameManager.strengthMax);
				
				RankSceneManager.instance.addNotice("破坏球x3");
				RankSceneManager.instance.addNotice("火焰果x3",1.5f);
				RankSceneManager.instance.addNotice("魔法葡萄x2",3);
				RankSceneManager.instance.addNotice("时光机x5",4.5f);
				RankSceneManager.instance.addNotice("复活次数x6",6f);
				RankSceneManager.instance.addNotice("体力上限+5",7.5f);
				RankSceneManager.instance.updateHuodong();

				if(GameManager.PLATFORM_ANDROID)
				{
				// The bundle is logged as one libao2 purchase valued 2900 and used at once, and
				// then each contained item is logged at zero value.
				TDGAItem.OnPurchase("libao2",1, 2900.0);
				TDGAItem.OnUse("libao2", 1);
				
				TDGAItem.OnPurchase("flame",3, 0.0);
				TDGAItem.OnPurchase("lb",3, 0.0);
				TDGAItem.OnPurchase("magic",2, 0.0);
				TDGAItem.OnPurchase("clock",5, 0.0);
				TDGAItem.OnPurchase("fuhuo",6, 0.0);
				TDGAItem.OnPurchase("strengthMax",5, 0.0);
				}
				String orderId = "orderId" + System.DateTime.Now + UnityEngine.Random.Range(0, 10000);
				if(GameManager.PLATFORM_ANDROID)
				{
					//充值统计
					TDGAVirtualCurrency.OnChargeRequest(orderId, "getgold", 29, "CNY", 2900, "egame");
					TDGAVirtualCurrency.OnChargeSuccess(orderId);
				}
			}else if(item.Equals("spc_6")){
				// spc_6 to spc_9 add 600 gold and upgrade one item, with index = code number − 6,
				// so spc_8 gives index 2. spc_10 to spc_13 add 2400 and call toUpItemAll with code
				// number − 10.
				GameManager.addGold(600);
				Itemup.instance.toUpItem(0);
			}else if(item.Equals("spc_7")){
				GameManager.addGold(600);
				Itemup.instance.toUpItem(1);
			}else if(item.Equals("spc_8")){
				GameManager.addGold(600);
				Itemup.instance.toUpItem(2);
			}else if(item.Equals("spc_9")){
				GameManager.addGold(600);
				Itemup.instance.toUpItem(3);
			}else if(item.Equals("spc_10")){
				GameManager.addGold(2400);
				Itemup.instance.toUpItemAll(0);
			}else if(item.Equals("spc_11")){
				GameManager.addGold(2400);
				Itemup.instance.toUpItemAll(1);
			}else if(item.Equals("spc_12")){
				GameManager.addGold(2400);
				Itemup.instance.toUpItemAll(2);
			}else if(item.Equals("spc_13")){
				GameManager.addGold(2400);
				Itemup.instance.toUpItemAll(3);
			}else if(item.Equals("spc_14")){
				
				// The in-game offers spc_14 and spc_15 queue notices through GameUi instead of
				// RankSceneManager. The goods are granted before the push panel closes and the
				// revive handler Clickfuhuob1B runs.
				GameManager.addGold(1500);
				GameManager.fuHuoDrugNum = GameManager.fuHuoDrugNum +2;
				
				PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
				PlayerPrefs.SetInt("strengthMax",GameManager.strengthMax);

				GameUi.instance.addNotice("金币x1500",1.5f);
				GameUi.instance.addNotice("免费复活次数+1",3);
				
				PushUi.instance.click_closeb(null);
				fuhuoInterface.instance.Clickfuhuob1B();
			}else if(item.Equals("spc_15")){
				
				GameManager.itemnum_lb = GameManager.itemnum_lb +3;
				PlayerPrefs.SetInt("itemnum_lb",GameManager.itemnum_lb);
				GameManager.itemnum_flame = GameManager.itemnum_flame +3;
				PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
				GameManager.itemnum_magic = GameManager.itemnum_magic+2;
				PlayerPrefs.SetInt("itemnum_magic",GameManager.itemnum_magic);
				GameManager.timeclocknum = GameManager.timeclocknum +5;
				PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
				GameManager.fuHuoDrugNum += 6;
				PlayerPrefs.SetInt("strengthMax",GameManager.strengthMax);

				GameUi.instance.addNotice("破坏球x3",1.5f);
				GameUi.instance.addNotice("火焰果x3",3);
				GameUi.instance.addNotice("魔法葡萄x2",4.5f);
				GameUi.instance.addNotice("时光机x5",6f);
				GameUi.instance.addNotice("复活次数x5",7.5f);
				
				PushUi.instance.click_closeb(null);
				fuhuoInterface.instance.Clickfuhuob1B();
			}else if(item.Equals("spc_16")){
				// Uses the same one-time chaozhi_mark gate as code 6 but records no chaozhi day.
				// The win push panel closes whether or not the pack was granted.
				if(GameManager.chaozhi_mark==0){
					GameManager.chaozhi_mark = 1;
					PlayerPrefs.SetInt("chaozhi_mark",GameManager.chaozhi_mark);
					if (ScriptForEgame.registration) {
						Registration.instance.onClick_receiveb(null);
					} else {
						ItemShop.instance.addlibao0();
					}
				}
				WinPushUi.instance.clickWinPushClose(null);
			}
			// Runs after every "1" result, including unknown codes. The null check lets this path
			// run when no GameManager instance exists.
			if (GameManager.instance != null) GameManager.instance.isHaveBackTime = false;
		}
		
	}
}
