/*
 * Runs the in-game HUD. Start finds each widget by its scene path and sets up the step counter,
 * timer, boss bars and goal counter from the current level's RankData entry and the game mode.
 * Each frame while the panel is visible, Update eases the shown score and gold toward
 * GameManager's values, fills the power bar, handles taps on item jellies by raycast, refreshes
 * item counts and runs the pop-up scale animations. Other scripts reach the static instance to
 * push step counts, boss time and health, floating combo, score and achievement text, and
 * warnings. checkPush opens at most one buy or upgrade pop-up, and while one is open isLocked
 * makes isCanClick refuse other clicks.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("MyGame/GameUi")]
public class GameUi : MonoBehaviour
{
    private UIPanel gameuiPanel;
    private UILabel ui;
    private UILabel rank;
    private UILabel goldnum;
    private UILabel bosstime;
    private UILabel stepsnum;
    private TweenScale stepTS;
    private UISprite bossHpk;
    private UISprite bossHpline;
    private UISprite sprayk;
    private UISprite sprayline;
    private GameObject itemb_fire;
    private GameObject itemb_light;
    private GameObject itemb_magic;
    private GameObject itemb_time;
    private GameObject item_djc;
    private UILabel[] itemnum;

    private GameObject pauseb;
    private GameObject bosstimejg;

    private GameObject[] warning;
    private GameObject[] wineff;

    private GameObject goldaddb;
    private GameObject stepsk;
    private UISprite stepsk_name;
    private UIPanel itemui;
    private GameObject crank_step;
    private GameObject itemupb;
    private GameObject fastMode_ui;
    private UILabel crank_num;
    private GameObject bu;
    /// <summary>
    /// Set in Awake, so other scripts can reach this HUD from their Start onward; a second GameUi
    /// would overwrite it.
    /// </summary>
    public static GameUi instance;

    [HideInInspector]
    public bool isTriggerItem_fire;
    [HideInInspector]
    public bool isTriggerItem_light;
    [HideInInspector]
    public bool isTriggerItem_magic;
    [HideInInspector]
    public bool isTriggerItem_time;
    [HideInInspector]
    public bool isTriggerMaxPower;
    private int maxpowerIndex = 0;

    [HideInInspector]
    public int bossTimer;

    public Transform comboFX1;
    public Transform comboFX2;
    public Transform comboFX3;
    public Transform comboFX4;
    private GameObject comboFX;
    private float comboTime = 1f;

    /// <summary>
    /// Each mask limits one of updateItem's raycasts to the colliders of one item button.
    /// </summary>
    public LayerMask layer_flame;
    public LayerMask layer_lb;
    public LayerMask layer_magic;
    public LayerMask layer_thirdbu;

    /// <summary>
    /// Prefab cloned once for each achievement banner in addAchFX.
    /// </summary>
    public Transform trans_achfx;

    /// <summary>
    /// Prefab cloned for all floating text: the named labels, combo counts and score gains.
    /// </summary>
    public Transform trans_wonderful;

    private Gamingusetext gt_wonderful;

    /// <summary>
    /// Index 0 colours an owned count ("x3"), index 1 colours a gold price shown when none are
    /// owned.
    /// </summary>
    public Color[] itemusecolor;

    AudioSource m_audio;

    UISprite powerlinek;
    UISprite powerline;

    /// <summary>
    /// Indexed by the current combo and clamped to the last entry, so large combos reuse the final
    /// colour.
    /// </summary>
    public Color[] comboColor;
    public Color combooutline;

    /// <summary>
    /// Shown score, which trails GameManager's score in Update; it starts at 0 each level.
    /// </summary>
    int tempscore = 0;
    /// <summary>
    /// Shown gold, seeded in Start with the current gold so the label doesn't count up from zero.
    /// </summary>
    int tempGold = 0;

    /// <summary>
    /// Replaces the previous label if it shows the same text, so repeats don't stack. Each of four
    /// specific names gets its own offset so different labels land apart; any other name sits one
    /// unit above pos. The clone starts at zero scale.
    /// </summary>
    public void addFX_Wonderful(int score, string name, Vector3 pos)
    {
        if (gt_wonderful != null)
        {
            // An exact text match with the label still alive; a label that was already destroyed
            // leaves gt_wonderful null and skips this.
            if (name.CompareTo(gt_wonderful.s_text) == 0)
            {
                Destroy(gt_wonderful.gameObject);
            }
        }
        Transform t_temp = (Transform)Instantiate(trans_wonderful);
        Vector3 va_temp = new Vector3(0, 1, 0);
        // The four offsets are ±2 on z or ±2 on x, always 1 up; e.g. the second name at pos
        // (3,0,0) spawns at (3,1,2).
        if (name.CompareTo("远程弹射") == 0)
        {
            va_temp = new Vector3(0, 1, -2);
        }
        else if (name.CompareTo("多重弹射") == 0)
        {
            va_temp = new Vector3(0, 1, 2);
        }
        else if (name.CompareTo("大量消除") == 0)
        {
            va_temp = new Vector3(-2, 1, 0);
        }
        else if (name.CompareTo("大量掉落") == 0)
        {
            va_temp = new Vector3(2, 1, 0);
        }
        t_temp.position = pos + va_temp;
        // Kept so the next call can find and replace this label.
        gt_wonderful = t_temp.GetComponent<Gamingusetext>();
        gt_wonderful.showText(0, name, 0.05f, Color.red, Color.white, 0.06f);
        t_temp.localScale = new Vector3(0, 0, 0);
    }

    void updateFX_Wonderful()
    {
    }
    /// <summary>
    /// Sets the singleton before any Start runs, so other components can call into this one from
    /// their own Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        //audio
        m_audio = audio;
        // Every lookup uses an absolute hierarchy path. If an object is renamed or moved, Find
        // returns null and the chained GetComponent or UIEventListener.Get fails at startup.
        gameuiPanel = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui").GetComponent<UIPanel>();
        ui = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/score").GetComponent<UILabel>();
        itemui = GameObject.Find("UI Root (2D)/Camera/Anchor/ItemBar").GetComponent<UIPanel>();
        guide = GameObject.Find("UI Root (2D)/Camera/Anchor/guide");
        guide_flame = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/flame");
        guide_lb = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/lb");
        guide_magic = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/magic");
        guide_gun = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/gun");
        guide_close = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/close");
        // The guide and buy pop-ups share one close handler, which closes whichever is animating.
        UIEventListener.Get(guide_close).onClick = click_close;
        guide_update = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/update");
        UIEventListener.Get(guide_update).onClick = click_update;
        guide_updateall = GameObject.Find("UI Root (2D)/Camera/Anchor/guide/updateAll");
        UIEventListener.Get(guide_updateall).onClick = click_updateall;
        buy = GameObject.Find("UI Root (2D)/Camera/Anchor/buy");
        buy_clock = GameObject.Find("UI Root (2D)/Camera/Anchor/buy/clock");
        buy_flame = GameObject.Find("UI Root (2D)/Camera/Anchor/buy/flame");
        buy_lb = GameObject.Find("UI Root (2D)/Camera/Anchor/buy/lb");
        buy_magic = GameObject.Find("UI Root (2D)/Camera/Anchor/buy/magic");
        buy_close = GameObject.Find("UI Root (2D)/Camera/Anchor/buy/close");
        UIEventListener.Get(buy_close).onClick = click_close;
        buy_buy = GameObject.Find("UI Root (2D)/Camera/Anchor/buy/buy");
        UIEventListener.Get(buy_buy).onClick = click_buy;
        // Both pop-ups are hidden only after all their children are found, because GameObject.Find
        // does not return inactive objects.
        guide.SetActive(false);
        buy.SetActive(false);
        // Starts empty; updatePowerLine eases it toward the power value each frame.
        powerline = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Sprite (聚气条480)").GetComponent<UISprite>();
        powerline.fillAmount = 0;
        powerlinek = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Sprite (聚气框480)").GetComponent<UISprite>();
        goldnum = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/gold").GetComponent<UILabel>();
        // tempscore starts at 0 so the score counts up, while gold starts at its real value.
        tempGold = GameManager.gold;
        pauseb = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/pause");
        UIEventListener.Get(pauseb).onClick = pauseb_click;
        goldaddb = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/goldaddb");
        UIEventListener.Get(goldaddb).onClick = goldaddb_click;
        tempscore = 0;
        bosstime = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/bosstime").GetComponent<UILabel>();
        // Boss and spray widgets start hidden; the level and mode checks below enable the ones
        // that apply.
        bosstime.enabled = false;

        bossHpk = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Sprite (boss-血条框)").GetComponent<UISprite>();
        bossHpk.enabled = false;
        bossHpline = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Sprite (boss-血条)").GetComponent<UISprite>();
        bossHpline.enabled = false;
        sprayk = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Sprite (水量框子)").GetComponent<UISprite>();
        sprayk.enabled = false;
        sprayline = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Sprite (水量条)").GetComponent<UISprite>();
        sprayline.enabled = false;

        stepsk = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/stepsk");
        stepsk.SetActive(true);
        stepsk_name = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/name").GetComponent<UISprite>();
        stepsk_name.spriteName = "糖果";
        stepsk.SetActive(true);
        stepsnum = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/steps").GetComponent<UILabel>();
        stepsnum.gameObject.SetActive(true);
        // The level's step budget, looked up by the current rank id in RankData.
        stepsnum.text = "" + RankData.instance.m_关卡数[RankData.getRankID()].step_步数;
        stepTS = stepsnum.gameObject.GetComponent<TweenScale>();
        stepTS.enabled = false;
        // Levels whose id is in bossrankid switch the counter to a timer seeded from the level's
        // bosstime and hide the step label. The boss health bar is shown.
        for (int i = 0; i < GameManager.bossrankid.Length; i++)
        {
            if (RankData.getRankID() == GameManager.bossrankid[i])
            {
                stepsk_name.spriteName = "时间";
                bosstime.enabled = true;
                bossHpk.enabled = true;
                bossHpline.enabled = true;
                bossTimer = RankData.instance.m_关卡数[RankData.getRankID()].bosstime;
                bosstime.text = "" + bossTimer;
                stepsnum.gameObject.SetActive(false);
            }
        }
        // Time mode uses the same timer setup, but also enables the boss bars; the mode switch
        // below hides them again, so the order of these blocks matters.
        if (RankData.instance.gamemode == RankData.GameMode.TimeMode)
        {
            stepsk_name.spriteName = "时间";
            bosstime.enabled = true;
            bossHpk.enabled = true;
            bossHpline.enabled = true;
            bossTimer = RankData.instance.m_关卡数[RankData.getRankID()].bosstime;
            bosstime.text = "" + bossTimer;
            stepsnum.gameObject.SetActive(false);
        }

        bosstimejg = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/Panel/bosstimejg");
        bosstimejg.SetActive(false);

        // Named warning1 to warning4, one-based, while wineff and itemnum below count from 0.
        warning = new GameObject[4];
        for (int i = 0; i < warning.Length; i++)
        {
            warning[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/warning" + (i + 1));
            warning[i].SetActive(false);
        }
        wineff = new GameObject[1];
        for (int i = 0; i < wineff.Length; i++)
        {
            wineff[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/wineff" + i);
            wineff[i].SetActive(false);
        }

        // transform.Find searches only this object's children and also finds inactive ones; Clock
        // is looked up in the whole scene and must be active at this point.
        itemb_light = transform.Find("Item_Lb").gameObject;
        itemb_fire = transform.Find("Item_Flame").gameObject;
        itemb_magic = transform.Find("Item_magic").gameObject;

        itemb_time = GameObject.Find("Clock");
        item_djc = transform.Find("道具槽").gameObject;
        // The magic crystal that unlocks the third jelly; hidden once it is bought.
        bu = transform.Find("bu").gameObject;
        bu.SetActive(!GameManager.isUpGun[2]);

        itemnum = new UILabel[4];
        for (int i = 0; i < itemnum.Length; i++)
        {
            itemnum[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/ItemBar/itemnum" + i).GetComponent<UILabel>();
        }
        crank_step = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/crank0");
        fastMode_ui = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/crank_lv");
        fastMode_ui.SetActive(false);
        crank_num = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/cranknum").GetComponent<UILabel>();
        // Boss mode hides the goal counter. Time mode swaps the goal marker for the fast-mode
        // widget and hides the boss bars enabled above. Other modes keep the authored layout.
        switch (RankData.instance.gamemode)
        {
            case RankData.GameMode.BossMode:
                crank_step.SetActive(false);
                crank_num.enabled = false;
                break;
            case RankData.GameMode.TimeMode:
                crank_step.SetActive(false);
                fastMode_ui.SetActive(true);
                bossHpk.enabled = false;
                bossHpline.enabled = false;
                break;
        }
        // Each of these two calls writes the label only in its own mode, so together they set
        // "0/target" for time or step mode; other modes keep the label's authored text.
        updateFastModeRate(0);

        itemupb = GameObject.Find("UI Root (2D)/Camera/Anchor/gameui/itemupb");
        UIEventListener.Get(itemupb).onClick = itemupb_click;
        itemupb.SetActive(false);

        // The item upgrade button appears from rank 27, or earlier once openFunctionSt[2] is at
        // least 1.
        if (RankData.rank >= 27 || GameManager.openFunctionSt[2] >= 1)
        {
            itemupb.SetActive(true);
        }

        updatecrank(0);
    }

    /// <summary>
    /// Time-mode goal readout: progress is clamped to the level's gold[1] target, e.g. index 35
    /// against 30 shows "30/30".
    /// </summary>
    public void updateFastModeRate(int index)
    {
        if (RankData.instance.gamemode == RankData.GameMode.TimeMode)
        {
            int targetnum = RankData.instance.m_关卡数[RankData.getRankID()].gold[1];
            if (index > targetnum) index = targetnum;
            crank_num.text = index + "/" + (targetnum);
        }
    }

    /// <summary>
    /// Step-mode twin of updateFastModeRate. It clamps against the same gold[1] field and ignores
    /// every other mode.
    /// </summary>
    public void updatecrank(int index)
    {
        switch (RankData.instance.gamemode)
        {
            case RankData.GameMode.StepMode:
                int scorenum = RankData.instance.m_关卡数[RankData.getRankID()].gold[1];
                if (index > scorenum) index = scorenum;
                crank_num.text = index + "/" + (scorenum);
                break;
        }
    }

    /// <summary>
    /// Edge-triggered by the tween's enabled flag. Going from 6 to 5 starts the pulse and, in step
    /// or master mode, the warning. Dropping to 4 repeats nothing. Going back above 5 stops the
    /// pulse, restores a 40×40 scale so the label isn't left mid-pulse, and clears the warning.
    /// </summary>
    public void updateUiSteps(int steps)
    {
        if (!stepsk.activeSelf) return;
        stepsnum.text = "" + steps;
        if (steps <= 5)
        {
            if (!stepTS.enabled)
            {
                stepTS.enabled = true;
                switch (RankData.instance.gamemode)
                {
                    case RankData.GameMode.StepMode:
                    case RankData.GameMode.MasterMode:
                        toWarning();
                        break;
                }
            }
        }
        else
        {
            if (stepTS.enabled)
            {
                stepTS.enabled = false;
                stepsnum.transform.localScale = new Vector3(40, 40, 0);
                switch (RankData.instance.gamemode)
                {
                    case RankData.GameMode.StepMode:
                    case RankData.GameMode.MasterMode:
                        leaveWarning();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Runs only while the item bar is fully visible. Each slot shows "xN" when owned or its gold
    /// price otherwise, in slot order lightning, flame, magic, clock, which differs from the guide
    /// and buy id order.
    /// </summary>
    void updateItemNum()
    {
        if (itemui.alpha == 1)
        {
            if (GameManager.itemnum_lb > 0)
            {
                itemnum[0].color = itemusecolor[0];
                itemnum[0].text = "x" + GameManager.itemnum_lb;
            }
            else
            {
                itemnum[0].color = itemusecolor[1];
                itemnum[0].text = GameManager.itemusegold[0] + "";
            }
            if (GameManager.itemnum_flame > 0)
            {
                itemnum[1].color = itemusecolor[0];
                itemnum[1].text = "x" + GameManager.itemnum_flame;
            }
            else
            {
                itemnum[1].color = itemusecolor[1];
                itemnum[1].text = GameManager.itemusegold[1] + "";
            }
            if (GameManager.itemnum_magic > 0)
            {
                itemnum[2].color = itemusecolor[0];
                itemnum[2].text = "x" + GameManager.itemnum_magic;
            }
            else
            {
                itemnum[2].color = itemusecolor[1];
                itemnum[2].text = GameManager.itemusegold[2] + "";
            }
            if (GameManager.timeclocknum > 0)
            {
                itemnum[3].color = itemusecolor[0];
                itemnum[3].text = "x" + GameManager.timeclocknum;
            }
            else
            {
                itemnum[3].color = itemusecolor[1];
                itemnum[3].text = GameManager.itemusegold[3] + "";
            }
        }
    }
    /// <summary>
    /// Achfx banners still alive; its count staggers new banners.
    /// </summary>
    ArrayList achlist = new ArrayList();
    /// <summary>
    /// Skipped once the game is won. Each banner goes under the HUD panel at y 400 and waits 1.6 s
    /// per banner still listed, e.g. the third while two live starts after 3.2 s.
    /// </summary>
    public void addAchFX(string iconname, string achname)
    {
        if (GameManager.instance.isGameWin)
        {
            return;
        }
        Transform t_temp = (Transform)Instantiate(trans_achfx);
        t_temp.parent = gameuiPanel.transform;
        t_temp.localPosition = new Vector3(0, 400, 0);

        UILabel label_name = t_temp.Find("achname").GetComponent<UILabel>();
        label_name.text = achname;


        Achfx fx_temp = t_temp.GetComponent<Achfx>();
        fx_temp.toShow(achlist.Count * 1.6f);
        achlist.Add(fx_temp);
    }

    /// <summary>
    /// A destroyed Achfx compares equal to null under Unity's overloaded ==, so finished banners
    /// drop out and later banners wait less.
    /// </summary>
    void updateAchFX()
    {
        for (int i = 0; i < achlist.Count; i++)
        {
            Achfx fx_temp = (Achfx)achlist[i];
            if (fx_temp == null)
            {
                achlist.Remove(fx_temp);
            }
        }
    }
    /// <summary>
    /// warning[0]'s active state stands for the whole set; the sound plays only when the set turns
    /// on, so repeated calls don't restart it.
    /// </summary>
    public void toWarning()
    {
        if (!warning[0].activeSelf)
        {
            for (int i = 0; i < warning.Length; i++)
            {
                warning[i].SetActive(true);
            }
            warning[0].audio.Play();
        }
    }

    public void leaveWarning()
    {
        if (warning[0].activeSelf)
        {
            for (int i = 0; i < warning.Length; i++)
            {
                warning[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same on-once pattern as toWarning, without sound; upDateFX spins wineff[0] while it is
    /// active.
    /// </summary>
    public void toShowWinEff()
    {
        if (!wineff[0].activeSelf)
        {
            for (int i = 0; i < wineff.Length; i++)
            {
                wineff[i].SetActive(true);
            }
        }
    }

    public void leaveWinEff()
    {
        if (wineff[0].activeSelf)
        {
            for (int i = 0; i < wineff.Length; i++)
            {
                wineff[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// All three HUD buttons go through isCanClick, so they are ignored under any overlay or
    /// pop-up.
    /// </summary>
    void itemupb_click(GameObject g)
    {
        if (isCanClick())
        {
            Itemup.instance.toShow();
        }
    }
    void goldaddb_click(GameObject g)
    {
        if (isCanClick())
        {
            GameShop.instance.toShow();
        }
    }

    public void pauseb_click(GameObject g)
    {
        if (isCanClick())
        {
            GamePause.instance.toShow();
        }
    }

    /// <summary>
    /// True only when no pause, tutorial, loading, shop, upgrade, result or revive screen is up,
    /// this class's own pop-ups are closed, and GameBegin reports its intro over. Each singleton
    /// named here must exist or the check throws.
    /// </summary>
    bool isCanClick()
    {
        if (!GamePause.instance.isPause() &&
            !newTeaching.instance.isTeaching() &&
            !Loading.instance.isShow() &&
            !Taskinshop.instance.isShow() &&
            !Itemup.instance.isShow() &&
            !GameShop.instance.isShow() &&
            !isLocked() &&
            !WinInterface.instance.isShow() &&
            !loseInterface.instance.isShow() &&
            !fuhuoInterface.instance.isShow() &&
            GameBegin.instance.isOver())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Carries the fraction of the current second between calls to updateBossTime.
    /// </summary>
    float tempBossTimer = 1;
    /// <summary>
    /// Not called from this class's Update, so the owner must call it every frame. Each frame
    /// drains the one-second counter by deltaTime; MoveTowards stops at 0, so a frame's leftover
    /// time is dropped and a tick can run a little over a second. Reaching exactly 12 shows the
    /// hurry-up marker and tells Sence. A tick with the timer already at 0 opens the revive flow
    /// instead.
    /// </summary>
    public void updateBossTime()
    {
        if (!bosstime.enabled) return;
        tempBossTimer = Mathf.MoveTowards(tempBossTimer, 0, Time.deltaTime);
        if (tempBossTimer == 0)
        {
            tempBossTimer = 1;
            if (bossTimer > 0)
            {
                bossTimer--;
                if (bossTimer == 12)
                {
                    bosstimejg.SetActive(true);
                    Sence.instance.changeBossHurryUp();
                }
            }
            else
            {
                //toDead 
                if (GameManager.fuHuoDrugNum == 0 && GameManager.isFirstfuhuo)
                {
                    fuhuoInterface.instance.toShow(1);
                }
                else if (GameManager.fuHuoDrugNum == 0 && GameManager.itemnum_flame + GameManager.itemnum_lb + GameManager.itemnum_magic <= 6 && GameManager.TUISONG_FUHUO)
                {
                    ScriptForEgame.fuhuoid = 1;
                    PushUi.instance.toShow(3);
                }
                else if (GameManager.fuHuoDrugNum == 0 && GameManager.gold < 1000 && GameManager.TUISONG_FUHUO)
                {
                    ScriptForEgame.fuhuoid = 1;
                    PushUi.instance.toShow(2);
                }
                else
                {
                    fuhuoInterface.instance.toShow(1);
                }
            }
        }
        bosstime.text = "" + bossTimer;
    }

    /// <summary>
    /// The hurry-up marker shows for 1 to 12 seconds left and hides above 12 or at 0.
    /// </summary>
    public void resBossTime(int time)
    {
        bossTimer = time;
        if (bossTimer > 12 || bossTimer == 0)
        {
            bosstimejg.SetActive(false);
        }
        else
        {
            bosstimejg.SetActive(true);
        }
    }

    /// <summary>
    /// Applies resBossTime's marker rule after adding; e.g. 10 plus 5 gives 15 and hides it.
    /// </summary>
    public void addBossTime(int time)
    {
        bossTimer += time;
        if (bossTimer > 12 || bossTimer == 0)
        {
            bosstimejg.SetActive(false);
        }
        else
        {
            bosstimejg.SetActive(true);
        }
    }

    /// <summary>
    /// Returns -1 when the timer label is off, as on levels that count steps, so callers can tell
    /// timed levels apart.
    /// </summary>
    public int getBossTime()
    {
        if (!bosstime.enabled)
        {
            return -1;
        }
        return bossTimer;
    }

    public bool isBossTimeOver()
    {
        return (bossTimer == 0);
    }

    /// <summary>
    /// Fill is the health ratio, e.g. 30 of 120 gives 0.25.
    /// </summary>
    public void setBossHpLine(float hp, float maxhp)
    {
        bossHpline.fillAmount = hp / maxhp * 1f;
    }

    /// <summary>
    /// Any spray left swaps the spray bar in for the power bar, and it swaps back at zero. Below
    /// half it calls the tutorial with id 37 on every update.
    /// </summary>
    public void setBossSprayLine(float num, float maxnum)
    {
        sprayline.fillAmount = num / maxnum * 1f;
        if (sprayline.fillAmount > 0)
        {
            sprayk.enabled = true;
            sprayline.enabled = true;
            powerline.enabled = false;
            powerlinek.enabled = false;
            if (sprayline.fillAmount < 0.5f)
            {
                newTeaching.instance.showTeaching(37);
            }
        }
        else
        {
            sprayk.enabled = false;
            sprayline.enabled = false;
            powerline.enabled = true;
            powerlinek.enabled = true;
        }

    }
    void maxPowerClick(GameObject g)
    {
        if (GameManager.instance.isPowerMax())
        {
        }
    }

    /// <summary>
    /// Only raises the flag; code elsewhere reads isTriggerMaxPower.
    /// </summary>
    public void toAimaxPowerClick()
    {
        isTriggerMaxPower = true;
    }

    /// <summary>
    /// Spawns one unit above pos with the combo count plus a fixed suffix; e.g. combo 7 with five
    /// colours uses comboColor[4].
    /// </summary>
    public void toShowCombo(Vector3 pos)
    {
        Transform t_temp = (Transform)Instantiate(trans_wonderful);
        t_temp.position = pos + new Vector3(0, 1, 0);
        Gamingusetext gt_temp = t_temp.GetComponent<Gamingusetext>();
        int index_temp = GameManager.instance.combo > comboColor.Length - 1 ? comboColor.Length - 1 : GameManager.instance.combo;
        gt_temp.showText(1, GameManager.instance.combo + "连击智", 0.04f, comboColor[index_temp], combooutline, 0.05f);
        t_temp.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// When a combo is running, the score moves 0.6 along z so it sits clear of the combo text,
    /// which spawns at the same point with no z offset.
    /// </summary>
    public void toShowScore(Vector3 pos, int score)
    {
        Transform t_temp = (Transform)Instantiate(trans_wonderful);
        t_temp.position = pos + new Vector3(0, 1, GameManager.instance.combo > 1 ? .6f : 0);
        Gamingusetext gt_temp = t_temp.GetComponent<Gamingusetext>();
        gt_temp.showText(1, "+" + score, 0.04f, Color.white, Color.black, 0.03f);
        t_temp.localScale = new Vector3(0, 0, 0);
    }

    public bool isShow()
    {
        return gameuiPanel.alpha != 0;
    }

    /// <summary>
    /// Any nonzero a counts as fully visible; the item bar and next-jelly preview follow the panel.
    /// </summary>
    public void setGameUiAlpha(int a)
    {
        if (a == 0)
        {
            setItemUiShow(false);
            gameuiPanel.alpha = 0;
        }
        else
        {
            setItemUiShow(true);
            gameuiPanel.alpha = 1;
        }
    }

    /// <summary>
    /// Toggles the item bar's alpha, the four item buttons, the slot and GameManager's next-jelly
    /// preview together.
    /// </summary>
    public void setItemUiShow(bool isShow)
    {
        itemui.alpha = isShow ? 1 : 0;
        itemb_light.SetActive(isShow);
        itemb_fire.SetActive(isShow);
        itemb_magic.SetActive(isShow);
        itemb_time.SetActive(isShow);
        item_djc.SetActive(isShow);
        GameManager.instance.setNextJellyShow(isShow);
    }

    /// <summary>
    /// Hides the item buttons and count labels without touching the bar's alpha, the slot or the
    /// next-jelly preview.
    /// </summary>
    public void setItemUiNoShow()
    {
        itemb_light.SetActive(false);
        itemb_fire.SetActive(false);
        itemb_magic.SetActive(false);
        itemb_time.SetActive(false);
        for (int i = 0; i < itemnum.Length; i++)
        {
            itemnum[i].enabled = false;
        }
    }

    /// <summary>
    /// Pop-up animations, achievement cleanup and effects run before the visibility check, so a
    /// pop-up can finish closing over a hidden HUD. A pop-up's root is deactivated when its leave
    /// ends, and that unlocks isLocked.
    /// </summary>
    void Update()
    {
        if (us_buy != null)
        {
            us_buy.upDateScale();
            if (us_buy.isLeaveOver())
            {
                buy.SetActive(false);
            }
        }

        if (us_guide != null)
        {
            us_guide.upDateScale();
            if (us_guide.isLeaveOver())
            {
                guide.SetActive(false);
            }
        }
        updateAchFX();
        updateFX_Wonderful();
        // With the panel hidden, score, gold, power, item taps and Escape all stop.
        if (gameuiPanel.alpha == 0) return;
        // The displayed score chases the real score at a speed proportional to the gap: rate is
        // the gap divided by 100, and the step is rate×1000 units per second, which works out to
        // ten times the gap per second. For example, a gap of 500 at 0.02 s per frame gives a step
        // of 100. The step is at least 1, so the cast to int can't hold the label short of the score.
        float rate = Mathf.Abs(GameManager.instance.score - tempscore) / 100f;
        tempscore = (int)Mathf.MoveTowards(tempscore, GameManager.instance.score, Mathf.Max(rate * 1000 * Time.deltaTime, 1));
        ui.text = "" + tempscore;

        upDateFX();
        updatePowerLine();
        updateGold();
        updateItem();
        updateItemNum();

        // Escape, which Android's back button also sends, opens the pause screen under the same
        // click rules as the pause button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isCanClick())
                GamePause.instance.toShow();
        }
    }

    /// <summary>
    /// Each item layer is raycast separately up to 100 units, so one tap can push more than one
    /// item if colliders overlap. A hit pushes the named child's ItemPush and raises a trigger flag
    /// for other scripts.
    /// </summary>
    void updateItem()
    {
        if (!isCanClick())
            return;

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePosition = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100, layer_flame))
            {
                ItemPush itp = hit.transform.Find("FlameJelly").GetComponent<ItemPush>();
                itp.bePush();
                isTriggerItem_fire = true;
            }
            if (Physics.Raycast(ray, out hit, 100, layer_lb))
            {
                ItemPush itp = hit.transform.Find("LightningBeans").GetComponent<ItemPush>();
                itp.bePush();
                isTriggerItem_light = true;
            }
            if (Physics.Raycast(ray, out hit, 100, layer_magic))
            {
                ItemPush itp = hit.transform.Find("MagicGrapes").GetComponent<ItemPush>();
                itp.bePush();
                isTriggerItem_magic = true;
            }
            // Only while bu is shown. Below 1200 gold it opens the offer variant that also passes
            // a callback key and price; at 1200 or more it asks to spend the gold.
            if (Physics.Raycast(ray, out hit, 100, layer_thirdbu) && bu.activeSelf)
            {
                if (GameManager.gold < 1200)
                {
                    Taskinshop.instance.toShow("魔法水晶可以看到第三颗发射球的颜色，当前金币不足，是否购买19元超值包获取2400金币？", "openthird", 1200, true);
                }
                else
                {
                    Taskinshop.instance.toShow("魔法水晶可以看到第三颗发射球的颜色，需要花费1200金币解锁吗？", 1);
                }
            }
        }
    }

    /// <summary>
    /// Saves the flag as the bool's string form ("True") under isUpGun2 and hides bu to match.
    /// </summary>
    public void showThirdJelly()
    {
        GameManager.isUpGun[2] = true;
        PlayerPrefs.SetString("isUpGun2", GameManager.isUpGun[2].ToString());
        if (GameManager.isUpGun[2])
        {
            bu.SetActive(false);
        }
        else
        {
            bu.SetActive(true);
        }
    }

    void upDateFX()
    {
        if (wineff[0].activeSelf)
        {
            wineff[0].transform.localEulerAngles += new Vector3(0, 0, 1000f * Time.deltaTime);
        }
    }

    /// <summary>
    /// The fill target is powerNum / 30, e.g. 15 gives 0.5, and the fill moves at most 1 per
    /// second.
    /// </summary>
    void updatePowerLine()
    {
        powerline.fillAmount = Mathf.MoveTowards(powerline.fillAmount, GameManager.instance.powerNum / 30f, Time.deltaTime);
        updateMaxPower();
    }

    float maxpower_delay = 1;
    void updateMaxPower()
    {
    }

    public void showMaxPowerAni()
    {
    }

    /// <summary>
    /// The step is a fiftieth of the gap per frame, at least 1, and not scaled by time. A gap of
    /// 500 moves 10 on the first frame; a gap of 40 moves 1 per frame.
    /// </summary>
    void updateGold()
    {
        int step = Mathf.Abs(GameManager.gold - tempGold) / 50;
        tempGold = (int)Mathf.MoveTowards(tempGold, GameManager.gold, step == 0 ? 1 : step);
        goldnum.text = "" + tempGold;
    }
    /// <summary>
    /// Read by click_update and click_updateall to map the shown guide to an upgrade index.
    /// </summary>
    int guide_id;
    /// <summary>
    /// Shows one of four panels: ids 0 to 3 map to lightning, magic, flame and gun, with upgrade
    /// rates 0, 2, 1 and 3. The level badge shows 1 plus the rate, e.g. rate 2 shows "3", and is
    /// hidden at rate 0. An id outside 0 to 3 opens the pop-up with no panel.
    /// </summary>
    void showGuide(int id)
    {
        Debug.Log("showGuide===" + id);
        guide_flame.SetActive(false);
        guide_lb.SetActive(false);
        guide_magic.SetActive(false);
        guide_gun.SetActive(false);
        switch (id)
        {
            case 0:
                if (GameManager.itemuprate[0] > 0)
                {
                    UILabel l = guide_lb.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[0]);
                    UILabel ls = guide_lb.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[0]);
                    guide_lb.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    guide_lb.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                guide_lb.SetActive(true);
                break;
            case 1:
                if (GameManager.itemuprate[2] > 0)
                {
                    UILabel l = guide_magic.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[2]);
                    UILabel ls = guide_magic.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[2]);
                    guide_magic.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    guide_magic.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                guide_magic.SetActive(true);
                break;
            case 2:
                if (GameManager.itemuprate[1] > 0)
                {
                    UILabel l = guide_flame.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[1]);
                    UILabel ls = guide_flame.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[1]);
                    guide_flame.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    guide_flame.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                guide_flame.SetActive(true);
                break;
            case 3:
                if (GameManager.itemuprate[3] > 0)
                {
                    UILabel l = guide_gun.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[3]);
                    UILabel ls = guide_gun.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[3]);
                    guide_gun.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    guide_gun.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                guide_gun.SetActive(true);
                break;
        }

        guide_id = id;
        // A fresh animator each time replaces any earlier one; Update drives it and hides guide
        // when its leave ends.
        us_guide = new UniversalScale(guide.transform, 1.2f, 0, 1.52f, 1.7f, 5f);
        guide.SetActive(true);
    }
    UniversalScale us_guide;
    GameObject guide;
    GameObject guide_close;
    GameObject guide_update;
    GameObject guide_updateall;
    GameObject guide_flame;
    GameObject guide_lb;
    GameObject guide_magic;
    GameObject guide_gun;

    int buy_id;
    /// <summary>
    /// Same layout and id order as showGuide, except id 3 shows the clock panel. buy_id keeps the
    /// choice for click_buy.
    /// </summary>
    void showBuy(int id)
    {
        buy_clock.SetActive(false);
        buy_flame.SetActive(false);
        buy_lb.SetActive(false);
        buy_magic.SetActive(false);
        switch (id)
        {
            case 0:
                if (GameManager.itemuprate[0] > 0)
                {
                    UILabel l = buy_lb.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[0]);
                    UILabel ls = buy_lb.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[0]);
                    buy_lb.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    buy_lb.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                buy_lb.SetActive(true);
                break;
            case 1:
                if (GameManager.itemuprate[2] > 0)
                {
                    UILabel l = buy_magic.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[2]);
                    UILabel ls = buy_magic.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[2]);
                    buy_magic.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    buy_magic.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                buy_magic.SetActive(true);
                break;
            case 2:
                if (GameManager.itemuprate[1] > 0)
                {
                    UILabel l = buy_flame.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[1]);
                    UILabel ls = buy_flame.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[1]);
                    buy_flame.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    buy_flame.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                buy_flame.SetActive(true);
                break;
            case 3:
                if (GameManager.itemuprate[3] > 0)
                {
                    UILabel l = buy_clock.transform.Find("lvInfo/LVNum").GetComponent<UILabel>();
                    l.text = "" + (1 + GameManager.itemuprate[3]);
                    UILabel ls = buy_clock.transform.Find("lvInfo/LVShadow").GetComponent<UILabel>();
                    ls.text = "" + (1 + GameManager.itemuprate[3]);
                    buy_clock.transform.Find("lvInfo").gameObject.SetActive(true);
                }
                else
                {
                    buy_clock.transform.Find("lvInfo").gameObject.SetActive(false);
                }
                buy_clock.SetActive(true);
                break;
        }
        buy_id = id;
        us_buy = new UniversalScale(buy.transform, 1.2f, 0, 1.52f, 1.7f, 5f);
        buy.SetActive(true);
    }
    UniversalScale us_buy;
    GameObject buy;
    GameObject buy_close;
    GameObject buy_buy;
    GameObject buy_clock;
    GameObject buy_flame;
    GameObject buy_lb;
    GameObject buy_magic;

    /// <summary>
    /// Shared by both pop-ups' close buttons; it starts the leave animation on each animator that
    /// exists.
    /// </summary>
    void click_close(GameObject g)
    {
        if (us_buy != null)
            us_buy.toLeave();
        if (us_guide != null)
            us_guide.toLeave();
    }
    /// <summary>
    /// Maps buy ids to item indexes 0→0, 1→2, 2→1, 3→3 to match addItem. It closes the pop-up even
    /// when buyItem only opened the gold offer.
    /// </summary>
    void click_buy(GameObject g)
    {
        switch (buy_id)
        {
            case 0:
                buyItem(0);
                break;
            case 1:
                buyItem(2);
                break;
            case 2:
                buyItem(1);
                break;
            case 3:
                buyItem(3);
                break;
        }
        us_buy.toLeave();
    }
    /// <summary>
    /// Uses the same id-to-index mapping as click_buy, since showGuide ordered its panels the same
    /// way.
    /// </summary>
    void click_update(GameObject g)
    {
        switch (guide_id)
        {
            case 0:
                Itemup.instance.toUpItem(0);
                break;
            case 1:
                Itemup.instance.toUpItem(2);
                break;
            case 2:
                Itemup.instance.toUpItem(1);
                break;
            case 3:
                Itemup.instance.toUpItem(3);
                break;
        }
        us_guide.toLeave();
    }
    void click_updateall(GameObject g)
    {
        switch (guide_id)
        {
            case 0:
                Itemup.instance.toUpItemAll(0);
                break;
            case 1:
                Itemup.instance.toUpItemAll(2);
                break;
            case 2:
                Itemup.instance.toUpItemAll(1);
                break;
            case 3:
                Itemup.instance.toUpItemAll(3);
                break;
        }
        us_guide.toLeave();
    }

    /// <summary>
    /// Prices by item index: 0 lightning, 1 flame, 2 magic, 3 clock; e.g. index 1 costs 949 gold
    /// for five.
    /// </summary>
    int[] itembuygold = new int[7] { 2000, 949, 1424, 949, 4, 15, 29 };
    /// <summary>
    /// Too little gold opens the shop offer with the callback key "additem", the index and the
    /// price. Otherwise the item is granted now. E.g. 900 gold for index 1 at 949 gets the offer.
    /// </summary>
    void buyItem(int index)
    {
        if (GameManager.gold < itembuygold[index])
        {
            Taskinshop.instance.toShow("当前金币不足，是否购买19元超值包获取2400金币？", "additem", index, itembuygold[index]);
            return;
        }
        addItem(index);
    }

    /// <summary>
    /// Checks no balance itself; buyItem does that before calling. It takes the price, adds five of
    /// the item, saves gold and the count to PlayerPrefs and shows a notice.
    /// </summary>
    public void addItem(int index)
    {
        GameManager.gold -= itembuygold[index];
        PlayerPrefs.SetInt("gold", GameManager.gold);
        switch (index)
        {
            case 0:
                GameManager.itemnum_lb += 5;
                PlayerPrefs.SetInt("itemnum_lb", GameManager.itemnum_lb);
                addNotice("破坏弹x5", 0);
                break;
            case 1:
                GameManager.itemnum_flame += 5;
                PlayerPrefs.SetInt("itemnum_flame", GameManager.itemnum_flame);
                addNotice("火焰果x5", 0);
                break;
            case 2:
                GameManager.itemnum_magic += 5;
                PlayerPrefs.SetInt("itemnum_magic", GameManager.itemnum_magic);
                addNotice("魔法葡萄x5", 0);
                break;
            case 3:
                GameManager.timeclocknum += 5;
                PlayerPrefs.SetInt("timeclocknum", GameManager.timeclocknum);
                addNotice("时光机x5", 0);
                break;
        }
    }

    public Transform trans_notice;
    /// <summary>
    /// Each notice goes under the Anchor object, found by path on every call; Notice handles the
    /// delay.
    /// </summary>
    public void addNotice(string s, float delay)
    {
        Transform t_temp = (Transform)Instantiate(trans_notice);
        t_temp.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
        Notice n_temp = t_temp.GetComponent<Notice>();
        n_temp.toShow(s, delay);
    }

    /// <summary>
    /// A pop-up stays active until its leave animation ends in Update, so clicks stay blocked while
    /// it closes.
    /// </summary>
    public bool isLocked()
    {
        return buy.active || guide.active || PushUi.instance.active;
    }

    /// <summary>
    /// Runs only in boss or step mode from rank 9 and opens at most one pop-up. Boss mode with
    /// clock upgrade under 9 shows the gun guide first. From rank 17, the first item held fewer
    /// than 3 times, in order lightning, magic, flame, clock, gets a buy offer. From rank 22 with
    /// more than 1500 gold, the first upgrade under 9 gets a guide. E.g. step mode at rank 20 with
    /// 5 lightning and 1 magic shows showBuy(1).
    /// </summary>
    public void checkPush()
    {
        if (RankData.instance.gamemode == RankData.GameMode.BossMode || RankData.instance.gamemode == RankData.GameMode.StepMode)
        {
            if (RankData.rank >= 9)
            {
                if (RankData.instance.gamemode == RankData.GameMode.BossMode && GameManager.itemuprate[3] < 9)
                {
                    showGuide(3);
                    return;
                }
                if (RankData.rank >= 17)
                {
                    if (GameManager.itemnum_lb < 3)
                    {
                        showBuy(0);
                        return;
                    }
                    if (GameManager.itemnum_magic < 3)
                    {
                        showBuy(1);
                        return;
                    }
                    if (GameManager.itemnum_flame < 3)
                    {
                        showBuy(2);
                        return;
                    }
                    if (GameManager.timeclocknum < 3)
                    {
                        showBuy(3);
                        return;
                    }
                    // The guide ids pair with upgrade rates 0, 2 and 1, as showGuide fills its level labels.
                    if (RankData.rank >= 22 && GameManager.gold > 1500)
                    {
                        if (GameManager.itemuprate[0] < 9)
                        {
                            showGuide(0);
                            return;
                        }

                        if (GameManager.itemuprate[2] < 9)
                        {
                            showGuide(1);
                            return;
                        }

                        if (GameManager.itemuprate[1] < 9)
                        {
                            showGuide(2);
                            return;
                        }
                    }
                }
            }
        }
    }
}
