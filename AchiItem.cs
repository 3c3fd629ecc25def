/*
 * Achievement list row whose button claims the reward for achievement id and then shows its state.
 * id is set by the code that creates the row.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/AchiItem")]
public  class AchiItem : MonoBehaviour
{
	public UILabel goldtText;
	public UILabel contextText;
	public UILabel nameText;
	public UILabel jifentext;
	public UILabel rotetext;
	public UISprite monster;
	public UISprite power;
    public UIButton anniu;

    [HideInInspector] public int id;

	void Start ()
	{  
        var btn = transform.Find("getb").gameObject;
		UIEventListener.Get(btn).onClick=click_getb;

    }


	private void click_getb(GameObject g)  
	{
        var p = Achievement2.achiInfos[id];
        var bgSprite = anniu.transform.Find("Background").GetComponent<UISprite>();

        // Claims only when the achievement is reached and not yet rewarded.
        // Achievement2.processAniSuc handles the rest of the claim.
        if (p.isached && p.isRewarded == false)
        {
            //领取
            p.isRewarded = true;
            Achievement2.instance.processAniSuc(id);
        }

        // The button's background sprite shows claimed, ready to claim, or not reached.
        if (p.isRewarded)
        {
            bgSprite.spriteName = "成就已领取按钮";
        }
        else
        {
            if (p.isached)
            {
                bgSprite.spriteName = "成就领取4";
            }
            else
            {
                bgSprite.spriteName = "成就未达成按钮";
                // The progress bar and the current/max count are refreshed only in the not-reached
                // case.
                power.fillAmount = Achievement2.achiInfos[id].loadinglen;
                rotetext.text = Achievement2.achiInfos [id].curNum + "/" + Achievement2.achiInfos [id].maxNum;
            }
        }
    }
}
