using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The start: does what the Unity player does. It reads the save (save.txt in the folder it runs
/// in), loads the boot scene mainmenu and every scene the game asks for, and gives each argument as
/// a finger's input (README) with a second of frames after each. It prints the game's log, the
/// plug-in calls and answers, the panels shown and their labels and bars, the map's level buttons in view
/// and a level's board and gun, and stops when the game quits or the arguments end, writing the save.
/// </summary>
public static class Program {

	const string saveFile="save.txt";
	static int calls, answers, exceptions;
	static string reminders="";

	public static void Main(string[] args){
		read();
		Debug.echo=true;
		// Seeded anew at each launch, as the player does; with SEED where it is set.
		string seed=Environment.GetEnvironmentVariable("SEED");
		UnityEngine.Random.seed=seed==null ? Environment.TickCount : int.Parse(seed);
		load("mainmenu");
		int next=0;
		while(report()){
			if(Application.levelRequested!=null){
				load(Application.levelRequested);
			}else if(next<args.Length){
				step(args[next++]);
			}else{
				break;
			}
		}
		write();
	}

	// Ends the scene's objects (statics stay) and builds the scene asked for, then a second of frames.
	static void load(string name){
		Console.WriteLine("> load "+name);
		foreach(GameObject g in Engine.allObjects){
			if(g.transform.parent==null){
				UnityEngine.Object.Destroy(g);
			}
		}
		Engine.frame();
		Application.levelRequested=null;
		Application.loadedLevelName=name;
		if(name=="mainmenu"){
			MainmenuScene.build();
		}else if(name=="newSelecthurdles"){
			MapScene.build();
		}else{
			LevelScene.build(RankData.rank,RankData.masterRank);
		}
		Engine.seconds(1);
	}

	// One argument as a finger's input, then a second of frames.
	public static void step(string a){
		string[] xz=a.Split(','), nv=a.Split('=');
		if(a=="escape"){
			Console.WriteLine("> escape");
			Scene.escape();
		}else if(a=="wait"){
			Console.WriteLine("> wait");
		}else if(a.StartsWith("swipe:")){
			Console.WriteLine("> "+a);
			Scene.swipe(num(a.Substring(6))/10,10);
		}else if(GameManager.instance!=null && Regex.IsMatch(a,@"^-?[0-9.]+,-?[0-9.]+$")){
			Console.WriteLine("> press "+a);
			Scene.press(Camera.main.WorldToScreenPoint(new Vector3(num(xz[0]),0,num(xz[1]))));
		}else{
			GameObject go=Scene.find(nv[0]);
			if(go==null){
				Console.WriteLine("> "+a+": no active object of that name");
			}else if(nv.Length==2){
				Console.WriteLine("> slide "+Scene.path(go)+" to "+nv[1]);
				go.GetComponent<UIScrollBar>().scrollValue=num(nv[1]);
			}else if(go.GetComponent<UIEventListener>()==null && !inView(go)){
				Console.WriteLine("> "+a+": not in view");
			}else{
				Console.WriteLine("> tap "+Scene.path(go));
				Scene.tap(go);
			}
		}
		Engine.seconds(1);
	}

	static float num(string s){
		return float.Parse(s,CultureInfo.InvariantCulture);
	}

	// What the step brought; false once the game quit.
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
		if(RankSceneManager.instance!=null){
			levelButtons();
		}
		if(GameManager.instance!=null){
			board();
		}
		if(Application.quitRequested){
			Console.WriteLine("quit");
			return false;
		}
		return true;
	}

	// The map's level buttons in view: on the near side of the globe (nearer the camera than their
	// section's centre) and in view.
	static void levelButtons(){
		Transform cam=Camera.main.transform;
		foreach(GameObject g in Engine.allObjects){
			Rankbutton rb=g.GetComponent<Rankbutton>();
			if(rb==null || !g.activeInHierarchy || (g.transform.position-cam.position).sqrMagnitude>=(g.transform.parent.position-cam.position).sqrMagnitude){
				continue;
			}
			if(inView(g)){
				string level=rb.m_type==Rankbutton.rankButtonType.Masters ? "M"+(rb.rankID+1) : ""+(rb.rankID+1);
				Console.WriteLine("level button: "+Scene.path(g)+"  level "+level+", "+rb.m_state);
			}
		}
	}

	// Whether g is in view: its screen point on the screen, and g the first a finger there reaches.
	static bool inView(GameObject g){
		Camera cam=Scene.camera(g);
		Vector3 p=cam.WorldToScreenPoint(g.transform.position);
		RaycastHit hit;
		return p.x>=0 && p.x<=Screen.width && p.y>=0 && p.y<=Screen.height && Physics.Raycast(cam.ScreenPointToRay(p),out hit,100) && hit.transform==g.transform;
	}

	// The board row by row from the top (each jelly's type and board point X,Z), the gun's jelly and the next.
	static void board(){
		List<Jelly> js=new List<Jelly>();
		foreach(Jelly j in JellysData.instance.m_jellyList){
			if(j!=null && j.m_type!=Jelly.TYPE_ID.Obstacle){
				js.Add(j);
			}
		}
		js.Sort((a,b)=>z(a)!=z(b) ? z(a).CompareTo(z(b)) : a.transform.position.x.CompareTo(b.transform.position.x));
		string row="";
		for(int i=0;i<js.Count;i++){
			row+=(row=="" ? "" : " | ")+js[i].m_type+" "+point(js[i].transform.position.x)+","+point(z(js[i]));
			if(i==js.Count-1 || z(js[i+1])!=z(js[i])){
				Console.WriteLine("board: "+row);
				row="";
			}
		}
		Jelly gun=GameManager.instance.m_getShootJelly, next=null;
		foreach(Jelly j in UnityEngine.Object.FindObjectsOfType(typeof(Jelly))){
			if(j!=gun && (j.transform.position-Gun.instance.gunmuzzle_nextpos).sqrMagnitude<0.0001f){
				next=j;
			}
		}
		Console.WriteLine("gun: "+(gun==null ? "none" : gun.m_type.ToString())+(next==null ? "" : ", next: "+next.m_type));
	}

	// A jelly's row: its z to two places.
	static double z(Jelly j){
		return Math.Round(j.transform.position.z,2);
	}

	// To two places; adding 0.0 turns -0 into 0.
	static string point(double v){
		return (Math.Round(v,2)+0.0).ToString(CultureInfo.InvariantCulture);
	}

	// The save file: a line a key, "int NAME=VALUE", "float NAME=VALUE" or "string NAME=VALUE".
	static void read(){
		if(!File.Exists(saveFile)){
			return;
		}
		foreach(string line in File.ReadAllLines(saveFile)){
			int sp=line.IndexOf(' '), eq=line.IndexOf('=');
			if(sp<0 || eq<sp){
				continue;
			}
			string type=line.Substring(0,sp), key=line.Substring(sp+1,eq-sp-1), v=line.Substring(eq+1);
			if(type=="int"){
				PlayerPrefs.SetInt(key,int.Parse(v));
			}else if(type=="float"){
				PlayerPrefs.SetFloat(key,num(v));
			}else{
				PlayerPrefs.SetString(key,v);
			}
		}
	}

	static void write(){
		List<string> lines=new List<string>();
		foreach(KeyValuePair<string,object> p in new SortedDictionary<string,object>(PlayerPrefs.prefs,StringComparer.Ordinal)){
			string type=p.Value is int ? "int" : p.Value is float ? "float" : "string";
			lines.Add(type+" "+p.Key+"="+Convert.ToString(p.Value,CultureInfo.InvariantCulture));
		}
		File.WriteAllLines(saveFile,lines);
	}
}
