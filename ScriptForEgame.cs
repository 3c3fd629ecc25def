/*
 * A singleton, created on first use, that wraps an Android payment plugin. pay saves the requested
 * alias and the registration flag in statics, turns the spc_ aliases and buy_gold2_intask into one
 * of the plain numeric codes, and calls the plugin's pay with the current activity. The call also
 * passes the names "Callback" and "callback". When there is no plugin, pay reports "1" at once
 * through Callback.callbackstatic, so callers get a result either way.
 */
using UnityEngine;

public class ScriptForEgame {

	/// <summary>
	/// The buy_ codes are sent to the plugin unchanged. The spc_ codes and buy_gold2_intask are
	/// mapped onto them inside pay.
	/// </summary>
	public const string buy_gold0 = "1";
	public const string buy_gold1 = "2";
	public const string buy_gold2 = "3";
	public const string buy_fuhuofirst = "4";
	public const string buy_fuhuo = "5";
	public const string buy_libao0 = "6";
	public const string buy_libao1 = "7";
	public const string buy_libao2 = "8";
	public const string buy_bossrank = "9";
	public const string specific_huodong_fuhuo = "spc_0";
	public const string specific_huodong_gold1 = "spc_1";
	public const string specific_huodong_gold2 = "spc_2";
	public const string specific_huodong_gold3 = "spc_3";
	public const string specific_huodong_libao1 = "spc_4";
	public const string specific_huodong_libao2 = "spc_5";
	public const string specific_itemup_1 = "spc_6";
	public const string specific_itemup_2 = "spc_7";
	public const string specific_itemup_3 = "spc_8";
	public const string specific_itemup_4 = "spc_9";
	public const string specific_itemupall_1 = "spc_10";
	public const string specific_itemupall_2 = "spc_11";
	public const string specific_itemupall_3 = "spc_12";
	public const string specific_itemupall_4 = "spc_13";
	public const string specific_fuhuo_1 = "spc_14";
	public const string specific_fuhuo_2 = "spc_15";
	public const string specific_win_libao = "spc_16";
	public const string buy_gold2_intask = "buy_gold2_intask";

	private AndroidJavaClass plugin;

	private static ScriptForEgame _instance;
	
	/// <summary>
	/// init runs once, when the instance is created. plugin stays null unless
	/// GameManager.PLATFORM_ANDROID was true at that moment.
	/// </summary>
	public static ScriptForEgame  Instance{
		get{
			if(_instance == null){
				_instance = new ScriptForEgame();
				_instance.init();
			}
			
			return _instance;
		}
	}

	private void init(){
		if(GameManager.PLATFORM_ANDROID){
			plugin = new AndroidJavaClass("com.valrotro.unity3d.plugins.PluginsForUnitedPay");
		}
	}

	public static string payCode;
	public static bool registration = false;
	public static int fuhuoid = 0;

	public void pay(string alias, string gameObject, string runtimeScript, bool isRegistration){
		// payCode is saved before the mapping, so it keeps the requested alias, such as "spc_6"
		// rather than the "1" actually sent.
		payCode = alias;
		registration = isRegistration;

		if(plugin == null){
			Callback.callbackstatic("1");
			return;
		}

		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")){

				// Several aliases share a code: spc_6 to spc_9 all send "1", and spc_10 to spc_13
				// all send "3". An alias with no entry here is sent as it is.
				if(alias.Equals(buy_gold2_intask)){
					alias = "3";
				}else if(alias.Equals(specific_huodong_fuhuo)){
					alias = "5";
				}else if(alias.Equals(specific_huodong_gold1)){
					alias = "2";
				}else if(alias.Equals(specific_huodong_gold2)){
					alias = "3";
				}else if(alias.Equals(specific_huodong_gold3)){
					alias = "3";
				}else if(alias.Equals(specific_huodong_libao1)){
					alias = "7";
				}else if(alias.Equals(specific_huodong_libao2)){
					alias = "8";
				}else if(alias.Equals(specific_itemup_1)){
					alias = "1";
				}else if(alias.Equals(specific_itemup_2)){
					alias = "1";
				}else if(alias.Equals(specific_itemup_3)){
					alias = "1";
				}else if(alias.Equals(specific_itemup_4)){
					alias = "1";
				}else if(alias.Equals(specific_itemupall_1)){
					alias = "3";
				}else if(alias.Equals(specific_itemupall_2)){
					alias = "3";
				}else if(alias.Equals(specific_itemupall_3)){
					alias = "3";
				}else if(alias.Equals(specific_itemupall_4)){
					alias = "3";
				}else if(alias.Equals(specific_fuhuo_1)){
					alias = "7";
				}else if(alias.Equals(specific_fuhuo_2)){
					alias = "8";
				}else if(alias.Equals(specific_win_libao)){
					alias = "6";
				}

				plugin.CallStatic("pay", currentActivity,alias,"Callback","callback");

			}
		}
	}

	/// <summary>
	/// Same as the four-argument pay, with registration set to false.
	/// </summary>
	public void pay(string alias, string gameObject, string runtimeScript){
		pay(alias,gameObject,runtimeScript,false);
	}
	
	/// <summary>
	/// Does nothing when there is no plugin.
	/// </summary>
	public void moreGame(){
		if(plugin == null){
			return ;
		}

		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")){
				plugin.CallStatic("moreGame", currentActivity);
			}
		}
	}

}
