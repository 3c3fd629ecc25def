using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds scene objects by path and taps them, for the start and the tests.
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

	// A tap as NGUI's camera hands it: the OnClick message, which UIEventListener passes to onClick.
	public static void tap(GameObject go){
		go.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
	}

	// The active labels under go and their text, by path below go.
	public static List<string> labels(GameObject go){
		List<string> l=new List<string>();
		string p=path(go);
		foreach(UILabel label in go.GetComponentsInChildren<UILabel>()){
			if(label.enabled){
				string lp=path(label.gameObject);
				l.Add((lp.Length>p.Length ? lp.Substring(p.Length+1) : label.name)+": "+label.text);
			}
		}
		return l;
	}
}
