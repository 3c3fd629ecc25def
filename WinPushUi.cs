/*
 * Runs an offer popup shown after a win, found by absolute scene paths under the 2D UI root.
 * toShow starts a scale animation and activates the popup. The buy button only requests payment,
 * while the close button starts the leave animation. When Update sees that animation finish, it
 * calls WinInterface.toWin2, hides the popup and drops the animation, so this happens once per
 * show.
 */
using UnityEngine;

public class WinPushUi : MonoBehaviour
{
    public static WinPushUi instance;

    private GameObject winPushUi;

    private GameObject winPushOk;

    private GameObject winPushClose;

    private UniversalScale us_winPushUi;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        winPushUi = GameObject.Find("UI Root (2D)/Camera/Anchor/winPushUi").gameObject;

        winPushOk = GameObject.Find("UI Root (2D)/Camera/Anchor/winPushUi/buyb").gameObject;
        UIEventListener.Get(winPushOk).onClick = clickWinPushOk;
        winPushClose = GameObject.Find("UI Root (2D)/Camera/Anchor/winPushUi/closeb").gameObject;
        UIEventListener.Get(winPushClose).onClick = clickWinPushClose;

        winPushUi.SetActive(false);

    }

    public void toShow()
    {
        us_winPushUi = new UniversalScale(winPushUi.transform, 1.2f, 0f, 1f, 1f, 5f);
        winPushUi.SetActive(true);
    }

    public bool isShow()
    {
        return winPushUi.activeSelf;
    }


    void Update()
    {
        if (us_winPushUi != null)
        {
            us_winPushUi.upDateScale();
            if (us_winPushUi.isLeaveOver())
            {
                if (WinInterface.instance != null)
                {
                    WinInterface.instance.toWin2();
                }
                winPushUi.SetActive(false);
                us_winPushUi = null;
            }
        }
    }

    private void clickWinPushOk(GameObject g)
    {
        ScriptForEgame.Instance.pay("spc_16", string.Empty, string.Empty);
    }

    public void clickWinPushClose(GameObject g)
    {
        // Unless the welfare flag is set, closing sets exhaustion_num to 5, saves it to
        // PlayerPrefs and refreshes the rank scene's gift button when that scene exists.
        if (!GameManager.isopenwelfareb)
        {
            GameManager.exhaustion_num = 5;
            PlayerPrefs.SetInt("exhaustion_num", GameManager.exhaustion_num);
            if (RankSceneManager.instance != null)
            {
                RankSceneManager.instance.setlibaob0Show();
            }
        }
       
        us_winPushUi.toLeave();
    }
}
