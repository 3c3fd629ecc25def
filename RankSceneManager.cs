/*
 * Builds and runs the stage-select screen, where scene prefabs sit on a wheel 45 degrees apart and
 * the player scrolls it by vertical drags with inertia. Start wires the HUD buttons and panels,
 * collects every normal and master stage button from the scenes, assigns stage ids in collection
 * order, and scrolls to the current stage. Each frame Update refreshes labels, drives the balloons
 * that can fly to the next stage and enter it, hides scenes outside the visible arc, and clamps
 * the scroll. Most actions first pass isCanClick, which fails while any overlay, panel, teaching
 * step or stage entry is active.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("MyGame/RankSceneManager")]
public class RankSceneManager : MonoBehaviour
{
	public static int[] connection_rsb = new int[]
	{
		0,
		0,
		1,
		0,
		0,
		0,
		0,
		1,
		0,
		0,
		0,
		0,
		1
	};

	/// <summary>
	/// Scene prefabs; entry m is placed at m * 45 degrees, and the order here sets both the scene
	/// index and the stage numbering.
	/// </summary>
	public Transform[] trans_rs;

	public enum rsbType
	{
		scene0_0,
		scene0_1,
		scene0_2,
		scene0_3,
		scene0_4,
		scene0_5,
		scene1_0,
		scene1_1,
		scene1_2,
		scene1_3,
		scene1_4,
		scene1_5,
		scene2_0,
		scene2_1,
		scene2_2,
		scene2_3,
		scene2_4,
		scene2_5,
		scene3_0,
		scene3_1,
		scene3_2,
		scene3_3,
		scene3_4,
		scene3_5,
		scene4_0,
		scene4_1,
		scene4_2,
		scene4_3,
		scene4_4,
		scene4_5
	}

	/// <summary>
	/// Set in Awake, so other scripts can reach this manager before its Start has run.
	/// </summary>
	public static RankSceneManager instance;

	/// <summary>
	/// Static, so it outlasts scene loads. When true at Start, the balloons fly toward the next
	/// stage and updateBalloons enters it on its own once they stop.
	/// </summary>
	public static bool isRankingGO;

	/// <summary>
	/// Set when a balloon flight is deferred by a teaching step; updateBalloons restarts the flight
	/// once clicks are allowed again.
	/// </summary>
	public static bool needWait;

	public Texture[] texture_rbSt;

	public Sprite[] texture_rbMark;

	public Sprite[] texture_rbline;

	public Transform trans_tiliFx;

	public Transform trans_notice;

	public Transform trans_tiliInB;

	public Transform trans_ach;

	public Transform trans_Balloons;

	private Achievement2 achui;

	private bool isClicked;

	private ArrayList rankSceneList_rs;

	private ArrayList rbList;

	private ArrayList rbmList;

	private UILabel tilinum;

	private UILabel tilitime;

	private UILabel goldnum;

	private GameObject tiliaddb;

	private GameObject itemshopb;

	private GameObject tilitimek;

	private GameObject welfareb;

	private GameObject[] libaob;

	private GameObject huodongb;

	private Light light;

	private float stopRotx;

	/// <summary>
	/// Ascending goal stages for the next panel; Start shows the first entry above the player's
	/// unbroken run of cleared stages.
	/// </summary>
	private int[] nextRank = new int[]
	{
		9,
		25,
		37,
		55,
		71,
		86
	};

	private GameObject huodong;

	private GameObject huodong_close;

	private GameObject huodong_buy;

	private UniversalScale us_huodong;

	private GameObject[] huodong_item = new GameObject[8];

	private GameObject nextb;

	private GameObject nextb_txt;

	private GameObject next;

	private GameObject next_close;

	private UniversalScale us_next;

	private GameObject[] nextb_ele = new GameObject[6];

	private GameObject[] next_ele = new GameObject[6];

	/// <summary>
	/// When true, Start makes the stage in Ranking state the current rank, and the balloons rest on
	/// that button.
	/// </summary>
	public static bool isFromMenu;

	private Balloons balloons;

	private float touchTime;

	private float disRotx;

	private float fastMoveSp;

	private bool isMoveRs;

	private bool isFastMove;

	/// <summary>
	/// Current scroll angle of the wheel. Update keeps it between -stopRotx and 0. It is static, so
	/// it keeps its value across scene loads until Start sets it again.
	/// </summary>
	public static float tempMoveX;

	private Rankbutton getEnterRb;

	private heartfx fx;

	private GameObject shopb;

	private Transform task;

	public Transform trans_task;

	private GameObject taskb;

	private UILabel taskbtext;

	private GameObject taskbtextbg;

	private GameObject itemupb;

	private UILabel itemupbtext;

	private GameObject achb;

	private UILabel achbtext;

	private GameObject achbtextbg;

	private int nextTeaching = -1;

	/// <summary>
	/// Negative, so dividing a distance by it gives a negative scroll angle in
	/// getRecommendedTempMoveX.
	/// </summary>
	private float arcLength = -0.143621f;

	private float angleOffset = 35f;

	private Vector3 originalPoint = new Vector3(0f, 0f, -9.14f);

	/// <summary>
	/// Shows a notice through Notice.toShow; it is parented under the 2D UI anchor so it draws with
	/// the rest of the HUD.
	/// </summary>
	public void addNotice(string s, float delay = 0f)
	{
		Transform noticeObj = UnityEngine.Object.Instantiate(this.trans_notice) as Transform;
		noticeObj.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		Notice notice = noticeObj.GetComponent<Notice>();
		notice.toShow(s, delay);
	}

	/// <summary>
	/// Same as addNotice but uses Notice.toShowWords.
	/// </summary>
	private void addNoticeWords(string s, float delay)
	{
		Transform noticeObj = UnityEngine.Object.Instantiate(this.trans_notice) as Transform;
		noticeObj.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		Notice notice = noticeObj.GetComponent<Notice>();
		notice.toShowWords(s, delay);
	}

	private void Awake()
	{
		RankSceneManager.instance = this;
	}

	private void Start()
	{
		// A pending tmpRank other than -1 replaces the stored rank before any button lookup uses
		// RankData.rank.
		if (RankData.tmpRank != -1)
		{
			RankData.rank = RankData.tmpRank;
		}
		this.next = GameObject.Find("UI Root (2D)/Camera/Anchor/next");
		this.nextb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/next");
		this.nextb_txt = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/next/nextLv");
		this.next_close = GameObject.Find("UI Root (2D)/Camera/Anchor/next/confirm");
		UIEventListener.Get(this.nextb).onClick = new UIEventListener.VoidDelegate(this.click_nextb);
		UIEventListener.Get(this.next_close).onClick = new UIEventListener.VoidDelegate(this.click_next_close);
		for (int i = 0; i < this.nextRank.Length; i++)
		{
			this.next_ele[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/next/ele" + i);
			this.nextb_ele[i] = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/next/ele" + i);
			this.next_ele[i].SetActive(false);
			this.nextb_ele[i].SetActive(false);
		}
		this.next.SetActive(false);
		this.nextb.SetActive(false);
		int clearedRun = 0;
		// Counts cleared stages from stage 0 up to the first gap. Example: stages 0 to 11 cleared
		// and 12 not gives clearedRun = 12, so the loop below picks 25, the first nextRank above
		// 12, and shows ele1. With 86 or more nothing is shown.
		while (clearedRun < GameManager.isRanked.Length && GameManager.isRanked[clearedRun])
		{
			clearedRun++;
		}
		for (int j = 0; j < this.nextRank.Length; j++)
		{
			if (clearedRun < this.nextRank[j])
			{
				this.next_ele[j].SetActive(true);
				this.nextb_ele[j].SetActive(true);
				// The next button itself only appears once the current max rank is above 2,
				// although the matching elements are turned on in both panels.
				if (RankData.instance.getCurrentMaxRank() > 2)
				{
					this.nextb.SetActive(true);
				}
				// Writes the goal stage number into the button label.
				this.nextb_txt.GetComponent<UILabel>().text = "第" + this.nextRank[j] + "关";
				break;
			}
		}
		this.tilinum = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/tilinum").GetComponent<UILabel>();
		this.tilitime = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/tilitime").GetComponent<UILabel>();
		this.tilitime.enabled = true;
		this.tilitimek = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/tilitimek");
		this.tilitimek.SetActive(true);
		this.goldnum = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/goldnum").GetComponent<UILabel>();
		this.itemupb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/itemupb");
		this.itemupbtext = this.itemupb.transform.Find("text").GetComponent<UILabel>();
		this.huodong = GameObject.Find("UI Root (2D)/Camera/Anchor/huodong");
		for (int k = 0; k < this.huodong_item.Length; k++)
		{
			this.huodong_item[k] = GameObject.Find("UI Root (2D)/Camera/Anchor/huodong/item" + k);
			this.huodong_item[k].SetActive(false);
		}
		this.huodong_close = GameObject.Find("UI Root (2D)/Camera/Anchor/huodong/close");
		UIEventListener.Get(this.huodong_close).onClick = new UIEventListener.VoidDelegate(this.click_close_huodong);
		this.huodong_buy = GameObject.Find("UI Root (2D)/Camera/Anchor/huodong/buy");
		UIEventListener.Get(this.huodong_buy).onClick = new UIEventListener.VoidDelegate(this.click_huodong_buy);
		this.huodong.SetActive(false);
		UIEventListener.Get(this.itemupb).onClick = new UIEventListener.VoidDelegate(this.clickitemupb);
		// openFunctionSt values: 0 keeps the button hidden, 1 marks it "new", and 2 shows a count
		// or nothing.
		if (GameManager.openFunctionSt[2] == 1)
		{
			this.setNewItemupb("new");
		}
		else if (GameManager.openFunctionSt[2] == 2)
		{
			this.setNewItemupb(string.Empty);
		}
		this.itemupb.SetActive(false);
		if (GameManager.openFunctionSt[2] >= 1)
		{
			this.itemupb.SetActive(true);
		}
		this.achb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/achb");
		this.achbtext = this.achb.transform.Find("text").GetComponent<UILabel>();
		this.achbtextbg = this.achb.transform.Find("bg").gameObject;
		UIEventListener.Get(this.achb).onClick = new UIEventListener.VoidDelegate(this.clickachb);
		if (GameManager.openFunctionSt[0] == 1)
		{
			this.setNewAchb("new");
		}
		else if (GameManager.openFunctionSt[0] == 2)
		{
			// A positive reward count is shown on the badge; zero clears it.
			int rewardNum = Achievement2.isHaveAchReward();
			if (rewardNum > 0)
			{
				this.setNewAchb(string.Empty + rewardNum);
			}
			else
			{
				this.setNewAchb(string.Empty);
			}
		}
		this.achb.SetActive(false);
		if (GameManager.strength < GameManager.strengthMax)
		{
			// Teaching step 32 is requested whenever strength is below its maximum on entering the
			// screen.
			newTeaching.instance.showTeaching(32);
		}
		if (GameManager.openFunctionSt[0] >= 1)
		{
			this.achb.SetActive(true);
		}
		this.shopb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/goldaddb");
		UIEventListener.Get(this.shopb).onClick = new UIEventListener.VoidDelegate(this.clickshopb);
		this.taskb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/taskb");
		this.taskbtext = this.taskb.transform.Find("text").GetComponent<UILabel>();
		this.taskbtextbg = this.taskb.transform.Find("bg").gameObject;
		UIEventListener.Get(this.taskb).onClick = new UIEventListener.VoidDelegate(this.click_taskb);
		if (GameManager.openFunctionSt[1] == 1)
		{
			this.setNewTaskb("new");
		}
		else if (GameManager.openFunctionSt[1] == 2)
		{
			int completeNum = Task.getCompleteTaskNum();
			if (completeNum > 0)
			{
				this.setNewTaskb(string.Empty + completeNum);
			}
			else
			{
				this.setNewTaskb(string.Empty);
			}
		}
		this.taskb.SetActive(false);
		if (GameManager.openFunctionSt[1] >= 1)
		{
			this.taskb.SetActive(true);
		}
		this.itemshopb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/itemshopb");
		UIEventListener.Get(this.itemshopb).onClick = new UIEventListener.VoidDelegate(this.click_itemshopb);
		this.huodongb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/huodong");
		UIEventListener.Get(this.huodongb).onClick = new UIEventListener.VoidDelegate(this.click_huodongb);
		this.welfareb = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/welfareb");
		UIEventListener.Get(this.welfareb).onClick = new UIEventListener.VoidDelegate(this.click_welfareb);
		this.welfareb.SetActive(false);
		// Only one slot exists, so click_libaob0 is the only one wired here.
		this.libaob = new GameObject[1];
		for (int l = 0; l < this.libaob.Length; l++)
		{
			this.libaob[l] = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel2/libaob" + l);
			this.libaob[l].SetActive(false);
		}
		UIEventListener.Get(this.libaob[0]).onClick = new UIEventListener.VoidDelegate(this.click_libaob0);
		// The welfare button shows only while the reward is unclaimed, the feature is open and
		// receiveWelfarenum is not negative.
		if (!GameManager.isReceiveWelfare && GameManager.isopenwelfareb && GameManager.receiveWelfarenum >= 0)
		{
			this.welfareb.SetActive(true);
		}
		Debug.Log("GameManager.exhaustion_num===" + GameManager.exhaustion_num);
		// With the welfare feature closed, libaob0 appears after exhaustion_num reaches 5.
		if (!GameManager.isopenwelfareb && GameManager.exhaustion_num >= 5)
		{
			this.libaob[0].SetActive(true);
		}
		this.light = GameObject.Find("Directional light").GetComponent<Light>();
		this.setShadow();
		this.rankSceneList_rs = new ArrayList();
		this.rbList = new ArrayList();
		this.rbmList = new ArrayList();
		int[] sceneUnlockRank = new int[]
		{
			-1,
			-1,
			-1,
			11,
			15,
			18,
			19,
			24,
			29,
			34,
			37,
			42,
			46,
			48,
			52,
			58,
			59,
			62,
			68,
			72,
			75,
			79,
			83,
			87,
			91,
			94
		};
		// Default when no listed stage is cleared: scenes 0 to 3 stay visible.
		int maxSceneId = 3;
		for (int m = 0; m < this.trans_rs.Length; m++)
		{
			this.addRankSceneb(m, m * 45f);
		}
		int masterIndex = 0;
		// Walks the scenes in order. Master buttons get ids 1000 and up so they never clash with
		// normal ids, which start at 0, and masterRankMark is indexed in the same scene order.
		for (int n = 0; n < this.rankSceneList_rs.Count; n++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[n];
			Transform masterButton = rankScene.transform.Find("RankButton_m");
			if (masterButton != null)
			{
				Rankbutton masterRb = masterButton.GetComponent<Rankbutton>();
				// rbInRsId records the scene index, which getRecommendedTempMoveX turns into
				// 45-degree steps of scroll.
				masterRb.rbInRsId = n;
				masterRb.setRankID(1000 + masterIndex);
				masterRb.setRb(Rankbutton.rankButtonType.Masters, Rankbutton.State.Ranking);
				masterRb.gameObject.SetActive(false);
				if (GameManager.masterRankMark[masterIndex] > 0)
				{
					masterRb.gameObject.SetActive(true);
					masterRb.toShowAniButton();
				}
				masterIndex++;
				this.rbmList.Add(masterRb);
			}
			// Buttons are found by the names RankButton0 to RankButton(buttonNum - 1), so their
			// order inside a scene fixes their stage ids.
			for (int buttonIndex = 0; buttonIndex < rankScene.buttonNum; buttonIndex++)
			{
				GameObject button = rankScene.transform.Find("RankButton" + buttonIndex).gameObject;
				if (button != null)
				{
					Rankbutton rankbutton = button.GetComponent<Rankbutton>();
					rankbutton.rbInRsId = n;
					this.rbList.Add(rankbutton);
				}
			}
		}
		int rbInRsId = 0;
		// Each entry is a stage index, and entry k stands for scene k + 3; -1 entries are skipped.
		// The last cleared entry wins, so maxSceneId ends as the highest scene reached. With nothing
		// cleared it stays 3, which leaves scenes 0 to 3 visible.
		for (int k = 0; k < sceneUnlockRank.Length; k++)
		{
			if (sceneUnlockRank[k] != -1 && GameManager.isRanked[sceneUnlockRank[k]])
			{
				maxSceneId = k + 3;
			}
		}
		// Keeps maxSceneId a valid scene index when sceneUnlockRank has more entries than there are
		// scenes.
		maxSceneId = ((maxSceneId <= this.rankSceneList_rs.Count - 1) ? maxSceneId : (this.rankSceneList_rs.Count - 1));
		// Normal buttons are numbered in collection order, scene by scene, and rankbuttons_st must
		// use the same order. If several buttons are in Ranking state, the last one decides rbInRsId
		// and, when arriving from the menu, RankData.rank.
		for (int rankId = 0; rankId < this.rbList.Count; rankId++)
		{
			Rankbutton rankbutton = (Rankbutton)this.rbList[rankId];
			rankbutton.setRankID(rankId);
			rankbutton.setRb(Rankbutton.rankButtonType.Normal, GameManager.rankbuttons_st[rankId]);
			if (rankbutton.m_state == Rankbutton.State.Ranking)
			{
				if (RankSceneManager.isFromMenu)
				{
					RankData.rank = rankId;
				}
				rbInRsId = rankbutton.rbInRsId;
			}
		}
		Debug.Log("rbInRsId==" + rbInRsId);
		// Every scene up to maxSceneId is made visible.
		for (int sceneId = 0; sceneId < maxSceneId + 1; sceneId++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[sceneId];
			rankScene.setCanSee(true);
		}
		RankScene maxScene = (RankScene)this.rankSceneList_rs[(maxSceneId <= this.rankSceneList_rs.Count - 1) ? maxSceneId : (this.rankSceneList_rs.Count - 1)];
		// The angle of the last scene less 10 degrees. Example: 30 prefabs give 29 * 45 - 10 =
		// 1295, so the scroll can reach -1295.
		float lastSceneRotX = (this.trans_rs.Length - 1) * 45f - 10f;
		if (maxScene.tempMoveRotX >= lastSceneRotX)
		{
			this.stopRotx = lastSceneRotX;
		}
		else
		{
			// When the highest reached scene lies before the last one, it is set not visible.
			maxScene.setCanSee(false);
			this.stopRotx = maxScene.tempMoveRotX - 45f;
		}
		// The scroll limit that Update applies is the last scene's angle.
		this.stopRotx = lastSceneRotX;
		// Starts the wheel on the current stage; the computed angle is replaced by -135 when
		// showTeaching(0) returns false.
		RankSceneManager.tempMoveX = this.getRecommendedTempMoveX();
		Debug.Log("tempMoveX===" + RankSceneManager.tempMoveX);
		if (!newTeaching.instance.showTeaching(0))
		{
			RankSceneManager.tempMoveX = -135f;
		}
		Debug.Log("RankData.masterRank===" + RankData.masterRank);
		// Until stage 100 is cleared the limit is 1476 degrees instead.
		if (!GameManager.isRanked[100])
		{
			this.stopRotx = 1476f;
		}
		// Scenes were built at their base angles, so tempMoveX is applied once here as a delta to
		// bring the current stage into view.
		this.rankSceneMove(RankSceneManager.tempMoveX);
		this.moveBalloons();
		// The event button appears only when qdday is above 1. Its panel opens by itself for a
		// valid event, but not during teaching or when returning to move on after a stage.
		if (GameManager.qdday > 1)
		{
			this.huodongb.SetActive(true);
			if (GameManager.huodong_valid == 1)
			{
				this.huodong_item[GameManager.today_huodong].SetActive(true);
				if (!newTeaching.instance.isTeaching() && !RankSceneManager.isRankingGO)
				{
					this.huodong.SetActive(true);
					this.us_huodong = new UniversalScale(this.huodong.transform, 1.2f, 0f, 1.52f, 1.7f, 5f);
				}
			}
		}
		else
		{
			this.huodongb.SetActive(false);
		}
	}

	/// <summary>
	/// Picks the balloons' start and target. From the menu, or in the plain case, both are the
	/// current stage button. After a stage, the target is the next button when RankData.rank is
	/// below the current max rank, else the current one. Example: rank 4 with max 6 targets
	/// rbList[5].
	/// </summary>
	private void moveBalloons()
	{
		if (RankSceneManager.isFromMenu)
		{
			Rankbutton rankbutton = (Rankbutton)this.rbList[RankData.rank];
			this.moveBalloons(rankbutton.transform.position, rankbutton.gameObject);
			return;
		}
		// The last stage has no next button, so it falls to the plain case.
		if (RankSceneManager.isRankingGO && RankData.rank < this.rbList.Count - 1)
		{
			Rankbutton targetRb = null;
			// During teaching the flight is deferred: isRankingGO is cleared and needWait set, and
			// the balloons rest on the current button until updateBalloons resumes them.
			if (newTeaching.instance.isTeaching())
			{
				RankSceneManager.isRankingGO = false;
				RankSceneManager.needWait = true;
				targetRb = (Rankbutton)this.rbList[RankData.rank];
				this.moveBalloons(targetRb.transform.position, targetRb.gameObject);
				return;
			}
			if (targetRb == null)
			{
				if (RankData.rank < RankData.instance.getCurrentMaxRank())
				{
					targetRb = (Rankbutton)this.rbList[RankData.rank + 1];
				}
				else
				{
					targetRb = (Rankbutton)this.rbList[RankData.rank];
				}
			}
			Rankbutton currentRb = (Rankbutton)this.rbList[RankData.rank];
			this.moveBalloons(currentRb.transform.position, targetRb.gameObject);
			return;
		}
		else
		{
			Rankbutton rankbutton = (Rankbutton)this.rbList[RankData.rank];
			this.moveBalloons(rankbutton.transform.position, rankbutton.gameObject);
			return;
		}
	}

	/// <summary>
	/// Destroys any previous balloons first, so at most one balloon object exists, then starts a
	/// 1.5-unit move from pos toward target.
	/// </summary>
	private void moveBalloons(Vector3 pos, GameObject target)
	{
		if (this.balloons != null)
		{
			UnityEngine.Object.Destroy(this.balloons.gameObject);
		}
		Transform balloonsObj = UnityEngine.Object.Instantiate(this.trans_Balloons) as Transform;
		this.balloons = balloonsObj.GetComponent<Balloons>();
		this.balloons.toMove(pos, target, 1.5f);
	}

	/// <summary>
	/// Waits for isCanClick before acting on a pending teaching step or on a deferred flight, so
	/// neither shows over an open panel.
	/// </summary>
	private void updateBalloons()
	{
		if (this.nextTeaching != -1 && this.isCanClick())
		{
			Debug.Log("nextTeaching===" + this.nextTeaching);
			newTeaching.instance.showTeaching(this.nextTeaching);
			this.nextTeaching = -1;
		}
		if (RankSceneManager.needWait && this.isCanClick())
		{
			RankSceneManager.needWait = false;
			RankSceneManager.isRankingGO = true;
			this.moveBalloons();
		}
		if (this.balloons != null)
		{
			this.balloons.updateBalloons();
			// Once the balloons stop and nothing blocks clicks, the stage is entered
			// automatically. isRankingGO is cleared first, so this runs only once.
			if (RankSceneManager.isRankingGO && this.balloons.isStop() && this.isCanClick())
			{
				Rankbutton rankbutton = null;
				if (rankbutton == null)
				{
					if (RankData.rank < RankData.instance.getCurrentMaxRank())
					{
						rankbutton = (Rankbutton)this.rbList[RankData.rank + 1];
					}
					else
					{
						rankbutton = (Rankbutton)this.rbList[RankData.rank];
					}
				}
				RankSceneManager.isRankingGO = false;
				this.toEnterGame(rankbutton);
			}
		}
	}

	/// <summary>
	/// With no balloons at all, touch scrolling is allowed.
	/// </summary>
	private bool isBalloonsStop()
	{
		return this.balloons == null || this.balloons.isStop();
	}

	private void getRankedB_in_rs(int id)
	{
		Debug.Log("id===" + id);
		// One scene step is 45 degrees, so scene 3 gives -135.
		RankSceneManager.tempMoveX = -(id * 45f);
		Debug.Log("tempMoveX===" + RankSceneManager.tempMoveX);
	}

	/// <summary>
	/// "new" or an empty string hides the badge background while still writing the text. Any other
	/// text, such as a count, shows the background with plain white text.
	/// </summary>
	public void setNewAchb(string text)
	{
		this.achbtextbg.SetActive(true);
		if (text.CompareTo("new") == 0 || text.CompareTo(string.Empty) == 0)
		{
			this.achbtextbg.SetActive(false);
		}
		else
		{
			this.achbtext.effectStyle = UILabel.Effect.None;
			this.achbtext.color = Color.white;
		}
		this.achbtext.text = text;
	}

	/// <summary>
	/// Same badge rules as setNewAchb, applied to the task button.
	/// </summary>
	public void setNewTaskb(string text)
	{
		this.taskbtextbg.SetActive(true);
		if (text.CompareTo("new") == 0 || text.CompareTo(string.Empty) == 0)
		{
			this.taskbtextbg.SetActive(false);
		}
		else
		{
			this.taskbtext.effectStyle = UILabel.Effect.None;
			this.taskbtext.color = Color.white;
		}
		this.taskbtext.text = text;
	}

	public void setNewItemupb(string text)
	{
		this.itemupbtext.text = text;
	}

	/// <summary>
	/// The welfare button and libaob0 are shown in turn, never together.
	/// </summary>
	public void setWelfarebShow()
	{
		this.welfareb.SetActive(true);
		this.libaob[0].SetActive(false);
	}

	public void setlibaob0Show()
	{
		this.welfareb.SetActive(false);
		this.libaob[0].SetActive(true);
	}

	public void setShadow()
	{
		// effSwitch on gives soft shadows; off turns shadows off.
		this.light.shadows = ((!GameManager.effSwitch) ? LightShadows.None : LightShadows.Soft);
	}

	/// <summary>
	/// Hides the refill timer at full strength and shows it below full. activeSelf is checked so
	/// the state only changes when it needs to.
	/// </summary>
	private void setTiliNoShow()
	{
		if (GameManager.strength >= GameManager.strengthMax)
		{
			if (this.tilitimek.activeSelf)
			{
				this.tilitime.enabled = false;
				this.tilitimek.SetActive(false);
			}
		}
		else if (!this.tilitimek.activeSelf)
		{
			this.tilitime.enabled = true;
			this.tilitimek.SetActive(true);
		}
	}

	private void addRankScene(int i, float rotateX)
	{
	}

	/// <summary>
	/// A missing prefab slot is skipped, so the scene list can be shorter than trans_rs and later
	/// indices shift.
	/// </summary>
	private void addRankSceneb(int i, float rotateX)
	{
		Transform prefab = this.trans_rs[i];
		if (prefab != null)
		{
			Transform rankSceneObj = UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as Transform;
			RankScene rankScene = rankSceneObj.GetComponent<RankScene>();
			rankScene.init();
			rankScene.init(rotateX);
			this.rankSceneList_rs.Add(rankScene);
			// Scenes more than 90 degrees around start hidden; Update takes over visibility from
			// the first frame.
			if (rankScene.tempMoveRotX > 90f)
			{
				rankScene.setShow(false);
			}
		}
	}

	/// <summary>
	/// Order each frame: panel scale animations, labels, balloons, scene visibility, input, then
	/// inertia and clamping.
	/// </summary>
	private void Update()
	{
		ScriptForPushSDK.Instance.Update();
		if (this.us_next != null)
		{
			this.us_next.upDateScale();
			if (this.us_next.isLeaveOver())
			{
				this.next.SetActive(false);
			}
		}
		if (this.us_huodong != null)
		{
			this.us_huodong.upDateScale();
			if (this.us_huodong.isLeaveOver())
			{
				this.huodong.SetActive(false);
			}
		}
		this.updateUiLabel();
		this.updateBalloons();
		for (int i = 0; i < this.rankSceneList_rs.Count; i++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[i];
			// Only scenes between -90 and 180 degrees are shown.
			if (rankScene.tempMoveRotX < -90f || rankScene.tempMoveRotX > 180f)
			{
				rankScene.setShow(false);
			}
			else
			{
				rankScene.setShow(true);
			}
		}
		bool isSceneOneShown = false;
		for (int j = 0; j < this.rankSceneList_rs.Count; j++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[j];
			if (rankScene.id == 1 && rankScene.isShow())
			{
				isSceneOneShown = true;
			}
		}
		// AroundMove is hidden whenever no shown scene has id 1.
		if (!isSceneOneShown)
		{
			AroundMove.instance.toNoShow();
		}
		if (this.isCanClick())
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Loading.instance.toShow();
				Application.LoadLevelAsync("mainmenu");
			}
			this.touchMoveRankScene();
		}
		// Drag speed decays toward 0 at 10 degrees per second. Example: 5 falls to 4 after 0.1 s.
		// It is added to tempMoveX and applied to the scenes so both stay in step.
		this.fastMoveSp = Mathf.MoveTowards(this.fastMoveSp, 0f, 10f * Time.deltaTime);
		RankSceneManager.tempMoveX += this.fastMoveSp;
		this.rankSceneMove(this.fastMoveSp);
		if (this.fastMoveSp != 0f)
		{
			AroundMove.instance.toUpdateMove();
		}
		// Past either end, the scenes are moved back by the overshoot. Example: stopRotx 1295 and
		// tempMoveX -1300 move them by 5 and set tempMoveX to -1295.
		if (RankSceneManager.tempMoveX > 0f)
		{
			this.rankSceneMove(-RankSceneManager.tempMoveX);
			RankSceneManager.tempMoveX = 0f;
		}
		else if (RankSceneManager.tempMoveX < -this.stopRotx)
		{
			this.rankSceneMove(-(RankSceneManager.tempMoveX - -this.stopRotx));
			RankSceneManager.tempMoveX = -this.stopRotx;
		}
	}

	/// <summary>
	/// Reads only the first touch, and only while the balloons are stopped.
	/// </summary>
	public void touchMoveRankScene()
	{
		if (Input.touchCount <= 0)
		{
			return;
		}
		if (!this.isBalloonsStop())
		{
			return;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Began)
		{
			this.disRotx = Input.GetTouch(0).deltaPosition.y;
		}
		if (Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			float dy = Input.GetTouch(0).deltaPosition.y;
			// One quarter of the frame's vertical drag becomes the scroll speed. Movement past 1
			// pixel marks the touch as a drag, so its release does not count as a tap.
			this.fastMoveSp = dy / 4f;
			if (dy > 1f || dy < -1f)
			{
				this.isMoveRs = true;
			}
		}
		if (Input.GetTouch(0).phase == TouchPhase.Ended)
		{
			if (this.isMoveRs)
			{
				this.isMoveRs = false;
			}
			else
			{
				// A tap is ignored during teaching step 0.
				if (newTeaching.instance.isTeaching(0))
				{
					return;
				}
				this.toTouchEnterGame();
			}
		}
	}

	/// <summary>
	/// Raycasts 25 units into the scene from the pointer. The first hit tagged rankbutton decides,
	/// and the loop stops there even when that button cannot be clicked.
	/// </summary>
	public void toTouchEnterGame()
	{
		Vector3 mousePosition = Input.mousePosition;
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray, 25f);
		for (int i = 0; i < hits.Length; i++)
		{
			RaycastHit raycastHit = hits[i];
			if (raycastHit.transform.gameObject.CompareTag("rankbutton"))
			{
				Rankbutton component = raycastHit.transform.GetComponent<Rankbutton>();
				// A boss-locked stage opens the lock panel instead of entering.
				if (component.m_state == Rankbutton.State.BossLocked)
				{
					Debug.Log("++++++++++++++++++++++++++++");
					RankLockUi.instance.toShow();
					return;
				}
				if (component.isCanClickRank())
				{
					this.getEnterRb = component;
					// With strength left the stage starts now; with none, a prompt offers a refill
					// for 600 gold, or a different prompt when gold is under 600.
					if (GameManager.strength > 0)
					{
						this.toEnterGame();
					}
					else if (GameManager.gold >= 600)
					{
						Taskinshop.instance.toShow("补满体力需要600金币，是否购买？", 4);
					}
					else
					{
						Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "addtilitogame", 600, true);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Relies on getEnterRb set by toTouchEnterGame. isClicked is never set back to false in this
	/// class, so every later isCanClick check fails for the rest of this component's life.
	/// </summary>
	public void toEnterGame()
	{
		this.isClicked = true;
		this.getEnterRb.clickb();
		GameManager.downStrength();
		Transform fxObj = UnityEngine.Object.Instantiate(this.trans_tiliFx) as Transform;
		this.fx = fxObj.GetComponent<heartfx>();
		this.fx.init(this.getEnterRb.transform.position);
		newTeaching.instance.destroyTeaching();
	}

	/// <summary>
	/// Same as the other overload but for a given button, as used by the automatic balloon entry.
	/// </summary>
	public void toEnterGame(Rankbutton rb)
	{
		this.isClicked = true;
		rb.clickb();
		GameManager.downStrength();
		Transform fxObj = UnityEngine.Object.Instantiate(this.trans_tiliFx) as Transform;
		this.fx = fxObj.GetComponent<heartfx>();
		this.fx.init(rb.transform.position);
		newTeaching.instance.destroyTeaching();
	}

	/// <summary>
	/// Adds the same angle delta to every scene so they turn together.
	/// </summary>
	public void rankSceneMove(float sp)
	{
		for (int i = 0; i < this.rankSceneList_rs.Count; i++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[i];
			rankScene.toMove(sp);
		}
	}

	private void resRankSceneRot()
	{
		for (int i = 0; i < this.rankSceneList_rs.Count; i++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[i];
			rankScene.reset();
		}
	}

	/// <summary>
	/// Returns the first scene with the given id, or null when none matches.
	/// </summary>
	private RankScene getListRs(int id)
	{
		for (int i = 0; i < this.rankSceneList_rs.Count; i++)
		{
			RankScene rankScene = (RankScene)this.rankSceneList_rs[i];
			if (rankScene.id == id)
			{
				return rankScene;
			}
		}
		return null;
	}

	private void click_libaob0(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		WinPushUi.instance.toShow();
	}

	private void click_libaob1(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
	}

	private void click_libaob2(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		PushUi.instance.toShow(1);
	}

	private void click_welfareb(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		// Grants 200 gold once and stores the claimed flag as the bool's string form.
		GameManager.addGold(200);
		this.addNotice("金币x200", 0f);
		this.welfareb.SetActive(false);
		GameManager.isReceiveWelfare = true;
		PlayerPrefs.SetString("isReceiveWelfare", GameManager.isReceiveWelfare.ToString());
	}

	private void clickshopb(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		GameShop.instance.toShow();
	}

	private void click_taskb(GameObject g)
	{
		// Also allowed during teaching step 0x38. Setting task makes isCanClick fail until the
		// task panel object is destroyed.
		if (this.isCanClick() || newTeaching.instance.isTeaching(0x38))
		{
			this.task = (UnityEngine.Object.Instantiate(this.trans_task) as Transform);
			this.task.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
			this.task.localPosition = new Vector3(0f, 0f, 0f);
			this.task.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public void click_taskb2()
	{
		this.task = (UnityEngine.Object.Instantiate(this.trans_task) as Transform);
		this.task.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		this.task.localPosition = new Vector3(0f, 0f, 0f);
		this.task.localScale = new Vector3(1f, 1f, 1f);
	}

	private void click_huodongb(GameObject g)
	{
		if (this.isCanClick())
		{
			this.huodong_item[GameManager.today_huodong].SetActive(true);
			this.huodong.SetActive(true);
			this.us_huodong = new UniversalScale(this.huodong.transform, 1.2f, 0f, 1.52f, 1.7f, 5f);
		}
	}

	private void click_itemshopb(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		ItemShop.instance.toShow();
	}

	private void click_nextb(GameObject g)
	{
		if (this.isCanClick())
		{
			this.next.SetActive(true);
			this.us_next = new UniversalScale(this.next.transform, 1.2f, 0f, 1.52f, 1.7f, 5f);
		}
	}

	/// <summary>
	/// Expects us_next from click_nextb; Update hides the panel when the leave animation ends.
	/// </summary>
	private void click_next_close(GameObject g)
	{
		this.us_next.toLeave();
	}

	private void click_close_huodong(GameObject g)
	{
		this.us_huodong.toLeave();
	}

	/// <summary>
	/// Event items 1 and 2 cost 1000 gold for 5 itemnum_lb and 1200 for 8 itemnum_flame. Gold and
	/// item counts are saved at once, and updateHuodong stops the offer. Without enough gold, a
	/// prompt is opened with the price and "buy_huodong".
	/// </summary>
	public void huodongbuy()
	{
		switch (GameManager.today_huodong)
		{
		case 1:
			if (GameManager.gold >= 1000L)
			{
				GameManager.gold -= 1000;
				PlayerPrefs.SetInt("gold", GameManager.gold);
				GameManager.itemnum_lb += 5;
				PlayerPrefs.SetInt("itemnum_lb", GameManager.itemnum_lb);
				this.addNotice("破坏弹x5", 0f);
				this.updateHuodong();
			}
			else
			{
				Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "buy_huodong", 1000, true);
			}
			break;
		case 2:
			if (GameManager.gold >= 1200L)
			{
				GameManager.gold -= 1200;
				PlayerPrefs.SetInt("gold", GameManager.gold);
				GameManager.itemnum_flame += 8;
				PlayerPrefs.SetInt("itemnum_flame", GameManager.itemnum_flame);
				this.addNotice("火焰果x8", 0f);
				this.updateHuodong();
			}
			else
			{
				Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "buy_huodong", 1200, true);
			}
			break;
		}
	}

	/// <summary>
	/// Closes the panel, then handles today's item: 1 and 2 use gold as in huodongbuy, and the
	/// other items call pay with a product code.
	/// </summary>
	private void click_huodong_buy(GameObject g)
	{
		this.us_huodong.toLeave();
		switch (GameManager.today_huodong)
		{
		case 0:
			ScriptForEgame.Instance.pay("spc_0", string.Empty, string.Empty);
			break;
		case 1:
			if (GameManager.gold >= 1000L)
			{
				GameManager.gold -= 1000;
				PlayerPrefs.SetInt("gold", GameManager.gold);
				GameManager.itemnum_lb += 5;
				PlayerPrefs.SetInt("itemnum_lb", GameManager.itemnum_lb);
				this.addNotice("破坏弹x5", 0f);
				this.updateHuodong();
			}
			else
			{
				Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "buy_huodong", 1000, true);
			}
			break;
		case 2:
			if (GameManager.gold >= 1200L)
			{
				GameManager.gold -= 1200;
				PlayerPrefs.SetInt("gold", GameManager.gold);
				GameManager.itemnum_flame += 8;
				PlayerPrefs.SetInt("itemnum_flame", GameManager.itemnum_flame);
				this.addNotice("火焰果x8", 0f);
				this.updateHuodong();
			}
			else
			{
				Taskinshop.instance.toShow("补满体力需要600金币，当前金币不足，是否购买19元超值包获取2400金币？", "buy_huodong", 1200, true);
			}
			break;
		case 3:
			ScriptForEgame.Instance.pay("spc_1", string.Empty, string.Empty);
			break;
		case 4:
			ScriptForEgame.Instance.pay("spc_2", string.Empty, string.Empty);
			break;
		case 5:
			ScriptForEgame.Instance.pay("spc_3", string.Empty, string.Empty);
			break;
		case 6:
			ScriptForEgame.Instance.pay("spc_4", string.Empty, string.Empty);
			break;
		case 7:
			ScriptForEgame.Instance.pay("spc_5", string.Empty, string.Empty);
			break;
		}
	}

	/// <summary>
	/// Clears and saves huodong_valid, so Start no longer opens the event panel by itself.
	/// </summary>
	public void updateHuodong()
	{
		GameManager.huodong_valid = 0;
		PlayerPrefs.SetInt("huodong_valid", GameManager.huodong_valid);
	}

	private void clickitemupb(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		// The first open moves the item-up feature from state 1 to 2, which clears its "new" label
		// and saves the new state.
		if (GameManager.openFunctionSt[2] == 1)
		{
			GameManager.openFunctionSt[2] = 2;
			this.setNewItemupb(string.Empty);
			PlayerPrefs.SetInt("openFunctionSt2", GameManager.openFunctionSt[2]);
		}
		Itemup.instance.toShow();
	}

	private void clickachb(GameObject g)
	{
		if (!this.isCanClick())
		{
			return;
		}
		this.toClickAchb();
	}

	public void toClickAchb()
	{
		Transform achObj = UnityEngine.Object.Instantiate(this.trans_ach) as Transform;
		achObj.parent = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		achObj.localPosition = Vector3.zero;
		this.achui = achObj.GetComponent<Achievement2>();
	}

	/// <summary>
	/// True only when no panel or overlay is shown, no teaching runs, task, achui and fx are all
	/// null, and no stage has been entered.
	/// </summary>
	private bool isCanClick()
	{
		return !this.next.activeSelf && !this.huodong.activeSelf && !GameShop.instance.isShow() && !(this.task != null) && !Loading.instance.isShow() && !Taskinshop.instance.isShow() && !ItemShop.instance.isShow() && !Itemup.instance.isShow() && !newTeaching.instance.isTeaching() && !RankLockUi.instance.isShow() && !(this.achui != null) && !(this.fx != null) && !this.isClicked && !WinPushUi.instance.isShow();
	}

	private void updateUiLabel()
	{
		// Minutes and seconds are joined without padding, so 4 and 5 show as 4:5.
		this.tilinum.text = string.Empty + GameManager.strength + "/" + GameManager.strengthMax;
		this.goldnum.text = string.Empty + GameManager.gold;
		this.tilitime.text = GameManager.tiliMin + ":" + GameManager.tiliSec;
		this.setTiliNoShow();
		GameManager.updateTiliTime();
	}

	/// <summary>
	/// Zeroing the x gap leaves only the y and z distance from originalPoint. Example: distance
	/// 1.43621 gives 1.43621 / -0.143621 = -10; rbInRsId 2 adds -90 and the offset adds 35, giving
	/// -65. Results above 0 are clamped to 0.
	/// </summary>
	private float getRecommendedTempMoveX()
	{
		Rankbutton rankbutton = (Rankbutton)this.rbList[RankData.rank];
		this.originalPoint.x = rankbutton.transform.localPosition.x;
		return Math.Min(Vector3.Distance(this.originalPoint, rankbutton.transform.localPosition) / this.arcLength - 45 * rankbutton.rbInRsId + this.angleOffset, 0f);
	}
}
