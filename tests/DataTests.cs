using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests {

	// The shipped data files, read by the game's own readers through Resources.Load.
	public class DataTests {

		// The level object as a scene holds it: inspector tables filled from the enum names, then woken.
		static RankData.RankDataTable loadLevel(int rank, int masterRank){
			Engine.reset();
			RankData.rank = rank;
			RankData.masterRank = masterRank;
			GameObject go = new GameObject("RankData");
			go.SetActive(false);
			RankData rd = go.AddComponent<RankData>();
			rd.JellyTypes = Enum.GetValues<Jelly.TYPE_ID>().Select(t => new RankData.JellyType { jellyname = t.ToString(), jellyType = t }).ToArray();
			rd.getSceneTypes = Enum.GetValues<Sence.SenceType>().Select(t => new RankData.getSceneType { name = t.ToString(), type = t }).ToArray();
			go.SetActive(true);
			RankData.masterRank = -1;
			return rd.m_关卡数[masterRank >= 0 ? masterRank : rank];
		}

		[Fact]
		public void level1(){
			RankData.RankDataTable t = loadLevel(0, -1);
			Assert.Empty(Engine.exceptions);
			Assert.Equal(RankData.GameMode.StepMode, RankData.instance.gamemode);
			Assert.Equal(6, t.m_果冻行数.Length);
			Assert.Equal(Jelly.TYPE_ID.Clearance_桃子, t.m_果冻行数[3].m_行果冻数[3]);
			Assert.Equal(new[] { Jelly.TYPE_ID.RED, Jelly.TYPE_ID.BLUE, Jelly.TYPE_ID.YELLOW }, t.m_射击球);
			Assert.Equal(Sence.SenceType.Jungle, t.m_场景元素[0].m_sType);
			Assert.Equal(25, t.step_步数);
			Assert.Equal(new[] { 1, 2 }, t.gold);
			Assert.Equal(3000, PlayerPrefs.GetInt("rankMaxStarScore0"));
		}

		[Fact]
		public void bossLevel(){
			RankData.RankDataTable t = loadLevel(GameManager.bossrankid[0], -1);
			Assert.Equal(RankData.GameMode.BossMode, RankData.instance.gamemode);
			Assert.Equal(50, t.bossTypes[0].bossHp);
			Assert.Equal(3, t.boss_jellys.Length);
			Assert.Equal(120, t.bosstime);
		}

		[Fact]
		public void masterLevel1(){
			RankData.RankDataTable t = loadLevel(0, 0);
			Assert.Empty(Engine.exceptions);
			Assert.Equal(4, t.m_射击球.Length);
			Assert.Equal(20, t.step_步数);
		}

		// The other scenes (each with its obstacle's location or timings) and the time-mode level.
		[Theory]
		[InlineData(1, Sence.SenceType.Snow, RankData.GameMode.StepMode)]
		[InlineData(2, Sence.SenceType.HauntedHouse, RankData.GameMode.StepMode)]
		[InlineData(3, Sence.SenceType.Factory, RankData.GameMode.StepMode)]
		[InlineData(4, Sence.SenceType.Rainbow, RankData.GameMode.StepMode)]
		[InlineData(13, Sence.SenceType.Jungle, RankData.GameMode.TimeMode)]
		public void otherLevels(int rank, Sence.SenceType scene, RankData.GameMode mode){
			RankData.RankDataTable t = loadLevel(rank, -1);
			Assert.Empty(Engine.exceptions);
			Assert.Equal(scene, t.m_场景元素[0].m_sType);
			Assert.Equal(mode, RankData.instance.gamemode);
		}

		// Levels 1-40 load: the boss and time levels at the level indexes of bossrankid and
		// fastModeid in their modes, the rest step levels, each with the two star-gold values that
		// checkFastModeWin reads.
		[Fact]
		public void levels1To40(){
			for(int rank = 0; rank < 40; rank++){
				RankData.RankDataTable t = loadLevel(rank, -1);
				Assert.Empty(Engine.exceptions);
				RankData.GameMode mode = GameManager.bossrankid.Contains(rank) ? RankData.GameMode.BossMode
					: GameManager.fastModeid.Contains(rank) ? RankData.GameMode.TimeMode : RankData.GameMode.StepMode;
				Assert.Equal(mode, RankData.instance.gamemode);
				Assert.Equal(2, t.gold.Length);
			}
		}

		// sencetype has no null check: a level without it throws in Awake.
		[Fact]
		public void levelWithoutSencetypeThrows(){
			string dir = Path.Combine(Resources.folder, "RankData", "GeneralData");
			string file = Path.Combine(dir, "rank130.xml");
			File.WriteAllText(file, Regex.Replace(File.ReadAllText(Path.Combine(dir, "rank1.xml")), "<sencetype [^>]*/>", ""));
			try {
				loadLevel(129, -1);
				Assert.IsType<NullReferenceException>(Assert.Single(Engine.exceptions));
			} finally {
				File.Delete(file);
			}
		}

		[Fact]
		public void achievementsLoad(){
			int[] called = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 29, 30, 31, 32, 34, 35, 36, 37 };
			Assert.Equal(called, Achievement2.achiInfos.Select(a => a.type));
			Assert.All(Achievement2.achiInfos, a => Assert.NotEmpty(a.name));
			Array jifen = (Array)typeof(Achievement2).GetField("achiScoreInfos", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Equal(4, jifen.Length);
		}

		[Fact]
		public void teachingCaptions(){
			Engine.reset();
			teachingtext tt = new GameObject("teachingtext").AddComponent<teachingtext>();
			tt.textPanelPre = new GameObject("panel").transform;
			tt.textRootPre = new GameObject("root").transform;
			tt.textbgkPre = new GameObject("bg", typeof(UISprite)).transform;
			tt.texticonPre = new GameObject("icon", typeof(UISprite)).transform;
			tt.textPre = new GameObject("char", typeof(UILabel)).transform;
			// every step newTeaching.showTeaching is called with
			foreach(int step in new[] { 0, 1, 7, 8, 9, 10, 11, 15, 17, 19, 20, 21, 22, 31, 32, 33, 35, 36, 37, 46, 58, 67, 68, 69, 70 }){
				int before = Engine.allObjects.Count(g => g.GetComponent<UILabel>() != null);
				tt.addtexts(step);
				Assert.True(Engine.allObjects.Count(g => g.GetComponent<UILabel>() != null) > before, "step " + step);
			}
		}

		[Fact]
		public void dyeTextures(){
			Engine.reset();
			GameObject go = new GameObject("JellysData");
			go.SetActive(false);
			JellysData jd = go.AddComponent<JellysData>();
			typeof(JellysData).GetMethod("initDeyingJellyTextures", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(jd, null);
			Hashtable textures = (Hashtable)typeof(JellysData).GetField("allDeyingJellyTextures", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(jd);
			Assert.Equal(6, textures.Count);
			Assert.All(textures.Values.Cast<object>(), v => Assert.IsType<Texture2D>(v));
		}
	}
}
