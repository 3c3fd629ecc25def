/*
 * Runs a four-slot item upgrade panel. Start finds child labels and buttons by name, wires click
 * handlers and hides the panel; toShow reopens it with a scale animation and rebuilds those
 * references. Each slot's level is GameManager.itemuprate (index 0 to 9, shown as 1 to 10) and its
 * opened flag is GameManager.isopeneditem. A single upgrade costs infos[i].gold, while upgrade-all
 * jumps to index 9 at 80 percent of the remaining cost. A purchase deducts GameManager.gold, saves
 * to PlayerPrefs and spawns a notice; when gold is short, a payment call or shop panel opens
 * instead.
 */
using System;
using UnityEngine;

[AddComponentMenu("MyGame/GameUi/Itemup")]
public class Itemup : MonoBehaviour
{
	/// <summary>
	/// Per-slot upgrade data set in the inspector: info holds one description per level, indexed by
	/// itemuprate, and gold is the price of one level.
	/// </summary>
	[Serializable]
	public class upinfo
	{
		public string[] info;

		public string info_;

		public int gold;
	}

	/// <summary>
	/// Assigned in Awake so other scripts can reach the panel without a reference; if several
	/// exist, the last one to wake is kept.
	/// </summary>
	public static Itemup instance;

	public Itemup.upinfo[] infos;

	public Transform trans_notice;

	/// <summary>
	/// Unlock price indexed by slot; while a slot is locked, Update shows it on both of that slot's
	/// buttons.
	/// </summary>
	private static int[] openeditemgold = new int[]
	{
		1500,
		1000,
		500,
		0,
		800
	};

	private static string openediteminfo = "该道具的将随着游戏进度开启。";

	private UILabel[] ui_upinfo;

	private UILabel[] ui_upinfo_;

	private UILabel goldnum;

	private GameObject[] itemupb;

	private GameObject[] itemupbAll;

	private UILabel[] upgold;

	private UILabel[] upgoldAll;

	private GameObject backb;

	private GameObject goldaddb;

	private GameObject[] itemupmax;

	private UILabel[] itemlvnum;

	private GameObject[] itemlocked;

	/// <summary>
	/// Created only by toShow, so it stays null after Start; Update skips the animation step while
	/// it is null.
	/// </summary>
	private UniversalScale us_itemup;

	public Transform trasndas;

	private void Awake()
	{
		Itemup.instance = this;
	}

	private void Start()
	{
		// Builds references once and then hides the panel, which is later opened through toShow.
		this.init();
		base.gameObject.SetActive(false);
	}

