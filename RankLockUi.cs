/*
 * Shows a countdown panel for the boss lock, with a back button and a paid fast-open button.
 * toShow does nothing while GameManager.isOpenBossLock() is true; otherwise it activates the panel
 * and starts the scale animation that Update advances, hiding the panel when it ends.
 */
using UnityEngine;
using System;

public class RankLockUi : MonoBehaviour
{
    public static RankLockUi instance;

    private GameObject backb;
    private GameObject fastopen;
    private UILabel time;

    private UniversalScale usSet;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        backb = transform.Find("backb").gameObject;
        UIEventListener.Get(backb).onClick = click_backb;


        fastopen = transform.Find("fastopen").gameObject;
        UIEventListener.Get(fastopen).onClick = click_fastopen;

        time = transform.Find("time").GetComponent<UILabel>();

        gameObject.SetActive(false);
    }

    private void click_backb(GameObject g) 
    {
        usSet.toLeave();
    }

    private void click_fastopen(GameObject g) 
    {
        ScriptForEgame.Instance.pay("9", string.Empty, string.Empty);
    }

	/// <summary>
	/// Resets the lock start time both in memory and in PlayerPrefs, then closes the panel.
	/// </summary>
	public void tofastopen()
	{
        Debug.Log("###############################");
        GameManager.bosslockmills = 0;
        PlayerPrefs.SetString("bosslockmills", GameManager.bosslockmills.ToString());
		usSet.toLeave();
	}

    public bool isShow()
    {
        return gameObject.activeSelf;
    }

    public void toShow()
    {
        if (GameManager.isOpenBossLock())
        {
            return;

        }
        gameObject.SetActive(true);

        usSet = new UniversalScale(gameObject.transform, 1.2f, 0f, 1f, 1f, 5f);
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

        // s is the milliseconds left of a 24-hour lock that started at bosslockmills, counted in
        // local time since 1970. For example, 1.5 hours elapsed gives 81,000,000 ms, which shows
        // as 22:30, and minutes are not zero-padded.
        double s = 24 * 60 * 60 * 1000 - (DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds - GameManager.bosslockmills);
        time.text = "剩余时间:" + (int)((s / 1000) / 60 / 60) % 24 + ":" + (int)((s / 1000) / 60) % 60;
    }
}
