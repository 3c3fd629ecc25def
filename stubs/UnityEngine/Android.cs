// Stands in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass) and the Java side it reaches: the player's activity, the billing plug-ins, the push-reminder service and the SIM operator lookup.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

	public class AndroidJavaObject : IDisposable {
		public readonly string className;

		public AndroidJavaObject(string className, params object[] args){ this.className = className; }
		public void Dispose(){}

		public T GetStatic<T>(string fieldName){ return (T)AndroidJava.getStatic(className, fieldName); }
		public void CallStatic(string methodName, params object[] args){ AndroidJava.callStatic(className, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args){
			object r = AndroidJava.callStatic(className, methodName, args);
			return r == null ? default(T) : (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}

	// a reminder the phone's notification service keeps (PluginsForPushSDK.addTask)
	public class Reminder {
		public string title, text;
		public long startMs;
		// phone clock (ms) when it is due, and whether it has been shown in the status bar
		public long dueMs;
		public bool shown;
		public override string ToString(){ return title + ": " + text + " (in " + startMs + " ms)"; }
	}

	// the Java side: classes by name, every call recorded
	public static class AndroidJava {
		public const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		public const string UnitedPay = "com.valrotro.unity3d.plugins.PluginsForUnitedPay";
		public const string UniPay = "com.valrotro.unity3d.plugins.PluginsForUniPay";
		public const string PushSDK = "com.valrotro.unity3d.plugins.PluginsForPushSDK";
		public const string Assistant = "com.valrotro.unity3d.plugins.AssistantForUnitedPay";

		// what the billing service answers for a purchase ("0" unpaid; only a test sets "1")
		public static string payAnswer = "0";
		// the SIM's operator for getProviderCode (0: PROVIDER_UNKNOWN, no SIM)
		public static int providerCode = 0;
		// one line per CallStatic: "ClassName.method(arg, ...)"
		public static readonly List<string> calls = new List<string>();
		// each UnitySendMessage delivered: "object.method(arg)"
		public static readonly List<string> answers = new List<string>();
		public static readonly List<Reminder> reminders = new List<Reminder>();
		// the notification service's state: asleep (no reminder shown) until sleepUntilMs, on the phone's clock
		public static bool sleeping;
		public static long sleepUntilMs;
		public static long clockMs;

		static readonly List<(string obj, string method, string arg)> queue = new List<(string, string, string)>(), ready = new List<(string, string, string)>();
		static readonly AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

		internal static void reset(){
			payAnswer = "0";
			providerCode = 0;
			calls.Clear();
			answers.Clear();
			reminders.Clear();
			queue.Clear();
			ready.Clear();
			sleeping = false;
			sleepUntilMs = 0;
			clockMs = 0;
		}

		static string shortName(string cls){ int i = cls.LastIndexOf('.'); return i < 0 ? cls : cls.Substring(i + 1); }
		static string show(object a){
			if(a == null) return "null";
			if(a is AndroidJavaObject o) return o == activity ? "activity" : shortName(o.className);
			if(a is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
			return a.ToString();
		}

		internal static object getStatic(string cls, string field){
			if(cls == UnityPlayer && field == "currentActivity") return activity;
			throw new Exception("java.lang.NoSuchFieldError: " + cls + "." + field);
		}

		// UnitySendMessage from Java: delivered in the next frame, after its coroutines
		public static void UnitySendMessage(string objectName, string methodName, string message){ queue.Add((objectName, methodName, message)); }

		// what Java sent before this frame began is delivered in it
		internal static void beginFrame(){
			ready.AddRange(queue);
			queue.Clear();
		}
		internal static void deliver(){
			var q = ready.ToArray();
			ready.Clear();
			foreach(var (obj, method, arg) in q){
				answers.Add(obj + "." + method + "(" + arg + ")");
				GameObject go = GameObject.Find(obj);
				if(go != null) go.SendMessage(method, arg);
				else Debug.Log("UnitySendMessage: object " + obj + " not found");
			}
		}

		// the phone's clock runs with real time; due reminders show while the service is awake
		internal static void tick(float dt){
			clockMs += (long)Math.Round(dt * 1000.0);
			if(sleeping && clockMs >= sleepUntilMs) sleeping = false;
			if(!sleeping) foreach(Reminder r in reminders) if(!r.shown && clockMs >= r.dueMs) r.shown = true;
		}

		internal static object callStatic(string cls, string method, object[] args){
			args = args ?? new object[0];
			calls.Add(shortName(cls) + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, show)) + ")");
			switch(cls){
				case UnitedPay:
				case UniPay:
					if(method == "init") return null;
					if(method == "pay"){
						// pay(activity, code, objectName, methodName)
						string code = (string)args[1], obj = (string)args[2], m = (string)args[3];
						UnitySendMessage(obj, m, code == "exit" ? "exit" : payAnswer);
						return null;
					}
					if(method == "moreGame") return null;
					break;
				case PushSDK:
					if(method == "addTask"){
						long start = Convert.ToInt64(args[3], CultureInfo.InvariantCulture);
						reminders.Add(new Reminder { title = (string)args[1], text = (string)args[2], startMs = start, dueMs = clockMs + start });
						return null;
					}
					if(method == "removeAll"){ reminders.Clear(); return null; }
					if(method == "clearNotification"){ reminders.RemoveAll(r => r.shown); return null; }
					if(method == "sleep"){
						sleeping = true;
						sleepUntilMs = clockMs + Convert.ToInt64(args[0], CultureInfo.InvariantCulture);
						return null;
					}
					if(method == "wakeup"){ sleeping = false; sleepUntilMs = 0; return null; }
					break;
				case Assistant:
					if(method == "getProviderCode") return providerCode;
					break;
			}
			throw new Exception("java.lang.NoSuchMethodError: no static method " + method + " in " + cls);
		}
	}
}
