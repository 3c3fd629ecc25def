using System;
using UnityEngine;

/// <summary>
/// The start: does what the Unity player does for the boot scene mainmenu, then taps each object
/// named on the command line (a name or the end of its path, e.g. bpivb/receiveb) with a second of
/// frames after each. It prints the game's log, the labels of the panels shown, the plug-in calls
/// and answers, and stops when the game quits or asks for another scene.
/// </summary>
public static class Program {

	static int calls, answers, exceptions;
	static string reminders="";

	public static void Main(string[] args){
		PlayerPrefs.DeleteAll();
		Debug.echo=true;
		Application.loadedLevelName="mainmenu";
		Console.WriteLine("> load mainmenu");
		MainmenuScene.build();
		Engine.seconds(1);
		if(!report()){
			return;
		}
		foreach(string a in args){
			GameObject go=Scene.find(a);
			if(go==null){
				Console.WriteLine("> tap "+a+": no active object of that name");
				continue;
			}
			Console.WriteLine("> tap "+Scene.path(go));
			Scene.tap(go);
			Engine.seconds(1);
			if(!report()){
				return;
			}
		}
	}

	// What the step brought; false once the game quit or asked for another scene.
	static bool report(){
		for(;exceptions<Engine.exceptions.Count;exceptions++){
			Exception e=Engine.exceptions[exceptions];
			Console.WriteLine("exception: "+e.GetType().Name+": "+e.Message+" "+(e.StackTrace ?? "").Split('\n')[0].Trim());
		}
		for(;calls<AndroidJava.calls.Count;calls++){
			Console.WriteLine("plug-in call: "+AndroidJava.calls[calls]);
		}
		for(;answers<AndroidJava.answers.Count;answers++){
			Console.WriteLine("plug-in answer: "+AndroidJava.answers[answers]);
		}
		string r=string.Join("\n",AndroidJava.reminders.ConvertAll(x => "reminder: "+x));
		if(r!=reminders){
			reminders=r;
			Console.WriteLine(r=="" ? "reminders: none" : r);
		}
		foreach(Transform t in GameObject.Find(MainmenuScene.anchor).transform){
			if(t.gameObject.activeSelf){
				string labels=string.Join(" | ",Scene.labels(t.gameObject));
				Console.WriteLine("shown: "+t.name+(labels=="" ? "" : "  "+labels));
			}
		}
		if(Application.levelRequested!=null){
			Console.WriteLine("level requested: "+Application.levelRequested);
			return false;
		}
		if(Application.quitRequested){
			Console.WriteLine("quit");
			return false;
		}
		return true;
	}
}
