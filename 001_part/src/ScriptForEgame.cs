/*
 * Bridges Unity to a static Android Java billing plugin: init, pay and moreGame each fetch the
 * current Unity player activity and pass it as the first argument to the plugin method of the same
 * name. A single lazily created instance holds the plugin class handle. The const strings are
 * purchase codes that callers hand to pay; pay always names fixed strings as the callback object
 * and method.
 */
using UnityEngine;


public class ScriptForEgame {

	public const string buy_gold0 		= "5042112";
	public const string buy_gold1 		= "5042113";
	public const string buy_gold2 		= "5042114";
	public const string buy_fuhuofirst 	= "5042115";
	public const string buy_fuhuo 		= "5042116";
	public const string buy_libao0 		= "5042117";
	public const string buy_libao1 		= "5042118";
	public const string buy_libao2 		= "5042119";
	public const string buy_bossrank 	= "5042120";
	/// <summary>
	/// Not a plugin code itself: pay swaps it for buy_gold2 before calling the plugin.
	/// </summary>
	public const string buy_gold2_intask = "buy_gold2_intask";

	private static ScriptForEgame _instance;
	private AndroidJavaClass plugin = new AndroidJavaClass("com.valrotro.unity3d.plugins.PluginsForEgame");

	/// <summary>
	/// Static, so it is shared by all callers; each pay call overwrites it, so only the latest
	/// request's alias is held.
	/// </summary>
	public static string payCode;

	public ScriptForEgame() {
	}

	public static ScriptForEgame Instance {
		get {
			if (_instance == null)
			{
				_instance = new ScriptForEgame();
			}
			return _instance;
		}
	}

	public void init() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			plugin.CallStatic("init", jo);
		}
	}

	public void pay(string alias, string gameObject, string runtimeScript)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// Recorded before the swap below, so a buy_gold2_intask request keeps its own alias
			// here while the plugin still receives buy_gold2.
			payCode = alias;
			// A null alias throws a NullReferenceException here, after payCode has already been
			// set.
			if (alias.Equals(buy_gold2_intask)) {
				alias = buy_gold2;
			}
			plugin.CallStatic("pay", jo, alias, "Callback", "callback");
		}

	}

	public void moreGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			plugin.CallStatic("moreGame", jo);
		}

	}

}
