/*
 * Runs a confirm popup whose buttons act on the instruction stored by the last toShow call; other
 * scripts reach it through the static instance. A numeric instruction from 0 to 4 makes the yes
 * button open the shop, spend gold or refill strength directly. The string overloads set
 * nextInstruction to -1 and keep a string instruction: yes turns it into a payment request, and
 * close passes it to the shop's buy screen. After a successful payment, toSucFastBuy adds gold and
 * runs that string through fastaddBuy. Every showing builds a fresh UniversalScale that Update
 * ticks, and the popup is deactivated once its shrink-out ends.
 */
using UnityEngine;
[AddComponentMenu("MyGame/GameUi/Taskinshop")]
public class Taskinshop : MonoBehaviour
{
	private GameObject closeb;
	private GameObject yesb;
	private GameObject goldshow;
	public static Taskinshop instance;
	/// <summary>
	/// Created anew by every toShow overload and null until the first showing, so Update does
	/// nothing before then.
	/// </summary>
	private UniversalScale us_Taskinshop;
	private UILabel text;
	/// <summary>
	/// Values 0 to 4 pick a branch in click_yesb, and 2 only closes the popup; -1 means
	/// s_nextInstruction drives both buttons instead.
	/// </summary>
	private int nextInstruction;
	private string s_nextInstruction;
	/// <summary>
	/// Only the overloads that take needgold and needid write them, so the other overloads leave
	/// the values from an earlier showing in place.
	/// </summary>
	private int needgold;
	private int needid;
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start ()
	{
		closeb = transform.Find("closeb").gameObject;
		UIEventListener.Get(closeb).onClick = click_closeb;
		yesb = transform.Find("yesb").gameObject;
		UIEventListener.Get(yesb).onClick = click_yesb;
		text = transform.Find("text/text").GetComponent<UILabel>();
		goldshow = transform.Find ("text/showGold").gameObject;
		goldshow.SetActive(false);
		gameObject.SetActive(false);
	}
	void click_closeb(GameObject g)
	{
		// While the shop is open over this popup, both buttons do nothing, so the popup cannot act
		// or close underneath it.
		if(GameShop.instance.isShow())
			return;
		// For a string instruction, closing is not a plain cancel: the stored instruction, id and
		// gold are passed to the shop's buy screen before the popup leaves.
		if(nextInstruction == -1)
		{
			GameShop.instance.toShowBuySomething(s_nextInstruction,needid,needgold);
		}
		us_Taskinshop.toLeave();
	}
	void click_yesb(GameObject g)
	{
		if(GameShop.instance.isShow())
			return;
		switch(nextInstruction)
		{

		case 0:			
			GameShop.instance.toShow();
			break;
		case 1:
			GameManager.gold -= 1200;
			GameUi.instance.showThirdJelly();
			PlayerPrefs.SetInt("gold",GameManager.gold);
			if(GameManager.PLATFORM_ANDROID)
			{
				// The purchase is reported to analytics only on Android.
				TDGAItem.OnPurchase("showthird",1,1200);
			}
  			break;
		case 2:
			break;
		case 3:
			// This needgold is a local that hides the field. It is declared in case 3, but its
			// scope is the whole switch block, which is why case 4 can assign it without declaring
			// it again.
			int needgold = 600;
			GameManager.gold -= needgold;
			GameManager.strength = GameManager.strengthMax;
			GameManager.resTiliTime();
			PlayerPrefs.SetInt("strength",GameManager.strength);
			PlayerPrefs.SetInt("gold",GameManager.gold);
			if(GameManager.PLATFORM_ANDROID)
			{
				TDGAItem.OnPurchase("uptili",GameManager.strengthMax,600);
			}
			
			break;
		case 4:
			needgold = 600;
			GameManager.gold -= needgold;
			GameManager.strength = GameManager.strengthMax;
			GameManager.resTiliTime();
			PlayerPrefs.SetInt("strength",GameManager.strength);
			PlayerPrefs.SetInt("gold",GameManager.gold);
			RankSceneManager.instance.toEnterGame();
			if(GameManager.PLATFORM_ANDROID)
			{
				TDGAItem.OnPurchase("uptili",GameManager.strengthMax,600);
			}
			break;
		}
		// For a string instruction, yes does not apply the purchase itself. It only requests a
		// payment, and the stored instruction is consumed later by toSucFastBuy.
		if(nextInstruction == -1)
		{
			ScriptForEgame.Instance.pay("buy_gold2_intask",string.Empty,string.Empty);
		}
		us_Taskinshop.toLeave();
	}

	public void toSucFastBuy()
	{
		if(nextInstruction == -1)
		{
			// The credit comes before fastaddBuy, so the addtili and openthird branches there
			// subtract from GameManager.gold after it.
			GameManager.addGold(2400);
			fastaddBuy(s_nextInstruction,needid,needgold);
		}
		us_Taskinshop.toLeave();
	}

