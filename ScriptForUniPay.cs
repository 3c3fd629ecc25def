/*
 * Wraps a second static Android Java payment plugin behind a lazily created single instance,
 * passing the current Unity player activity into each call.
 */
using UnityEngine;

public class ScriptForUniPay {

	private static ScriptForUniPay _instance;
	private AndroidJavaClass plugin = new AndroidJavaClass("com.valrotro.unity3d.plugins.PluginsForUniPay");


	public ScriptForUniPay() {

	}

	public static ScriptForUniPay Instance {
		get {
			if (_instance == null)
			{
				_instance = new ScriptForUniPay();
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

	public void pay(string number, string gameObject, string runtimeScript)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// Unlike the other pay wrapper, the caller's gameObject and runtimeScript are
			// forwarded unchanged with the number.
			plugin.CallStatic("pay", jo, number, gameObject, runtimeScript);
		}

	}


}
