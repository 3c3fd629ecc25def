/*
 * Runs the settings panel. toShow scales it in, and Update drives the UniversalScale and hides the
 * panel when the leave ends. Every frame, Update also writes the scroll bar value into
 * GameManager.volume and AudioListener.volume, so dragging takes effect at once. The volume is
 * saved to PlayerPrefs only when the panel closes by button or Escape, while the effect switch is
 * saved on every toggle.
 */
using UnityEngine;

/// <summary>
/// 设定面板
/// </summary>
[AddComponentMenu("MyGame/GameInterface/GameSet")]
public class GameSet : MonoBehaviour {
	public static GameSet instance;
	private UniversalScale usSet = null;
	private GameObject closeb;
    private UIScrollBar uisb;
    private GameObject setb;
	void Start () {
		instance = this;
		this.closeb = this.transform.Find("close").gameObject;
		UIEventListener.Get(this.closeb).onClick = this.clickb;

        this.setb = this.transform.Find("setb").gameObject;
        UIEventListener.Get(this.setb).onClick = this.click_setb;

        this.uisb = this.transform.Find("soundset").GetComponent<UIScrollBar>();
        float vmp = GameManager.volume;
        this.uisb.scrollValue = vmp;
        AudioListener.volume = vmp;
		this.gameObject.SetActive (false);
	}
    /// <summary>
    /// 设置音效开关
    /// </summary>
    /// <param name="g"></param>
    void click_setb( GameObject g )
    {
        GameManager.effSwitch = !GameManager.effSwitch;
        //保存设定
        PlayerPrefs.SetString("effSwitch",GameManager.effSwitch.ToString());
    }
	void clickb( GameObject g )
	{
		// Before the first toShow, usSet is null, so closing neither animates nor saves.
		if (this.usSet != null) {
            this.usSet.toLeave();
            //保存设定
            PlayerPrefs.SetFloat("volume", GameManager.volume);
        }
	}
	public bool isShow()
	{
		return this.gameObject.activeSelf;
	}
	public void toShow()
	{
		this.gameObject.SetActive (true);
		this.usSet = new UniversalScale (this.gameObject.transform, 1.2f, 0f, 1f, 1f, 5f);
	}
	void Update () {
        if (this.usSet != null)
        {
            this.usSet.upDateScale();
            if (this.usSet.isLeaveOver())
            {
                this.gameObject.SetActive(false);
            }
        }
        AudioListener.volume = GameManager.volume = this.uisb.scrollValue;

        if (GameManager.effSwitch)
        {
            // The knob's x position shows the switch state: right when effects are on, left when
            // they are off.
            this.setb.transform.localPosition = new Vector3(223.5596f, 135.9052f, 0f);
        }
        else
        {
            this.setb.transform.localPosition = new Vector3(155.6689f, 135.9052f, 0f);
        }

		///如果按esc键相当于退出
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is only seen while the panel is active, because Update does not run on an
			// inactive object.
			if (this.usSet != null) {
                this.usSet.toLeave();
                //保存设定
                PlayerPrefs.SetFloat("volume", GameManager.volume);
            }
		}
	}
}
