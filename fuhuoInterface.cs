/*
 * Runs a revive offer. toShow picks a message by loseid, starts a five-second countdown, stops the
 * scene music, sets the game UI alpha to 0 and zooms the panel in. Yes revives with a stored drug
 * if any are left and otherwise requests a payment. Back, or the countdown reaching zero, opens
 * the lose screen for the current game mode. Each revive path shows a notice, calls
 * JellysData.toFuHuo, starts the zoom-out and sends an analytics event naming the method and the
 * rank.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("MyGame/GameInterface/fuhuoInterface")]

public class fuhuoInterface : MonoBehaviour
{

	public static fuhuoInterface instance;
	public Transform trans_fhFx;
	
	private UniversalScale us_fuhuo;
	
	
	private GameObject bg;
	private GameObject yesb;
	private GameObject backb;
	/// <summary>
	/// Dictionary.Add throws for a key that is already present, so init replaces the dictionary on
	/// every toShow.
	/// </summary>
	private Dictionary<string,object> dic;
	private UIPanel fuhuopanel;
	private UIPanel fuhuopanel2;
	private UILabel text;
	private UILabel countDown;
	private int loseid;
	/// <summary>
	/// Seconds left on the countdown; 0 means it is stopped, and every outcome sets it to 0 so
	/// expiry cannot also fire.
	/// </summary>
	private float cd;
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	void  Start ()
	{

		fuhuopanel = GetComponent<UIPanel>();
		fuhuopanel.enabled = true;
		fuhuopanel2 = transform.Find("Panel").GetComponent<UIPanel>();
		fuhuopanel2.enabled = true;
		text = transform.Find("Panel/content").GetComponent<UILabel>();
		bg = transform.Find("Panel/bg").gameObject;
		countDown = transform.Find("countDown").GetComponent<UILabel>();
		bg.SetActive(false);
		yesb = transform.Find("Panel/yesb").gameObject;
		UIEventListener.Get(yesb).onClick = yesb_click;
		backb = transform.Find("backb").gameObject;
		UIEventListener.Get(backb).onClick = backb_click;
		dic = new Dictionary<string, object>();
		gameObject.SetActive(false);		
	}

	private void init()
	{
		fuhuopanel.enabled = true;
		fuhuopanel2.enabled = true;

		dic = new Dictionary<string, object>();
	}
	void yesb_click(GameObject g)
	{
		if(isCanClick())
		{
			cd = 0;
			countDown.text = string.Empty;
			Clickfuhuob1B();
			bg.SetActive(false);
			// With the panels disabled, isCanClick returns false, so neither button works again
			// until init re-enables them.
			fuhuopanel.enabled = false;
			fuhuopanel2.enabled = false;
		}
	}
	void backb_click(GameObject g)
	{
		if(isCanClick())
		{
			toFailFuhuo();
		}
	}
	bool isCanClick()
	{
		if(Taskinshop.instance.isShow() || GameShop.instance.isShow() || !fuhuopanel.enabled)
		{
			return false;
		}
		return true;
	}
	void addNotice()
	{
		Transform fx = Instantiate(trans_fhFx) as Transform;
		Notice no = fx.GetComponent<Notice>();
		fx.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;

		string s = "步数+10";
		// Boss and time modes replace the default notice text; every other mode keeps it.
		switch (RankData.instance.gamemode) {
		case RankData.GameMode.BossMode:
			s = "时间" + 60;
			break;
		case RankData.GameMode.TimeMode:
			s = "时间+" + 20;
			break;
		default:
			break;
		}

		no.toShow(s);
	}

	public void toFailFuhuo()
	{
		cd = 0;
		countDown.text = string.Empty;
		if(us_fuhuo != null){
			us_fuhuo.toLeave();
		}
		// Step and master modes open the lose screen with id 0, time and boss modes with id 1.
		// Other modes open nothing, though the zoom-out still starts.
		switch (RankData.instance.gamemode) {
		case RankData.GameMode.StepMode:
		case RankData.GameMode.MasterMode:
			loseInterface.instance.toShowLoseInterface (0);
			break;
		case RankData.GameMode.TimeMode:
		case RankData.GameMode.BossMode:
			loseInterface.instance.toShowLoseInterface (1);
			break;
		}
	}

	public void toSucFuhuo()
	{
		cd = 0;
		countDown.text = string.Empty;
		addNotice();
		JellysData.instance.toFuHuo();
		if(us_fuhuo != null)
		{
			us_fuhuo.toLeave();
		}

		dic.Add("manner1","付费复活");
		string rankString = string.Empty;
		// Builds a two-digit label from RankData.rank + 1: rank 4 gives rank05 and rank 11 gives
		// rank12.
		if(RankData.rank + 1 > 9)
		{
			rankString = "rank" + (RankData.rank + 1);
		}
		else
		{
			rankString = "rank0" + (RankData.rank + 1);
		}
		dic.Add("manner2",rankString);
		TalkingDataGA.OnEvent("fuhuo",dic);
	}

	public void Clickfuhuob1B()
	{
		if(GameManager.fuHuoDrugNum > 0)
		{
			// The drug is used up and the new count saved before the revive itself.
			GameManager.fuHuoDrugNum--;
			PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
			addNotice();
			JellysData.instance.toFuHuo();
			if(us_fuhuo != null)
			{
				us_fuhuo.toLeave();
			}

			dic.Add("manner1","复活药复活");
			string rankString = string.Empty;
			if(RankData.rank + 1 > 9)
			{
				rankString = "rank" + (RankData.rank + 1);
			}
			else
			{
				rankString = "rank0" + (RankData.rank + 1);
			}
			dic.Add("manner2",rankString);
			TalkingDataGA.OnEvent("fuhuo",dic);
		}
		else
		{
			Clickfuhuob2B();
		}
	}
	
	private void Clickfuhuob2B()
	{
		// The first paid revive requests code 4 and saves the flag, stored as the string False;
		// later revives request code 5.
		if(GameManager.isFirstfuhuo)
		{
			ScriptForEgame.Instance.pay("4",string.Empty,string.Empty);
		   GameManager.isFirstfuhuo = false;
			PlayerPrefs.SetString("isFirstfuhuo",GameManager.isFirstfuhuo.ToString());
		}
		else
		{
			ScriptForEgame.Instance.pay("5",string.Empty,string.Empty);
		}
		
		
	}

	public void toGoldFuHuo()
	{
		cd = 0;
		countDown.text = string.Empty;
		GameManager.gold -= 400;
		PlayerPrefs.SetInt("gold",GameManager.gold);
		addNotice();
		JellysData.instance.toFuHuo();
		// Called without a null check, so toShow must have run first.
		us_fuhuo.toLeave();

		dic.Add("manner1","金币复活");
		string rankString = string.Empty;
		if(RankData.rank + 1 > 9)
		{
			rankString = "rank" + (RankData.rank + 1);
		}
		else
		{
			rankString = "rank0" + (RankData.rank + 1);
		}
		dic.Add("manner2",rankString);
		TalkingDataGA.OnEvent("fuhuo",dic);
	}


	public void toShow(int loseid)
	{
		cd = 5;
		countDown.text = "剩余时间：5";
		switch(loseid)
		{
		case 0:
			text.text = "糖果没有了\n要接着玩么？";
			break;
		case 1:
			text.text = "时间用完咯\n要接着玩么？";
			break;
		case 2:
			text.text = "糖果压线咯\n要接着玩么？";
			break;
		}
		
		
		// The background from an earlier showing waits again for the zoom-in to settle.
		bg.SetActive(false);
		gameObject.SetActive(true);
		us_fuhuo = new UniversalScale(transform,1.2f,0,1,1,5);
		Sence.instance.stopSceneMusic();
		GameUi.instance.setGameUiAlpha(0);
		this.loseid = loseid;
		// Runs last, re-enabling the panels that yes disabled and giving a fresh analytics
		// dictionary.
		init();
	}

	public bool isShow()
	{
		return gameObject.activeSelf;
	}
	public void setShow(bool isb)
	{
		gameObject.SetActive(isb);
	}
	
	// Update is called once per frame
	void Update () 
	{

		if(cd > 0)
		{
			cd -= Time.deltaTime;
			if(cd >= 0)
			{
				// Shows the whole seconds left, rounded up: cd 4.3 displays 5 and cd 0.2 displays
				// 1.
				countDown.text = "剩余时间：" + ((int)cd + 1);
			}
			if(cd <=0)
			{
				toFailFuhuo();
			}
		}
		
		if(us_fuhuo != null)
		{
			us_fuhuo.upDateScale();
			if(us_fuhuo.isLeaveOver())
			{
				gameObject.SetActive(false);
			}
			if(us_fuhuo.isEnterOver())
			{
				// The background appears only once the zoom-in has settled at 1.
				bg.SetActive(true);
			}
		}
	}
}
