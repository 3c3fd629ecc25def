/*
 * Runs the gold shop panel. Each of the three wired buy buttons passes an item id to
 * ScriptForEgame.Instance.pay. The matching public addGold1 to addGold3 credit GameManager with
 * the number shown in the price label at the same index and, on Android, report the charge through
 * TDGAVirtualCurrency. toShowBuySomething opens the shop with a pending purchase, and closing the
 * shop calls checkBuySomething, which passes it to Taskinshop when the player now has enough gold.
 * Update refreshes the gold label every frame and hides the panel when its scale-out ends.
 */
using UnityEngine;

/// <summary>
/// 游戏商店
/// </summary>
[AddComponentMenu("MyGame/GameInterface/GameShop")]
public class GameShop : MonoBehaviour {
    public static GameShop instance;
    private UniversalScale us_shop = null;
    private GameObject closeb;
    private GameObject addgoldb1;
    private GameObject addgoldb2;
    private GameObject addgoldb3;
    private GameObject addgoldb4;
    ///当前拥有金币数
    private UILabel goldnum;
    ///价格
    private UILabel[] addgold;
    //去购买的名字
    private string buyname;
    //购买信息编号
    private int buyid;
    //需要的金币数
    private int needgold;
	void Start () {
        instance = this;
        // Deactivating first still works, because transform.Find locates inactive children.
        this.gameObject.SetActive(false);
        this.closeb = this.transform.Find("closeb").gameObject;
        UIEventListener.Get(this.closeb).onClick = this.clickcloseb;
        this.addgoldb1 = this.transform.Find("addgoldb1").gameObject;
        UIEventListener.Get(this.addgoldb1).onClick = this.clickaddgoldb1;
        this.addgoldb2 = this.transform.Find("addgoldb2").gameObject;
        UIEventListener.Get(this.addgoldb2).onClick = this.clickaddgoldb2;
        this.addgoldb3 = this.transform.Find("addgoldb3").gameObject;
        UIEventListener.Get(this.addgoldb3).onClick = this.clickaddgoldb3;
        this.goldnum = this.transform.Find("goldnum").GetComponent<UILabel>();
        this.addgold = new UILabel[3];
        for (int i = 0; i < this.addgold.Length; i++)
        {
            // Labels are looked up as addgold1 to addgold3, so index i holds the price for button
            // i+1.
            this.addgold[i] = this.transform.Find("addgold" + (i + 1)).GetComponent<UILabel>();
        }
	}
    void clickaddgoldb1( GameObject g )
    {
        ScriptForEgame.Instance.pay("1", string.Empty, string.Empty);
    }
    /// <summary>
    /// 真正加上金币
    /// </summary>
    public void addGold1()
    {
        // The credited amount is parsed from the label text, so a non-numeric label makes
        // int.Parse throw before any gold is added.
        GameManager.addGold(int.Parse(this.addgold[0].text));

        // The id joins the text "orderId", the current time and a random number from 0 to 9999,
        // for example "orderId" + time + "4821". It is not checked for uniqueness.
        string orderid = "orderId"+System.DateTime.Now+ Random.Range(0,10000);
        Debug.Log("orderId==="+orderid);
        if (GameManager.PLATFORM_ANDROID)
        {
            TDGAVirtualCurrency.OnChargeRequest(orderid, "getgold", 2, "CNY", 200, "egame");
            TDGAVirtualCurrency.OnChargeSuccess(orderid);
        }
    }

    void clickaddgoldb2( GameObject g )
    {
        ScriptForEgame.Instance.pay("2", string.Empty, string.Empty);
    }
    /// <summary>
    /// 真正加上金币
    /// </summary>
    public void addGold2()
    {
        GameManager.addGold(int.Parse(this.addgold[1].text));
        if (GameManager.PLATFORM_ANDROID)
        {
            string orderid = "orderId" + System.DateTime.Now + Random.Range(0, 10000);
            TDGAVirtualCurrency.OnChargeRequest(orderid, "getgold", 6, "CNY", 600, "egame");
            TDGAVirtualCurrency.OnChargeSuccess(orderid);
        }
    }
    void clickaddgoldb3( GameObject g )
    {
        ScriptForEgame.Instance.pay("3", string.Empty, string.Empty);
    }
    /// <summary>
    /// 真正加上金币
    /// </summary>
    public void addGold3()
    {
        GameManager.addGold(int.Parse(this.addgold[2].text));
        if (GameManager.PLATFORM_ANDROID)
        {
            string orderid = "orderId" + System.DateTime.Now + Random.Range(0, 10000);
            TDGAVirtualCurrency.OnChargeRequest(orderid, "getgold", 10, "CNY", 1080, "egame");
            TDGAVirtualCurrency.OnChargeSuccess(orderid);
        }
    }
    void clickaddgoldb4( GameObject g )
    {
        GameManager.addGold(int.Parse(this.addgold[3].text));

        string orderid = "orderId" + System.DateTime.Now + Random.Range(0, 10000);
        if (GameManager.PLATFORM_ANDROID)
        {
            TDGAVirtualCurrency.OnChargeRequest(orderid, "getgold", 19, "CNY", 2180, "egame");
            TDGAVirtualCurrency.OnChargeSuccess(orderid);
        }
    }
	void clickcloseb( GameObject g )
	{
		if (this.us_shop != null) {
			this.us_shop.toLeave();
            //检查是否有去购买的东西
            this.checkBuySomething();
		}
	}
    /// <summary>
    /// 是否显示
    /// </summary>
    /// <returns></returns>
    public bool isShow()
    {
        return this.gameObject.activeSelf;
    }
    /// <summary>
    /// 显示充值界面
    /// </summary>
    public void toShow()
    {
        this.us_shop = new UniversalScale(this.transform, 1.2f, 0f, 1f, 1f, 5f);
        this.gameObject.SetActive(true);
        ///去购买的东西置空
        this.buyname = string.Empty;
    }

    public void toShowBuySomething(string buyname, int buyid, int needgold)
    {
        this.us_shop = new UniversalScale(this.transform, 1.2f, 0f, 1f, 1f, 5f);
        this.gameObject.SetActive(true);
        this.buyname = buyname;
        this.buyid = buyid;
        this.needgold = needgold;
    }

    /// <summary>
    /// 检查是否有要购买的东西
    /// </summary>
    void checkBuySomething()
    {
        // An empty buyname means the shop was opened by toShow, so there is nothing to complete.
        if (this.buyname.CompareTo(string.Empty) == 0)
        {
            return;
        }
        ///足够金币
        if (GameManager.gold >= this.needgold)
        {
            Taskinshop.instance.fastaddBuy(this.buyname, this.buyid, this.needgold);
        }
    }

    void Update () {
        // The label is redrawn every frame, so gold credited by addGold1 to addGold3 shows at
        // once.
        this.goldnum.text = string.Empty+GameManager.gold;
        if (this.us_shop != null)
        {
            this.us_shop.upDateScale();
            if (this.us_shop.isLeaveOver())
            {
                this.gameObject.SetActive(false);
            }
        }
	}
}
