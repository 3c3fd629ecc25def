/*
 * Shows a popup notice. A toShow call sets the label, with a fixed prefix for toShow and the raw
 * text for toShowWords. It also centres the notice and collapses its y scale to zero, for the
 * TweenScale to grow it back. Once the tween is disabled, Update waits stayTime, then fades the
 * panel by two alpha per second while rising 50 units per second. The object is destroyed when
 * alpha drops below zero.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/Notice")]
public class Notice : MonoBehaviour {

	private UIPanel panel;
	private TweenScale ts;
	private UILabel label;
	
	private float stayTime;
	
	void Start () {
	
	}
	
	/// <summary>
	/// Components are fetched only in the toShow methods, and Update reads them, so one of these
	/// must run before the first Update. The return value is always 1.
	/// </summary>
	public float toShow(string s){
		panel = GetComponent<UIPanel>();
		ts = GetComponent<TweenScale>();
		label = transform.Find("text").GetComponent<UILabel>();
		label.text = "恭喜获得："+s;
		
		stayTime=1;
		transform.localPosition= new Vector3(0,0,0);
		transform.localScale = new Vector3(1,0,1);
		return 1;
	}
	
	public float toShow(string s,float delay){
		panel = GetComponent<UIPanel>();
		ts = GetComponent<TweenScale>();
		label = transform.Find("text").GetComponent<UILabel>();
		label.text = "恭喜获得："+s;
		
		stayTime=0.8f;
		transform.localPosition= new Vector3(0,0,0);
		transform.localScale = new Vector3(1,0,1);
		// delay postpones the tween, and stayTime starts counting down only after the tween
		// finishes.
		ts.delay = delay;
		return 1;
	}
	
	
	public float toShowWords(string s,float delay){
		panel = GetComponent<UIPanel>();
		ts = GetComponent<TweenScale>();
		label = transform.Find("text").GetComponent<UILabel>();
		label.text = s;
		
		stayTime=0.8f;
		transform.localPosition= new Vector3(0,0,0);
		transform.localScale = new Vector3(1,0,1);
		ts.delay = delay;
		return 1;
	}
	
	void Update () {
		if(!ts.enabled){
			stayTime -= Time.deltaTime;
			if(stayTime<0){
				panel.alpha -= 2*Time.deltaTime;
				transform.localPosition += new Vector3(0,50*Time.deltaTime,0);
				if(panel.alpha<0){
					Destroy(gameObject);
				}
			}
		}
	}
}
