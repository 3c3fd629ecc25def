// Stands in for the TalkingData game analytics SDK: each call is kept as one line in TalkingDataGA.events; nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class TalkingDataGA {
	// Every analytics call so far, as "Class.Method(arg, ...)".
	public static List<string> events = new List<string>();

	public static void OnStart(string appId, string channelId){
		record("TalkingDataGA.OnStart", appId, channelId);
	}

	public static void OnEnd(){
		record("TalkingDataGA.OnEnd");
	}

	// The parameters are written as {key: value, ...} in the dictionary's order.
	public static void OnEvent(string actionId, Dictionary<string, object> parameters){
		List<string> pairs = new List<string>();
		if (parameters != null){
			foreach (KeyValuePair<string, object> p in parameters) pairs.Add(p.Key + ": " + text(p.Value));
		}
		record("TalkingDataGA.OnEvent", actionId, "{" + string.Join(", ", pairs) + "}");
	}

	// This machine's id: /etc/machine-id, or the machine's name where there is none.
	public static string GetDeviceId(){
		if (File.Exists("/etc/machine-id")){
			string id = File.ReadAllText("/etc/machine-id").Trim();
			if (id.Length > 0) return id;
		}
		return Environment.MachineName;
	}

	internal static void record(string method, params object[] args){
		List<string> parts = new List<string>();
		foreach (object a in args) parts.Add(text(a));
		events.Add(method + "(" + string.Join(", ", parts) + ")");
	}

	static string text(object value){
		if (value == null) return "null";
		IFormattable f = value as IFormattable;
		return (f != null) ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
	}
}

// A player account; the calls on it name it in their line.
public class TDGAAccount {
	string mId;

	public static TDGAAccount SetAccount(string accountId){
		TalkingDataGA.record("TDGAAccount.SetAccount", accountId);
		TDGAAccount account = new TDGAAccount();
		account.mId = accountId;
		return account;
	}

	public void SetLevel(int level){
		TalkingDataGA.record("TDGAAccount.SetLevel", mId, level);
	}

	public void SetGameServer(string gameServer){
		TalkingDataGA.record("TDGAAccount.SetGameServer", mId, gameServer);
	}
}

public class TDGAItem {
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency){
		TalkingDataGA.record("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency);
	}

	public static void OnUse(string item, int itemNumber){
		TalkingDataGA.record("TDGAItem.OnUse", item, itemNumber);
	}
}

public class TDGAVirtualCurrency {
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType){
		TalkingDataGA.record("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}

	public static void OnChargeSuccess(string orderId){
		TalkingDataGA.record("TDGAVirtualCurrency.OnChargeSuccess", orderId);
	}
}

public class TDGAMission {
	public static void OnBegin(string missionId){
		TalkingDataGA.record("TDGAMission.OnBegin", missionId);
	}

	public static void OnCompleted(string missionId){
		TalkingDataGA.record("TDGAMission.OnCompleted", missionId);
	}

	public static void OnFailed(string missionId, string cause){
		TalkingDataGA.record("TDGAMission.OnFailed", missionId, cause);
	}
}
