/*
 * Asks an Android Java plugin for the device's carrier code, passing the current Unity player
 * activity, through a single lazily created instance.
 */
using UnityEngine;


/**
 *@class ScriptForAssistant
 *@desc 助手打CP脚本包装器
 */
public class ScriptForAssistant {

    //定义运营商码
    public const int PROVIDER_UNKNOWN = 0;
    /// <summary>
    /// Values callers can compare the result of getProviderCode with; PROVIDER_UNKNOWN is 0.
    /// </summary>
    public const int PROVIDER_CMCC = 1;
    public const int PROVIDER_CTCC = 2;
    public const int PROVIDER_CUCC = 3;

    private static ScriptForAssistant _instance;
    private AndroidJavaClass plugin = new AndroidJavaClass("com.valrotro.unity3d.plugins.AssistantForUnitedPay");
        
    public ScriptForAssistant() {

    }

    public static ScriptForAssistant Instance {
        get {
            if (_instance == null)
            {
                _instance = new ScriptForAssistant();
            }
            return _instance;
        }
    }


    
    public int getProviderCode() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
                // The plugin's int is returned unchanged, and the using blocks still dispose both
                // Java handles when returning from inside them.
                return plugin.CallStatic<int>("getProviderCode", jo);
        }
    
    }


}
