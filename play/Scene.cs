using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds scene objects by path, and gives a finger's input (taps, touches, swipes, the back key),
/// for the start and the tests.
/// </summary>
public static class Scene {

	// The object at a '/'-path from the roots, inactive ones too; the missing steps are created.
	public static GameObject obj(string path){
		Transform t=null;
		foreach(string step in path.Split('/')){
			Transform next=null;
			if(t==null){
				foreach(GameObject g in Engine.allObjects){
					if(g.transform.parent==null && g.name==step){ next=g.transform; break; }
				}
			}else{
				next=t.Find(step);
			}
			if(next==null){
				next=new GameObject(step).transform;
				if(t!=null){
					next.parent=t;
				}
			}
			t=next;
		}
		return t.gameObject;
	}

	// Adds a T to the object at path (created if missing).
	public static T add<T>(string path) where T : Component {
		return obj(path).AddComponent<T>();
	}

	// The path of go from its root.
	public static string path(GameObject go){
		string p=go.name;
		for(Transform t=go.transform.parent;t!=null;t=t.parent){
			p=t.name+"/"+p;
		}
		return p;
	}

	// The first active object whose path ends with name ("receiveb", "bpicb/receiveb"), or null.
	public static GameObject find(string name){
		foreach(GameObject g in Engine.allObjects){
			string p=path(g);
			if(g.activeInHierarchy && (p==name || p.EndsWith("/"+name))){
				return g;
			}
		}
		return null;
	}

	// A tap on go: where a click handler waits on it, NGUI's OnClick, which UIEventListener passes
	// to onClick; else a finger on its screen point, through the camera that shows it.
	public static void tap(GameObject go){
		if(go.GetComponent<UIEventListener>()!=null){
			go.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
		}else{
			press(camera(go).WorldToScreenPoint(go.transform.position));
		}
	}

	// The camera that shows go: the UI camera above it, else the main camera.
	public static Camera camera(GameObject go){
		return go.GetComponentInParent<Camera>() ?? Camera.main;
	}

	// One frame of a finger at screen point p in the given phase (moved dy pixels up); the mouse
	// follows it, pressed until the finger lifts, as the phone passes touches on to the mouse.
	public static void touch(Vector3 p,TouchPhase phase,float dy=0){
		Input.setTouches(new Touch{phase=phase,position=new Vector2(p.x,p.y),deltaPosition=new Vector2(0,dy)});
		Input.setMouse(p,phase!=TouchPhase.Ended);
		Engine.frame();
	}

	// A finger put down on screen point p and lifted without moving, a frame each.
	public static void press(Vector3 p){
		touch(p,TouchPhase.Began);
		touch(p,TouchPhase.Ended);
		Input.setTouches();
	}

	// A finger swiped up by dy pixels a frame for the given frames, across the middle of the screen.
	public static void swipe(float dy,int frames){
		Vector3 p=new Vector3(Screen.width/2,Screen.height/2,0);
		touch(p,TouchPhase.Began);
		for(int i=0;i<frames;i++){
			touch(p,TouchPhase.Moved,dy);
		}
		touch(p,TouchPhase.Ended);
		Input.setTouches();
	}

	// The back key (Escape) pressed for a frame and released for one.
	public static void escape(){
		Input.setKey(KeyCode.Escape,true);
		Engine.frame();
		Input.setKey(KeyCode.Escape,false);
		Engine.frame();
	}

	// The active labels under go and their text, and the sprites filled below 1 (bars) and their
	// fill, by path below go.
	public static List<string> labels(GameObject go){
		List<string> l=new List<string>();
		string p=path(go);
		foreach(UIWidget w in go.GetComponentsInChildren<UIWidget>()){
			UISprite s=w as UISprite;
			if(w.enabled && (w is UILabel || s!=null && s.fillAmount<1)){
				string lp=path(w.gameObject), v=s==null ? ((UILabel)w).text : s.fillAmount.ToString("0.##",CultureInfo.InvariantCulture);
				l.Add((lp.Length>p.Length ? lp.Substring(p.Length+1) : w.name)+": "+v);
			}
		}
		return l;
	}
}
