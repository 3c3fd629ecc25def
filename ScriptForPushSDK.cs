/*
 * A lazily created singleton over a push-notification plugin. Every call does nothing unless
 * GameManager.TUISONG_ANDROID was true when the instance was created. Update runs only when some
 * owner calls it, since this class is not a MonoBehaviour. Every 60 seconds it calls
 * sleep(1800000), and whenever strength or strengthMax changes it replaces all scheduled
 * notifications.
 */
using UnityEngine;

public class ScriptForPushSDK{
	private AndroidJavaClass plugin;

	private static ScriptForPushSDK _instance;
	
	
	public static ScriptForPushSDK  Instance{
		get{
			if(_instance == null){
				_instance = new ScriptForPushSDK();
				_instance.init();
			}
			
			return _instance;
		}
	}

	private void init(){
		if(GameManager.TUISONG_ANDROID){
			plugin = new AndroidJavaClass("com.valrotro.unity3d.plugins.PluginsForPushSDK");
		}
	}

	public void addTask(string tickerText, string title, string text, long start){
		if(plugin != null){
			plugin.CallStatic ("addTask", tickerText, title, text, start);
		}
	}

	public void removeAll(){
		if(plugin != null){
			plugin.CallStatic ("removeAll");
		}
	}

	public void clearNotification(){
		if(plugin != null){
			plugin.CallStatic ("clearNotification");
		}
	}
	
	public void sleep(long millis){
		if(plugin != null){
			plugin.CallStatic ("sleep", millis);
		}
	}

	public void wakeup(){
		if(plugin != null){
			plugin.CallStatic ("wakeup");
		}
	}

	private float delay = 0;
	private int lastStrength = -1;
	private int lastStrengthMax = -1;

	public void Update () {
		// delay starts at 0, so the first Update call sends sleep at once.
		delay -= Time.deltaTime;
		if(delay < 0){
			delay = 60;
			sleep(1800000);
		}

		if(lastStrength != GameManager.strength || lastStrengthMax != GameManager.strengthMax){
			lastStrength = GameManager.strength;
			lastStrengthMax = GameManager.strengthMax;

			removeAll();
			addTask("登录天天泡泡龙领取丰厚奖励！", "登陆能领取丰厚奖励哦！", "登录即领10元奖励！", 86400000);
			if(GameManager.strength < GameManager.strengthMax){
				// The delay is the time until strength is full. For example, max 5, strength 3,
				// and 4:30 left on the timer give (5-3-1)*900000 + 240000 + 30000 = 1170000 ms.
				addTask("天天泡泡龙体力恢复完毕！", "登陆能领取丰厚奖励哦！", "体力恢复完毕！快来继续你的奇幻之旅吧！", (GameManager.strengthMax - GameManager.strength-1)*15*60*1000 + GameManager.tiliMin * 60 * 1000 + GameManager.tiliSec * 1000);
			}
		}
	}
}