	private void init()
	{
		// Slots 0 to 3 are marked opened before any lookup, so within init the locked branches
		// below are not taken.
		GameManager.isopeneditem[0] = true;
		GameManager.isopeneditem[1] = true;
		GameManager.isopeneditem[2] = true;
		GameManager.isopeneditem[3] = true;
		this.ui_upinfo = new UILabel[4];
		this.ui_upinfo_ = new UILabel[4];
		for (int i = 0; i < this.ui_upinfo.Length; i++)
		{
			// Children are found by name, for example "upinfo2" and "upinfo2_"; a missing child
			// makes GetComponent throw here.
			this.ui_upinfo[i] = base.transform.Find("upinfo" + i).GetComponent<UILabel>();
			this.ui_upinfo_[i] = base.transform.Find("upinfo" + i + "_").GetComponent<UILabel>();
		}
		this.itemupb = new GameObject[4];
		this.itemupbAll = new GameObject[4];
		this.upgold = new UILabel[4];
		this.upgoldAll = new UILabel[4];
		this.itemupmax = new GameObject[4];
		int j = 0;
		while (j < this.itemupb.Length)
		{
			this.itemupb[j] = base.transform.Find("itemupb" + j).gameObject;
			this.itemupbAll[j] = base.transform.Find("itemupallb" + j).gameObject;
			if (GameManager.isopeneditem[j])
			{
				// Index 9 is the top level, so both upgrade buttons hide and the max marker below
				// is shown instead.
				if (GameManager.itemuprate[j] == 9)
				{
					this.itemupb[j].SetActive(false);
					this.itemupbAll[j].SetActive(false);
				}
				else
				{
					this.itemupb[j].SetActive(true);
					this.itemupbAll[j].SetActive(true);
				}
			}
			else
			{
				this.itemupb[j].SetActive(false);
				this.itemupbAll[j].SetActive(false);
			}
			// Transform.Find also searches inactive children, so the gold labels are found even
			// when their button was just hidden.
			this.upgold[j] = this.itemupb[j].transform.Find("gold").GetComponent<UILabel>();
			this.upgoldAll[j] = this.itemupbAll[j].transform.Find("gold").GetComponent<UILabel>();
			this.itemupmax[j] = base.transform.Find("Panel/itemupmax" + j).gameObject;
			this.itemupmax[j].SetActive(false);
			if (GameManager.itemuprate[j] == 9)
			{
				this.itemupmax[j].SetActive(true);
			}
			j++;
		}
		UIEventListener.Get(this.itemupb[0]).onClick = new UIEventListener.VoidDelegate(this.click_itemupb0);
		UIEventListener.Get(this.itemupb[1]).onClick = new UIEventListener.VoidDelegate(this.click_itemupb1);
		UIEventListener.Get(this.itemupb[2]).onClick = new UIEventListener.VoidDelegate(this.click_itemupb2);
		UIEventListener.Get(this.itemupb[3]).onClick = new UIEventListener.VoidDelegate(this.click_itemupb3);
		UIEventListener.Get(this.itemupbAll[0]).onClick = new UIEventListener.VoidDelegate(this.click_itemupallb0);
		UIEventListener.Get(this.itemupbAll[1]).onClick = new UIEventListener.VoidDelegate(this.click_itemupallb1);
		UIEventListener.Get(this.itemupbAll[2]).onClick = new UIEventListener.VoidDelegate(this.click_itemupallb2);
		UIEventListener.Get(this.itemupbAll[3]).onClick = new UIEventListener.VoidDelegate(this.click_itemupallb3);
		this.itemlvnum = new UILabel[4];
		this.itemlocked = new GameObject[4];
		for (int k = 0; k < this.itemlvnum.Length; k++)
		{
			this.itemlvnum[k] = base.transform.Find("itemlvnum" + k).GetComponent<UILabel>();
			// Levels display one-based: itemuprate 0 shows "1".
			this.itemlvnum[k].text = string.Empty + (GameManager.itemuprate[k] + 1);
			this.itemlocked[k] = base.transform.Find("Panel/locked" + k).gameObject;
			if (GameManager.isopeneditem[k])
			{
				this.itemlvnum[k].enabled = true;
				this.itemlocked[k].SetActive(false);
			}
			else
			{
				this.itemlvnum[k].enabled = true;
				this.itemlocked[k].SetActive(false);
			}
		}
		this.backb = base.transform.Find("backb").gameObject;
		UIEventListener.Get(this.backb).onClick = new UIEventListener.VoidDelegate(this.click_backb);
		this.goldaddb = base.transform.Find("Panel/goldaddb").gameObject;
		UIEventListener.Get(this.goldaddb).onClick = new UIEventListener.VoidDelegate(this.click_goldaddb);
		this.goldnum = base.transform.Find("goldnum").GetComponent<UILabel>();
	}

	private void click_itemupallb0(GameObject g)
	{
		this.toUpItemAll(0);
	}

	private void click_itemupallb1(GameObject g)
	{
		this.toUpItemAll(1);
	}

	private void click_itemupallb2(GameObject g)
	{
		this.toUpItemAll(2);
	}

	private void click_itemupallb3(GameObject g)
	{
		this.toUpItemAll(3);
	}

