/*
 * A shop panel that sells three bundle packs (libao) and keeps four per-item gold prices. Start
 * finds its child widgets, applies a 20% discount to one item price, wires the button listeners,
 * selects pack 0 and then hides the panel until toShow is called. The first tap on a pack only
 * selects it, and a second tap on the already selected pack (or the buy button) starts a payment
 * through ScriptForEgame. The purchase callbacks addItem and addlibao0/1/2 update GameManager
 * counters, persist them with PlayerPrefs, queue notices and, on Android, report the purchase
 * through TDGAItem and TDGAVirtualCurrency.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/ItemShop")]
public class ItemShop : MonoBehaviour {

	public static ItemShop instance;
	
	GameObject libaopage;
	GameObject[] libaobs;
	GameObject[] selectk;
	UILabel goldnum;
	GameObject goldaddb;
	GameObject backb;
	GameObject buyb;
	/// <summary>
	/// Entries 4 to 6 are only shown as the pack price labels; entries 0 to 3 are the gold amounts
	/// that addItem subtracts.
	/// </summary>
	int[] itembuygold;  //0 lb1 flame2 magic3 clock 4,5,6 3libao
	UILabel[] label_libaogold;
	UILabel iteminfo;
	GameObject[] itembgk;
	
	GameObject[] libaoSpecials_tag;
	
	/// <summary>
	/// Sixteen entries, each 1 to 4, so GameManager.specialsTagID must be 0 to 15 and the looked-up
	/// value minus one always picks one of the four item prices.
	/// </summary>
	private static int[] specialsId=new int[]{1,2,3,4,2,4,3,1,3,1,4,2,1,4,2,3};

	/// <summary>
	/// One description per pack, indexed by selectIndex in Update.
	/// </summary>
	static string[] textinfo=new string[]{"新手福利登场！只需4元，即可获得400金币、瞄准线弯折与增长功能及每日200金币，持续10天的新手红包！",
	                                      "心动折扣来袭！15元购买1500金币！再送2次复活机会！此包在手，闯关无忧！",
	                                      "挑战低价极限！价值58元的道具现仅需29元！你还在犹豫什么？"};
	
	UniversalScale us_itemshop;
	
	public Transform trans_notice;
	/// <summary>
	/// Index of the highlighted pack, 0 to 2; it selects the description, the highlight frame and
	/// which payment click_buyb starts.
	/// </summary>
	int selectIndex;
	
	void Awake()
	{
		// Set in Awake so other scripts can reach the shop through instance before or during their
		// own Start.
		instance=this;
	}
	
	void Start () {
		
		itembuygold=new int[]{2000,949,1424,949,4,15,29};
		selectIndex=0;
		
		iteminfo=transform.Find("text").GetComponent<UILabel>();
		libaobs=new GameObject[3];
		label_libaogold=new UILabel[3];
		libaoSpecials_tag=new GameObject[3];
		itembgk=new GameObject[3];
		selectk=new GameObject[3];

		int specialIndex=specialsId[GameManager.specialsTagID]-1;
		// The cast truncates, so a price of 949 becomes 759 (949 * 0.8 = 759.2).
		itembuygold[specialIndex]=(int)(itembuygold[specialIndex]*0.8f);
		
		for(int i=0;i<libaobs.Length;i++)
		{
			itembgk[i]=transform.Find("bg"+i).gameObject;
			selectk[i]=transform.Find("select"+i).gameObject;
			selectk[i].SetActive(false);
			itembgk[i]=transform.Find("bg"+i).gameObject;
			libaobs[i]=transform.Find("libaopage/iconb"+i).gameObject;
			label_libaogold[i]=transform.Find("libaopage/price"+i).GetComponent<UILabel>();
			libaoSpecials_tag[i]=transform.Find("libaopage/Specials/Specials"+i).gameObject;
			libaoSpecials_tag[i].SetActive(false);
			// The labels show itembuygold[4] to [6], offset by four past the item prices.
			label_libaogold[i].text=""+itembuygold[i+4];
		}
		
		if(GameManager.chaozhi_mark!=0)
		{
			// An active tag on pack 0 marks it as already bought; addlibao0 and the pay paths for
			// pack 0 check it.
			libaoSpecials_tag[0].SetActive(true);
		}
		
		UIEventListener.Get(libaobs[0]).onClick=click_libaobs0;
		UIEventListener.Get(libaobs[1]).onClick=click_libaobs1;
		UIEventListener.Get(libaobs[2]).onClick=click_libaobs2;
		
		goldnum=transform.Find("goldadd/goldnum").GetComponent<UILabel>();
		goldaddb=transform.Find("goldadd/goldaddb").gameObject;
		UIEventListener.Get(goldaddb).onClick=click_goldaddb;
		backb=transform.Find("backb").gameObject;
		UIEventListener.Get(backb).onClick=click_backb;
		
		buyb=transform.Find("buyb").gameObject;
		UIEventListener.Get(buyb).onClick=click_buyb;
		
		libaopage=transform.Find("libaopage").gameObject;
		libaopage.SetActive(true);
		
		updateSelect(0);
		
		// The panel stays hidden until toShow activates it.
		gameObject.SetActive(false);
		
	}
	
	void updateSelect(int index)
	{
		selectIndex=index;
		for(int i=0;i<selectk.Length;i++)
		{
			selectk[i].SetActive(false);
		}
		selectk[selectIndex].SetActive(true);
	}
	
	public void toShow()
	{
		// A new scaling animation is created on every show; Update drives it and hides the panel
		// once its leave phase ends.
		us_itemshop=new UniversalScale(transform,1.2f,0,1,1,5);
		gameObject.SetActive(true);
	}
	public bool isShow()
	{
		return gameObject.activeSelf;
	}
	
	public void addNotice(string s)
	{
		// The copy is parented to the shop's parent and placed at that parent's origin with unit
		// scale, so a notice can outlive the hidden shop panel.
		Transform tnotice=(Transform)Instantiate(trans_notice);
		tnotice.parent=transform.parent;
		tnotice.localPosition=new Vector3(0,0,0);
		tnotice.localScale=new Vector3(1,1,1);
		Notice notice=tnotice.GetComponent<Notice>();
		notice.toShow(""+s);
	}
	
	public void addNotice(string s,float delay)
	{
		Transform tnotice=(Transform)Instantiate(trans_notice);
		tnotice.parent=transform.parent;
		tnotice.localPosition=new Vector3(0,0,0);
		tnotice.localScale=new Vector3(1,1,1);
		Notice notice=tnotice.GetComponent<Notice>();
		notice.toShow(s,delay);
	}
	bool isCanClick()
	{
		// Buttons and Escape are ignored while the gold shop or the task panel is open, so only
		// the topmost panel reacts.
		if(GameShop.instance.isShow())
		{
			return false;
		}
		if(Taskinshop.instance.isShow())
		{
			return false;
		}
		return true;
	}
	
	//--------button event--------
	void click_backb(GameObject g)
	{
		if(!isCanClick())
		{
			return;
		}
		us_itemshop.toLeave();
	}
	
	void click_goldaddb(GameObject g)
	{
		if(!isCanClick())
		{
			return;
		}
		GameShop.instance.toShow();
	}
	
	void click_buyb(GameObject g)
	{
		if(!isCanClick())
		{
			return;
		}
		switch(selectIndex)
		{
		case 0:
			// Pack 0 can be bought only once; once its tag is active the button does nothing.
			if(!libaoSpecials_tag[0].activeSelf)
			{
				ScriptForEgame.Instance.pay("6","","");
			}
			break;
		case 1:
			ScriptForEgame.Instance.pay("7","","");
			break;
		case 2:
			ScriptForEgame.Instance.pay("8","","");
			break;
		}
	}
	
	//---------buy callback----------
	public void addItem(int index)
	{
		// Gold is subtracted and saved first; each index from 0 to 3 then adds five of one item
		// and saves that counter.
		GameManager.gold-=itembuygold[index];
		PlayerPrefs.SetInt("gold",GameManager.gold);
		
		switch(index)
		{
		case 0:
			GameManager.itemnum_lb+=5;
			PlayerPrefs.SetInt("itemnum_lb",GameManager.itemnum_lb);
			addNotice("破坏弹x5");
			break;
		case 1:
			GameManager.itemnum_flame+=5;
			PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
			instance.addNotice("火焰果x5");
			break;
		case 2:
			GameManager.itemnum_magic+=5;
			PlayerPrefs.SetInt("itemnum_magic",GameManager.itemnum_magic);
			instance.addNotice("魔法葡萄x5");
			break;
		case 3:
			GameManager.timeclocknum+=5;
			PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
			instance.addNotice("时光机x5");
			break;
		}
	}
	
	public void addlibao(int index)
	{
		// A tap on an unselected pack only moves the highlight; the same pack has to be tapped
		// again to pay.
		if(index!=selectIndex)
		{
			updateSelect(index);
			return;
		}
		
		switch(index)
		{
		case 0:
			if(!libaoSpecials_tag[0].activeSelf)
			{
				ScriptForEgame.Instance.pay("6","","");
			}
			break;
		case 1:
			ScriptForEgame.Instance.pay("7","","");
			break;
		case 2:
			ScriptForEgame.Instance.pay("8","","");
			break;
		}
	}
	
	public void addlibao0()
	{
		// Returns without granting anything if pack 0 was already bought, so a repeated callback
		// cannot hand out its rewards twice.
		if(libaoSpecials_tag[0].activeSelf)
		{
			return;
		}
		GameManager.addGold(400);
		
		GameManager.isopeneditem[4]=true;
		PlayerPrefs.SetString("isopeneditem4",GameManager.isopeneditem[4].ToString());
		// Opening item 4 and setting its rate are saved together so both values are restored on
		// the next launch.
		GameManager.itemuprate[4]=5;
		PlayerPrefs.SetInt("itemuprate"+4,GameManager.itemuprate[4]);
		
		
		instance.addNotice("金币x"+400);
		instance.addNotice("折线功能开启",1.5f);
		// The delays of 0, 1.5 and 3 seconds make the notices appear one after another instead of
		// on top of each other.
		instance.addNotice("新手红包功能",3);
		
		GameManager.isopenwelfareb=true;
		PlayerPrefs.SetString("isopenwelfareb",GameManager.isopenwelfareb.ToString());
		
		// Activating the tag blocks any further purchase of pack 0 through the checks in
		// click_buyb and addlibao.
		libaoSpecials_tag[0].SetActive(true);
		
		if(RankSceneManager.instance!=null)
		{
			RankSceneManager.instance.setWelfarebShow();
		}
		if(GameManager.PLATFORM_ANDROID)
		{
			TDGAItem.OnPurchase("libao0",1,400);
			TDGAItem.OnUse("libao0",1);
			TDGAItem.OnPurchase("zhexian",1,0);
		}
		
		// The id combines the current time with a random number from 0 to 9999; a new id is built
		// before the second report so the two charge records do not share one.
		string orderId="orderId"+System.DateTime.Now+Random.Range(0,10000);
		if(GameManager.PLATFORM_ANDROID)
		{
			//金币
			TDGAVirtualCurrency.OnChargeRequest(orderId,"getgold",0,"CNY",400,"egame");
			TDGAVirtualCurrency.OnChargeSuccess(orderId);
		}
		
		orderId="orderId"+System.DateTime.Now+Random.Range(0,10000);
		if(GameManager.PLATFORM_ANDROID)
		{
			//购买
			TDGAVirtualCurrency.OnChargeRequest(orderId,"getgold",4,"CNY",400,"egame");
			TDGAVirtualCurrency.OnChargeSuccess(orderId);
		}
	}
	
	public void addlibao1()
	{
		// Unlike pack 0, this pack has no purchased tag and can be bought any number of times.
		GameManager.addGold(1500);
		
		GameManager.fuHuoDrugNum+=2;
		PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
		
		instance.addNotice("金币x1500");
		instance.addNotice("免费复活次数+2",1.5f);
		if(GameManager.PLATFORM_ANDROID)
		{
			TDGAItem.OnPurchase("libao1",1,1500);
			TDGAItem.OnUse("libao1",1);
			TDGAItem.OnPurchase("fuhuo",2,0);
		}
		
		string orderId="orderId"+System.DateTime.Now+Random.Range(0,10000);
		if(GameManager.PLATFORM_ANDROID)
		{
			//金币
			TDGAVirtualCurrency.OnChargeRequest(orderId,"getgold",0,"CNY",1500,"egame");
			TDGAVirtualCurrency.OnChargeSuccess(orderId);
		}
		
		orderId="orderId"+System.DateTime.Now+Random.Range(0,10000);
		if(GameManager.PLATFORM_ANDROID)
		{
			//购买
			TDGAVirtualCurrency.OnChargeRequest(orderId,"getgold",15,"CNY",1500,"egame");
			TDGAVirtualCurrency.OnChargeSuccess(orderId);
		}
	}
	
	public void addlibao2()
	{
		// Each counter is saved right after it changes, so the whole bundle persists even if the
		// notices or reports that follow never run.
		GameManager.itemnum_lb+=3;
		PlayerPrefs.SetInt("itemnum_lb",GameManager.itemnum_lb);
		
		GameManager.itemnum_flame+=3;
		PlayerPrefs.SetInt("itemnum_flame",GameManager.itemnum_flame);
		
		GameManager.itemnum_magic+=2;
		PlayerPrefs.SetInt("itemnum_magic",GameManager.itemnum_magic);
		
		GameManager.timeclocknum+=5;
		PlayerPrefs.SetInt("timeclocknum",GameManager.timeclocknum);
		
		GameManager.fuHuoDrugNum+=6;
		PlayerPrefs.SetInt("fuHuoDrugNum",GameManager.fuHuoDrugNum);
		
		addNotice("破坏球x3");
		addNotice("火焰果x3",1.5f);
		addNotice("魔法葡萄x2",3);
		addNotice("时光机x5",4.5f);
		// The five notices are spaced 1.5 seconds apart.
		addNotice("复活次数x6",6);
		if(GameManager.PLATFORM_ANDROID)
		{
			TDGAItem.OnPurchase("libao2",1,2900);
			TDGAItem.OnUse("libao2",1);
			TDGAItem.OnPurchase("flame",3,0);
			TDGAItem.OnPurchase("lb",3,0);
			TDGAItem.OnPurchase("magic",2,0);
			TDGAItem.OnPurchase("clock",5,0);
			TDGAItem.OnPurchase("fuhuo",6,0);
		}
		
		string orderId="orderId"+System.DateTime.Now+Random.Range(0,10000);
		if(GameManager.PLATFORM_ANDROID)
		{
			//购买
			TDGAVirtualCurrency.OnChargeRequest(orderId,"getgold",29,"CNY",2900,"egame");
			TDGAVirtualCurrency.OnChargeSuccess(orderId);
		}
	}
		
	
	void click_libaobs0(GameObject g)
	{
		if(!isCanClick())
		{
			return;
		}
		addlibao(0);
	}
	void click_libaobs1(GameObject g)
	{
		if(!isCanClick())
		{
			return;
		}
		addlibao(1);
	}
	void click_libaobs2(GameObject g)
	{
		if(!isCanClick())
		{
			return;
		}
		addlibao(2);
	}
	void Update () {
		// Gold and the description are refreshed every frame, so changes from other panels or
		// callbacks appear without an explicit refresh.
		goldnum.text=""+GameManager.gold;
		
		iteminfo.text=textinfo[selectIndex];
		
		if(us_itemshop!=null)
		{
			us_itemshop.upDateScale();
			if(us_itemshop.isLeaveOver())
			{
				gameObject.SetActive(false);
			}
		}
		
		// Escape follows the same path as the back button, including the isCanClick check.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!isCanClick())
			{
				return;
			}
			us_itemshop.toLeave();
		}
	}
}
