/*
 * Row whose button sends its id to Achievement2.processJifen.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/AchiStar")]
public  class AchiStar : MonoBehaviour
{

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    public UISprite star4;
    public UIButton anniu;

    [HideInInspector] public int id;

	void Start ()
	{  
        var btn = transform.Find("getb").gameObject;
		UIEventListener.Get(btn).onClick=click_getb;
        // id must be set before Start runs. The row with id 11 hides all four stars.
        if(id == 11)
        {
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
            star4.gameObject.SetActive(false);
        }
	}

	private void click_getb(GameObject g)  
	{
		Achievement2.instance.processJifen (id);
    }
}