	private void click_itemupb0(GameObject g)
	{
		this.toUpItem(0);
	}

	private void click_itemupb1(GameObject g)
	{
		// During tutorial step 21, slot 1 upgrades directly through toUpItemSuc without gold
		// checks, saves openFunctionSt[2] = 1 and moves the tutorial to step 22.
		if (newTeaching.instance.isTeaching(21))
		{
			newTeaching.instance.showTeaching(22);
			GameManager.openFunctionSt[2] = 1;
			PlayerPrefs.SetInt("openFunctionSt2", GameManager.openFunctionSt[2]);
			this.toUpItemSuc(1);
		}
		else
		{
			this.toUpItem(1);
		}
	}

	private void click_itemupb2(GameObject g)
	{
		this.toUpItem(2);
	}

	private void click_itemupb3(GameObject g)
	{
		this.toUpItem(3);
	}

	private void click_itemupb4(GameObject g)
	{
		this.toUpItem(4);
	}

	private void click_backb(GameObject g)
	{
		// In step 22, back still works even though isCanClick refuses input during any tutorial;
		// Update ends the tutorial once the leave animation completes.
		if (newTeaching.instance.isTeaching(22))
		{
			this.us_itemup.toLeave();
		}
		else if (!this.isCanClick())
		{
			return;
		}
		else
		{
			this.us_itemup.toLeave();
		}
	}

	private void click_goldaddb(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		else
		{
			GameShop.instance.toShow();
		}
	}

	/// <summary>
	/// Refuses input while the task-shop dialog, the shop or any tutorial is showing.
	/// </summary>
	private bool isCanClick()
	{
		return !Taskinshop.instance.isShow() && !GameShop.instance.isShow() && !newTeaching.instance.isTeaching();
	}

	/// <summary>
	/// Checks run in order: input gate, unlock for a locked slot, max level, then gold for the
	/// discounted total.
	/// </summary>
	public void toUpItemAll(int i)
	{
		if (!this.isCanClick())
		{
			return;
		}
		if (!GameManager.isopeneditem[i])
		{
			// When gold cannot cover an unlock, the pack dialog is offered if 2400 more gold would
			// be enough (price 1500 with 0 gold gives 1500 <= 2400), otherwise the full shop
			// opens.
			if (GameManager.gold < Itemup.openeditemgold[i])
			{
				if (Itemup.openeditemgold[i] <= GameManager.gold + 2400)
				{
					Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？", "openeditemup", i, Itemup.openeditemgold[i]);
				}
				else
				{
					GameShop.instance.toShow();
				}
			}
			else
			{
				this.toOpenItemup(i);
			}
			return;
		}
		// Stops once the level reaches the last index of info; with ten entries that is 9.
		if (GameManager.itemuprate[i] >= this.infos[i].info.Length - 1)
		{
			return;
		}
		// Remaining levels times the price at 80 percent, truncated by integer division: price 200
		// at index 4 gives 200*5*80/100 = 800.
		if (GameManager.gold < this.infos[i].gold * (9 - GameManager.itemuprate[i]) * 80 / 100)
		{
			// Starts a purchase with a per-slot product code and returns; no upgrade is applied on
			// this path.
			switch (i)
			{
			case 0:
				ScriptForEgame.Instance.pay("spc_10", string.Empty, string.Empty);
				break;
			case 1:
				ScriptForEgame.Instance.pay("spc_11", string.Empty, string.Empty);
				break;
			case 2:
				ScriptForEgame.Instance.pay("spc_12", string.Empty, string.Empty);
				break;
			case 3:
				ScriptForEgame.Instance.pay("spc_13", string.Empty, string.Empty);
				break;
			}
			return;
		}
		Debug.Log("toUpItemAll===" + 5);
		this.toUpItemSucAll(i);
	}

