/*
 * Runs the level-cleared screen. toWin, or toWin2 once the offer popup closes, records energy,
 * achievements, first-clear unlocks and analytics, then enables the panel. Update counts the score
 * up while the remaining moves or time count down. When the count finishes it saves a high score,
 * spawns a ranking panel and may push bundle offers. The replay, next and close buttons share two
 * guards: the panel must be enabled and no overlay or tutorial may be showing. Replay and next
 * also need energy. State lives in static GameManager and RankData fields and is saved through
 * PlayerPrefs.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameUi/WinInterface")]
public class WinInterface : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start. WinPushUi reaches toWin2 through it after checking for
    /// null.
    /// </summary>
    public static WinInterface instance;
    private GameObject tips;
    /// <summary>
    /// Its enabled flag serves as the "screen is showing" flag tested by every button handler, by
    /// isShow and by Update. Start clears it and toWin2 sets it.
    /// </summary>
    private UIPanel p_win;
    private UILabel winScore;
    private UILabel tilinum;
    private GameObject b_again;
    private GameObject b_next;
    private GameObject b_close;
	private GameObject bg;
   

    private UILabel steps;
    private GameObject stepsk;
    private GameObject stepsk_name;
	

    public Transform trans_ranking;
    public Transform trans_laststepsfx;

    public Transform trans_heartfx_add;
    public Transform trans_heartfx_down;

    /// <summary>
    /// Seconds left before the count-up begins. toWin2 sets it to 0.5 and Update lowers it each
    /// frame.
    /// </summary>
    private float winDely;
    /// <summary>
    /// Count-up phase. It is 0 while counting and 6 once finished, and only the value 0 is tested.
    /// </summary>
    private int st;

    private int tempScore;
    /// <summary>
    /// Count-up progress from 0 to 1. toWin2 resets it.
    /// </summary>
    private float endsec;

    /// <summary>
    /// Interval between last-step effects, with temp_addtime as the timer that runs toward it.
    /// </summary>
    private float stepfx_addtime;
    private float temp_addtime;
    private int tempSteps;

    void Start()
    {
   
		instance=this;
        // Every lookup here depends on the exact child names under winInterface. Renaming or
        // moving a child makes Find return null and Start stop at that line.
        tips = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/tips");
        tips.SetActive(false);
        p_win = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface").GetComponent<UIPanel>();
        winScore = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/winscore").GetComponent<UILabel>();

        b_again = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/b_again");
        UIEventListener.Get(b_again).onClick = clickAgain;
        b_next = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/b_next");
        UIEventListener.Get(b_next).onClick = clickNext;
        b_close = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/b_close");
        UIEventListener.Get(b_close).onClick = clickb_close;
		bg =GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/bg");
		bg.SetActive(false);
        tilinum = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/Panel/tilinum").GetComponent<UILabel>();
        // Filled once here and rewritten every frame in Update, so energy changes made by the shop
        // show up while the screen is open.
        tilinum.text = GameManager.strength + "/" +  GameManager.strengthMax;

        steps = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/steps").GetComponent<UILabel>();
        stepsk = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/stepsk");
        stepsk_name= GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface/name");
        // Both the object and the panel are switched off. toWin2 must switch both back on, because
        // the handlers test only p_win.enabled.
        p_win.gameObject.SetActive(false);
        p_win.enabled = false;
    }

    /// <summary>
    /// Buttons are ignored while any overlay popup or the tutorial is showing, so a tap cannot pass
    /// through to this screen.
    /// </summary>
    private bool isCanClick()
    {
        if (Taskinshop.instance.isShow() ||
            GameShop.instance.isShow() ||
            PushUi.instance.isShow() ||
            Loading.instance.isShow() ||
            newTeaching.instance.isTeaching() )
        {
            return false;
        }
        return true;
    }

    private void clickb_close(GameObject g)
    {



        // Taps on a hidden screen are ignored.
        if (!p_win.enabled)
        {
            return;
        }

        if (!isCanClick())
        {
            return;
        }

        // A first clear of a boss gate level redirects to level select here instead of a plain
        // return.
        if (isBossLocked()) 
        {
            return;
        }

        // Only reached when isBossLocked has not already started its own load into level select.
        Loading.instance.toShow();
        Application.LoadLevelAsync("newSelecthurdles");

    }

    public void toWinBack()
    {

    }

    private void clickAgain(GameObject g) 
    {
        if (!p_win.enabled)
        {
            return;
        }

        if (!isCanClick())
        {
            return;
        }

        // Replay and next both cost one energy; with none left the player is offered a 600-gold
        // refill or, if short of gold, a paid pack.
        if (GameManager.strength > 0)
        {
            toWinAgain();
        }
        else 
        {
                if (GameManager.gold >= 600)
                {
                    Taskinshop.instance.toShow("补满体力需要600金币，是否购买？", 3);
                }
                else
                {
                    Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "addtili_win", 600, true);
                }
        }
    }

    public void toWinAgain()
    {
		// Spends one energy and counts an exhaustion before reloading the current scene, so the
		// replay is charged even though the load is asynchronous.
		GameManager.downStrength();
        GameManager.addExhaustion_num();
        Loading.instance.toShow();
		Application.LoadLevelAsync(Application.loadedLevelName);

        //talking data
        string lvid = string.Empty;
        // Analytics level ids are one-based and zero-padded to two digits, e.g. rank 4 gives
        // "rank05", rank 12 gives "rank13".
        if (RankData.rank + 1 > 9)
        {
            lvid = "rank" + (RankData.rank + 1);
        }
        else 
        {
            lvid = "rank0" + (RankData.rank + 1);
        }
        // Logs a mission start for the same level being replayed.
        TDGAMission.OnBegin(lvid);
    }

    private void clickNext(GameObject g)
    {
        if (!p_win.enabled)
        {
            return;
        }

        if (!isCanClick())
        {
            return;
        }


        // Same energy gate and refill offers as clickAgain, but leading to toWinNext.
        if (GameManager.strength > 0)
        {
            toWinNext();
        }
        else
        {
            if (GameManager.gold >= 600)
            {
                Taskinshop.instance.toShow("补满体力需要600金币，是否购买？",3);
            }
            else
            {
                Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "addtili_winnext",600,true);
            }
        }
    }

    /// <summary>
    /// Levels at index 35 and 69 gate bosses 36 and 70. The first clear starts the lock timer and
    /// saves a mark so it starts only once; later clears still block while the lock is running.
    /// </summary>
    private bool isBossLocked()
    {
        // isBossLocked has side effects. When it returns true it has already shown the loading
        // overlay and started the scene load, so callers must return immediately to avoid a second
        // load. The first-clear branch requires the boss level itself (36 or 70) to be uncleared.
        if (GameManager.bosslockedmark[36] == 0 && RankData.rank == 35 && !GameManager.isRanked[36])
        {
            GameManager.bosslockedmark[36] = 1;
            PlayerPrefs.SetInt("bosslockedmark36", GameManager.bosslockedmark[36]);

            Loading.instance.toShow();
            Application.LoadLevelAsync("newSelecthurdles");
            // Order differs from the level 70 branch, but both set the mark and reset the timer
            // before returning.
            GameManager.resBossLockTime();
            Debug.Log("22222222222222222");
            return true;
        }
        else if (GameManager.bosslockedmark[70] == 0 && RankData.rank == 69 && !GameManager.isRanked[70])
        {
            GameManager.resBossLockTime();
            GameManager.bosslockedmark[70] = 1;
            PlayerPrefs.SetInt("bosslockedmark70", GameManager.bosslockedmark[70]);

            Loading.instance.toShow();
            Application.LoadLevelAsync("newSelecthurdles");
            Debug.Log("22222222222222222");
            return true;
        }
        else
        {
            // On later clears of index 35 or 69, the player is sent back while
            // GameManager.isOpenBossLock reports the lock closed.
            if (RankData.rank == 35 || RankData.rank == 69)
            {
                if (!GameManager.isOpenBossLock())
                {
                    Loading.instance.toShow();
                    Application.LoadLevelAsync("newSelecthurdles");
                    return true;
                }
            }
        }
        // False means no boss gate applies and the caller carries on.
        return false;
    }

    /// <summary>
    /// Clearing a level that opens a master level returns to level select without counting an
    /// exhaustion or logging a mission start.
    /// </summary>
    public void toWinNext()
    {
        if (isBossLocked()) 
        {
            return;
        }
        // Set before both load paths below, so every route from here into level select carries it.
        RankSceneManager.isRankingGO = true;
        // If the cleared level is one that opens a master level, the loop loads level select and
        // returns early.
        for (int i = 0; i < GameManager.masterOpenRank.Length; i++)
        {
            if (RankData.rank == GameManager.masterOpenRank[i])
            {
                Loading.instance.toShow();
                Application.LoadLevelAsync("newSelecthurdles");
                return;
            }
        }
        
        // Unlike toWinAgain, this path does not call downStrength or show the loading overlay
        // before loading.
        GameManager.addExhaustion_num();

        // Next goes to level select, not straight into the following level.
        Application.LoadLevelAsync("newSelecthurdles");

        //talking data
        string lvid = string.Empty;
        // Uses the same id format as toWinAgain, built from the current RankData.rank.
        if (RankData.rank + 1 > 9)
        {
            lvid = "rank" + (RankData.rank + 1);
        }
        else
        {
            lvid = "rank0" + (RankData.rank + 1);
        }
        TDGAMission.OnBegin(lvid);
    }

    public bool isShow()
    {
        // The offer popup counts as part of the win screen, so callers see it as showing before
        // toWin2 has enabled the panel.
        return p_win.enabled || WinPushUi.instance.isShow();
    }


    private void addHeartFX_add()
    {
        // Parenting keeps the world transform, so the local position and scale are reset
        // afterwards to centre the effect on the panel at unit size.
        Transform t_hfx = (Transform)Instantiate(trans_heartfx_add);
        t_hfx.parent = p_win.transform;
        t_hfx.localPosition = new Vector3(0, 0, 0);
        t_hfx.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// While chaozhi_mark is 0, clears of level index 7, 10, 13, ... first show WinPushUi, which
    /// calls toWin2 once it closes.
    /// </summary>
    public void toWin() 
    {
        if (GameManager.chaozhi_mark == 0)
        {
            // The ternary keeps ranks below 7 out of the modulo test. For example, rank 4 would
            // give (4 - 7) % 3 == 0 in C# and would otherwise show the popup.
            if (RankData.rank == 7 || (RankData.rank > 7 ? (RankData.rank - 7) % 3 == 0 : false))
            {
                WinPushUi.instance.toShow();
            }
            else
            {
                toWin2();
            }
        }
        else 
        {
            toWin2();
        }
    }

    public void toWin2() 
    {
        // Counters are reset and the panel is enabled together, so Update begins counting 0.5
        // seconds after this call.
        JellysData.instance.playSound(JellysData.instance.a_gamewin);
        addHeartFX_add();
        winDely = 0.5f;
        endsec = 0;
        p_win.gameObject.SetActive(true);
        p_win.enabled = true;

        GameUi.instance.setGameUiAlpha(0);
        st = 0;
        tempScore = 0;

        // Starts at the full remaining moves. Update lowers it toward zero as endsec rises.
        tempSteps = JellysData.instance.gameSteps;
        steps.text = "" + JellysData.instance.gameSteps;

        // Spacing between last-step effects so roughly one spawns per remaining move over the
        // one-second count; with zero moves the float division gives infinity.
        stepfx_addtime = 1f / JellysData.instance.gameSteps;
        temp_addtime = 0;

        UISprite tempk = stepsk_name.GetComponent<UISprite>();
        // Step and master modes keep the move count. Every other mode switches the sprite and
        // shows GameUi's boss time instead.
        switch (RankData.instance.gamemode)
        {
            case RankData.GameMode.StepMode:
            case RankData.GameMode.MasterMode:
                tempk.spriteName = "糖果";
                steps.text = "" + JellysData.instance.gameSteps;
                break;
            default:
                tempk.spriteName = "时间";
                steps.text = "" + GameUi.instance.getBossTime();
                break;
        }




        // The label starts at 0 and Update raises it to the final score.
        winScore.text = "" + 0;

        Sence.instance.stopSceneMusic();

		// Checked before the energy refund and first-clear updates below, and for every win rather
		// than only first clears.
		if (JellysData.instance.isNoSteps()) 
		{
			Achievement2.addcondition(34, 1, false);
        }

        // Winning refunds one energy up to the cap; reaching the cap resets the refill timer.
        if (GameManager.strength < GameManager.strengthMax)
        {
            GameManager.strength++;
            if (GameManager.strength >= GameManager.strengthMax)
            {
                GameManager.resTiliTime();
            }
            PlayerPrefs.SetInt("strength", GameManager.strength);
        }
	
		// Master levels only give their one-time achievement (mark 1 to 2); normal levels give
		// milestone achievements by one-based level number.
		if (RankData.masterRank >= 0)
		{
			if (GameManager.masterRankMark[RankData.masterRank] == 1)
			{
				Achievement2.addcondition(20, 1, false);
				GameManager.masterRankMark[RankData.masterRank] = 2;
				PlayerPrefs.SetInt("masterRankMark"+RankData.masterRank,
					GameManager.masterRankMark[RankData.masterRank]);
			}
		}
		else
		{
        // The switch uses the one-based level number, so rank 23 matches case 24.
        switch (RankData.rank + 1)
        {
            case 1:
                Achievement2.addcondition(11, 1, false);
                break;
            case 5:
                Achievement2.addcondition(12, 1, false);
                break;
            case 8:
                Achievement2.addcondition(13, 1, false);
                break;
            case 24:
                Achievement2.addcondition(14, 1, false);
                break;
            case 40:
                Achievement2.addcondition(15, 1, false);
                break;
            case 54:
                Achievement2.addcondition(16, 1, false);
                break;
            case 70:
                Achievement2.addcondition(17, 1, false);
                break;
            case 85:
                Achievement2.addcondition(18, 1, false);
                break;
            case 100:
                Achievement2.addcondition(19, 1, false);
                break;
            }
        }

        // First-clear block: difficulty, unlocks and the next level button are updated once per
        // level, guarded by isRanked.
        if (!GameManager.isRanked[RankData.getRankID()])
        {
			
            // Difficulty is updated only on a first clear, and only for step and boss modes. Other
            // modes leave it unchanged.
            switch (RankData.instance.gamemode)
            {
                case RankData.GameMode.StepMode:
                    GameManager.updateGlobalDifficulty(false);
                    break;
                case RankData.GameMode.BossMode:
                    GameManager.updateGlobalDifficulty(true);
                    break;
            }

            // Set before the master-level loop below reads isRanked. A master level gated by the
            // level just cleared therefore opens in this same call.
            GameManager.isRanked[RankData.rank] = true;
            GameManager.rankbuttons_st[RankData.rank] = Rankbutton.State.Ranked;

            // Clearing index 4 (level 5) permanently opens function slot 1.
            if (RankData.rank == 4)
            {
                GameManager.openFunctionSt[1] = 1;
                PlayerPrefs.SetInt("openFunctionSt1", GameManager.openFunctionSt[1]);
            }

            // The last level has no successor to unlock; user level is shown one-based, so rank+2
            // is the next level's number.
            if (RankData.rank < GameManager.isRanked.Length - 1)
            {
                GameManager.rankbuttons_st[RankData.rank + 1] = Rankbutton.State.Ranking;
                Mainmenu.setUserLevel(RankData.rank + 2);
            }

            // Any master level whose required level is now cleared moves from 0 (locked) to 1
            // (open, not yet won).
            for (int i = 0; i < GameManager.masterOpenRank.Length; i++)
            {
                // Only marks still at 0 change, so a master level already at 1 or 2 is never
                // reset.
                if (GameManager.masterRankMark[i] == 0 && GameManager.isRanked[GameManager.masterOpenRank[i]])
                {
                    Debug.Log("GameManager.masterRankMark[i]===" + GameManager.masterRankMark[i]);
                    GameManager.masterRankMark[i] = 1;
                    PlayerPrefs.SetInt("masterRankMark" + i, GameManager.masterRankMark[i]);
                }
            }

            // The flag is saved as the text form of the bool, keyed by rank index.
            PlayerPrefs.SetString("isRanked" + RankData.rank,
                GameManager.isRanked[RankData.rank].ToString());

            // This difficulty counter grows only on first clears, unlike the per-scene counters
            // below.
            GameManager.frequency_Clearance_dif++;
            PlayerPrefs.SetInt("frequency_Clearance_dif",
                GameManager.frequency_Clearance_dif);
        }

        //talking data
        string lvid = string.Empty;
        if (RankData.rank + 1 > 9)
        {
            lvid = "rank" + (RankData.rank + 1);
        }
        else
        {
            lvid = "rank0" + (RankData.rank + 1);
        }
	  // The completion event is sent only when PLATFORM_ANDROID is set, while the OnBegin calls in
	  // this class are unconditional.
	  if (GameManager.PLATFORM_ANDROID) {
        	TDGAMission.OnCompleted(lvid);
	  }
        // The per-scene clear counters count every win, not only first clears.
        switch (RankData.instance.m_关卡数[RankData.rank].m_场景元素[0].m_sType)
        {
            // The counter is chosen by the type of the level's first scene element. Scene types
            // not listed here change no counter.
            case Sence.SenceType.Jungle:
                GameManager.frequency_Clearance_s1++;
                Achievement.updateAchRate(25, GameManager.frequency_Clearance_s1);
                PlayerPrefs.SetInt("frequency_Clearance_s1",
                GameManager.frequency_Clearance_s1);
                break;
            case Sence.SenceType.HauntedHouse:
                GameManager.frequency_Clearance_s2++;
                Achievement.updateAchRate(26, GameManager.frequency_Clearance_s2);
                PlayerPrefs.SetInt("frequency_Clearance_s2",
                        GameManager.frequency_Clearance_s2);
                break;
            case Sence.SenceType.Snow:
                GameManager.frequency_Clearance_s3++;
                Achievement.updateAchRate(27, GameManager.frequency_Clearance_s3);
                PlayerPrefs.SetInt("frequency_Clearance_s3",
                        GameManager.frequency_Clearance_s3);
                break;
            case Sence.SenceType.Factory:
                GameManager.frequency_Clearance_s4++;
                Achievement.updateAchRate(28, GameManager.frequency_Clearance_s4);
                PlayerPrefs.SetInt("frequency_Clearance_s4",
                        GameManager.frequency_Clearance_s4);
                break;
            case Sence.SenceType.Rainbow:
                GameManager.frequency_Clearance_s5++;
                Achievement.updateAchRate(29, GameManager.frequency_Clearance_s5);
                PlayerPrefs.SetInt("frequency_Clearance_s5",
                        GameManager.frequency_Clearance_s5);
                break;

        }

        // Once index 39 (level 40) is cleared, every later win reports achievement 24 again with
        // value 1.
        if (GameManager.isRanked[39]) 
        {
            Achievement.updateAchRate(24, 1);
        }



        // Task 3 advances on every win. Clearing a level listed in bossrankid also advances task 2
        // for sub-ids 0 through 9.
        Task.updateTaskRate(3, 0);
        for (int i = 0; i < GameManager.bossrankid.Length; i++)
        {
            if (RankData.rank == GameManager.bossrankid[i])
            {
                for (int j = 0; j < 10; j++)
                {
                    Task.updateTaskRate(2, j);
                }
            }
        }
    }
	
	private void addLastStepsFX(Vector3 outPos)
    {
		// The effect starts at the given world position, and CollectFX.toStart moves it toward the
		// fixed target passed here.
		Transform t_fx=(Transform)Instantiate(trans_laststepsfx);
		t_fx.transform.position=outPos;
		CollectFX tempfx=t_fx.GetComponent<CollectFX>();
		tempfx.toStart(new Vector3(-0.1f,2.5f,-0.2f));
	}

    void Update() 
    {
        // Runs even while the screen is hidden, so the energy label stays current at all times.
        tilinum.text = GameManager.strength + "/" + GameManager.strengthMax;
        if (!p_win.enabled)
        {
            return;

        }
        // Keeps decreasing after the delay ends, which is harmless because only the test for
        // reaching zero matters.
        winDely -= Time.deltaTime;

        if (winDely <= 0 && st == 0)
        {

            // endsec rises from 0 to 1 at one unit per second, driving both the score count-up and
            // the moves count-down.
            endsec = Mathf.MoveTowards(endsec, 1, Time.deltaTime);
            // Worked example: with a score of 1200 and endsec at 0.25, the label shows 300, and 8
            // moves show (int)6.0 = 6. At endsec 1 the product is exactly the score, which lets
            // the equality test below end the count.
            tempScore = (int)(GameManager.instance.score * endsec);
            tempSteps = (int)(JellysData.instance.gameSteps * (1 - endsec));
            switch (RankData.instance.gamemode)
            {
                case RankData.GameMode.TimeMode:
                case RankData.GameMode.BossMode:

                    // Time and boss modes count down remaining time instead of moves.
                    tempSteps = (int)(GameUi.instance.getBossTime() * (1 - endsec));
                    break;
            }

            // MoveTowards returns the target exactly once it is reached, so the equality test is
            // reliable. For example, 4 remaining moves give a 0.25-second interval, which is about
            // four effects over the one-second count.
            temp_addtime = Mathf.MoveTowards(temp_addtime, stepfx_addtime, Time.deltaTime);
            if (temp_addtime == stepfx_addtime)
            {
                temp_addtime = 0;
                addLastStepsFX(new Vector3(1.6f, 1.2f, 4.3f));
            }

            steps.text = "" + tempSteps;
            // The real score is read fresh each frame for the end-of-count comparison.
            int tempj = GameManager.instance.score;
            // The count ends when the shown score reaches the real score; st = 6 stops this block
            // from running again.
            if (tempScore == tempj)
            {
				// The tips object appears only after clearing the first level (index 0).
				if(RankData.rank==0)
				{
					tips.SetActive(true);
				}
				bg.SetActive(true);
                stepsk.SetActive(false);
                stepsk_name.SetActive(false);
                steps.enabled = false;

                //高分
                if (GameManager.rankHighScore[RankData.rank] < GameManager.instance.score)
                {
                    // The test is strictly greater, so equalling the best score writes nothing.
                    GameManager.rankHighScore[RankData.rank] = GameManager.instance.score;
					PlayerPrefs.SetInt("rankHighScore"+RankData.rank,
										GameManager.rankHighScore[RankData.rank]);
                }
                // The ranking panel is initialised before it is parented under Anchor. Its local
                // position and scale are then reset, as in addHeartFX_add.
                Transform t_ranking = (Transform)Instantiate(trans_ranking);
                Ranking tr = t_ranking.GetComponent<Ranking>();
                tr.init();
                t_ranking.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
                t_ranking.localPosition = new Vector3(0, 0, 0);
                t_ranking.localScale = new Vector3(1, 1, 1);
                // Setting st here ends the count-up. The offer checks below therefore run only
                // once per win.
                st = 6;


                 // Each bundle offer is shown at most once: its flag goes from -1 to 1 and is
                 // saved.
                 if (RankData.rank >= 40 && 
					GameManager.isopenwelfareb && 
					GameManager.gold<1000 && 
					GameManager.isPush_libao1 == -1)
                 {
                    // Offer 0 needs rank index 40 or higher, the welfare button open, fewer than
                    // 1000 gold and an offer flag still at -1.
                    PushUi.instance.toShow(0);
                    GameManager.isPush_libao1 = 1;
                    PlayerPrefs.SetInt("isPush_libao1", GameManager.isPush_libao1);
                }

                 // Offer 1 fires when the player holds fewer than 4 boosters of all kinds
                 // together.
                 int tempcout = GameManager.itemnum_lb +
                                  GameManager.itemnum_magic +
                                  GameManager.itemnum_flame + 
                                  GameManager.timeclocknum;
                // Offer 1 applies from rank index 100 onward, with the same welfare and one-time
                // flag rules as offer 0.
                if (RankData.rank >= 100 && 
					GameManager.isopenwelfareb &&
					tempcout < 4 &&
					GameManager.isPush_libao2 == -1)
                 {
                     PushUi.instance.toShow(1);
                     GameManager.isPush_libao2 = 1;
                     PlayerPrefs.SetInt("isPush_libao2", GameManager.isPush_libao2); 
                 }
            }
            // Written on every counting frame, including the final one where it equals the real
            // score.
            winScore.text = "" + tempScore;
        }
    }
}
