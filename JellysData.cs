/*
 * Holds the jelly grid for a shooting-and-matching board. It builds rows from the current level's
 * data into m_jellyList and lays out a matching set of snap slots in m_allPosition. It also
 * scrolls both forward, brings in new rows, resolves colour matches and special-jelly chains, and
 * drops groups that lose their anchor. The static instance is set in Awake, and initJellysData
 * must run before updateJellysData, which is the per-frame entry point. updateJellysData prunes
 * dead entries, scrolls, spreads rot, checks for a loss and clears pending matches ring by ring.
 * saveLastJellyList and backJellyList copy this shared state out and back for a single undo.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class JellysData : MonoBehaviour
{
	/// <summary>
	/// Y coordinate given to every slot and every placed jelly, so all resting jellies share one
	/// board plane.
	/// </summary>
	public float m_height;
	/// <summary>
	/// Column spacing along x; odd rows are shifted right by half of it, which gives the staggered
	/// layout.
	/// </summary>
	public float h_interval = 0.3f;
	/// <summary>
	/// Row spacing along z; minDis, the adjacency radius used almost everywhere, is derived from
	/// this value alone.
	/// </summary>
	public float v_interval = 0.6f;
	/// <summary>
	/// X of column 0 in an even row, before the slide-in offset move_h_instance is added.
	/// </summary>
	public float h_pos = -3.08f;
	/// <summary>
	/// Z of data row 0 before moveInstance, v_moves and move_v_instance are added.
	/// </summary>
	private float v_pos = -4.5f;

	/// <summary>
	/// Effect prefab that addFX_Eliminate spawns 0.3 above a cleared jelly.
	/// </summary>
	public Transform m_FX_Eliminate;
	/// <summary>
	/// Every live jelly on the board; entries can read as null after Destroy until UpdateJellyList
	/// prunes them, which is why many loops test for null.
	/// </summary>
	[HideInInspector]
	public ArrayList m_jellyList;
	//蛇虫
	public Transform m_snailprefab;
	/// <summary>
	/// Set by addSnail when the level has a jungle element with a location; snailToMove forwards to
	/// it when present.
	/// </summary>
	private Snail m_snail;
	private ArrayList m_snailpositions;
	//============
	[HideInInspector]
	public ArrayList m_allPosition;
	/// <summary>
	/// Z of the top row that a shot can attach to; it starts at -4.5, moves with every scroll step
	/// and is saved and restored for undo.
	/// </summary>
	private float mountpoint_z = -4.5f;
	/// <summary>
	/// Set from the scene; a resting jelly at or past this z loses the game, slots beyond it are
	/// pruned and falling jellies past it are destroyed.
	/// </summary>
	public float loseLine;
	/// <summary>
	/// Assigned in Awake, so other scripts can reach the board from Start on.
	/// </summary>
	public static JellysData instance;

	//======================================================
	public string[,,] allRankJellys;
	/// <summary>
	/// Rebound speed for ReboundJellys; it starts at its end value of 2 and is reset to 2 by
	/// ToReboundJellys.
	/// </summary>
	private float r_sp = 2f;

	/// <summary>
	/// Seconds that isShootStayDely reports as still running.
	/// </summary>
	private float shootStayDely = 1.5f;

	/// <summary>
	/// Set by initAllCanStayPosition; most neighbour searches compare against minDis, often with a
	/// 0.2 margin.
	/// </summary>
	[HideInInspector]
	public float minDis;
	//=====================================================
	private int m_showh;
	/// <summary>
	/// Z offset that shifts row 0 back so the last data rows appear at the bottom of the screen;
	/// boss waves and time-mode loops rebase it.
	/// </summary>
	private float moveInstance;
	/// <summary>
	/// Current scroll goal, which eases toward target_target_movev; v_moves then creeps up to it in
	/// moveJelly.
	/// </summary>
	private float target_movev;
	/// <summary>
	/// Goal that target_movev eases toward; each completed row raises it by one row height.
	/// </summary>
	private float target_target_movev = 0.7f;
	/// <summary>
	/// Current scroll speed, picked from the tempsp table by how far forward the front jelly sits.
	/// </summary>
	private float targetmovesp = 0.04f;
	/// <summary>
	/// X offset added to a jungle row while it slides in from the left; back at 0 once the row is
	/// in place.
	/// </summary>
	private float move_h_instance;
	/// <summary>
	/// Z offset added to a snow or factory row while it waits to jump in; reset to 0 when the jump
	/// starts.
	/// </summary>
	private float move_v_instance;
	/// <summary>
	/// Total number of data rows in the level.
	/// </summary>
	private int maxlen_h;
	/// <summary>
	/// Total distance scrolled so far; added to every new row and slot so they line up with the
	/// already-moved grid.
	/// </summary>
	private float v_moves = 0;
	/// <summary>
	/// Steps left in step mode; it starts at the level's step count and each cleared star jelly
	/// adds its starStep.
	/// </summary>
	[HideInInspector]
	public int gameSteps;
	//步数模式需要的值
	[HideInInspector]
	public int ClearanceIndex;
	//冲关记录数目（桃子）
	[HideInInspector]
	public int rankingnum = 0;
	//更改颜色记录
	//*******************************************
	//粒子组件
	public Transform trans_FX_lb;
	/// <summary>
	/// Flame burst effect, spawned where a flame or bomb jelly explodes.
	/// </summary>
	public Transform trans_FX_FlameBoom;
	public Transform trans_FX_Wild;
	public Transform trans_FX_Rot;
	public Transform trans_FX_JellyBox;
	public Transform trans_FX_WildEn;
	public Transform trans_gamepoints;
	public Transform trans_downGold;
	/// <summary>
	/// Boss prefab instantiated once per boss level by addBossToScene.
	/// </summary>
	public Transform trans_boss;
	
	public Transform trans_FX_zs;
	public Transform trans_iceFX;
	public Transform trans_outzs;
	public Transform trans_flyzs;
	public Transform trans_impdiefx;
	public Transform trans_ujellydiefx;
	public Transform trans_fx_specialEliminate;
	public Transform trans_fx_starup;
	public Transform trans_fx_stardie;
	public Transform trans_iceclouds;
	public Transform trans_MonitorsDieFX;
	//基础音效
	private AudioSource m_audio;
	/// <summary>
	/// Played when rot spreads to a neighbouring jelly.
	/// </summary>
	public AudioClip a_rot;
	public AudioClip a_star;
	public AudioClip a_out1;
	public AudioClip a_goldup;
	public AudioClip a_addhauntedj;
	public AudioClip a_jellymorph;
	public AudioClip a_jellysilde;
	public AudioClip a_lastpush;
	public AudioClip a_hitwall;
	public AudioClip a_gamewin;

	/// <summary>
	/// Pairs a texture with a number; getStarNumTexture returns the first entry whose num matches.
	/// </summary>
	[System.Serializable]
	public class StarTexture
	{
		public Texture2D texture;
		public int num;
	}

	public StarTexture[] starTextures;

	/// <summary>
	/// Pairs a jelly type with an effect prefab; checkShootJellyAroundM_Jelly looks it up by M_
	/// type, so those types need entries here.
	/// </summary>
	[System.Serializable]
	public class DyeingTable
	{
		public Transform transDyeing;
		//染色炸弹预设体
		public Jelly.TYPE_ID dyeingType = Jelly.TYPE_ID.NULL;
		//果冻类型
	}

	/// <summary>
	/// Prefab table searched by FindJelly, either by type or by name; undo rebuilds by GameObject
	/// name, so each name must equal the saved clone name, such as "GoldJelly(Clone)".
	/// </summary>
	[System.Serializable]
	public class JellysTable
	{
		public Jelly.TYPE_ID m_jellyType = Jelly.TYPE_ID.NULL;
		//果冻类型
		public Transform jellyPrefab;
		//果冻预设体
		public string name;
		//果冻名称
	}

	//染色相关---------------------------------------------
	public DyeingTable[] m_DyeingTables;
	//================================
	public JellysTable[] m_allJelly;

	//*************以下与果冻游戏模式无关*******************
	//-----------鬼相关-----------
	//存放鬼的列表ArrayList
	private ArrayList Implist;
	//鬼预设体
	public Transform tans_Imp;
	//-----------Boss相关----------
	private ArrayList maxNullpoints;
	/// <summary>
	/// Working copy of free slots that checkMaxNullPoints consumes while it floods outward.
	/// </summary>
	private ArrayList newPoints;
	/// <summary>
	/// Candidate imp landing slots from the last getImpStayPos call; also drawn as editor gizmos.
	/// </summary>
	private ArrayList maxCanStayPos;
	/// <summary>
	/// Non-empty means a boss level; isBossRank reads only its count, so addBoss must run before
	/// any boss check.
	/// </summary>
	private ArrayList bossList;
	/// <summary>
	/// Block index for addBossJellysInScene; it is raised before use, so the first call builds
	/// block 1.
	/// </summary>
	private int bossAddID = 0;
	//------------Factory相关------
	public Transform trans_FX_shandian;
	/// <summary>
	/// Conveyor in the factory scene, scrolled by moveJelly; null when the scene lacks it.
	/// </summary>
	private TurnMaterialOffset factory_lvdai;
	/// <summary>
	/// Factory background, told to push while a factory row jumps in; null outside that scene.
	/// </summary>
	private Factorybg factory_bg;
	public Transform trans_FactoryJet;
	private ArrayList factoryJets;
	public Transform trans_blackhole;
	//--------Ice相关--------
	private Ice_Clouds iceClouds;
	//--------炮雨相关-------
	public Transform trans_AirBrush;
	//*************以下与果冻游戏模式无关*******************

	void Awake()
	{
		instance = this;
		// Uses the GameObject's AudioSource through the legacy component shortcut; all one-shot
		// clips play through it.
		m_audio = audio;
	}

	/// <summary>
	/// Replacement types for Key cells, chosen by difficulty in initAllKeyJellys; null when no case
	/// matched.
	/// </summary>
	private Jelly.TYPE_ID[] allKeyJellys;
	/// <summary>
	/// Index of the next Key replacement; it stops at the last entry, so later Key cells all get
	/// that type.
	/// </summary>
	private int changeKeyNum = 0;
	// Use this for initialization
	void Start()
	{
		// Scene objects are looked up by path, and a missing object just leaves the field null,
		// which every use checks.
		GameObject factory_lvdaiObj = GameObject.Find("场景5/lvdai");
		if (factory_lvdaiObj != null)
		{
			factory_lvdai = factory_lvdaiObj.GetComponent<TurnMaterialOffset>();
		}
		GameObject factory_bgObj = GameObject.Find("场景5/bg");
		if (factory_bgObj != null)
		{
			factory_bg = factory_bgObj.GetComponent<Factorybg>();
		}
		// The step budget is read from the current level at Start, before any row is built.
		gameSteps = RankData.instance.m_关卡数[RankData.rank].step_步数;
		//*************以下与果冻游戏模式无关*******************
		
		allSlideJelly = new ArrayList();
		// The palette textures have to exist before any undo or dyeing calls getNewDyeing.
		initDeyingJellyTextures();
		//*************以上与果冻游戏模式无关*******************
	}

	/// <summary>
	/// Builds the opening board; the order matters because slot layout needs moveInstance, and Key
	/// cells need allKeyJellys before the first row is built.
	/// </summary>
	public void initJellysData()
	{
		m_jellyList = new ArrayList();
		Implist = new ArrayList();
		//==============================
		maxlen_h = RankData.instance.m_关卡数[RankData.rank].m_果冻行数.Length;
		m_showh = RankData.instance.m_关卡数[RankData.rank].showline;

		// Fills tempsp, the ten-entry speed table that addSurplusJelly reads; boss mode leaves it
		// untouched here.
		switch (RankData.instance.gamemode)
		{
			case RankData.GameMode.StepMode:
				// Step mode starts every entry at 3 before the head of the table is zeroed below.
				tempsp = new float[10]{3,3,3,3,3,3,3,3,3,3};
				// Only the first Length - m_showh + 1 entries are zeroed, so the speed stays
				// non-zero while rows of the first screen are still moving; with showline 4 that
				// is entries 0..6, leaving 7..9 at 3.
				for (int wh = 0; wh < tempsp.Length - m_showh + 1; wh++)//tempsp.Length - m_showh+1的目的在于保证执行这个语句的头部区域已经没有果冻能动了，保证了此阶段所有的速度都是为0的，防止了第一屏果冻在移动不是0的时候降这个速度设置成为0把它扭断了
				{
					tempsp[wh] = 0;
				}
				break;
			case RankData.GameMode.TimeMode://限时模式
				tempsp = new float[10];
				// gold[0] of the level scales time-mode speed; a level with no gold array uses a
				// factor of 1.
				int[] t_gold = RankData.instance.m_关卡数[RankData.rank].gold;
				int t_x = 1;
				if (t_gold != null)
				{
					t_x = t_gold[0];
				}
				for (int wh = 0; wh < tempsp.Length; wh++)
				{
					// Speeds are written back to front, so the last entry is the fastest: with
					// gold[0] = 2, entry 9 is 0.3 + 0.4 = 0.7 and entry 0 is 0.7 - 0.45 = 0.25.
					tempsp[( tempsp.Length - 1 ) - wh] = 0.3f + t_x * 0.2f - 0.05f * wh;
				}
				break;
			case RankData.GameMode.BossMode:
				break;
		}
		// Starts the grid shifted back by the rows not yet shown, so row maxlen_h - 1 lands at the
		// bottom; with 20 rows and 8 shown the offset is -12 * 0.6 = -7.2.
		moveInstance = -(maxlen_h - m_showh) * v_interval;
		// Key cells in the first rows are resolved from this list, so it has to be chosen first.
		initAllKeyJellys();
		// Slots are laid out with the moveInstance just set, so they line up with the rows built
		// next.
		initAllCanStayPosition();
		// Builds the shown rows from the last data row upward; a fresh v_currentJelly each pass
		// makes addJellys collect that row as well.
		for (int i = 0; i < m_showh; i++)
		{
			v_currentJelly = new ArrayList();
			addJellys(maxlen_h - 1 - i, true);
		}
		// Creates bossList even for normal levels, so isBossRank works from here on.
		addBoss();
		if (!isBossRank())
		{
			// The hidden anchor row goes directly above the shown rows; boss levels have none.
			addMountJellys(maxlen_h - m_showh - 1, true);
		}
		// Cleared so that addSurplusJelly, which waits while v_currentJelly is set, can request
		// the first new row.
		v_currentJelly = null;
		addSceneObstacle();
		//*************以下与果冻游戏模式无关*******************
		allSameJelly = new ArrayList();
		//*************以上与果冻游戏模式无关*******************
	}

	private void addSceneObstacle()
	{
		//蛇虫=========
		addSnail();
		//========

		addIceClouds();
		//*************以下与果冻游戏模式无关*******************
		addImp();
		addFactoryJet();
		addRainbowBlackHole();
		//*************以上与果冻游戏模式无关*******************
	}

	private void initAllCanStayPosition()
	{
		m_allPosition = new ArrayList();
		m_snailpositions = new ArrayList();
		// Builds slots for every data row plus enough extra rows to fill a 12-row screen; even
		// rows hold 9 slots, odd rows 8, offset by half a column.
		for (int h = maxlen_h + (12 - m_showh), i = 0; i < h; i++)
		{
			int t_len = i % 2 == 0 ? 9 : 8;
			for (int j = 0; j < t_len; j++)
			{
				Vector3 stayPos;
				if (i % 2 == 0)
				{
					stayPos = new Vector3(j * h_interval + h_pos,
										  m_height,
										  i * v_interval + v_pos + moveInstance);
				}
				else
				{
					stayPos = new Vector3(j * h_interval + h_interval / 2 + h_pos,
										  m_height,
										  i * v_interval + v_pos + moveInstance);
				}
				// Slots below the bottom edge, with a small tolerance, are dropped so nothing can
				// snap off-screen.
				if (stayPos.z >= -4.6f)
				{
					// With 20 data rows and 8 shown, rows 0 to 11 fall below -4.6 and are dropped,
					// and row 12 is the first kept at z -4.5.
					m_allPosition.Add(stayPos);
				}
			}
		}
		// minDis is the centre-to-centre distance of diagonal hex neighbours, sqrt(0.6² + 0.3²) ≈
		// 0.671, widened by 3% so float drift still counts as adjacent; with the default
		// v_interval of 0.6 it comes to about 0.691.
		minDis = Mathf.Sqrt(v_interval * v_interval + v_interval / 2 * ( v_interval / 2 )) * 1.03f;
	}

	/// <summary>
	/// Prunes slots past the lose line, then appends one slot row using the same formula and
	/// offsets as addJellys, so the new slots sit exactly under the row just built.
	/// </summary>
	private void addStayPosition(int index)
	{
		//先移除比空间点位最下端还低的坐标点
		for (int i = 0; i < m_allPosition.Count; i++)
		{
			Vector3 stayPos = (Vector3) m_allPosition[i];
			// A slot is dropped once it lies more than one row past the lose line.
			if (stayPos.z > loseLine + v_interval)
			{
				m_allPosition.Remove(stayPos);
				// Stepping back keeps the scan from skipping the entry that slid into the removed
				// index.
				i--;
			}
		}
		// Even rows take 9 slots and odd rows 8, as in the initial layout.
		int tempInt = index % 2 == 0 ? 9 : 8;
		for (int i = 0; i < tempInt; i++)
		{
			Vector3 stayPos;
			if (index % 2 == 0)
			{
				stayPos = new Vector3(i * h_interval + h_pos + move_h_instance,
									  m_height,
									  index * v_interval + v_pos + moveInstance + v_moves + move_v_instance);
			}
			else
			{
				stayPos = new Vector3(i * h_interval + h_interval / 2 + h_pos + move_h_instance,
									  m_height,
									  index * v_interval + v_pos + moveInstance + v_moves + move_v_instance);
			}
			m_allPosition.Add(stayPos);
		}
	}

	/// <summary>
	/// Appends to the caller's list every slot within 0.1 of d_z, then bubble-sorts the whole list
	/// by ascending x, including entries the caller already had.
	/// </summary>
	public void getDesignationStayPos(ArrayList list, float d_z)
	{
		//检查指定的Z轴的所有待停放点
		for (int i = 0; i < m_allPosition.Count; i++)
		{
			Vector3 pos = (Vector3) m_allPosition[i];
			float dis = Mathf.Abs(pos.z - d_z);
			if (dis < 0.1f)
			{
				list.Add(pos);
			}
		}
		//排序===
		Vector3 temppos;
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = 0; j < list.Count - i - 1; j++)
			{
				Vector3 pos1 = (Vector3) list[j];
				Vector3 pos2 = (Vector3) list[j + 1];
				if (pos2.x < pos1.x)
				{
					temppos = pos1;
					pos1 = pos2;
					pos2 = temppos;
					list[j] = pos1;
					list[j + 1] = pos2;
				}
			}
		}
	}

	/// <summary>
	/// The seven G_ colour types are the ones that make addJellys and addJellyToScene set isHaveImp
	/// and attach an imp.
	/// </summary>
	private bool isG_JellyType(Jelly.TYPE_ID g_j)
	{
		switch (g_j)
		{
			case Jelly.TYPE_ID.G_Red:
			case Jelly.TYPE_ID.G_Blue:
			case Jelly.TYPE_ID.G_Yellow:
			case Jelly.TYPE_ID.G_Green:
			case Jelly.TYPE_ID.G_White:
			case Jelly.TYPE_ID.G_Brown:
			case Jelly.TYPE_ID.G_Purple:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Maps each G_ type to its plain colour and returns any other type unchanged, so callers can
	/// apply it without checking first.
	/// </summary>
	private Jelly.TYPE_ID changG_JellyType(Jelly.TYPE_ID g_j)
	{
		switch (g_j)
		{
			case Jelly.TYPE_ID.G_Red:
				return Jelly.TYPE_ID.RED;
			case Jelly.TYPE_ID.G_Blue:
				return Jelly.TYPE_ID.BLUE;
			case Jelly.TYPE_ID.G_Green:
				return Jelly.TYPE_ID.GREEN;
			case Jelly.TYPE_ID.G_Yellow:
				return Jelly.TYPE_ID.YELLOW;
			case Jelly.TYPE_ID.G_White:
				return Jelly.TYPE_ID.WHITE;
			case Jelly.TYPE_ID.G_Brown:
				return Jelly.TYPE_ID.BROWN;
			case Jelly.TYPE_ID.G_Purple:
				return Jelly.TYPE_ID.PURPLE;
		}
		return g_j;
	}

	/// <summary>
	/// GameManager maps a cleared colour to its S type, and each jelly of that type on the board
	/// gains one star step.
	/// </summary>
	private void addS_JellyStarStep(Jelly.TYPE_ID type)
	{
		Jelly.TYPE_ID newtype = GameManager.instance.getNewS_JellyType(type);
		foreach (Jelly j in m_jellyList)
		{
			if (j.m_type == newtype)
				j.addStarStepNum(1);
		}
	}

	/// <summary>
	/// Clearing a star jelly gives its stored starStep as extra steps and sends a flying effect to
	/// the counter.
	/// </summary>
	public void s_jellyToStep(Jelly starj)
	{
		Instantiate(instance.trans_fx_stardie, starj.transform.position, Quaternion.identity);
		updateSteps(starj.starStep);
		addStarStepFX(starj.transform.position);
	}

	/// <summary>
	/// Chooses the Key replacement list by difficulty: 0 gives _h, 1 gives _n, 2 and 3 give _e, and
	/// 3 gives _low once adjusted. An unplayed rank (-1) records the global difficulty and saves it
	/// to PlayerPrefs.
	/// </summary>
	private void initAllKeyJellys()
	{
		switch (RankData.instance.gamemode)
		{
			case RankData.GameMode.StepMode:
				Debug.Log("执行步数模式难度更新===" + GameManager.globalDifficulty);
				switch (GameManager.globalDifficulty)
				{
					case 0:
						allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_h;
						break;
					case 1:
						allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_n;
						break;
						case 2:
						case 3:
						allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_e;
						break;
				}
				//在首次初始化的时候，记录难度
				if (GameManager.rankDifficulty[RankData.rank] == -1)
				{
					GameManager.rankDifficulty[RankData.rank] = GameManager.globalDifficulty;
					PlayerPrefs.SetInt("rankDifficulty" + RankData.rank, GameManager.rankDifficulty[RankData.rank]);
				}
				break;
			case RankData.GameMode.BossMode:
				Debug.Log("执行BOSS模式难度更新===" + GameManager.globalDifficulty_boss);
				switch (GameManager.globalDifficulty_boss)
				{
					case 0:
						allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_h;
						break;
					case 1:
						allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_n;
						break;
						case 2:
						case 3:
						allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_e;
						break;
				}
				//在首次初始化的时候，记录难度
				if (GameManager.rankDifficulty[RankData.rank] == -1)
				{
					GameManager.rankDifficulty[RankData.rank] = GameManager.globalDifficulty_boss;
					PlayerPrefs.SetInt("rankDifficulty" + RankData.rank, GameManager.rankDifficulty[RankData.rank]);
				}
				break;
			case RankData.GameMode.TimeMode:
				//此类游戏难度保持为 0 ，不进行难度层的curRankDifficulty的设置
				break;
		}
		// Only ranks not yet cleared adapt to losses, and then the list is chosen again from the
		// per-rank difficulty.
		if (!GameManager.isRanked[RankData.rank])
		{
			int LNum = GameManager.loseGameNum[RankData.rank];
			if (RankData.instance.gamemode == RankData.GameMode.TimeMode)
			{
				// Time mode jumps straight to 3 after three losses; while its rankDifficulty is
				// still -1 no case matches below and allKeyJellys keeps its earlier value.
				if (LNum >= 3)
				{
					GameManager.rankDifficulty[RankData.rank] = 3;
				}
			}
			else if (LNum > 0 && LNum % 3 == 0)
			{
				downCurrentDifficulty();
			}


			switch (GameManager.rankDifficulty[RankData.rank])
			{
				case 0:
					allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_h;
					Debug.Log("本关难度是h");
					break;
				case 1:
					allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_n;
					Debug.Log("本关难度是n");
					break;
				case 2:
					allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_e;
					Debug.Log("本关难度是e");
					break;
				case 3:
					allKeyJellys = RankData.instance.m_关卡数[RankData.rank].m_keyJellys_low;
					Debug.Log("本关难度是low");
					break;
			}
		}
	}

	/// <summary>
	/// Moves the rank's difficulty value one step toward 3 and persists it; 3 stays as it is.
	/// </summary>
	private void downCurrentDifficulty()
	{
		switch (GameManager.rankDifficulty[RankData.rank])
		{
			case 0:
				GameManager.rankDifficulty[RankData.rank] = 1;
				break;
			case 1:
				GameManager.rankDifficulty[RankData.rank] = 2;
				break;
			case 2:
				GameManager.rankDifficulty[RankData.rank] = 3;
				break;
			case 3://既然是解锁关，则难度不再改变
				break;
		}
		PlayerPrefs.SetInt("rankDifficulty" + RankData.rank, GameManager.rankDifficulty[RankData.rank]);
	}

	//=====================================================
	//================果冻的初始化
	//data的行数
	private void addJellys(int v_index, bool isList)
	{
		// Builds one data row of jellies; isList true places a real row in m_jellyList, false
		// builds a preview row. addrealjfx_list is reset here so the haunted effect covers only
		// this row.
		addrealjfx_list = new ArrayList();
		// Even data rows hold 9 cells and odd rows 8, matching the slot layout.
		int t_len = v_index % 2 == 0 ? 9 : 8;
		for (int h_index = 0; h_index < t_len; h_index++)
		{
			bool isGoldJelly = false;
			// Level data lists each row right to left, so the column index is mirrored: column 0
			// of an even row reads entry 8.
			Jelly.TYPE_ID tempType = RankData.instance.m_关卡数[RankData.rank].m_果冻行数[v_index].m_行果冻数[( v_index % 2 == 0 ? 8 : 7 ) - h_index];
			// Key cells take the next entry of the difficulty key list; the last entry is reused
			// once the list runs out.
			if (tempType == Jelly.TYPE_ID.Key && isList)
			{
				if (allKeyJellys != null)
				{
					tempType = allKeyJellys[changeKeyNum];
					if (changeKeyNum < allKeyJellys.Length - 1)
						changeKeyNum++;
				}
			}
			if (tempType == Jelly.TYPE_ID.Random)
			{
				Jelly.TYPE_ID[] colorArr = RankData.instance.m_关卡数[RankData.rank].m_随机总颜色;
				// Random cells take any colour from the level's random palette; the upper bound of
				// the integer Random.Range is exclusive.
				int ranI = Random.Range(0, colorArr.Length);
				tempType = colorArr[ranI];
			}
			// The gold flag has to be read before the type is mapped to its plain colour, because
			// the mapping discards it.
			isGoldJelly = isG_JellyType(tempType);
			tempType = changG_JellyType(tempType);

			// GameManager may swap the type; the swapped type is the one looked up and placed.
			tempType = GameManager.instance.getNewType(tempType);
			// While tookingGold is above zero, each gold jelly becomes an air bubble; only a real
			// row uses up one of that count, as the preview row shows the same row.
			if (tempType == Jelly.TYPE_ID.Gold)
			{
				if (GameManager.instance.tookingGold > 0)
				{
					if (isList)
						GameManager.instance.tookingGold--;
					tempType = Jelly.TYPE_ID.AirBubbles_空气泡;
				}
			}
			// FindJelly returns null for NULL and for unknown types, which leaves the slot empty.
			Transform jellyPrefab = FindJelly(tempType);
			if (jellyPrefab != null)
			{
				Transform tempj = (Transform) Instantiate(jellyPrefab);
				Jelly _jelly = tempj.GetComponent<Jelly>();
				// Placed jellies start as triggers and kinematic so the grid stays still; the
				// solid collider for Pinball is set only for real rows below.
				_jelly.collider.isTrigger = true;
				changeJellyBoxType(_jelly);
				_jelly.rigidbody.isKinematic = true;
				_jelly.m_state = Jelly.State.STOP;
				_jelly.isHaveImp = isGoldJelly;
				_jelly.updateStarStepNum(2);
				_jelly.setMonitorsLights(-1);
				if (_jelly.m_type == Jelly.TYPE_ID.Gold)
				{
					// A gold jelly is worth 10.
					_jelly.jellyGold = 10;
				}
				// Imps are attached and list entries added only for real rows; preview rows built
				// with isList false stay outside m_jellyList.
				if (isList)
				{
					if (_jelly.isHaveImp)
					{
						addImp(_jelly);
					}
					if (_jelly.m_type == Jelly.TYPE_ID.Pinball)
					{
						_jelly.collider.isTrigger = false;
					}
				}
				// Same position formula as addStayPosition, so the jelly sits on its slot
				// including any slide or jump offset.
				if (v_index % 2 == 0)
				{
					_jelly.transform.position = new Vector3(h_index * h_interval + h_pos + move_h_instance,
															m_height,
															v_index * v_interval + v_pos + moveInstance + v_moves + move_v_instance);
				}
				else
				{
					_jelly.transform.position = new Vector3(h_index * h_interval + h_interval / 2 + h_pos + move_h_instance,
															m_height,
															v_index * v_interval + v_pos + moveInstance + v_moves + move_v_instance);
				}
				if (isList)
				{
					addListJelly(_jelly);
				}
				// Rows collected here are the pending row that is animated in;
				// addRealAdditionJelly later destroys them and rebuilds the row for real.
				if (v_currentJelly != null)
				{
					v_currentJelly.Add(_jelly);
					addrealjfx_list.Add(_jelly);
				}
			}
		}
	}

	/// <summary>
	/// The current hidden anchor row; addMountJellys destroys and replaces it each time a row is
	/// added.
	/// </summary>
	private ArrayList mountJellyList;
	/// <summary>
	/// One-shot z shift for the next anchor row, set when rows wrap to the end of the data.
	/// </summary>
	private float MountJOffsetV;

	/// <summary>
	/// Rebuilds the hidden obstacle row just above the visible field and destroys the previous one
	/// first; the row is scaled to zero with its collider off, so it only anchors the grid and is
	/// neither hit nor drawn.
	/// </summary>
	private void addMountJellys(int v_index, bool isList)
	{
		// The old anchor row is destroyed and taken out of m_jellyList before the new one is
		// built.
		if (mountJellyList != null)
		{
			for (int i = 0; i < mountJellyList.Count; i++)
			{
				Jelly tempj = (Jelly) mountJellyList[i];
				Destroy(tempj.gameObject);
				m_jellyList.Remove(tempj);
			}
		}
		mountJellyList = new ArrayList();
		// A negative row index means there is no row left above, so only the old anchor row is
		// cleared.
		if (v_index < 0)
			return;
		int t_len = v_index % 2 == 0 ? 9 : 8;
		for (int h_index = 0; h_index < t_len; h_index++)
		{
			Jelly.TYPE_ID tempType = RankData.instance.m_关卡数[RankData.rank].m_果冻行数[v_index].m_行果冻数[( v_index % 2 == 0 ? 8 : 7 ) - h_index];
			// Random and Key cells get a random colour only to decide whether the slot is filled;
			// Key cells here do not use allKeyJellys.
			if (tempType == Jelly.TYPE_ID.Random || tempType == Jelly.TYPE_ID.Key)
			{
				Jelly.TYPE_ID[] colorArr = RankData.instance.m_关卡数[RankData.rank].m_随机总颜色;
				int ranI = Random.Range(0, colorArr.Length);
				tempType = colorArr[ranI];
			}
			tempType = changG_JellyType(tempType);
			Transform jellyPrefab = FindJelly(tempType);
			if (jellyPrefab != null)
			{
				// Every slot that has a jelly becomes an Obstacle; the data type only decides
				// whether a slot is filled at all.
				Transform tempj = (Transform) Instantiate(FindJelly(Jelly.TYPE_ID.Obstacle));
				Jelly _jelly = tempj.GetComponent<Jelly>();
				changeJellyBoxType(_jelly);
				_jelly.rigidbody.isKinematic = true;
				_jelly.m_state = Jelly.State.STOP;
				if (v_index % 2 == 0)
				{
					_jelly.transform.position = new Vector3(h_index * h_interval + h_pos + move_h_instance,
															m_height,
															v_index * v_interval + v_pos + moveInstance + v_moves + move_v_instance + MountJOffsetV);
				}
				else
				{
					_jelly.transform.position = new Vector3(h_index * h_interval + h_interval / 2 + h_pos + move_h_instance,
															m_height,
															v_index * v_interval + v_pos + moveInstance + v_moves + move_v_instance + MountJOffsetV);
				}
				if (isList)
				{
					addListJelly(_jelly);
				}
				if (mountJellyList != null)
				{
					_jelly.isMountJ = true;
					_jelly.collider.enabled = false;
					_jelly.transform.localScale = new Vector3(0, 0, 0);
					mountJellyList.Add(_jelly);
				}
			}
		}
		// The offset used when rows wrap around applies to one build only.
		MountJOffsetV = 0;
	}

	/// <summary>
	/// Sets collider triggers across the board: dyeing, bubbles, peaches, cherries and gold stay as
	/// they are, Pinball is always solid, S jellies always trigger, and the rest take the argument.
	/// </summary>
	public void changeJellyListTrigger(bool isTrigger)
	{
		foreach (Jelly j in m_jellyList)
		{
			switch (j.m_type)
			{
				case Jelly.TYPE_ID.Dyeing_染色红:
				case Jelly.TYPE_ID.Dyeing_染色蓝:
				case Jelly.TYPE_ID.Dyeing_染色黄:
				case Jelly.TYPE_ID.Dyeing_染色白:
				case Jelly.TYPE_ID.Dyeing_染色绿:
				case Jelly.TYPE_ID.Dyeing_染色紫:
				case Jelly.TYPE_ID.Dyeing_染色灰:
				case Jelly.TYPE_ID.AirBubbles_空气泡:
				case Jelly.TYPE_ID.Clearance_桃子:
				case Jelly.TYPE_ID.Clearance_樱桃:
				case Jelly.TYPE_ID.Gold:
					break;
				case Jelly.TYPE_ID.Pinball:
					j.collider.isTrigger = false;
					break;
				default:
					if (j.isS_jelly())
					{
						j.collider.isTrigger = true;
						break;
					}
					else
					{
						j.collider.isTrigger = isTrigger;
						break;
					}
			}
		}
	}

	/// <summary>
	/// Undo snapshot: parallel lists of jelly data plus the scroll and counter values that
	/// saveLastJellyList copies and backJellyList restores.
	/// </summary>
	private ArrayList lastJellyListName;
	private ArrayList lastJellyListPos;
	private ArrayList last_v_currentJelly;

	private float last_target_target_movev;
	private float last_target_movev;
	private int last_m_showh;
	private float last_move_h_instance;
	private float last_v_moves;
	private ArrayList last_allpos;
	private ArrayList lastIceJellyType;
	private float last_mountpoint_z;
	private int lastClearanceIndex;
	private ArrayList lastmountj;
	private ArrayList lastGj;
	private int lastgameSteps;
	private ArrayList lastFlyImpList;
	private ArrayList lastJellyMatType;
	private ArrayList lastStarStep;
	private ArrayList last_monitorsIndex;
	private int lastTookingGold;

	/// <summary>
	/// Takes a snapshot for undo; the parallel lists are filled in the same order and must stay
	/// index-aligned for backJellyList.
	/// </summary>
	public void saveLastJellyList()
	{
		//初始化
		UpdateJellyList();
		lastJellyListName = new ArrayList();
		lastJellyListPos = new ArrayList();
		last_allpos = new ArrayList();
		last_v_currentJelly = new ArrayList();
		lastIceJellyType = new ArrayList();
		lastmountj = new ArrayList();
		lastGj = new ArrayList();
		lastFlyImpList = new ArrayList();
		lastJellyMatType = new ArrayList();
		lastStarStep = new ArrayList();
		last_monitorsIndex = new ArrayList();
		//=====================保存所有值

		foreach (Vector3 vtemp in m_allPosition)
		{
			last_allpos.Add(vtemp);
		}
		//存储鬼
		foreach (Imp tempimp in Implist)
		{
			if (tempimp.isImpFly())
			{
				lastFlyImpList.Add(tempimp.impHost_Type);
			}
		}


		foreach (Jelly jtemp in m_jellyList)
		{
			if (jtemp != null)
			{
				lastJellyListName.Add(jtemp.gameObject.name);
				lastJellyListPos.Add(jtemp.transform.position);
				lastIceJellyType.Add(jtemp.iceHitNum);
				lastmountj.Add(jtemp.isMountJ);
				lastGj.Add(jtemp.isHaveImp);
				lastJellyMatType.Add(jtemp.m_type);
				lastStarStep.Add(jtemp.starStep);
				last_monitorsIndex.Add(jtemp.monitorsIndex);
			}
		}
		last_target_target_movev = target_target_movev;
		last_target_movev = target_movev;
		last_m_showh = m_showh;
		last_move_h_instance = move_h_instance;
		last_v_moves = v_moves;
		last_mountpoint_z = mountpoint_z;
		lastClearanceIndex = ClearanceIndex;
		// This copies a reference to the pending-row list, not its contents.
		last_v_currentJelly = v_currentJelly;
		lastgameSteps = gameSteps;
		lastTookingGold = GameManager.instance.tookingGold;
	}

	/// <summary>
	/// Restores the snapshot: destroys every current jelly and imp and rebuilds each one by its
	/// object name, position, ice, star-step, monitor and imp state.
	/// </summary>
	public void backJellyList()
	{
		// With no snapshot there is nothing to restore, so the board is left untouched.
		if (lastJellyListName != null)
		{
			for (int i = 0; i < m_jellyList.Count; i++)
			{
				Jelly tempJ = (Jelly) m_jellyList[i];
				Destroy(tempJ.gameObject);
			}
			destroyAllImp();
			for (int i = 0; i < lastFlyImpList.Count; i++)
			{
				Jelly.TYPE_ID tempJType = (Jelly.TYPE_ID) lastFlyImpList[i];
				Transform tempImp = (Transform) Instantiate(tans_Imp);
				Imp _imp = tempImp.GetComponent<Imp>();
				// Flying imps come back unattached: they are re-initialised with their host type
				// and then sent through toReduction.
				_imp.init();
				_imp.init(Imp.moveType.type1, 0, 0);
				_imp.impHost_Type = tempJType;
				_imp.toReduction();
				Implist.Add(_imp);
			}
			// The board lists are replaced, not cleared, before rebuilding from the snapshot.
			m_jellyList = new ArrayList();
			mountJellyList = new ArrayList();
			allSameJelly = new ArrayList();
			

			for (int i = 0; i < lastJellyListName.Count; i++)
			{
				string jname = (string) lastJellyListName[i];
				// Gold restored by undo becomes an air bubble while tookingGold2 is above zero,
				// and each swap uses up one of that count.
				if (jname.CompareTo("GoldJelly(Clone)") == 0)
				{
					if (GameManager.instance.tookingGold2 > 0)
					{
						GameManager.instance.tookingGold2--;
						jname = "AirBubbles(Clone)";
					}
				}
				Vector3 jpos = (Vector3) lastJellyListPos[i];
				int _iceJellyType = (int) lastIceJellyType[i];
				// The prefab is found by saved GameObject name, so the JellysTable name has to
				// match the clone name.
				Transform tempj = (Transform) Instantiate(FindJelly(jname), jpos, Quaternion.identity);
				Jelly _jelly = tempj.GetComponent<Jelly>();
				// Packaging_ prefabs turn back into plain colours, as they did on first placement.
				changeJellyBoxType(_jelly);
				_jelly.rigidbody.isKinematic = true;
				_jelly.m_state = Jelly.State.STOP;
				_jelly.collider.material = null;
				Jelly.TYPE_ID matType = (Jelly.TYPE_ID) lastJellyMatType[i];
				// Restores the saved colour: getNewDyeing returns the palette texture for that
				// type, or null for yellow and non-colour types.
				_jelly.setMat(getNewDyeing(_jelly.m_type, matType), matType);
				_jelly.iceHitNum = _iceJellyType;
				_jelly.setIceType();
				_jelly.isMountJ = (bool) lastmountj[i];
				_jelly.isHaveImp = (bool) lastGj[i];
				int _starstep = (int) lastStarStep[i];
				_jelly.updateStarStepNum(_starstep);
				int _monitors = (int) last_monitorsIndex[i];
				// A saved monitor index of -2 is restored as 2.
				if (_monitors == -2)
				{
					_monitors = 2;
				}
				_jelly.setMonitorsLights(_monitors);
				if (_jelly.isHaveImp)
				{
					addImp(_jelly);
				}
				// Every restored jelly goes into m_jellyList; anchor-row jellies are also hidden
				// again and tracked in mountJellyList.
				m_jellyList.Add(_jelly);
				if (_jelly.isMountJ)
				{
					_jelly.transform.localScale = new Vector3(0, 0, 0);
					mountJellyList.Add(_jelly);
				}
			}
			// The saved slots replace the current ones, so slots and jellies agree after the
			// rollback.
			m_allPosition = new ArrayList();
			foreach (Vector3 vt in last_allpos)
			{
				m_allPosition.Add(vt);
			}
			PlayerPrefs.SetInt("gold", GameManager.gold);
			GameManager.instance.tookingGold = lastTookingGold;
			gameSteps = lastgameSteps;
			GameUi.instance.updateUiSteps(gameSteps);
			target_target_movev = last_target_target_movev;
			target_movev = last_target_movev;
			m_showh = last_m_showh;
			move_h_instance = last_move_h_instance;
			v_moves = last_v_moves;
			mountpoint_z = last_mountpoint_z;
			// Stops the entry routine from starting a new row from state the snapshot did not
			// capture.
			isCanAddSurplusJelly = false;
			v_currentJelly = last_v_currentJelly;
			// The pending row is completed immediately, since undo cannot resume its entry
			// animation.
			addRealAdditionJelly();
			ClearanceIndex = lastClearanceIndex;
			GameUi.instance.updatecrank(ClearanceIndex);
			// Clearing the snapshot allows one undo per save.
			lastJellyListName = null;
			lastJellyListPos = null;
			last_allpos = null;
		}
	}
	//==========================移动
	private bool isJellyMorph()
	{
		if (GameManager.instance.m_getShootJelly.m_state == Jelly.State.Morph)
		{
			return true;
		}
		foreach (Jelly j in m_jellyList)
		{
			if (j.m_state == Jelly.State.Morph)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each call moves jellies by -r_sp and slots back by r_sp times deltaTime; r_sp runs 1.4, 0.8,
	/// 0.2, -0.4, -1.0, -1.6, -2, so six calls move and the seventh stops.
	/// </summary>
	private void ReboundJellys()
	{
		// r_sp falls from 2 to -2 in steps of 0.6 per frame, moving jellies and slots the opposite
		// way to push them back.
		r_sp = Mathf.MoveTowards(r_sp, -2f, 0.6f);
		if (r_sp != -2f)
		{
			foreach (Jelly tempj in m_jellyList)
			{
				if (tempj != null)
					tempj.H_MoveJelly(-r_sp);
			}
			for (int i = 0; i < m_allPosition.Count; i++)
			{
				Vector3 pos = (Vector3) m_allPosition[i];
				pos.z -= r_sp * Time.deltaTime;
				m_allPosition[i] = pos;
			}
		}
		else
		{
			Debug.Log("恢复了！！！！！！！！！");
		}
	}

	/// <summary>
	/// Restarts the rebound sequence from its start value.
	/// </summary>
	public void ToReboundJellys()
	{
		r_sp = 2f;
	}

	private void toShootStayDely()
	{
	}

	/// <summary>
	/// Returns true while the 1.5 s delay still runs, spending deltaTime on each call.
	/// </summary>
	private bool isShootStayDely()
	{
		if (shootStayDely > 0)
		{
			shootStayDely -= Time.deltaTime;
			return true;
		}
		return false;
	}

	/// <summary>
	/// An Obstacle that is not the hidden anchor row means the last row has reached the field, so
	/// scrolling stops.
	/// </summary>
	private bool isFinallyGame()
	{
		foreach (Jelly j in m_jellyList)
		{
			if (j.m_type == Jelly.TYPE_ID.Obstacle)
			{
				if (!j.isMountJ)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Scrolls the board one frame. A win, a boss level or a reached last row stops it, then
	/// addSurplusJelly updates the goal. Below the goal the board creeps forward; at the goal the
	/// new row is brought in.
	/// </summary>
	private void moveJelly()
	{
		if (GameManager.instance.isGameWin)
		{
			return;
		}
		if (isBossRank())
		{
			return;
		}
		if (isFinallyGame())
		{
			return;
		}
		addSurplusJelly();
		// A goal of zero means no row has been requested yet, so nothing moves.
		if (target_movev == 0)
		{
			return;
		}
		if (v_moves < target_movev)
		{
			// Scrolling pauses while anything is morphing, the back-time clock is running, or an
			// elimination is still pending.
			if (isJellyMorph() || !BackTimeClock.instance.isOver() || allSameJelly.Count > 0)
			{
				return;
			}
			// The step is capped at the remaining distance, so v_moves never overshoots
			// target_movev.
			float spp = Mathf.Min(targetmovesp * Time.deltaTime, Mathf.Abs(v_moves - target_movev));
			v_moves += spp;
			mountpoint_z += spp;
			// Imps have their targets moved by the same amount so they stay on their jellies.
			updateImpTargetpos(spp);
			if (factory_lvdai != null)
			{
				// The conveyor texture scrolls at a tenth of the board step.
				factory_lvdai.move(spp / 10, false, true);
			}
			foreach (Jelly j in m_jellyList)
			{
				if (j != null)
				{
					j.H_MoveJelly(spp);
				}
			}
			if (allSameJelly != null && allSameJelly.Count > 2)
			{
				foreach (Jelly j in allSameJelly)
				{
					if (j != null)
					{
						j.H_MoveJelly(spp);
					}
				}
			}
			// Slots scroll together with the jellies so snapping stays aligned with the grid.
			for (int i = 0; i < m_allPosition.Count; i++)
			{
				Vector3 pos = (Vector3) m_allPosition[i];
				pos.z += spp;
				m_allPosition[i] = pos;
			}
		}
		else
		{
			// Once the scroll target is reached, the new row enters in the style of the level's
			// first scene element.
			Sence.SenceType sc_type = RankData.instance.m_关卡数[RankData.rank].m_场景元素[0].m_sType;
			switch (sc_type)
			{
				case Sence.SenceType.Jungle:
					addJungleJelly();
					break;
				case Sence.SenceType.HauntedHouse:
					addHauntedAdditionJelly();
					break;
				case Sence.SenceType.Snow:
					addIceAdditionJelly();
					break;
				case Sence.SenceType.Factory:
					addFactoryJelly();
					break;
				case Sence.SenceType.Rainbow:
					// Rainbow levels reuse the factory entry style.
					addFactoryJelly();
					break;
			}
		}
	}

	/// <summary>
	/// Jungle entry: the preview row starts 5 to the left and slides in at 40 per second, which at
	/// 60 frames per second takes about 8 frames. When the offset reaches 0 the preview is swapped
	/// for the real row.
	/// </summary>
	private void addJungleJelly()
	{
		if (isCanAddSurplusJelly)
		{
			// The jungle row starts 5 units to the left and slides in at 40 units per second.
			move_h_instance = -5f;
			addJellys(maxlen_h - m_showh, false);
			isCanAddSurplusJelly = false;
		}
		move_h_instance = Mathf.MoveTowards(move_h_instance, 0, 40 * Time.deltaTime);
		if (move_h_instance != 0)
		{
			foreach (Jelly j1 in v_currentJelly)
			{
				if (j1 != null)
				{
					j1.transform.Translate(new Vector3(40 * Time.deltaTime, 0, 0));
					// Preview jellies lose their colliders so a shot cannot hit them while they
					// slide.
					j1.collider.enabled = false;
				}
			}
		}
		else
		{
			addRealAdditionJelly();
		}
	}

	/// <summary>
	/// Set by addSurplusJelly when a new row is due; the entry routine reads it on its first call
	/// and clears it.
	/// </summary>
	private bool isCanAddSurplusJelly;
	public Transform trans_FX_addHauntedJ;
	/// <summary>
	/// Jellies of the row most recently built by addJellys, used to place the haunted entry effect
	/// over the real row.
	/// </summary>
	private ArrayList addrealjfx_list;
	/// <summary>
	/// Pending row; non-null blocks addSurplusJelly from requesting another row until
	/// addRealAdditionJelly sets it back to null.
	/// </summary>
	private ArrayList v_currentJelly;
	/// <summary>
	/// Ten scroll speeds filled per game mode in initJellysData and read by addSurplusJelly.
	/// </summary>
	private float[] tempsp;

	/// <summary>
	/// Haunted entry has no animation: the real row is built at once, then an effect is spawned
	/// over each of its jellies.
	/// </summary>
	private void addHauntedAdditionJelly()
	{
		if (isCanAddSurplusJelly)
		{
			m_audio.PlayOneShot(a_addhauntedj);
			addRealAdditionJelly();
			foreach (Jelly tempj in addrealjfx_list)
			{
				Instantiate(trans_FX_addHauntedJ, tempj.transform.position, Quaternion.identity);
			}
			isCanAddSurplusJelly = false;
		}
	}

	/// <summary>
	/// Snow entry runs over three frames or more: build the preview 1.5 back, start every jump 1.5
	/// forward, then wait until no jelly is jumping before building the real row.
	/// </summary>
	private void addIceAdditionJelly()
	{
		if (isCanAddSurplusJelly)
		{
			// Snow and factory rows start 1.5 units back and jump forward into place; the real row
			// is built only after every jump ends.
			move_v_instance = -1.5f;
			addJellys(maxlen_h - m_showh, false);
			m_audio.PlayOneShot(a_out1);
			isCanAddSurplusJelly = false;
		}
		else
		{
			if (move_v_instance != 0)
			{
				foreach (Jelly j1 in v_currentJelly)
				{
					if (j1 != null)
					{
						Vector3 epos = j1.transform.position + new Vector3(0, 0, 1.5f);
						j1.collider.enabled = false;
						j1.toJump(epos, 6f);
					}
				}
				// Reset before the real row is built, so that row lands on its slot without the
				// 1.5 offset.
				move_v_instance = 0;
			}
			else
			{
				if (v_currentJelly != null)
				{
					//检查是否有果冻还在跳起的状态
					bool isJumpAllover = true;
					foreach (Jelly j1 in v_currentJelly)
					{
						if (j1.isJump())
						{
							isJumpAllover = false;
						}
					}
					if (isJumpAllover)
					{
						addRealAdditionJelly();
					}
				}
			}
		}
	}

	//最后一排果冻加出来的值
	private void addFactoryJelly()
	{
		if (isCanAddSurplusJelly)
		{
			move_v_instance = -1.5f;
			addJellys(maxlen_h - m_showh, false);
			m_audio.PlayOneShot(a_out1);
			isCanAddSurplusJelly = false;
		}
		else
		{
			if (move_v_instance != 0)
			{
				if (factory_bg != null)
				{
					factory_bg.toPush();
				}
				foreach (Jelly j1 in v_currentJelly)
				{
					if (j1 != null)
					{
						Vector3 epos = j1.transform.position + new Vector3(0, 0, 1.5f);
						j1.collider.enabled = false;
						j1.toJump(epos, 6f);
					}
				}
				move_v_instance = 0;
			}
			else
			{
				if (v_currentJelly != null)
				{
					//检查是否有果冻还在跳起的状态
					bool isJumpAllover = true;
					foreach (Jelly j1 in v_currentJelly)
					{
						if (j1.isJump())
						{
							isJumpAllover = false;
						}
					}
					if (isJumpAllover)
					{
						addRealAdditionJelly();
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroys the preview jellies, builds the same data row for real and adds its slots. With 20
	/// rows and m_showh just raised to 9, that is row 11, and the new anchor row goes at row 10.
	/// </summary>
	private void addRealAdditionJelly()
	{
		if (v_currentJelly != null)
		{
			foreach (Jelly j1 in v_currentJelly)
			{
				if (j1 != null)
				{
					m_jellyList.Remove(j1);
					Destroy(j1.gameObject);
				}
			}
			// v_currentJelly is still set during this call, so the real row's jellies are also
			// collected into it and into addrealjfx_list.
			addJellys(maxlen_h - m_showh, true);
			addStayPosition(maxlen_h - m_showh);
			v_currentJelly = null;
			// When no data row is left above, the anchor row wraps to the last row and is pushed
			// back by the whole grid height.
			int mountRow = maxlen_h - m_showh - 1;
			if (mountRow < 0)
			{
				mountRow = maxlen_h - 1;
				MountJOffsetV = -maxlen_h * v_interval;
			}
			addMountJellys(mountRow, true);
		}
	}

	/// <summary>
	/// Each frame picks the scroll speed, then moves the goal and, once the goal is reached,
	/// requests the next row.
	/// </summary>
	private void addSurplusJelly()
	{
		float maxJz = checkjellys_maxz();
		// The fill speed follows the highest jelly z: the lower the front, the later the table
		// entry chosen.
		for (int i = 0; i < tempsp.Length; i++)
		{
			// The last i that passes wins: a front at z -1.5 passes for i up to 5, so tempsp[5] is
			// used; above z 1.5 nothing passes and the speed stays as it was.
			if (maxJz <= -4.5f + ( tempsp.Length - i ) * v_interval)
			{
				targetmovesp = tempsp[i];
			}
		}

		// No new row is requested while one is still entering.
		if (v_currentJelly != null || isCanAddSurplusJelly)
		{
			return;
		}
		//==================
		target_movev = Mathf.MoveTowards(target_movev, target_target_movev, targetmovesp * Time.deltaTime);
		// A new row is requested only while data rows remain, or always in time mode, which loops
		// the level.
		if (target_movev == target_target_movev && v_currentJelly == null)
		{
			if (m_showh < maxlen_h)
			{
				m_showh++;
				isCanAddSurplusJelly = true;
				v_currentJelly = new ArrayList();
			}
			else
			{
				// Time mode loops the level: the row count resets to 1 and moveInstance is rebased
				// so the data rows repeat.
				if (RankData.instance.gamemode == RankData.GameMode.TimeMode)
				{
					m_showh = 1;
					isCanAddSurplusJelly = true;
					v_currentJelly = new ArrayList();
					moveInstance = -(maxlen_h - m_showh) * v_interval - v_moves;
				}
			}
			// Each completed row raises the scroll target by one row height.
			target_target_movev += v_interval;
		}
	}

	/// <summary>
	/// Adds a jelly to the board list without touching its position or state.
	/// </summary>
	public void addListJelly(Jelly j)
	{
		m_jellyList.Add(j);
	}

	/// <summary>
	/// Returns the free slot next to the hit jelly that is closest to the shot; if none is found it
	/// returns the zero vector.
	/// </summary>
	public Vector3 getNearestPoint(Vector3 hitJpos, Vector3 beHitJpos)
	{
		//先检查所有的果冻队列列表，是否有被标记为被摧毁的果冻，如果有那么将其从列表中移除
		UpdateJellyList();
		ArrayList allCanStayPoint = new ArrayList();
		getNearestNullPoint(allCanStayPoint, beHitJpos);
		//获取列表中第一个点作为比较距离，观察接下来列表中的是否还有点距离比第一个点更近
		Vector3 tempPos = new Vector3();
		if (allCanStayPoint.Count == 0)
		{
			Debug.Log("无法找到停靠点");
		}
		else
		{
			tempPos = (Vector3) allCanStayPoint[0];
		}
		float minHitDis = Vector2.Distance(new Vector2(hitJpos.x, hitJpos.z), new Vector2(tempPos.x, tempPos.z));
		foreach (Vector3 allpos in allCanStayPoint)
		{
			float tempDis = Vector2.Distance(new Vector2(allpos.x, allpos.z), new Vector2(hitJpos.x, hitJpos.z));
			if (tempDis < minHitDis)
			{
				tempPos = allpos;
				minHitDis = Vector2.Distance(new Vector2(hitJpos.x, hitJpos.z), new Vector2(tempPos.x, tempPos.z));
			}
		}
		return tempPos;
	}

	/// <summary>
	/// Appends every slot within minDis + 0.2 of centrePos in x and z, about 0.891 with the default
	/// row spacing. Slots closer than half a column to any jelly are then removed, so only free
	/// neighbour slots stay.
	/// </summary>
	public void getNearestNullPoint(ArrayList allCanStayPoint, Vector3 centerPos)
	{
		//检查空间内距离受击果冻2d最近的可用点
		foreach (Vector3 tempVPos in m_allPosition)
		{
			//检查距离是否满足于摆放要求(在受碰撞果冻的能放置的坐标点才是有用的)
			float tempdis = Vector2.Distance(new Vector2(tempVPos.x, tempVPos.z),
											 new Vector2(centerPos.x, centerPos.z));
			// The 0.2 margin allows for positions that have drifted slightly while scrolling.
			if (tempdis <= minDis + 0.2f)
			{
				allCanStayPoint.Add(tempVPos);
			}
		}
		//排除所有m_jellyList里的果冻的位置
		foreach (Jelly j in m_jellyList)
		{
			for (int i = 0; i < allCanStayPoint.Count; i++)
			{
				Vector3 p = (Vector3) allCanStayPoint[i];
				if (j != null)
				{
					float ddis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
												  new Vector2(p.x, p.z));
					if (ddis < h_interval / 2)
					{
						allCanStayPoint.Remove(p);
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies every slot, then removes those within 0.1 of a jelly in full 3D distance, so jellies
	/// off the board plane do not block a slot.
	/// </summary>
	public void getAllNearestNullPoint(ArrayList allCanStayPoint)
	{
		foreach (Vector3 v in m_allPosition)
		{
			allCanStayPoint.Add(v);
		}
		//检查列表中被占用的点，从列表中刷除
		for (int i = 0; i < allCanStayPoint.Count; i++)
		{
			Vector3 stayPos = (Vector3) allCanStayPoint[i];
			foreach (Jelly j in m_jellyList)
			{
				if (j != null)
				{
					float ddis = Vector3.Distance(stayPos, j.transform.position);
					if (ddis < 0.1f)
					{
						allCanStayPoint.RemoveAt(i);
						i--;
						break;
					}
				}
			}
		}
	}
	//==================================================================
	//================果冻消除逻辑
	private ArrayList allSameJelly;
	/// <summary>
	/// Where the last shot jelly came to rest; popups and special effects appear there, and the
	/// zero vector means it was never set.
	/// </summary>
	private Vector3 shootJStayPos;
	//升级相关变量
	private int currentScore;
	/// <summary>
	/// Countdown before the next ring of the pending group is cleared.
	/// </summary>
	private float eliminateDely;
	/// <summary>
	/// Centre of the ring clear, set to the jelly that set it off.
	/// </summary>
	private Vector3 toEpos;
	/// <summary>
	/// Current ring radius; 0 means no group is pending and eliminateAllSameJelly returns at once.
	/// </summary>
	private float eliminateR;
	/// <summary>
	/// Group size when the clear began; not changed as rings are cleared.
	/// </summary>
	private int eliminateSize;
	/// <summary>
	/// Delay between rings: 0.045 for a normal clear, 0.4 for the win wave.
	/// </summary>
	private float eliminateDelyStep;
	/// <summary>
	/// Counts ring ticks after a win, so the win screen opens on the second one.
	/// </summary>
	private int winLater;
	/// <summary>
	/// Colour being flood-filled by checkSameJelly; a wild jelly sets it once for each adjacent
	/// colour.
	/// </summary>
	private Jelly.TYPE_ID m_MarkType;
	/// <summary>
	/// Neighbours of a wild jelly, one per seed colour, filled by check_noWildJelly.
	/// </summary>
	private ArrayList noWildJellys;
	[HideInInspector]
	public string specialFlameBoomInfo = string.Empty;
	/// <summary>
	/// Seconds before the first rot spread; each later wait is drawn from the level's interval
	/// range.
	/// </summary>
	private float infectionTime = 5f;
	/// <summary>
	/// Last technique label; toDetonated compares it to award the matching achievement.
	/// </summary>
	private string s_techniqueShoot = string.Empty;

	/// <summary>
	/// Adds a signed amount to the step count and refreshes the UI; nothing here clamps it.
	/// </summary>
	public void updateSteps(int steps)
	{
		gameSteps += steps;
		GameUi.instance.updateUiSteps(gameSteps);
	}

	public bool isNoSteps()
	{
		return gameSteps <= 0;
	}

	/// <summary>
	/// Counts one collected item and checks it against gold[1] of the level. Time mode plays its
	/// fly effect and updates the rate before the check, while step mode updates the counter after
	/// clamping. A win fires only while the boss timer has not run out.
	/// </summary>
	public void updateClearance(Vector3 pos)
	{
		ClearanceIndex++;
		int clearanceCondition = 0;
		switch (RankData.instance.gamemode)
		{
			case RankData.GameMode.TimeMode:
				clearanceCondition = RankData.instance.m_关卡数[RankData.rank].gold[1];
				addCollectionFlyFX(pos);
				GameUi.instance.updateFastModeRate(ClearanceIndex);
				// Collection is clamped to its target, so the win check and the UI never go past
				// it.
				if (ClearanceIndex >= clearanceCondition)
				{
					ClearanceIndex = clearanceCondition;
					if (!GameUi.instance.isBossTimeOver())
						WinInterface.instance.toWin();
				}

				break;
			case RankData.GameMode.StepMode:
				clearanceCondition = RankData.instance.m_关卡数[RankData.rank].gold[1];
				if (ClearanceIndex >= clearanceCondition)
				{
					ClearanceIndex = clearanceCondition;
					if (!GameUi.instance.isBossTimeOver())
						WinInterface.instance.toWin();
				}
				GameUi.instance.updatecrank(ClearanceIndex);
				addDiamondFlyFX(pos);
				break;
		}
		//检查鬼，如果游戏完成了，那么消除删除全部的鬼
		if (ClearanceIndex >= clearanceCondition)
		{
			destroyAllImp();
		}
	}

	/// <summary>
	/// Exact equality relies on updateClearance clamping the count to its target.
	/// </summary>
	public bool isClearTimeMode()
	{
		if (RankData.instance.gamemode == RankData.GameMode.TimeMode)
		{
			int condition = RankData.instance.m_关卡数[RankData.rank].gold[1];
			return ClearanceIndex == condition;
		}
		return false;
	}

	public bool isClearStepMode()
	{
		if (RankData.instance.gamemode == RankData.GameMode.StepMode)
		{
			int condition = RankData.instance.m_关卡数[RankData.rank].gold[1];
			return ClearanceIndex == condition;
		}
		return false;
	}

	/// <summary>
	/// True one item short of the target: with gold[1] of 5 it turns true at 4.
	/// </summary>
	public bool isLastStepModeClear()
	{
		if (RankData.instance.gamemode == RankData.GameMode.StepMode)
		{
			int condition = RankData.instance.m_关卡数[RankData.rank].gold[1];
			return ClearanceIndex >= condition - 1;
		}
		return false;
	}

	public void playSound(AudioClip audio_clip)
	{
		m_audio.PlayOneShot(audio_clip);
	}

	public Texture2D getStarNumTexture(int num)
	{
		foreach (StarTexture st in starTextures)
		{
			if (st.num == num)
			{
				return st.texture;
			}
		}
		// When no texture matches, the first entry is used, so starTextures must not be empty.
		return starTextures[0].texture;
	}

	/// <summary>
	/// Returns the prefab of the first table row with that type, or null when none matches.
	/// </summary>
	public Transform FindDyeingBoomPrefab(Jelly.TYPE_ID dyeingType)
	{
		foreach (DyeingTable temp_DyeingTables in m_DyeingTables)
		{
			if (temp_DyeingTables.dyeingType == dyeingType)
			{
				return temp_DyeingTables.transDyeing;
			}
		}
		return null;
	}

	/// <summary>
	/// First table row with that type wins; NULL and unknown types give null, which addJellys
	/// treats as an empty cell.
	/// </summary>
	public Transform FindJelly(Jelly.TYPE_ID j)
	{
		if (j == Jelly.TYPE_ID.NULL)
		{
			return null;
		}
		foreach (JellysTable temp_JellysTables in m_allJelly)
		{
			if (temp_JellysTables.m_jellyType == j)
			{
				return temp_JellysTables.jellyPrefab;
			}
		}
		return null;
	}

	/// <summary>
	/// Name lookup used by undo; an empty name gives null straight away.
	/// </summary>
	public Transform FindJelly(string name)
	{
		if (name.CompareTo(string.Empty) == 0)
		{
			return null;
		}
		foreach (JellysTable temp_JellysTables in m_allJelly)
		{
			if (temp_JellysTables.name.CompareTo(name) == 0)
			{
				return temp_JellysTables.jellyPrefab;
			}
		}
		return null;
	}

	/// <summary>
	/// Resolves a shot that has come to rest. It records the position, drops the previous group
	/// from the board and resets every state to STOP, because later searches use MARKED as their
	/// visited flag. Stars turn, then lightning and flame hits, then a colour or wild match, and
	/// finally unanchored groups drop.
	/// </summary>
	public void upDateSameJelly(Jelly tempJelly, bool isCombo)
	{
		shootJStayPos = tempJelly.transform.position;
		if (GameManager.instance.isGameWin)
		{
			return;
		}
		// The previous group is taken out of the list before new matches are searched.
		foreach (Jelly j in allSameJelly)
		{
			m_jellyList.Remove(j);
		}
		foreach (Jelly j in m_jellyList)
		{
			j.m_state = Jelly.State.STOP;
		}
		// Star jellies turn their rings before matching, so the match sees the turned layout.
		updateStarJellyAround();
		checklbhit(tempJelly);
		checkFlameJellyHit(tempJelly);
		m_MarkType = Jelly.TYPE_ID.NULL;
		if (tempJelly.m_type != Jelly.TYPE_ID.Wild_百搭)
		{
			// Lightning and flame jellies were already resolved by checklbhit and
			// checkFlameJellyHit.
			if (tempJelly.m_type == Jelly.TYPE_ID.Lightning_闪电豆 || tempJelly.m_type == Jelly.TYPE_ID.Flame_火焰果)
			{
				return;
			}
			m_MarkType = tempJelly.m_type;
			ArrayList sameList = new ArrayList();
			checkSameJelly(sameList, tempJelly);
			// A match needs three or more connected jellies of one colour.
			if (sameList.Count > 2)
			{
				foreach (Jelly j in sameList)
				{
					allSameJelly.Add(j);
				}
			}
			// Called even without a match, so clouds, monitors and combo still advance when fewer
			// than three jellies match.
			toEliminate(tempJelly, isCombo);
		}
		else
		{
			// A wild jelly tries every colour next to it, and each colour group of three or more
			// is cleared.
			noWildJellys = new ArrayList();
			// Each non-excluded neighbour of the wild jelly becomes a seed, and its colour is
			// flood-filled separately.
			check_noWildJelly(tempJelly);
			foreach (Jelly noWildJ in noWildJellys)
			{
				m_MarkType = noWildJ.m_type;
				// States are reset before each colour's fill, so jellies marked by the previous
				// colour can join this one.
				foreach (Jelly j in m_jellyList)
				{
					j.m_state = Jelly.State.STOP;
				}
				ArrayList sameList = new ArrayList();
				checkSameJelly(sameList, noWildJ);
				if (sameList.Count > 2)
				{
					foreach (Jelly j in sameList)
					{
						// The wild tag chooses the wild effect when the ring clear destroys these
						// jellies.
						j.specialTags = "wild";
						allSameJelly.Add(j);
					}
				}
			}
			toEliminate(tempJelly, isCombo);
		}
		// Removing a group can cut others off from their anchor, so they are checked for dropping
		// here.
		checkIsSlide();
		if (GameManager.instance.combo > 1 && isCombo)
		{
			GameUi.instance.toShowCombo(shootJStayPos);
		}
		if (currentScore > 0)
		{
			GameUi.instance.toShowScore(shootJStayPos, currentScore);
		}
		// currentScore totals the points from updateCombo and checkSlide for this shot; it is
		// cleared once shown.
		currentScore = 0;
	}

	private bool isBasicJellyTypes(Jelly.TYPE_ID type)
	{
		switch (type)
		{
			case Jelly.TYPE_ID.RED:
			case Jelly.TYPE_ID.BLUE:
			case Jelly.TYPE_ID.YELLOW:
			case Jelly.TYPE_ID.WHITE:
			case Jelly.TYPE_ID.BROWN:
			case Jelly.TYPE_ID.GREEN:
			case Jelly.TYPE_ID.PURPLE:
				return true;
		}
		return false;
	}

	private void checkUjAroundEj(Jelly ej)
	{
		if (ej == null || !isBasicJellyTypes(ej.m_type))
		{
			return;
		}
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector3.Distance(ej.transform.position, j.transform.position);
			if (dis <= minDis)
			{
				j.toDownU_jelly(ej.m_type);
			}
		}
	}

	/// <summary>
	/// While any U jelly is still rising nothing is checked and false is returned; otherwise each U
	/// jelly checks itself and the result is true.
	/// </summary>
	public bool checkUjEliminate()
	{
		ArrayList ujList = new ArrayList();
		foreach (Jelly j in m_jellyList)
		{
			if (j.isU_jelly())
			{
				ujList.Add(j);
			}
		}
		foreach (Jelly j in ujList)
		{
			if (j.isUj_Uping())
			{
				return false;
			}
		}
		foreach (Jelly j in ujList)
		{
			j.toCheckUjEliminate();
		}
		return true;
	}

	/// <summary>
	/// Bombs next to the shot go off and thunder jellies next to it fire along their row.
	/// </summary>
	public void checkRoundShootJ(Jelly shootj)
	{
		for (int i = 0; i < m_jellyList.Count; i++)
		{
			Jelly j = (Jelly) m_jellyList[i];
			float dis = Vector3.Distance(shootj.transform.position, j.transform.position);
			if (dis <= minDis)
			{
				switch (j.m_type)
				{
					case Jelly.TYPE_ID.Bomb1:
					case Jelly.TYPE_ID.Bomb2:
					case Jelly.TYPE_ID.Bomb3:
					case Jelly.TYPE_ID.BombR:
						Task.updateTaskRate(4, 11);
						j.toBoomBomb();
						break;
					case Jelly.TYPE_ID.Thunder:
						checkThunderHit(j);
						break;
				}
			}
		}
	}

	/// <summary>
	/// The blast radius is minDis for Bomb1, twice for Bomb2 and three times for Bomb3: about
	/// 0.691, 1.382 and 2.073 with the default row spacing. Obstacles survive, bombs chain, peaches
	/// count as collected and the rest are cleared.
	/// </summary>
	public void checkBombHit(Jelly bomb)
	{
		Instantiate(trans_FX_FlameBoom, bomb.transform.position, Quaternion.identity);
		MainCamera.instance.toShake(0.1f, 0, 0.3f);
		ArrayList boomList = new ArrayList();
		bomb.specialTags = "bomb";
		float boomDis = minDis;
		switch (bomb.m_type)
		{
			case Jelly.TYPE_ID.Bomb2:
				boomDis = minDis * 2;
				break;
			case Jelly.TYPE_ID.Bomb3:
				boomDis = minDis * 3;
				break;
			case Jelly.TYPE_ID.BombR:
				// BombR's radius is 1 to 3 times minDis, because the upper bound of the integer
				// Random.Range is exclusive.
				boomDis = minDis * Random.Range(1, 4);
				break;
		}
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector3.Distance(bomb.transform.position, j.transform.position);
			if (dis <= boomDis)
			{
				boomList.Add(j);
			}
		}
		removeListJelly(bomb);
		foreach (Jelly j in boomList)
		{
			switch (j.m_type)
			{
				case Jelly.TYPE_ID.Clearance_桃子:
					updateClearance(j.transform.position);
					if (isClearStepMode())
					{
						WinInterface.instance.toWin();
					}
					removeListJelly(j);
					break;
				case Jelly.TYPE_ID.Thunder:
					checkThunderHit(j);
					break;
				case Jelly.TYPE_ID.Bomb1:
				case Jelly.TYPE_ID.Bomb2:
				case Jelly.TYPE_ID.Bomb3:
				case Jelly.TYPE_ID.BombR:
					j.toBoomBomb();
					break;
				case Jelly.TYPE_ID.Obstacle:
					break;
				default:
					if (j.isS_jelly())
					{
						s_jellyToStep(j);
					}
					addFX_Eliminate(j.transform.position);
					removeListJelly(j);
					break;
			}
		}
		checkIsSlide();
	}

	/// <summary>
	/// Burns every jelly within the flame radius in x and z, except obstacles, rot and stars. Flame
	/// jellies in range explode, thunder fires, peaches count, imp hosts and S jellies get their
	/// special handling, and the rest are cleared.
	/// </summary>
	private void checkFlameJellyHit(Jelly tempJelly)
	{
		ArrayList flameList = new ArrayList();
		float flameDis = minDis;
		// Chance of a double radius, in percent, by item level: level 3 gives 40%.
		int[] upRates = new int[] {10, 20, 30, 40, 50, 60, 70, 80, 85, 100};
		int ran = Random.Range(0, 100);
		// itemuprate[1] picks from the chance table the odds of a double-radius flame; level 9
		// gives 100%.
		if (ran < upRates[GameManager.itemuprate[1]])
		{
			flameDis = minDis * 2;
		}
		// The teaching23 marker forces a double radius once and is then cleared.
		if (specialFlameBoomInfo.CompareTo("teaching23") == 0)
		{
			flameDis = minDis * 2;
			specialFlameBoomInfo = string.Empty;
		}
		if (tempJelly.m_type == Jelly.TYPE_ID.Flame_火焰果)
		{
			foreach (Jelly j in m_jellyList)
			{
				float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
											 new Vector2(tempJelly.transform.position.x, tempJelly.transform.position.z));
				if (dis <= flameDis && j.m_type != Jelly.TYPE_ID.Obstacle && j.m_type != Jelly.TYPE_ID.Rot_腐坏 && j.m_type != Jelly.TYPE_ID.Star_星星)
				{
					// Only jellies resting on the board plane (y == 0) are burned, so falling or
					// jumping ones are spared.
					if (j.transform.position.y == 0)
					{
						j.m_state = Jelly.State.MARKED;
						flameList.Add(j);
					}
				}
			}
			// An empty burn resets the combo instead of scoring.
			if (flameList.Count > 0)
			{
				updateCombo(flameList);
			}
			else
			{
				GameManager.instance.combo = 0;
			}
			foreach (Jelly j in flameList)
			{
				if (j.m_type == Jelly.TYPE_ID.Flame_火焰果)
				{
					Instantiate(trans_FX_FlameBoom, j.transform.position, Quaternion.identity);
					Destroy(j.gameObject);
					m_jellyList.Remove(j);
				}
				else if (j.m_type == Jelly.TYPE_ID.Thunder)
				{
					checkThunderHit(j);
				}
				else if (j.m_type == Jelly.TYPE_ID.Clearance_桃子)
				{
					if (isBossRank())
					{
						addShandianFX(j.transform.position);
					}
					else
					{
						addFX_Eliminate(j.transform.position);
						updateClearance(j.transform.position);
						if (isClearStepMode())
						{
							WinInterface.instance.toWin();
						}
					}
					Destroy(j.gameObject);
					m_jellyList.Remove(j);
				}
				else if (j.isHaveImp)
				{
					addImpdieFX(j.transform.position);
					removeListJelly(j);
				}
				else if (j.isS_jelly())
				{
					s_jellyToStep(j);
					removeListJelly(j);
				}
				else
				{
					addFX_Eliminate(j.transform.position);
					Destroy(j.gameObject);
					m_jellyList.Remove(j);
				}
			}
			checkIsSlide();
		}
	}

	public void addFX_Eliminate(Vector3 pos)
	{
		Vector3 fxPos = new Vector3(pos.x, pos.y + 0.3f, pos.z);
		Instantiate(m_FX_Eliminate, fxPos, Quaternion.identity);
	}

	public void addFX_Ice(Vector3 pos)
	{
		Vector3 fxPos = new Vector3(pos.x, pos.y + 0.3f, pos.z);
		Instantiate(trans_iceFX, fxPos, Quaternion.identity);
	}

	private void checklbhit(Jelly lb)
	{
		// The lightning rows reached below and above the struck jelly grow with itemuprate[0];
		// from level 10 on, every jelly of that colour is hit.
		float[] downRange = new float[] {2, 2, 3, 3, 4, 4, 4, 4, 4, 4, -1};
		float[] upRange = new float[] {0, 0, 1, 1, 1, 1, 1, 1, 2, 2, -1};
		// Lightning hits every resting jelly of the struck jelly's colour within a z band, except
		// obstacles, rot, ice and stakes. At item level 2 the band runs from 3 column spacings
		// below to 1 above, from struckZ - 0.9 to struckZ + 0.3 with the default spacing.
		if (lb.m_type == Jelly.TYPE_ID.Lightning_闪电豆 && lb.isStruck_j != null)
		{
			lb.m_state = Jelly.State.MARKED;
			lb.specialTags = "light";
			allSameJelly.Add(lb);
			foreach (Jelly j in m_jellyList)
			{
				if (j.m_type == lb.isStruck_j.m_type && j.m_type != Jelly.TYPE_ID.Obstacle && j.m_type != Jelly.TYPE_ID.Rot_腐坏 &&
					j.m_type != Jelly.TYPE_ID.Ice_冰块 && j.m_type != Jelly.TYPE_ID.STAKES)
				{
					if (j.transform.position.y == 0)
					{
						if (GameManager.itemuprate[0] < 10)
						{
							float struckZ = lb.isStruck_j.transform.position.z;
							if (j.transform.position.z >= struckZ - downRange[GameManager.itemuprate[0]] * h_interval &&
								j.transform.position.z <= struckZ + upRange[GameManager.itemuprate[0]] * h_interval)
							{
								j.m_state = Jelly.State.MARKED;
								j.specialTags = "light";
								allSameJelly.Add(j);
							}
						}
						else
						{
							j.specialTags = "light";
							j.m_state = Jelly.State.MARKED;
							allSameJelly.Add(j);
						}
					}
				}
			}
			// The ring clear is centred on the lightning jelly, which was added to the group
			// first.
			toDetonated(lb);
			if (allSameJelly.Count > 2)
			{
				updateCombo(allSameJelly);
			}
			else
			{
				GameManager.instance.combo = 0;
			}
			checkIsSlide();
		}
	}

	public void addFX_lb(Vector3 pos)
	{
		Transform fx = (Transform) Instantiate(trans_FX_lb);
		fx.position = new Vector3(pos.x, pos.y + 0.5f, pos.z);
	}

	/// <summary>
	/// Marks every jelly within 0.2 in z, that is the thunder jelly's row, and clears them as one
	/// group centred on the thunder jelly.
	/// </summary>
	public void checkThunderHit(Jelly thunderj)
	{
		if (thunderj == null)
		{
			return;
		}
		thunderj.specialTags = "thunder";
		allSameJelly.Add(thunderj);
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				float dis = Mathf.Abs(j.transform.position.z - thunderj.transform.position.z);
				if (dis < 0.2f)
				{
					j.m_state = Jelly.State.MARKED;
					j.specialTags = "thunder";
					// The thunder jelly itself is already in the list.
					if (j != thunderj)
						allSameJelly.Add(j);
				}
			}
		}
		Task.updateTaskRate(4, 8);
		toDetonated(thunderj);
		if (allSameJelly.Count > 2)
		{
			updateCombo(allSameJelly);
		}
		else
		{
			GameManager.instance.combo = 0;
		}
		checkIsSlide();
	}

	/// <summary>
	/// Each M_ jelly within minDis + 0.2 of the shot is replaced by the plain jelly of its colour,
	/// with a burst from the dyeing table. When a replacement sits on beHitJ it is returned at
	/// once, so the caller can use it in place of the destroyed jelly.
	/// </summary>
	public Jelly checkShootJellyAroundM_Jelly(Jelly shootJ, Jelly beHitJ)
	{
		if (shootJ == null)
		{
			return null;
		}
		UpdateJellyList();
		Jelly.TYPE_ID[] morphTypes = new Jelly.TYPE_ID[]
										{
											Jelly.TYPE_ID.M_Red, Jelly.TYPE_ID.M_Blue, Jelly.TYPE_ID.M_Yellow, Jelly.TYPE_ID.M_Green,
											Jelly.TYPE_ID.M_White, Jelly.TYPE_ID.M_Brown, Jelly.TYPE_ID.M_Purple
										};
		ArrayList aroundList = new ArrayList();
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
											 new Vector2(shootJ.transform.position.x, shootJ.transform.position.z));
				if (dis <= minDis + 0.2f)
				{
					for (int i = 0; i < morphTypes.Length; i++)
					{
						if (j.m_type == morphTypes[i])
						{
							aroundList.Add(j);
						}
					}
				}
			}
		}
		foreach (Jelly morphJ in aroundList)
		{
			// The morph jelly leaves the list before its replacement is added, so the list holds
			// only the new jelly at that spot.
			m_jellyList.Remove(morphJ);
			Jelly newJ = null;
			switch (morphJ.m_type)
			{
				case Jelly.TYPE_ID.M_Red:
					newJ = addJellyToScene(Jelly.TYPE_ID.RED, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
				case Jelly.TYPE_ID.M_Blue:
					newJ = addJellyToScene(Jelly.TYPE_ID.BLUE, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
				case Jelly.TYPE_ID.M_Yellow:
					newJ = addJellyToScene(Jelly.TYPE_ID.YELLOW, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
				case Jelly.TYPE_ID.M_Green:
					newJ = addJellyToScene(Jelly.TYPE_ID.GREEN, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
				case Jelly.TYPE_ID.M_White:
					newJ = addJellyToScene(Jelly.TYPE_ID.WHITE, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
				case Jelly.TYPE_ID.M_Brown:
					newJ = addJellyToScene(Jelly.TYPE_ID.BROWN, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
				case Jelly.TYPE_ID.M_Purple:
					newJ = addJellyToScene(Jelly.TYPE_ID.PURPLE, morphJ.transform.position);
					Task.updateTaskRate(4, 6);
					break;
			}
			Instantiate(FindDyeingBoomPrefab(morphJ.m_type), morphJ.transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
			Destroy(morphJ.gameObject);
			if (newJ != null && beHitJ != null)
			{
				float dis = Vector2.Distance(new Vector2(newJ.transform.position.x, newJ.transform.position.z),
											 new Vector2(beHitJ.transform.position.x, beHitJ.transform.position.z));
				if (dis < 0.2f)
				{
					return newJ;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// After the timer runs out, only the first rot jelly in list order spreads, and the timer is
	/// drawn again from the level's range; with no rot jelly the list is scanned each frame.
	/// </summary>
	private void rotJellyInfection()
	{
		if (infectionTime > 0)
		{
			infectionTime -= Time.deltaTime;
			return;
		}
		for (int i = 0; i < m_jellyList.Count; i++)
		{
			Jelly j = (Jelly) m_jellyList[i];
			if (j.m_type == Jelly.TYPE_ID.Rot_腐坏)
			{
				float minTime = RankData.instance.m_关卡数[RankData.rank].intervalvalues_min;
				float maxTime = RankData.instance.m_关卡数[RankData.rank].intervalvalues_max;
				infectionTime = Random.Range(minTime, maxTime);
				checkRotJellyAround(j);
				break;
			}
		}
	}

	/// <summary>
	/// One plain-colour neighbour within minDis + 0.2, picked at random, is replaced by a new rot
	/// jelly.
	/// </summary>
	private void checkRotJellyAround(Jelly tempJelly)
	{
		Jelly rotTarget = null;
		ArrayList aroundList = new ArrayList();
		Jelly.TYPE_ID[] basicTypes = new Jelly.TYPE_ID[]
										{
											Jelly.TYPE_ID.RED, Jelly.TYPE_ID.BLUE, Jelly.TYPE_ID.YELLOW, Jelly.TYPE_ID.WHITE,
											Jelly.TYPE_ID.GREEN, Jelly.TYPE_ID.PURPLE, Jelly.TYPE_ID.BROWN
										};
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
										 new Vector2(tempJelly.transform.position.x, tempJelly.transform.position.z));
			if (dis <= minDis + 0.2f)
			{
				for (int i = 0; i < basicTypes.Length; i++)
				{
					if (j.m_type == basicTypes[i])
					{
						aroundList.Add(j);
					}
				}
			}
		}
		if (aroundList.Count > 0)
		{
			rotTarget = (Jelly) aroundList[Random.Range(0, aroundList.Count)];
			if (rotTarget != null)
			{
				addJellyToScene(Jelly.TYPE_ID.Rot_腐坏, rotTarget.transform.position);
				Instantiate(trans_FX_Rot, rotTarget.transform.position, Quaternion.identity);
				Destroy(rotTarget.gameObject);
				m_jellyList.Remove(rotTarget);
				m_audio.PlayOneShot(a_rot);
			}
		}
	}

	/// <summary>
	/// Places a jelly of any type at pos and adds it to the board; G_ types become their plain
	/// colour and get an imp, as in addJellys.
	/// </summary>
	public Jelly addJellyToScene(Jelly.TYPE_ID type, Vector3 pos)
	{
		bool isGoldJelly = isG_JellyType(type);
		type = changG_JellyType(type);
		Transform tempj = (Transform) Instantiate(FindJelly(type));
		if (tempj != null)
		{
			tempj.position = pos;
			Jelly _jelly = tempj.GetComponent<Jelly>();
			if (isGoldJelly)
			{
				_jelly.isHaveImp = true;
				addImp(_jelly);
			}
			changeJellyBoxType(_jelly);
			_jelly.rigidbody.isKinematic = true;
			_jelly.m_state = Jelly.State.STOP;
			m_jellyList.Add(_jelly);
			return _jelly;
		}
		return null;
	}

	/// <summary>
	/// Same as the two-argument overload, except that the jelly joins m_jellyList only when islist
	/// is true.
	/// </summary>
	public Jelly addJellyToScene(Jelly.TYPE_ID type, Vector3 pos, bool islist)
	{
		bool isGoldJelly = isG_JellyType(type);
		type = changG_JellyType(type);
		Transform tempj = (Transform) Instantiate(FindJelly(type));
		if (tempj != null)
		{
			tempj.position = pos;
			Jelly _jelly = tempj.GetComponent<Jelly>();
			if (isGoldJelly)
			{
				_jelly.isHaveImp = true;
				addImp(_jelly);
			}
			changeJellyBoxType(_jelly);
			_jelly.rigidbody.isKinematic = true;
			_jelly.m_state = Jelly.State.STOP;
			if (islist)
			{
				m_jellyList.Add(_jelly);
			}
			return _jelly;
		}
		return null;
	}

	/// <summary>
	/// Credits the score that updateCombo stored on the jelly.
	/// </summary>
	private void addFX_points(Jelly tempj)
	{
		GameManager.instance.addScore(tempj.score);
	}

	private void addFX_points(Jelly tempj, int score)
	{
		GameManager.instance.addScore(score);
	}

	/// <summary>
	/// Raises the combo, then sets each jelly's score by its place in the list; when the group has
	/// two or fewer jellies the combo is reset after scoring.
	/// </summary>
	private void updateCombo(ArrayList eliminateJellys)
	{
		GameManager.instance.combo++;
		// The combo bonus is capped at combo 7: combo 3 gives 1.4, and 7 or more gives 2.2.
		float comboRate = 1 + (( GameManager.instance.combo > 7 ? 7 : GameManager.instance.combo ) - 1) * 0.2f;
		for (int i = 0; i < eliminateJellys.Count; i++)
		{
			Jelly j = (Jelly) eliminateJellys[i];
			// Each later jelly scores more: with a rate of 1.4 the first three score 14, 28 and
			// 42.
			int score = (int) (10 * ( i + 1 ) * comboRate);
			j.score = score;
			currentScore += score;
		}
		if (eliminateJellys.Count <= 2)
		{
			GameManager.instance.combo = 0;
		}
	}

	public void updateEliminateCombo()
	{
	}

	/// <summary>
	/// Monitors and clouds react to every shot; groups of two or fewer only move the clouds
	/// forward. Larger groups push the clouds back one or two steps, count toward achievements and
	/// start the ring clear.
	/// </summary>
	private void toEliminate(Jelly tempJelly, bool isCombo)
	{
		addMonitors();
		appearClouds();
		if (isCombo)
		{
			updateCombo(allSameJelly);
		}
		if (allSameJelly.Count <= 2)
		{
			forwardClouds();
			return;
		}
		backClouds(allSameJelly.Count >= 8 ? 2 : 1);
		if (allSameJelly.Count >= 5)
		{
			Achievement.updateAchRate(0, 1);
		}
		if (allSameJelly.Count >= 12)
		{
			Achievement.updateAchRate(5, 1);
		}
		toDetonated(tempJelly);
	}

	/// <summary>
	/// On a win the whole board becomes the group. Rings start 0.4 apart, and each ring cuts the
	/// delay by 0.1 down to 0.045, so the delays run 0.4, 0.3, 0.2, about 0.1, then 0.045.
	/// </summary>
	public void toWinDetonated(Jelly tempJelly)
	{
		winLater = 0;
		toEpos = tempJelly.transform.position;
		eliminateDely = 0;
		eliminateR = minDis;
		eliminateDelyStep = 0.4f;
		allSameJelly = new ArrayList();
		UpdateJellyList();
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				allSameJelly.Add(j);
			}
		}
		eliminateSize = allSameJelly.Count;
		updateCombo(allSameJelly);
		foreach (Jelly j in allSameJelly)
		{
			m_jellyList.Remove(j);
		}
	}

	/// <summary>
	/// Starts the ring clear around tempJelly with 0.045 s between rings. Boxes are replaced, U
	/// jellies react and star steps are granted once per distinct type in the group, except for
	/// thunder. The group then leaves m_jellyList at once while its objects are destroyed ring by
	/// ring.
	/// </summary>
	private void toDetonated(Jelly tempJelly)
	{
		toEpos = tempJelly.transform.position;
		eliminateDely = 0;
		eliminateR = minDis;
		eliminateDelyStep = 0.045f;
		eliminateSize = allSameJelly.Count;
		ArrayList eliminateTypes = new ArrayList();
		// allSameJelly must not be empty here, since its first entry is read directly.
		Jelly firstJ = (Jelly) allSameJelly[0];
		eliminateTypes.Add(firstJ.m_type);
		for (int i = 0; i < allSameJelly.Count; i++)
		{
			Jelly j = (Jelly) allSameJelly[i];
			isDestroyJellyBox(j);
			checkUjAroundEj(j);
			if (!eliminateTypes.Contains(j.m_type))
			{
				eliminateTypes.Add(j.m_type);
			}
		}
		if (tempJelly.m_type != Jelly.TYPE_ID.Thunder)
		{
			foreach (Jelly.TYPE_ID type in eliminateTypes)
			{
				addS_JellyStarStep(type);
			}
		}
		if (tempJelly.isU_jelly())
		{
			Achievement2.addcondition(10, 1, false);
		}
		// Leaving the list now keeps later searches and the slide check from seeing jellies still
		// waiting for their ring.
		foreach (Jelly j in allSameJelly)
		{
			m_jellyList.Remove(j);
		}
		if (s_techniqueShoot.CompareTo("远程弹射") == 0)
		{
			Achievement2.addcondition(8, 1, false);
		}
		else if (s_techniqueShoot.CompareTo("多重弹射") == 0)
		{
			Achievement2.addcondition(9, 1, false);
		}
		// An empty board after the removal counts toward an achievement.
		if (m_jellyList.Count == 0)
		{
			Achievement2.addcondition(7, 1, false);
		}
		if (allSameJelly.Count >= 15)
		{
			if (shootJStayPos != Vector3.zero)
			{
				Instantiate(trans_fx_specialEliminate, shootJStayPos + new Vector3(0, 0.5f, 0), Quaternion.identity);
				MainCamera.instance.startMoveWonderful(0.05f);
				set_techniqueShootMark("大量消除", tempJelly.transform.position);
			}
			Achievement2.addcondition(3, 1, false);
		}
		if (allSameJelly.Count >= 20)
		{
			Achievement2.addcondition(4, 1, false);
		}
		Achievement2.addcondition(1, allSameJelly.Count, false);
	}

	/// <summary>
	/// Clears the pending group in rings spreading from toEpos, growing by minDis each time the
	/// delay runs out; eliminateR of 0 means nothing is pending.
	/// </summary>
	private void eliminateAllSameJelly()
	{
		if (eliminateR == 0)
		{
			return;
		}
		if (eliminateDely > 0)
		{
			eliminateDely -= Time.deltaTime;
			return;
		}
		ArrayList inRangeList = new ArrayList();
		for (int i = 0; i < allSameJelly.Count; i++)
		{
			Jelly j = (Jelly) allSameJelly[i];
			if (j != null)
			{
				Vector3 jpos = j.transform.position;
				float dis = Vector2.Distance(new Vector2(jpos.x, jpos.z), new Vector2(toEpos.x, toEpos.z));
				if (dis <= eliminateR + 0.1f)
				{
					inRangeList.Add(j);
				}
			}
			else
			{
				allSameJelly.RemoveAt(i);
			}
		}
		if (inRangeList.Count > 0)
		{
			eliminateDely = eliminateDelyStep;
			if (GameManager.instance.isGameWin)
			{
				// On a win the ring delay shrinks by 0.1 per ring, down to a floor of 0.045.
				eliminateDelyStep -= 0.1f;
				if (eliminateDelyStep < 0.045f)
				{
					eliminateDelyStep = 0.045f;
				}
			}
		}
		for (int i = 0; i < inRangeList.Count; i++)
		{
			Jelly j = (Jelly) inRangeList[i];
			Task.updateTaskRate(0, 0);
			if (isJellyBox(j))
			{
				Instantiate(trans_FX_JellyBox, j.transform.position, Quaternion.identity);
			}
			else
			{
				eliminateAllSameJelly_InFx(j);
			}
			addFX_points(j);
			// As each jelly clears, morph jellies next to it turn into plain colours.
			checkShootJellyAroundM_Jelly(j, null);
			j.m_state = Jelly.State.MARKED;
			Destroy(j.gameObject);
			allSameJelly.Remove(j);
		}
		eliminateR += minDis;
		if (allSameJelly.Count == 0)
		{
			eliminateR = 0;
		}
		if (GameManager.instance.isGameWin)
		{
			winLater++;
			// The win screen opens on the second wave tick, after the first rings have been
			// cleared.
			if (winLater == 2)
			{
				MainCamera.instance.backCamera();
				WinInterface.instance.toWin();
			}
		}
	}

	/// <summary>
	/// Chooses the clear effect from the special tag. Thunder and lightning count peaches or show
	/// the boss effect, kill imps and grant star steps; wild plays its own effect; untagged jellies
	/// get the normal burst.
	/// </summary>
	private void eliminateAllSameJelly_InFx(Jelly j)
	{
		if (j.specialTags.CompareTo("thunder") == 0 || j.specialTags.CompareTo("light") == 0)
		{
			if (j.m_type == Jelly.TYPE_ID.Clearance_桃子)
			{
				if (isBossRank())
				{
					addShandianFX(j.transform.position);
				}
				else
				{
					addFX_lb(j.transform.position);
					updateClearance(j.transform.position);
					if (isClearStepMode())
					{
						WinInterface.instance.toWin();
					}
				}
			}
			else if (j.isHaveImp)
			{
				Task.updateTaskRate(4, 13);
				addImpdieFX(j.transform.position);
			}
			else if (j.isS_jelly())
			{
				s_jellyToStep(j);
			}
			else
			{
				addFX_lb(j.transform.position);
			}
		}
		else if (j.specialTags.CompareTo("wild") == 0)
		{
			if (j.isHaveImp)
			{
				addImpdieFX(j.transform.position);
			}
			else
			{
				Instantiate(trans_FX_Wild, j.transform.position, Quaternion.identity);
			}
		}
		else
		{
			if (j.isHaveImp)
			{
				addImpdieFX(j.transform.position);
			}
			addFX_Eliminate(j.transform.position);
		}
	}

	/// <summary>
	/// Adds 10 gold and plays the gold sound.
	/// </summary>
	public void addGoldFX()
	{
		GameManager.addGold(10);
		m_audio.PlayOneShot(a_goldup);
	}

	/// <summary>
	/// Spawns a collect effect at outPos that flies to a fixed world point; the three fly methods
	/// differ only in prefab and target.
	/// </summary>
	public void addStarStepFX(Vector3 outPos)
	{
		Transform fx = (Transform) Instantiate(trans_FX_WildEn);
		fx.transform.position = outPos;
		CollectFX collect = fx.GetComponent<CollectFX>();
		collect.toStart(new Vector3(0.31f, 8.15f, 6.85f));
	}

	public void addWildEnFX(Vector3 outPos)
	{
		Transform fx = (Transform) Instantiate(trans_FX_WildEn);
		fx.transform.position = outPos;
		CollectFX collect = fx.GetComponent<CollectFX>();
		collect.toStart(new Vector3(-0.64f, 7.33f, 6.55f));
	}

	public void addDiamondFlyFX(Vector3 outPos)
	{
		Transform fx = (Transform) Instantiate(trans_flyzs);
		fx.transform.position = outPos;
		CollectFX collect = fx.GetComponent<CollectFX>();
		collect.toStart(new Vector3(0.14f, 4.719195f, -3.37277f));
	}

	public void addCollectionFlyFX(Vector3 outPos)
	{
		Transform fx = (Transform) Instantiate(trans_flyzs);
		fx.transform.position = outPos;
		CollectFX collect = fx.GetComponent<CollectFX>();
		collect.toStart(new Vector3(0.14f, 4.719195f, -3.37277f));
	}

	/// <summary>
	/// A box jelly is replaced in place by a plain jelly of its colour and counted; it returns true
	/// when it was a box.
	/// </summary>
	public bool isDestroyJellyBox(Jelly j)
	{
		if (j == null)
		{
			return false;
		}
		if (isJellyBox(j))
		{
			checkJellyBoxDestroy(j.m_type, j.transform.position);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Box identity comes from the clone's GameObject name, since changeJellyBoxType has already
	/// turned its type into a plain colour.
	/// </summary>
	public bool isJellyBox(Jelly j)
	{
		string[] boxNames = new string[] {"P_BlueJelly(Clone)", "P_BrownJelly(Clone)", "P_GreenJelly(Clone)", "P_PurpleJelly(Clone)", "P_RedJelly(Clone)", "P_WhiteJelly(Clone)", "P_YellowJelly(Clone)"};
		string jname = j.gameObject.name;
		foreach (string boxName in boxNames)
		{
			if (jname.CompareTo(boxName) == 0)
			{
				return true;
			}
		}
		return false;
	}

	private void checkJellyBoxDestroy(Jelly.TYPE_ID type, Vector3 pos)
	{
		addJellyToScene(type, pos);
		// The counter is post-incremented: with a count of 4, the achievement gets 4 and 5 is
		// saved.
		Achievement.updateAchRate(37, GameManager.hitfrequency_box++);
		PlayerPrefs.SetInt("hitfrequency_box", GameManager.hitfrequency_box);
		checkIsSlide();
	}

	/// <summary>
	/// Packaging_ types are turned into their plain colour so boxes match like ordinary jellies.
	/// </summary>
	private void changeJellyBoxType(Jelly jn)
	{
		switch (jn.m_type)
		{
			case Jelly.TYPE_ID.Packaging_red:
				jn.m_type = Jelly.TYPE_ID.RED;
				break;
			case Jelly.TYPE_ID.Packaging_blue:
				jn.m_type = Jelly.TYPE_ID.BLUE;
				break;
			case Jelly.TYPE_ID.Packaging_green:
				jn.m_type = Jelly.TYPE_ID.GREEN;
				break;
			case Jelly.TYPE_ID.Packaging_yellow:
				jn.m_type = Jelly.TYPE_ID.YELLOW;
				break;
			case Jelly.TYPE_ID.Packaging_white:
				jn.m_type = Jelly.TYPE_ID.WHITE;
				break;
			case Jelly.TYPE_ID.Packaging_brown:
				jn.m_type = Jelly.TYPE_ID.BROWN;
				break;
			case Jelly.TYPE_ID.Packaging_purple:
				jn.m_type = Jelly.TYPE_ID.PURPLE;
				break;
		}
	}

	/// <summary>
	/// Depth-first flood fill into connectionList, which the caller has to create first; recursion
	/// goes one level deeper per connected jelly.
	/// </summary>
	private void checkIsConnection(Jelly j)
	{
		foreach (Jelly tempj in m_jellyList)
		{
			if (tempj != null && j != null)
			{
				float dis = Vector2.Distance(new Vector2(tempj.transform.position.x, tempj.transform.position.z),
											 new Vector2(j.transform.position.x, j.transform.position.z));
				// Flood fill over touching jellies, using MARKED as the visited flag; it recurses
				// once per jelly.
				if (dis <= minDis + 0.2f && tempj.m_state != Jelly.State.MARKED)
				{
					tempj.m_state = Jelly.State.MARKED;
					connectionList.Add(tempj);
					checkIsConnection(tempj);
				}
			}
		}
	}

	/// <summary>
	/// Resets every state because checkSlide uses MARKED as its visited flag, and flags
	/// checkIsUseGravity to score the drop on its next run.
	/// </summary>
	public void checkIsSlide()
	{
		UpdateJellyList();
		foreach (Jelly j in m_jellyList)
		{
			j.m_state = Jelly.State.STOP;
		}
		checkSlide();
		isUpdateAllSlideJ = true;
	}

	/// <summary>
	/// Each connected group that touches no Obstacle (or, on boss levels, no jelly near the bottom)
	/// falls away, and the search repeats until every group has been visited.
	/// </summary>
	private void checkSlide()
	{
		// Each pass starts from the first jelly not yet visited; once all are marked, startJ stays
		// null and the recursion ends.
		Jelly startJ = null;
		foreach (Jelly j in m_jellyList)
		{
			if (j.m_state != Jelly.State.MARKED && j != null)
			{
				startJ = j;
				break;
			}
		}
		if (startJ != null)
		{
			connectionList = new ArrayList();
			checkIsConnection(startJ);
			bool isStay = false;
			if (connectionList.Count == 0)
			{
				isStay = true;
			}
			foreach (Jelly j in connectionList)
			{
				if (isBossRank())
				{
					// Boss levels have no anchor row, so a group stays when any member is at z
					// -4.3 or lower.
					if (j.transform.position.z <= -4.3f)
					{
						isStay = true;
						checkSlide();
						break;
					}
				}
				else if (j.m_type == Jelly.TYPE_ID.Obstacle)
				{
					isStay = true;
					checkSlide();
					break;
				}
			}
			if (!isStay)
			{
				// A random member of the group is the centre of the push that throws the group off
				// the board.
				Jelly centerJ = (Jelly) connectionList[Random.Range(0, connectionList.Count)];
				int slideIndex = 0;
				foreach (Jelly j in connectionList)
				{
					slideIndex++;
					addFX_points(j, 100 + slideIndex * 20);
					currentScore += 100 + slideIndex * 20;
					j.toSlide();
					allSlideJelly.Add(j);
					j.collider.isTrigger = false;
					if (j.rigidbody)
					{
						j.rigidbody.AddExplosionForce(10f, centerJ.transform.position, 5f, 3f, ForceMode.Impulse);
					}
					// The jelly's collider is disabled and it leaves the board list; allSlideJelly
					// tracks it until it is out of bounds.
					j.collider.enabled = false;
					m_jellyList.Remove(j);
					GameManager.instance.addPowerNum();
					if (j.m_type == Jelly.TYPE_ID.Clearance_桃子 || j.m_type == Jelly.TYPE_ID.Clearance_樱桃)
					{
						// Falling peaches and cherries count as collected except on boss levels; a
						// peach that reaches the step-mode target wins.
						if (!isBossRank())
						{
							updateClearance(j.transform.position);
							if (j.m_type == Jelly.TYPE_ID.Clearance_桃子 && isClearStepMode())
							{
								WinInterface.instance.toWin();
							}
							Destroy(j.gameObject);
						}
					}
				}
				if (connectionList.Count > 0)
				{
					// On top of the per-jelly points, each group adds 100 + 20 per jelly: 10
					// jellies add 300.
					int slideScore = 100 + connectionList.Count * 20;
					GameManager.instance.addScore(slideScore);
				}
				if (connectionList.Count >= 8)
				{
					Achievement.updateAchRate(1, 1);
				}
				if (connectionList.Count >= 16)
				{
					Achievement.updateAchRate(6, 1);
				}
				if (connectionList.Count >= 6)
				{
					Task.updateTaskRate(4, 0);
				}
			}
			checkSlide();
		}
	}

	/// <summary>
	/// Lowest jelly z on the board, or -4.5 when it is empty.
	/// </summary>
	private float checkmountpoint_z()
	{
		if (m_jellyList.Count == 0)
		{
			return -4.5f;
		}
		Jelly firstJ = (Jelly) m_jellyList[0];
		float minZ = firstJ.transform.position.z;
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				if (j.transform.position.z < minZ)
				{
					minZ = j.transform.position.z;
				}
			}
		}
		return minZ;
	}

	/// <summary>
	/// Highest jelly z, floored at -4.5, so an empty board reads -4.5.
	/// </summary>
	private float checkjellys_maxz()
	{
		float maxZ = -4.5f;
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				if (j.transform.position.z > maxZ)
				{
					maxZ = j.transform.position.z;
				}
			}
		}
		return maxZ;
	}

	/// <summary>
	/// Snaps the shot onto a top-row slot, one within 0.3 in z of mountpoint_z, when it is within
	/// one column spacing. It freezes the jelly, resets its rotation and returns true.
	/// </summary>
	public bool isConnectTopPoint(Jelly shootJelly)
	{
		float topZ = mountpoint_z;
		foreach (Vector3 v in m_allPosition)
		{
			if (Mathf.Abs(v.z - topZ) < 0.3f)
			{
				float dis = Vector2.Distance(new Vector2(shootJelly.transform.position.x, shootJelly.transform.position.z),
											 new Vector2(v.x, v.z));
				if (dis <= h_interval)
				{
					shootJelly.rigidbody.isKinematic = true;
					shootJelly.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 0));
					shootJelly.m_state = Jelly.State.STOP;
					shootJelly.transform.position = new Vector3(v.x, v.y, v.z);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Flood fill into allSameJelly of jellies of m_MarkType or wild within minDis + 0.2; jellies
	/// tagged deying and those already MARKED are skipped.
	/// </summary>
	private void checkSameJelly(Jelly tempJelly)
	{
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
										 new Vector2(tempJelly.transform.position.x, tempJelly.transform.position.z));
			if (dis <= minDis + 0.2f && j.m_state != Jelly.State.MARKED && j.specialTags.CompareTo("deying") != 0)
			{
				if (j.m_type == m_MarkType || j.m_type == Jelly.TYPE_ID.Wild_百搭)
				{
					j.m_state = Jelly.State.MARKED;
					allSameJelly.Add(j);
					checkSameJelly(j);
				}
			}
		}
	}

	/// <summary>
	/// Same fill as above, but into the caller's list, so the size can be checked before anything
	/// joins allSameJelly.
	/// </summary>
	private void checkSameJelly(ArrayList samelist, Jelly tempJelly)
	{
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
										 new Vector2(tempJelly.transform.position.x, tempJelly.transform.position.z));
			if (dis <= minDis + 0.2f && j.m_state != Jelly.State.MARKED && j.specialTags.CompareTo("deying") != 0)
			{
				if (j.m_type == m_MarkType || j.m_type == Jelly.TYPE_ID.Wild_百搭)
				{
					j.m_state = Jelly.State.MARKED;
					samelist.Add(j);
					checkSameJelly(samelist, j);
				}
			}
		}
	}

	/// <summary>
	/// Collects and marks the wild jelly's neighbours, leaving out peaches, obstacles, ice, stakes,
	/// rot, stars and U_Red, so each becomes one colour seed.
	/// </summary>
	private Jelly check_noWildJelly(Jelly tempJelly)
	{
		Jelly lastJ = null;
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
										 new Vector2(tempJelly.transform.position.x, tempJelly.transform.position.z));
			if (dis <= minDis + 0.2f && j.m_state != Jelly.State.MARKED &&
				j.m_type != Jelly.TYPE_ID.Clearance_桃子 &&
				j.m_type != Jelly.TYPE_ID.Obstacle &&
				j.m_type != Jelly.TYPE_ID.Ice_冰块 &&
				j.m_type != Jelly.TYPE_ID.STAKES &&
				j.m_type != Jelly.TYPE_ID.Rot_腐坏 &&
				j.m_type != Jelly.TYPE_ID.Star_星星 &&
				j.m_type != Jelly.TYPE_ID.U_Red)
			{
				j.m_state = Jelly.State.MARKED;
				lastJ = j;
				noWildJellys.Add(j);
			}
		}
		return lastJ;
	}

	//*************以下与果冻游戏模式无关*******************
	private void addImp()
	{
	}

	/// <summary>
	/// Spawns an imp bound to g_j and tracks it in Implist.
	/// </summary>
	private void addImp(Jelly g_j)
	{
		Transform imp = (Transform) Instantiate(tans_Imp);
		Imp _imp = imp.GetComponent<Imp>();
		_imp.init();
		_imp.init(Imp.moveType.type1, 0, 0);
		_imp.setImpHost(g_j);
		Implist.Add(_imp);
	}

	//销毁所有的鬼
	private void destroyAllImp()
	{
		foreach (Imp i in Implist)
		{
			Destroy(i.gameObject);
		}
		Implist = new ArrayList();
	}

	//销毁所有的非飞行状态下的鬼
	private void destroyNoFlyImp()
	{
		int destroyedCount = 0;
		for (int i = 0; i < Implist.Count; i++)
		{
			Imp tempImp = (Imp) Implist[i];
			if (tempImp.isCanDestory ||  tempImp == null)
			{
				destroyedCount++;
				removeImp(tempImp);
			}
		}
		Debug.Log("时间返回被摧毁的鬼数量===" + destroyedCount);
	}

	//移除一个独立的鬼
	public void removeImp(Imp imp)
	{
		if (imp != null)
		{
			Destroy(imp.gameObject);
		}
		Implist.Remove(imp);
	}

	private void destroyImp(Jelly j)
	{
		for (int i = 0; i < Implist.Count; i++)
		{
			Imp tempImp = (Imp) Implist[i];
			if (tempImp.impHost == j)
			{
				removeImp(tempImp);
			}
		}
	}

	public void addImpdieFX(Vector3 pos)
	{
		Instantiate(trans_impdiefx, pos, Quaternion.identity);
	}

	private void updateImps()
	{
	}

	/// <summary>
	/// Moves every imp's target by the scroll step, so imps follow the board.
	/// </summary>
	private void updateImpTargetpos(float sp)
	{
		foreach (Imp i in Implist)
		{
			i.updateTargetpos(sp);
		}
	}

	private bool isImpDisappear()
	{
		foreach (Imp i in Implist)
		{
			if (i.isDisappear())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks a landing slot for an imp. It finds the highest jelly, takes a free slot above it as
	/// the start and floods through connected free slots. It keeps those touching a jelly,
	/// preferring ones next to getType 80% of the time, and returns the zero vector when none is
	/// found.
	/// </summary>
	public Vector3 getImpStayPos(Jelly.TYPE_ID getType)
	{
		//寻找一个最高的果冻
		UpdateJellyList();
		if (m_jellyList.Count == 0)
		{
			return Vector3.zero;
		}
		int t_x = 0;
		Jelly highJ = (Jelly) m_jellyList[t_x];
		// This loop assumes a live entry exists, which holds after UpdateJellyList.
		while (highJ == null)
		{
			if (t_x < m_jellyList.Count)
			{
				t_x++;
				highJ = (Jelly) m_jellyList[t_x];
			}
		}
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				if (j.transform.position.z > highJ.transform.position.z)
				{
					highJ = j;
				}
			}
		}
		//得到z高度最高的果冻后，生成所有它周身可停靠点
		ArrayList allStayPointAroundHighJ = new ArrayList();
		getNearestNullPoint(allStayPointAroundHighJ, highJ.transform.position);
		Vector3 maxStayPoint = Vector3.zero;
		// Of the free neighbours above the highest jelly, the last one in list order is the start;
		// with none, the start stays the zero vector.
		foreach (Vector3 v in allStayPointAroundHighJ)
		{
			if (v.z > highJ.transform.position.z)
			{
				maxStayPoint = v;
			}
		}
		//从全部的坐标池中剔除掉正在占用地图的坐标点，剩余的坐标点为当前所有的空位可用点
		newPoints = new ArrayList();
		foreach (Vector3 pos_v in m_allPosition)
		{
			newPoints.Add(pos_v);
		}
		for (int i = 0; i < newPoints.Count; )
		{
			bool isRemove = false;
			Vector3 nullPoint = (Vector3) newPoints[i];
			foreach (Jelly j in m_jellyList)
			{
				// Exact vector equality, so a jelly slightly off its slot does not mark that slot
				// as taken.
				if (j.transform.position.Equals(nullPoint))
				{
					newPoints.RemoveAt(i);
					isRemove = true;
				}
			}
			if (!isRemove)
				i++;
		}
		//以这个最高点为原点，再次进行以具有不可思议属性的果冻消除方式找出可用点
		maxNullpoints = new ArrayList();
		maxCanStayPos = new ArrayList();
		ArrayList hasSameJointValuePoints = new ArrayList();
		checkMaxNullPoints(maxStayPoint);
		//得到跟最高果冻相邻的游离点
		foreach (Jelly tempj in m_jellyList)
		{
			//果冻不为空
			if (tempj != null)
			{
				//检查所有的游离点，检查，这些游离点跟当前这个果冻的距离是否满足可停靠要求
				for (int i = 0; i < maxNullpoints.Count; i++)
				{
					Vector3 tempPos = (Vector3) maxNullpoints[i];
					float dis = Vector3.Distance(tempPos, tempj.transform.position);
					if (dis <= minDis + 0.1f)
					{
						// A slot joins once per adjacent jelly, so slots with more neighbours are
						// more likely to be picked at random.
						if (tempj.m_type == getType)
						{
							hasSameJointValuePoints.Add(tempPos);
						}
						else
						{
							maxCanStayPos.Add(tempPos);
						}
					}
				}
			}
		}

		//得到的可停靠点列表中，随机选一个返回
		if (maxCanStayPos.Count > 0)
		{
			Vector3 stayPos = (Vector3) maxCanStayPos[Random.Range(0, maxCanStayPos.Count)];
			int ran = Random.Range(0, 100);
			// 80% of the time a slot next to a jelly of the imp's own type is chosen, when one
			// exists.
			if (ran >= 20 && hasSameJointValuePoints.Count > 0)
			{
				stayPos = (Vector3) hasSameJointValuePoints[Random.Range(0, hasSameJointValuePoints.Count)];
			}
			return stayPos;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Recursively gathers every free slot reachable from p by neighbour steps, skipping the slot p
	/// itself.
	/// </summary>
	private void checkMaxNullPoints(Vector3 p)
	{
		//遍历新数组里所有的点，检查在原点，根据跟maxDis的关系，获得所有的可用点
		for (int i = 0; i < newPoints.Count; )
		{
			// Slots between half a row and minDis + 0.1 away are neighbours; each one found leaves
			// newPoints, so the flood visits it only once.
			Vector3 tempP = (Vector3) newPoints[i];
			float dis = Vector3.Distance(tempP, p);
			if (dis <= minDis + 0.1f && dis > v_interval / 2)
			{
				maxNullpoints.Add(tempP);
				newPoints.RemoveAt(i);
				checkMaxNullPoints(tempP);
			}
			else
			{
				i++;
			}
		}
	}

	/// <summary>
	/// True when no jelly is within minDis + 0.2 of v in 3D.
	/// </summary>
	public bool isNullRound(Vector3 v)
	{
		//检查自己周围是否没有任何果冻
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				float dis = Vector3.Distance(j.transform.position, v);
				if (dis <= minDis + 0.2f)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the first jelly within half a row spacing of target, 0.3 by default, or null.
	/// </summary>
	public Jelly isTargetJelly(Vector3 target)
	{
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				float dis = Vector3.Distance(j.transform.position, target);
				if (dis < v_interval / 2)
				{
					return j;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Each star jelly whose toTurnstarJelly returns true turns its ring of neighbours.
	/// </summary>
	private void updateStarJellyAround()
	{
		for (int i = 0; i < m_jellyList.Count; i++)
		{
			Jelly tempj = (Jelly) m_jellyList[i];
			if (tempj.m_type == Jelly.TYPE_ID.Star_星星)
			{
				if (tempj.toTurnstarJelly())
				{
					checkStarJellyAround(tempj);
				}
			}
		}
	}

	/// <summary>
	/// Fills empty neighbour slots with air bubbles so the ring is full, then orders the non-star
	/// neighbours by the six offsets. Each jelly moves to the next one's position, and the last
	/// goes to the first.
	/// </summary>
	private void checkStarJellyAround(Jelly starj)
	{
		//初始化六边形空位
		Vector3 starj_v = starj.transform.position;
		ArrayList a_nullpoints = new ArrayList();
		getNearestNullPoint(a_nullpoints, starj_v);
		foreach (Vector3 v in a_nullpoints)
		{
			addJellyToScene(Jelly.TYPE_ID.AirBubbles_空气泡, v);
		}
		//六边形空位初始化完毕
		ArrayList inJellys = new ArrayList();
		ArrayList allAroundJellys = new ArrayList();
		//将所有的果冻，非星星果冻，放入inJellys
		foreach (Jelly j in m_jellyList)
		{
			Vector3 j_v = j.transform.position;
			float disNum = Vector2.Distance(new Vector2(j_v.x, j_v.z), new Vector2(starj_v.x, starj_v.z));
			// Uses minDis without the usual 0.2 margin, so only direct neighbours take part.
			if (disNum <= minDis)
			{
				if (j.m_type != starj.m_type)//非同类则加入盘点列表中
				{
					inJellys.Add(j);
				}
			}
		}
		// The six neighbour offsets, listed in a ring, so each jelly moves to the next one's
		// position and the ring turns by one step.
		Vector3[] nullPoints = new Vector3[]
										{
											new Vector3(starj_v.x + v_interval, starj_v.y, starj_v.z),
											new Vector3(starj_v.x + v_interval / 2, starj_v.y, starj_v.z - v_interval),
											new Vector3(starj_v.x - v_interval / 2, starj_v.y, starj_v.z - v_interval),
											new Vector3(starj_v.x - v_interval, starj_v.y, starj_v.z),
											new Vector3(starj_v.x - v_interval / 2, starj_v.y, starj_v.z + v_interval),
											new Vector3(starj_v.x + v_interval / 2, starj_v.y, starj_v.z + v_interval)
										};
		//将与六边形空位根节点一样的果冻从inJellys中找出来
		for (int i = 0; i < nullPoints.Length; i++)
		{
			for (int j = 0; j < inJellys.Count; j++)
			{
				Jelly j1 = (Jelly) inJellys[j];
				float disNum = Vector2.Distance(new Vector2(j1.transform.position.x, j1.transform.position.z),
												new Vector2(nullPoints[i].x, nullPoints[i].z));
				if (disNum < 0.1f)
				{
					allAroundJellys.Add(j1);
				}
			}
		}
		for (int i = 0; i < allAroundJellys.Count; i++)
		{
			Jelly thisj = (Jelly) allAroundJellys[i];
			int next = i + 1;
			next %= allAroundJellys.Count;
			Jelly nextj = (Jelly) allAroundJellys[next];
			Vector3 gopos = nextj.transform.position;

			thisj.toMoveTarget(gopos, 0.1f);
		}

		//转动种类成就---------
		Achievement.updateAchRate(39, GameManager.hitfrequency_star++);
		PlayerPrefs.SetInt("hitfrequency_star", GameManager.hitfrequency_star);
		//=====================
		m_audio.PlayOneShot(a_star);
	}

	//===============boss相关
	private void addBoss()
	{
		RankData.RankDataTable.BossTypes[] bt = RankData.instance.m_关卡数[RankData.rank].bossTypes;
		bossList = new ArrayList();
		if (bt == null)
		{
			return;
		}
		addBossToScene();
	}

	private void saveBossTaList()
	{
	}

	private void resBossJellys()
	{
	}

	public void backBossJellys(Jelly j)
	{
	}

	/// <summary>
	/// The boss is told how many peaches are on the board when it spawns.
	/// </summary>
	public void addBossToScene()
	{
		//增加boss
		Transform t = (Transform) Instantiate(trans_boss);
		NewBoss2 boss = t.GetComponent<NewBoss2>();
		boss.updateDiamondNums(getDiamondNums());
		bossList.Add(boss);
	}

	public int getDiamondNums()
	{
		int diamongNum = 0;
		foreach (Jelly g in m_jellyList)
		{
			if (g != null)
			{
				if (g.m_type == Jelly.TYPE_ID.Clearance_桃子)
				{
					diamongNum++;
					continue;
				}
			}
		}
		return diamongNum;
	}

	/// <summary>
	/// With 20 data rows and a showline of 5 there are 4 blocks; block 1 builds data rows 14 down
	/// to 10 and sets moveInstance to -(20 - 10) * 0.6 = -6.
	/// </summary>
	public void addBossJellysInScene()
	{
		int showlines = RankData.instance.m_关卡数[RankData.rank].showline;
		ArrayList uselist = new ArrayList();
		bossAddID++;
		// Boss rows are added in blocks of showline rows and cycle back to block 0 after the last
		// full block.
		int allb = maxlen_h / showlines;
		if (bossAddID > allb - 1)
		{
			bossAddID = 0;
		}
		int fromid = bossAddID * showlines;
		int endid = showlines + bossAddID * showlines;
		moveInstance = -(maxlen_h - ( showlines + bossAddID * showlines )) * v_interval;
		for (int i = fromid; i < endid; i++)
		{
			addJellys(maxlen_h - 1 - i, true);
		}
		foreach (Jelly j in m_jellyList)
		{
			// The entry effect plays over every jelly on the board, not only the new block.
			addBossTaFX(j.transform.position);
		}
	}

	public void addBossTaFX(Vector3 pos)
	{
		Instantiate(trans_FX_addHauntedJ, pos, Quaternion.identity);
	}

	public void addShandianFX(Vector3 pos)
	{
		Instantiate(trans_FX_shandian, pos, Quaternion.identity);
	}

	public void addU_jellydiefx(Vector3 pos)
	{
		Instantiate(trans_ujellydiefx, pos, Quaternion.identity);
	}

	public bool isBossRank()
	{
		return bossList.Count > 0;
	}

	private void updateBoss()
	{
	}

	//得到关底的指定区域点
	public ArrayList getDesignatedAreaPoint()
	{
		ArrayList designationPoint = new ArrayList();
		foreach (Vector3 v in m_allPosition)
		{
			if (v.z >= -4.5f && v.z <= -0.75f && v.x >= -2.125f && v.x <= 2f)
			{
				designationPoint.Add(v);
			}
		}
		return designationPoint;
	}

	public ArrayList getDiamondPos()
	{
		ArrayList li = new ArrayList();
		foreach (Jelly g in m_jellyList)
		{
			if (g.m_type == Jelly.TYPE_ID.Clearance_桃子)
			{
				li.Add(g.transform.position);
			}
		}
		return li;
	}

	/// <summary>
	/// First jelly within 0.1 of jpos in 3D, or null.
	/// </summary>
	public Jelly getPosJelly(Vector3 jpos)
	{
		foreach (Jelly g in m_jellyList)
		{
			float dis = Vector3.Distance(g.transform.position, jpos);
			if (dis < 0.1f)
			{
				return g;
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces a random board jelly with a peach and shows an effect over it; an empty board does
	/// nothing.
	/// </summary>
	public void outNewDiamond()
	{
		UpdateJellyList();
		if (m_jellyList.Count == 0)
			return;
		int ranid = Random.Range(0, m_jellyList.Count);
		Jelly temp_j = (Jelly) m_jellyList[ranid];
		if (temp_j == null)
		{
			outNewDiamond();
			Debug.Log("1111111111111111111111111111111111");
			return;
		}
		if (temp_j != null)
		{
			addJellyToScene(Jelly.TYPE_ID.Clearance_桃子, temp_j.transform.position);
			Instantiate(trans_outzs, temp_j.transform.position + new Vector3(0, 0.4f, 0), Quaternion.identity);
			Destroy(temp_j.gameObject);
		}
	}
	//=======factory相关=====

	private void addFactoryJet()
	{
		RankData.RankDataTable.SenceTypes[] sc = RankData.instance.m_关卡数[RankData.rank].m_场景元素;
		factoryJets = new ArrayList();
		if (sc != null)
		{
			for (int i = 0; i < sc.Length; i++)
			{
				if (sc[i].m_sType == Sence.SenceType.Factory)
				{
					if (sc[i].locationx == 0 && sc[i].locationy == 0)
					{
						return;
					}
					Transform ttJet = (Transform) Instantiate(trans_FactoryJet);
					Jetpipe _jet = ttJet.GetComponent<Jetpipe>();
					_jet.min_delay = sc[i].losemintime;
					_jet.max_delay = sc[i].losemaxtime;
					_jet.c_outTime = sc[i].outtime;
					float xPos = 0;
					if (sc[i].locationx < 50)
					{
						_jet.isLeft = true;
						xPos = 3.5f;
						_jet.transform.eulerAngles= new Vector3(0, 180, 0);
					}
					else
					{
						xPos = -3.5f;
					}
					_jet.transform.position = new Vector3(xPos,
														  -0.4f,
														  3 - sc[i].locationy / 100 * 7.5f);
					factoryJets.Add(_jet);
				}
			}
		}
	}

	private void updateFactoryJet()
	{
	}

	/// <summary>
	/// Each rainbow element spawns a black hole with its timings and starts it; a (0, 0) location
	/// ends the scan, as for jets.
	/// </summary>
	private void addRainbowBlackHole()
	{
		RankData.RankDataTable.SenceTypes[] sc = RankData.instance.m_关卡数[RankData.rank].m_场景元素;
		if (sc != null)
		{
			for (int i = 0; i < sc.Length; i++)
			{
				if (sc[i].m_sType == Sence.SenceType.Rainbow)
				{
					if (sc[i].locationx == 0 && sc[i].locationy == 0)
					{
						return;
					}
					Transform holeTrans = (Transform) Instantiate(trans_blackhole);
					Magnetic _hole = holeTrans.GetComponent<Magnetic>();
					_hole.c_inTime = sc[i].intime;
					_hole.loseMinTime = sc[i].losemintime;
					_hole.loseMaxTime = sc[i].losemaxtime;
					_hole.toOut();
				}
			}
		}
	}

	//==========================================
	//============ice相关

	private void addIceClouds()
	{
		Sence.SenceType SType = RankData.instance.m_关卡数[RankData.rank].m_场景元素[0].m_sType;
		float pos_y = RankData.instance.m_关卡数[RankData.rank].m_场景元素[0].locationy;

		if (SType == Sence.SenceType.Snow && pos_y > 0)
		{
			Transform clouds = (Transform) Instantiate(trans_iceclouds);
			iceClouds = clouds.GetComponent<Ice_Clouds>();
		}
	}

	private void updateClouds()
	{
		if (iceClouds != null)
		{
			iceClouds.updateClouds();
		}
	}

	/// <summary>
	/// These cloud wrappers do nothing when the level has no clouds.
	/// </summary>
	public void forwardClouds()
	{
		if (iceClouds != null)
		{
			iceClouds.forwardClouds();
		}
	}

	public void backClouds(int index)
	{
		if (iceClouds != null)
		{
			iceClouds.backClouds(index);
		}
	}

	public void appearClouds()
	{
		if (iceClouds != null)
		{
			iceClouds.toAppear();
		}
	}

	public void leaveClouds()
	{
		if (iceClouds != null)
		{
			iceClouds.toLeave();
		}
	}
	//===========================================

	public void toFuHuo()
	{
	    cleanLineJellys(4);
		GameManager.instance.isHaveBackTime = false;
		GameUi.instance.setGameUiAlpha(255);
		Sence.instance.backSceneMusic();
		switch (RankData.instance.gamemode)
		{
			case RankData.GameMode.BossMode:
				GameUi.instance.addBossTime(60);
				break;
			case RankData.GameMode.TimeMode:
				GameUi.instance.addBossTime(30);
				break;
		}
		instance.updateSteps(10);
		Achievement2.addcondition(32, 1, false);
	}

	/// <summary>
	/// Clears every jelly from z 3 - line * v_interval upward, except obstacles and, outside boss
	/// levels, peaches; groups left unanchored then drop.
	/// </summary>
	public void cleanLineJellys(int line)
	{
		ArrayList stayList = new ArrayList();
		//执行消除4排果冻================
		float lineZ = 3f - line * v_interval;
		for (int i = 0; i < m_jellyList.Count; i++)
		{
			Jelly j = (Jelly) m_jellyList[i];
			if (j.transform.position.z >= lineZ && j.m_type != Jelly.TYPE_ID.Obstacle)
			{
				if (!isBossRank())
				{
					if (j.m_type != Jelly.TYPE_ID.Clearance_桃子)
					{
						stayList.Add(j);
					}
				}
				else
				{
					stayList.Add(j);
				}
			}
		}
		for (int i = 0; i < stayList.Count; i++)
		{
			Jelly j = (Jelly) stayList[i];
			j.m_state = Jelly.State.MARKED;
			addFX_Eliminate(j.transform.position);
			Destroy(j.gameObject);
			m_jellyList.Remove(j);
		}
		checkIsSlide();
	}

	/// <summary>
	/// Every monitor jelly on the board gains a light on each shot.
	/// </summary>
	private void addMonitors()
	{
		foreach (Jelly j in m_jellyList)
		{
			if (j.m_type == Jelly.TYPE_ID.Monitors)
			{
				j.addMonitorsLights();
			}
		}
	}

	private bool isCanBrushJelly(Jelly j)
	{
		switch (j.m_type)
		{
			case Jelly.TYPE_ID.RED:
			case Jelly.TYPE_ID.BLUE:
			case Jelly.TYPE_ID.YELLOW:
			case Jelly.TYPE_ID.WHITE:
			case Jelly.TYPE_ID.BROWN:
			case Jelly.TYPE_ID.GREEN:
			case Jelly.TYPE_ID.PURPLE:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a random plain-colour jelly with no special tag, or null when there is none.
	/// </summary>
	public Jelly getCanBrushJellys()
	{
		ArrayList canBushJ = new ArrayList();
		foreach (Jelly j in m_jellyList)
		{
			if (isCanBrushJelly(j) && j.specialTags.CompareTo(string.Empty) == 0)
			{
				canBushJ.Add(j);
			}
		}
		if (canBushJ.Count > 0)
		{
			int ran = UnityEngine.Random.Range(0, canBushJ.Count);
			return (Jelly) canBushJ[ran];
		}
		return null;
	}

	/// <summary>
	/// Spawns an airbrush aimed at j after delay and returns it to the caller.
	/// </summary>
	public Airbrush addAirBrush(Jelly j, float delay)
	{
		Transform br = (Transform) Instantiate(trans_AirBrush);
		Airbrush _br = br.GetComponent<Airbrush>();
		_br.toOut(delay, j);
		return _br;
	}

	//==============================
	private ArrayList connectionList;
	/// <summary>
	/// Set by checkIsSlide so checkIsUseGravity scores the newly dropped jellies once.
	/// </summary>
	private bool isUpdateAllSlideJ = false;
	/// <summary>
	/// Jellies knocked loose, kept until they leave the board bounds; created in Start.
	/// </summary>
	public ArrayList allSlideJelly;

	/// <summary>
	/// Per-frame driver, gated by pause, loading, shop, intro camera and loss screen. Board logic
	/// runs only while the win screen is hidden, and rot, scrolling, loss checks and clouds are
	/// skipped during teaching.
	/// </summary>
	public void updateJellysData()
	{
		if (GamePause.instance.isPause() || Loading.instance.isShow() || Taskinshop.instance.isShow())
		{
			return;
		}
		if (!MainCamera.instance.isBeginOver())
		{
			return;
		}
		if (loseInterface.instance.isShow())
		{
			return;
		}
		if (!WinInterface.instance.isShow())
		{
			UpdateJellyList();
			updateCrashedJelly();
			if (!newTeaching.instance.isTeaching())
			{
				rotJellyInfection();
				updateImps();
				updateFactoryJet();
				updateBoss();
				checkIsDead();
				GameUi.instance.updateBossTime();
				moveJelly();
				updateClouds();
			}
			updateTeaching();
			checkIsUseGravity();
		
			checkTechniqueShoot();

			//检查快速模式是否胜利
			checkFastModeWin();
		}
		// Ring clears and U checks run even on the win screen, so the win wave started by
		// toWinDetonated can finish.
		eliminateAllSameJelly();

		checkUjEliminate();
	}

	public void set_techniqueShootMark(string s, Vector3 pos)
	{
		s_techniqueShoot = s;
		GameUi.instance.addFX_Wonderful(0, s, pos);
	}

	private float techniqueShootTime = 0;
	private int techniqueShootSt = 0;

	/// <summary>
	/// Detects a near miss: the aim jelly has two non-bubble neighbours at least twice minDis
	/// apart. After 0.03 s the label and slow motion play unless the shot is iron, and no aim jelly
	/// resets the state.
	/// </summary>
	private void checkTechniqueShoot()
	{
		if (GameManager.instance.m_SimulationJelly == null)
		{
			techniqueShootSt = 0;
			return;
		}
		if (techniqueShootSt != 0)
		{
			if (techniqueShootTime > 0)
			{
				techniqueShootTime -= Time.deltaTime;
			}
			else
			{
				techniqueShootSt = 0;
				if (GameManager.instance.m_getShootJelly.m_type != Jelly.TYPE_ID.Iron)
				{
					MainCamera.instance.startMoveWonderful(0.05f);
					set_techniqueShootMark("擦身而过", shootJStayPos);
					Debug.Log("擦边球慢动作了==");
				}
			}
			return;
		}
		Vector3 targetPos = GameManager.instance.m_SimulationJelly.transform.position;
		ArrayList tempList = new ArrayList();
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				float d = Vector3.Distance(j.transform.position, targetPos);
				if (d <= minDis + 0.3f)
				{
					//同行且相同距离的果冻列表
					if (j.m_type != Jelly.TYPE_ID.AirBubbles_空气泡)
					{
						tempList.Add(j);
					}
				}
			}
		}
		if (tempList.Count >= 2)
		{
			//找出相交的点
			foreach (Jelly jj in tempList)
			{
				foreach (Jelly jj2 in tempList)
				{
					float d = Vector3.Distance(jj.transform.position, jj2.transform.position);
					if (d >= minDis * 2)
					{
						techniqueShootTime = 0.03f;
						techniqueShootSt = 1;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Empty; the board is driven from outside through updateJellysData.
	/// </summary>
	void Update()
	{
	}

	private void updateTeaching()
	{
	}

	/// <summary>
	/// Destroyed Unity objects compare equal to null, so this drops entries whose Destroy has taken
	/// effect.
	/// </summary>
	public void UpdateJellyList()
	{
		for (int i = 0; i < m_jellyList.Count; i++)
		{
			Jelly tempj = (Jelly) m_jellyList[i];
			if (tempj == null)
			{
				m_jellyList.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Crashed jellies are destroyed, and the slide check runs again after each one.
	/// </summary>
	private void updateCrashedJelly()
	{
		for (int i = 0; i < m_jellyList.Count; i++)
		{
			Jelly j = (Jelly) m_jellyList[i];
			if (j.m_state == Jelly.State.Crashed)
			{
				Destroy(j.gameObject);
				m_jellyList.Remove(j);
				checkIsSlide();
			}
		}
	}

	//=====================================
	private void checkIsUseGravity()
	{
		if (allSlideJelly != null)
		{
			if (isUpdateAllSlideJ)
			{
				Achievement2.addcondition(2, allSlideJelly.Count, false);
				if (allSlideJelly.Count >= 20)
				{
					if (shootJStayPos != Vector3.zero)
					{
						Instantiate(trans_fx_specialEliminate, shootJStayPos + new Vector3(0, 0.5f, 0), Quaternion.identity);
						MainCamera.instance.startMoveWonderful(0.05f);
						set_techniqueShootMark("大量掉落", shootJStayPos);
					}
					Achievement2.addcondition(5, 1, false);
				}
				if (allSlideJelly.Count >= 25)
				{
					Achievement2.addcondition(6, 1, false);
				}
				for (int i = 0; i < allSlideJelly.Count; i++)
				{
					// Three dropped jellies add 20 + 40 + 60 = 120.
					int temps = 20 * ( i + 1 );
					GameManager.instance.addScore(temps);
					Jelly j = (Jelly) allSlideJelly[i];
					switch (j.m_type)
					{
						case Jelly.TYPE_ID.RED:
						case Jelly.TYPE_ID.BLUE:
						case Jelly.TYPE_ID.YELLOW:
						case Jelly.TYPE_ID.WHITE:
						case Jelly.TYPE_ID.BROWN:
						case Jelly.TYPE_ID.GREEN:
						case Jelly.TYPE_ID.PURPLE:
							Task.updateTaskRate(4, 0);
							break;
						case Jelly.TYPE_ID.STAKES://钉子方块
							Task.updateTaskRate(4, 2);
							break;
						case Jelly.TYPE_ID.Rot_腐坏://老鼠果（未激活状态）
							Task.updateTaskRate(4, 4);
							break;
					}
					if (j.m_type == Jelly.TYPE_ID.Clearance_桃子)
					{
						if (isBossRank())
						{
							addShandianFX(j.transform.position);
						}
					}
					else if (j.m_type == Jelly.TYPE_ID.Thunder)
					{
						checkThunderHit(j);
					}
					else if (j.m_type == Jelly.TYPE_ID.Monitors)
					{
						addWildEnFX(j.transform.position);
						Instantiate(trans_MonitorsDieFX, j.transform.position, Quaternion.identity);
						Destroy(j.gameObject);
						allSlideJelly.Remove(j);
						i--;
					}
				}
				isUpdateAllSlideJ = false;
			}
			for (int x = 0; x < allSlideJelly.Count; x++)
			{
				//减少内存占比，所以在加入到列表中的新果冻做静态实现，暂时不将其从列表中删除
				Jelly j = (Jelly) allSlideJelly[x];
				if (j != null)
				{
					// Falling jellies are destroyed once they leave the board bounds or cross the
					// lose line.
					if (j.transform.position.x > 2.9f ||
						j.transform.position.x < -3.025 ||
						j.transform.position.z >= loseLine ||
						j.transform.position.z < -4.5f)
					{
						addWildEnFX(j.transform.position);
						addFX_Eliminate(j.transform.position);
						Destroy(j.gameObject);
						allSlideJelly.Remove(j);
					}
				}
				else
				{
					allSlideJelly.Remove(j);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the jelly and drops it from the board list.
	/// </summary>
	public void removeListJelly(Jelly jelly)
	{
		Destroy(jelly.gameObject);
		m_jellyList.Remove(jelly);
	}

	//蛇虫=========
	private void addSnail()
	{
		RankData.RankDataTable.SenceTypes[] sc = RankData.instance.m_关卡数[RankData.rank].m_场景元素;
		if (sc != null)
		{
			for (int i = 0; i < sc.Length; i++)
			{
				if (sc[i].m_sType == Sence.SenceType.Jungle)
				{
					if (sc[i].locationx > 0 || sc[i].locationy > 0)
					{
						Transform snail = (Transform) Instantiate(m_snailprefab);
						m_snail = snail.GetComponent<Snail>();
						if (sc[i].locationx >= 50)
						{
							m_snail.transform.localScale = new Vector3(-1, 1, 1);
							m_snail.m_movespeed = -m_snail.m_movespeed;
						}
						m_snail.transform.position = new Vector3(3 - sc[i].locationx / 100 * 6f,
																 0,
																 3 - sc[i].locationy / 100 * 7.5f);
					}
				}
			}
		}
	}

	public void snailToMove()
	{
		if (m_snail != null)
		{
			m_snail.toMove();
		}
	}

	/// <summary>
	/// Runs every frame in every mode, clamping the count and winning once gold[1] is reached while
	/// the boss timer has not run out.
	/// </summary>
	private void checkFastModeWin()
	{
		int clearanceCondition = RankData.instance.m_关卡数[RankData.rank].gold[1];
		if (ClearanceIndex >= clearanceCondition)
		{
			ClearanceIndex = clearanceCondition;
			if (!GameUi.instance.isBossTimeOver())
			{
				WinInterface.instance.toWin();
			}
		}
	}

	/// <summary>
	/// A jelly in SLIDE state ends the check for this frame; otherwise a resting jelly at the lose
	/// line opens the first matching screen: master rank loss, first revive, one of the two push
	/// offers, or the revive screen.
	/// </summary>
	private void checkIsDead()
	{
		foreach (Jelly j in m_jellyList)
		{
			if (j != null)
			{
				if (j.m_state == Jelly.State.SLIDE)
				{
					return;
				}
				// Any resting jelly at or past the lose line opens the loss or revive screen; code
				// 2 is passed to every screen.
				if (j.transform.position.z >= loseLine && j.transform.position.y == 0)
				{
					if (RankData.isMasterRank())
					{
						loseInterface.instance.toShowLoseInterface(2);
					}
					else if (GameManager.fuHuoDrugNum == 0 && GameManager.isFirstfuhuo)
					{
						fuhuoInterface.instance.toShow(2);
					}
					else if (GameManager.fuHuoDrugNum == 0 &&
							 GameManager.itemnum_flame + GameManager.itemnum_lb + GameManager.itemnum_magic <= 6 &&
							 GameManager.TUISONG_FUHUO)
					{
						ScriptForEgame.fuhuoid = 2;
						PushUi.instance.toShow(3);
					}
					else if (GameManager.fuHuoDrugNum == 0 && GameManager.gold < 1000 && GameManager.TUISONG_FUHUO)
					{
						ScriptForEgame.fuhuoid = 2;
						PushUi.instance.toShow(2);
					}
					else
					{
						fuhuoInterface.instance.toShow(2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Palette-swapped jelly textures keyed by colour name.
	/// </summary>
	Hashtable allDeyingJellyTextures;

	/// <summary>
	/// Builds one texture per colour from a shared source asset and a per-colour palette; yellow
	/// has no entry.
	/// </summary>
	private void initDeyingJellyTextures()
	{
		//先初始化染色贴图
		allDeyingJellyTextures = new Hashtable();
		string[] colors = new string[] {"red", "blue", "brown", "green", "purple", "white"};
		TextAsset sourceAsset = (TextAsset) Resources.Load("PngChange/png/sourcejelly.txt", typeof(TextAsset));
		for (int i = 0; i < colors.Length; i++)
		{
			TextAsset paletteAsset = (TextAsset) Resources.Load("PngChange/Pngplt/" + colors[i] + ".txt", typeof(TextAsset));
			allDeyingJellyTextures.Add(colors[i], Assistant.CreateColourfulTexture2D(sourceAsset.text, paletteAsset.text));
		}
	}

	/// <summary>
	/// Only toType picks the texture; types without a palette return null.
	/// </summary>
	public Texture2D getNewDyeing(Jelly.TYPE_ID type, Jelly.TYPE_ID toType)
	{
		string key = string.Empty;
		switch (toType)
		{
			case Jelly.TYPE_ID.RED:
				key = "red";
				break;
			case Jelly.TYPE_ID.BLUE:
				key = "blue";
				break;
			case Jelly.TYPE_ID.BROWN:
				key = "brown";
				break;
			case Jelly.TYPE_ID.GREEN:
				key = "green";
				break;
			case Jelly.TYPE_ID.PURPLE:
				key = "purple";
				break;
			case Jelly.TYPE_ID.WHITE:
				key = "white";
				break;
		}
		if (key.CompareTo(string.Empty) != 0)
		{
			return (Texture2D) allDeyingJellyTextures[key];
		}
		return null;
	}

	/// <summary>
	/// Clears the deying tag so those jellies can join matches again.
	/// </summary>
	public void cleaningDeyingJellys()
	{
		foreach (Jelly j in m_jellyList)
		{
			if (j.specialTags.CompareTo("deying") == 0)
				j.specialTags = string.Empty;
		}
	}

	/// <summary>
	/// A dyeing jelly recolours the shot jelly and every plain-colour clone within minDis; grey
	/// dyeing uses brown. colorNum counts the shot plus each neighbour, so four recoloured
	/// neighbours give 5 and the achievement.
	/// </summary>
	public void toChangeMat(Jelly tempJelly, Jelly shootJelly)
	{
		string[] ArrayStr = new string[] {"RedJelly(Clone)", "BlueJelly(Clone)", "YellowJelly(Clone)", "WhiteJelly(Clone)", "GreenJelly(Clone)", "BrownJelly(Clone)", "PurpleJelly(Clone)"};
		switch (tempJelly.m_type)
		{
			case Jelly.TYPE_ID.Dyeing_染色红:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.RED), Jelly.TYPE_ID.RED);
				break;
			case Jelly.TYPE_ID.Dyeing_染色蓝:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.BLUE), Jelly.TYPE_ID.BLUE);
				break;
			case Jelly.TYPE_ID.Dyeing_染色黄:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.YELLOW), Jelly.TYPE_ID.YELLOW);
				break;
			case Jelly.TYPE_ID.Dyeing_染色白:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.WHITE), Jelly.TYPE_ID.WHITE);
				break;
			case Jelly.TYPE_ID.Dyeing_染色绿:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.GREEN), Jelly.TYPE_ID.GREEN);
				break;
			case Jelly.TYPE_ID.Dyeing_染色紫:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.PURPLE), Jelly.TYPE_ID.PURPLE);
				break;
		    case Jelly.TYPE_ID.Dyeing_染色灰:
				shootJelly.setMat(getNewDyeing(shootJelly.m_type, Jelly.TYPE_ID.BROWN), Jelly.TYPE_ID.BROWN);
				break;
		}
		int colorNum = 1;
		foreach (Jelly j in m_jellyList)
		{
			float dis = Vector2.Distance(new Vector2(j.transform.position.x, j.transform.position.z),
										 new Vector2(tempJelly.transform.position.x, tempJelly.transform.position.z));
			if (dis <= minDis)
			{
				for (int i = 0; i < ArrayStr.Length; i++)
				{
					if (j.gameObject.name.CompareTo(ArrayStr[i]) == 0)
					{
						colorNum++;
						switch (tempJelly.m_type)
						{
							case Jelly.TYPE_ID.Dyeing_染色红:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.RED), Jelly.TYPE_ID.RED);
								break;
							case Jelly.TYPE_ID.Dyeing_染色蓝:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.BLUE), Jelly.TYPE_ID.BLUE);
								break;
							case Jelly.TYPE_ID.Dyeing_染色黄:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.YELLOW), Jelly.TYPE_ID.YELLOW);
								break;
							case Jelly.TYPE_ID.Dyeing_染色白:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.WHITE), Jelly.TYPE_ID.WHITE);
								break;
							case Jelly.TYPE_ID.Dyeing_染色绿:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.GREEN), Jelly.TYPE_ID.GREEN);
								break;
							case Jelly.TYPE_ID.Dyeing_染色紫:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.PURPLE), Jelly.TYPE_ID.PURPLE);
								break;
                            case Jelly.TYPE_ID.Dyeing_染色灰:
								j.setMat(getNewDyeing(j.m_type, Jelly.TYPE_ID.BROWN), Jelly.TYPE_ID.BROWN);
								break;
						}
					}
				}
			}
		}
		if (colorNum >= 5)
			Achievement2.addcondition(36, 1, false);//染色帝成就
	}

	private void changeCanDyeingJellyMat(ArrayList list, Jelly.TYPE_ID type)
	{
	}

	/// <summary>
	/// Draws the last imp landing candidates in the editor.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (maxCanStayPos == null)
		{
			return;
		}
		foreach (Vector3 v in maxCanStayPos)
		{
			Gizmos.DrawIcon(v, "gridnode.tif");
		}
	}
}