	/// <summary>
	/// Runs the action named by s, found by exact match and tested in order. A name that matches
	/// nothing does nothing, and a null s throws because CompareTo is called on it. The needgold
	/// parameter is not read here: addFullTili subtracts the needgold field instead, and
	/// toSucFastBuy passes that same field.
	/// </summary>
	public void fastaddBuy(string s, int needid, int needgold)
	{
		if(s.CompareTo("libao0") == 0)
		{
			ItemShop.instance.addlibao0();
		}
		else if(s.CompareTo ("libao1") == 0)
		{
			ItemShop.instance.addlibao1();
		}
		else if(s.CompareTo ("libao2") == 0)
		{
			ItemShop.instance.addlibao2();
		}
		else if(s.CompareTo("additem") == 0)
		{
			ItemShop.instance.addItem(needid);
		}
		else if(s.CompareTo ("addtilitogame") == 0)
		{
			addFullTili();
			RankSceneManager.instance.toEnterGame();
		}

		else if(s.CompareTo("addtili_pause") == 0)
		{
			addFullTili();
			GamePause.instance.toPauseAgain();
		}
		else if(s.CompareTo ("addtili_win") == 0)
		{
			addFullTili();
			WinInterface.instance.toWinAgain();
		}
		
		else if(s.CompareTo ("addtili_winnext") == 0)
		{
			addFullTili();
			WinInterface.instance.toWinNext();
		}
		else if(s.CompareTo ("addtili_lose") == 0)
		{
			addFullTili();
			loseInterface.instance.toLoseAgain();
		}
		else if(s.CompareTo ("openthird") == 0)
		{
			GameManager.gold -= 1200;
			GameUi.instance.showThirdJelly();
			PlayerPrefs.SetInt("gold",GameManager.gold);

			TDGAItem.OnPurchase("showthird",1,1200);
			

		}
		else if(s.CompareTo ("togoldfuhuo") == 0)
		{
			fuhuoInterface.instance.toGoldFuHuo();
		}
		else if(s.CompareTo ("timeclock") == 0)
		{
			GameManager.instance.toUseTimeClock(false);
		}
		else if(s.CompareTo ("itemlb") == 0)//炸弹
		{
			GameManager.instance.toUseItemLb(false);
		}
		else if(s.CompareTo ("itemflame") == 0)//火焰
		{
			GameManager.instance.toUseItemFlame(false);
		}
		else if(s.CompareTo ("itemmagic") == 0)//魔術
		{
			GameManager.instance.toUseItemMagic(false);
		}
		else if(s.CompareTo ("openeditemup") == 0)
		{
			// needid picks the item for the Itemup branches and for additem, so those instructions
			// need the overload that sets needid.
			Itemup.instance.toOpenItemup(needid);
		}
		else if(s.CompareTo ("toitemup") == 0)
		{
			Itemup.instance.toUpItemSuc(needid);
		}
		else if(s.CompareTo ("toitemupall") == 0)
		{
			Itemup.instance.toUpItemSucAll(needid);
		}

		else if(s.CompareTo ("buy_huodong") == 0)
		{
			RankSceneManager.instance.huodongbuy();
		}

	}
	/// <summary>
	/// Spends the needgold field, fills strength to strengthMax, calls resTiliTime and saves both
	/// values. The analytics call always reports 600, whatever needgold is.
	/// </summary>
	private void addFullTili()
	{
		GameManager.gold -= needgold;
		GameManager.strength = GameManager.strengthMax;
		GameManager.resTiliTime();
		PlayerPrefs.SetInt("strength",GameManager.strength);
		PlayerPrefs.SetInt("gold",GameManager.gold);
		if(GameManager.PLATFORM_ANDROID)
		{
			TDGAItem.OnPurchase("uptili",GameManager.strengthMax,600);
		}
	}
	public void toShow(string s,int nextInstruction)
	{
		// The scale starts at 0, grows at 5 per second to 1.2, then drops back to 1. That takes
		// 0.24 s up and another 0.04 s to settle.
		us_Taskinshop = new UniversalScale(transform,1.2f,0,1,1,5);
		this.nextInstruction = nextInstruction;

		goldshow.SetActive(false);
		text.enabled = true;
		text.text = s;
		gameObject.SetActive(true);
	}

	public void toShow(string s,string s_nextInstruction)
	{
		us_Taskinshop = new UniversalScale(transform,1.2f,0,1,1,5);
		this.s_nextInstruction = s_nextInstruction;
		this.nextInstruction = -1;
		goldshow.SetActive(false);
		text.enabled = true;
		text.text = s;

		gameObject.SetActive(true);
	}

	public void toShow(string s,string s_nextInstruction,int needgold,bool isGoldShow)
	{
		us_Taskinshop = new UniversalScale(transform,1.2f,0,1,1,5);
		this.nextInstruction = -1;
		this.s_nextInstruction = s_nextInstruction;
		if(isGoldShow)
		{
			goldshow.SetActive(true);
			text.enabled = false;
		}
		else
		{
			goldshow.SetActive(false);
			text.enabled = true;
		}
		text.text = s;
		this.needgold = needgold;
		gameObject.SetActive(true);
	}
	public void toShow(string s,string s_nextInstruction,int needid,int needgold)
	{
		us_Taskinshop = new UniversalScale(transform,1.2f,0,1,1,5);
		this.nextInstruction = -1;
		this.s_nextInstruction = s_nextInstruction;

		goldshow.SetActive(false);
		text.enabled = true;
			text.text = s;
		this.needgold = needgold;
		this.needid = needid;
		gameObject.SetActive(true);
	}

	public bool isShow()
	{
		// Reads the object's own active flag, so it stays true during the shrink-out until Update
		// deactivates the popup.
		return gameObject.activeSelf;
	}
	// Update is called once per frame
	void Update ()
	{
		if(us_Taskinshop != null)
		{
			us_Taskinshop.upDateScale();
			if(us_Taskinshop.isLeaveOver())
			{
				gameObject.SetActive(false);
			}
		}
	}
}
