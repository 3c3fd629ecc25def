/*
 * Shows a purchase-offer popup in four variants (ids 0 to 3), picking one of two icon and text
 * pairs and a title from the id. Start caches the child objects, wires the buy and close buttons
 * and hides the panel. toShow must run before either button is clicked, because it creates the
 * UniversalScale that both handlers and Update use. Update advances that animation and deactivates
 * the panel when its leave phase ends.
 */
using UnityEngine;

public class PushUi : MonoBehaviour
{
    public static PushUi instance;

	private GameObject[] icon;
    private GameObject[] text;

    private GameObject buyb;
    private GameObject closeb;

    private UILabel pushname;

 
    private UniversalScale usSet;

    /// <summary>
    /// Variant set by the last toShow call; both button handlers switch on it.
    /// </summary>
    private int id;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        icon = new GameObject[2];
        text = new GameObject[2];
        for ( int i = 0 ; i < icon.Length; i++ ) {
            icon[i]= transform.Find("icon"+i).gameObject; 
            text[i]= transform.Find("text"+i).gameObject;
        }


        buyb = transform.Find("buyb").gameObject;
        UIEventListener.Get(buyb).onClick = click_buyb;
        closeb = transform.Find("closeb").gameObject;
        UIEventListener.Get(closeb).onClick = click_closeb;
		pushname = transform.Find("name").GetComponent<UILabel>();
        gameObject.SetActive(false);
    }

    private void click_buyb(GameObject g) 
    {
        // Variants 0 and 1 start the leave animation after requesting payment, while 2 and 3 leave
        // the panel open.
        switch (id)
        {
		case 0:
			ScriptForEgame.Instance.pay("7", string.Empty, string.Empty);
			usSet.toLeave();
			break;
        case 1:
			ScriptForEgame.Instance.pay("8", string.Empty, string.Empty);
			usSet.toLeave();
            break;
        case 2:
			ScriptForEgame.Instance.pay("spc_14", string.Empty, string.Empty);
            break;
        case 3:
            ScriptForEgame.Instance.pay("spc_15", string.Empty, string.Empty);
            break;
        }
    }

    public void click_closeb(GameObject g) 
    {
        switch (id)
        {
        // Closing variant 2 or 3 also opens fuhuoInterface with ScriptForEgame.fuhuoid before the
        // panel leaves.
        case 2:
        case 3:
		    fuhuoInterface.instance.toShow(ScriptForEgame.fuhuoid);
            break;
        }
        usSet.toLeave();
    }

    public bool isShow()
    {
        return gameObject.activeSelf;
    }

    public void toShow(int showid)
    {
		id=showid;
		// Variants 2 and 3 reuse the pairs of 0 and 1, so 3 shows pair 1; showid must be 0 to 3 or
		// the array index is out of range.
		if(showid>=2)
		{
			showid-=2;
		}
        gameObject.SetActive(true);
	
        usSet = new UniversalScale(gameObject.transform, 1.2f, 0f, 1f, 1f, 5f);

		for ( int i = 0 ; i < icon.Length; i++ ) {
			icon[i].SetActive(false);
			text[i].SetActive(false);
		}

		icon[showid].SetActive(true);
		text[showid].SetActive(true);
        switch (id)
        {
        case 0:
		    pushname.text = "优惠礼包";
            break;
        case 1:
		    pushname.text = "超值大礼包";
            break;
        case 2:
            pushname.text = "优惠礼包";
            break;
        case 3:
            pushname.text = "超值大礼包";
            break;
        }
    }

    void Update()
    {
        if (usSet != null)
        {
            usSet.upDateScale();
            if (usSet.isLeaveOver())
            {
                gameObject.SetActive(false);
            }
        }
    }
}