	/// <summary>
	/// Same flow as toUpItemAll but for one level at the full infos[i].gold; the Debug.Log calls
	/// trace how far the checks got.
	/// </summary>
	public void toUpItem(int i)
	{
		Debug.Log("toUpItem===" + 1);
		if (!this.isCanClick())
		{
			return;
		}
		Debug.Log("toUpItem===" + 2);
		if (!GameManager.isopeneditem[i])
		{
			if (GameManager.gold < Itemup.openeditemgold[i])
			{
				if (Itemup.openeditemgold[i] <= GameManager.gold + 2400)
				{
					Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？", "openeditemup", i, Itemup.openeditemgold[i]);
				}
				else
				{
					GameShop.instance.toShow();
				}
			}
			else
			{
				this.toOpenItemup(i);
			}
			return;
		}
		Debug.Log("toUpItem===" + 3);
		if (GameManager.itemuprate[i] >= this.infos[i].info.Length - 1)
		{
			return;
		}
		Debug.Log("toUpItem===" + 4);
		if (GameManager.gold < this.infos[i].gold)
		{
			switch (i)
			{
			case 0:
				ScriptForEgame.Instance.pay("spc_6", string.Empty, string.Empty);
				break;
			case 1:
				ScriptForEgame.Instance.pay("spc_7", string.Empty, string.Empty);
				break;
			case 2:
				ScriptForEgame.Instance.pay("spc_8", string.Empty, string.Empty);
				break;
			case 3:
				ScriptForEgame.Instance.pay("spc_9", string.Empty, string.Empty);
				break;
			}
			return;
		}
		Debug.Log("toUpItem===" + 5);
		this.toUpItemSuc(i);
	}

	/// <summary>
	/// Deducts the unlock price without checking it; callers here compare gold first. Only the
	/// opened flag is saved, as the string from bool.ToString.
	/// </summary>
	public void toOpenItemup(int i)
	{
		GameManager.gold -= Itemup.openeditemgold[i];
		this.itemlocked[i].SetActive(false);
		this.itemlvnum[i].enabled = true;
		this.itemupb[i].SetActive(true);
		this.itemupbAll[i].SetActive(true);
		GameManager.isopeneditem[i] = true;
		PlayerPrefs.SetString("isopeneditem" + i, GameManager.isopeneditem[i].ToString());
	}

	public void addNoticeWords(string s, float delay)
	{
		// Clones the notice prefab as a sibling of the panel at its parent's origin with unit
		// scale, so it remains visible after the panel hides.
		Transform noticeObj = (Transform)UnityEngine.Object.Instantiate(this.trans_notice);
		noticeObj.parent = base.transform.parent;
		noticeObj.localPosition = new Vector3(0f, 0f, 0f);
		noticeObj.localScale = new Vector3(1f, 1f, 1f);
		Notice notice = noticeObj.GetComponent<Notice>();
		notice.toShowWords(s, delay);
	}

	public void toUpItemSucAll(int i)
	{
		// The cost uses the old level, so it must be charged before itemuprate is overwritten
		// below.
		GameManager.gold -= this.infos[i].gold * (9 - GameManager.itemuprate[i]) * 80 / 100;
		PlayerPrefs.SetInt("gold", GameManager.gold);
		int oldRate = GameManager.itemuprate[i];
		GameManager.itemuprate[i] = 9;
		if (GameManager.itemuprate[i] == 9)
		{
			this.itemupb[i].SetActive(false);
			this.itemupbAll[i].SetActive(false);
			this.itemupmax[i].SetActive(true);
		}
		// Achievement progress counts levels gained: upgrading from index 4 adds 5.
		Achievement2.addcondition(29, 9 - oldRate, false);
		PlayerPrefs.SetInt("itemuprate" + i, GameManager.itemuprate[i]);
		this.addNoticeWords("以8折优惠将" + GameManager.itemName[i] + "强化至10级！", 0f);
		if (GameManager.PLATFORM_ANDROID)
		{
			// Reports one level's price as the item value, not the discounted total charged above.
			TDGAItem.OnPurchase("itemup" + i, 1, this.infos[i].gold);
		}
	}

