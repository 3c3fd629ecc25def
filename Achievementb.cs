/*
 * Sets up a sprite through initAchievementb; for the achb type, updateRate adds to rate, caps it
 * at maxRate and sets fillAmount, so rate 3 of maxRate 4 gives 0.75.
 */
using UnityEngine;
[AddComponentMenu("MyGame/GameInterface/Achievementb")]

public class Achievementb : MonoBehaviour {
	public enum Type{
		achb,achb_bg
	}
	public Type m_type;//0进度式，1事件式
	UISprite ach;
	[HideInInspector]
	public int rate;
	[HideInInspector]
	public int maxRate;
	[HideInInspector]
	public string achname;
	[HideInInspector]
	public string achtext;

	void Start () {
	}
	public void initAchievementb(string name,string text,Type m_type,int maxRate){
		ach=GetComponent<UISprite>();
		achname=ach.spriteName=name;
		this.achtext=text;
		this.m_type = m_type;
		this.maxRate=maxRate;
		if(m_type==Type.achb){
			ach.fillAmount=0;
		}
		
	}
	public void updateRate(int rate){
		if(m_type==Type.achb){
			this.rate+=rate;
			if(this.rate>maxRate){
				this.rate=maxRate;
			}
			ach.fillAmount=(this.rate*1.0f/maxRate*1.0f);
			
		}
	}
	public bool isComplete(){
		return rate==maxRate;
	}

	void Update () {
	}
}