	public void toUpItemSuc(int i)
	{
		GameManager.gold -= this.infos[i].gold;
		PlayerPrefs.SetInt("gold", GameManager.gold);
		// Incremented before the max check, so going from 8 to 9 hides both buttons and shows the
		// max marker.
		GameManager.itemuprate[i]++;
		if (GameManager.itemuprate[i] == 9)
		{
			this.itemupb[i].SetActive(false);
			this.itemupbAll[i].SetActive(false);
			this.itemupmax[i].SetActive(true);
		}
		Achievement2.addcondition(29, 1, false);
		PlayerPrefs.SetInt("itemuprate" + i, GameManager.itemuprate[i]);
		// The message shows the new level one-based, so index 3 reads as level 4.
		this.addNoticeWords(GameManager.itemName[i] + "已强化至" + (GameManager.itemuprate[i] + 1) + "级！", 0f);
		if (GameManager.PLATFORM_ANDROID)
		{
			TDGAItem.OnPurchase("itemup" + i, 1, this.infos[i].gold);
		}
	}

	public void toShow()
	{
		base.gameObject.SetActive(true);
		// A new UniversalScale restarts the entrance animation, and rerunning init resets button
		// and marker visibility from current levels.
		this.us_itemup = new UniversalScale(base.transform, 1.2f, 0f, 1f, 1f, 5f);
		this.init();
	}

	public bool isShow()
	{
		return base.gameObject.activeSelf;
	}

	/// <summary>
	/// Labels are rewritten every frame, so prices and gold follow changes made elsewhere, such as
	/// purchases finishing.
	/// </summary>
	private void Update()
	{
		for (int i = 0; i < this.ui_upinfo.Length; i++)
		{
			if (GameManager.isopeneditem[i])
			{
				this.ui_upinfo[i].text = this.infos[i].info[GameManager.itemuprate[i]];
				int nextRate = GameManager.itemuprate[i] + 1;
				// Index 9 is the last level, so nextRate reaches 10 only at max and must not index
				// info.
				if (nextRate < 10)
				{
					this.ui_upinfo_[i].text = "升级:" + this.infos[i].info[nextRate];
				}
				else
				{
					this.ui_upinfo_[i].text = "已达满级";
				}
				this.itemlvnum[i].text = string.Empty + (GameManager.itemuprate[i] + 1);
				this.upgold[i].text = string.Empty + this.infos[i].gold;
				// Same discount formula as toUpItemAll, so the shown price matches the charge; at
				// index 9 it evaluates to 0.
				this.upgoldAll[i].text = string.Empty + this.infos[i].gold * (9 - GameManager.itemuprate[i]) * 80 / 100;
			}
			else
			{
				this.ui_upinfo[i].text = "未开启";
				this.ui_upinfo_[i].text = Itemup.openediteminfo;
				this.upgold[i].text = string.Empty + Itemup.openeditemgold[i];
				this.upgoldAll[i].text = string.Empty + Itemup.openeditemgold[i];
			}
		}
		this.goldnum.text = string.Empty + GameManager.gold;
		if (this.us_itemup != null)
		{
			this.us_itemup.upDateScale();
			// When the leave animation ends the panel hides, and if tutorial step 22 is active the
			// tutorial is closed.
			if (this.us_itemup.isLeaveOver())
			{
				base.gameObject.SetActive(false);
				if (newTeaching.instance.isTeaching(22))
				{
					newTeaching.instance.destroyTeaching();
				}
			}
		}
		// Escape leaves unless the task-shop dialog or shop is open; isCanClick is not consulted
		// here.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Taskinshop.instance.isShow() || GameShop.instance.isShow())
			{
				return;
			}
			this.us_itemup.toLeave();
		}
	}
}
