using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

	// G1–G8 (scenes gamescene*) on the shipped levels, and the rules they rest on. GameManager drives
	// the level; the test only builds the scene (LevelScene), presses the mouse and runs frames.
	public class LevelTests {

		const string A=LevelScene.anchor+"/";
		// A press to the side: the shot glances off the left wall into the board.
		static readonly Vector3 side=new Vector3(-3,0,2);
		static GameManager gm { get { return GameManager.instance; } }
		static JellysData jd { get { return JellysData.instance; } }
		static Jelly loaded { get { return gm.m_getShootJelly; } }

		// A fresh save with every tutorial seen, then the level through its intro.
		static void save(){
			UnityEngine.Random.seed=7;
			PlayerPrefs.DeleteAll();
			GameManager.loadGameData();
			Achievement2.initXmlAchievementData();
			for(int i=0;i<GameManager.teachingMark.Length;i++){
				GameManager.teachingMark[i]=true;
			}
		}
		static void open(int rank){
			Engine.reset();
			LevelScene.build(rank);
			for(int i=0;i<600&&(MainCamera.instance==null||!MainCamera.instance.isBeginOver());i++){
				Engine.frame();
			}
		}
		static void play(int rank){ save(); open(rank); }

		// The player's press and release on the screen point of a world point.
		static void press(Vector3 world){
			Scene.press(Camera.main.WorldToScreenPoint(world));
		}
		static void shoot(Vector3 at){
			press(at);
			Engine.frames(60);
		}
		static void tap(string path){ Scene.tap(Scene.obj(path)); }
		// The gun's swap brings the next shot in when it has the wanted colour.
		static void load(Jelly.TYPE_ID t){
			if(loaded.m_type!=t){
				Gun.instance.toTurn();
			}
			Assert.Equal(t,loaded.m_type);
		}

		static Jelly[] board { get { return jd.m_jellyList.Cast<Jelly>().Where(j=>j!=null&&j.m_type!=Jelly.TYPE_ID.Obstacle).ToArray(); } }
		static int count(Jelly.TYPE_ID t){ return board.Count(j=>j.m_type==t); }
		static Jelly[] front(){
			float z=board.Max(j=>j.transform.position.z);
			return board.Where(j=>j.transform.position.z>z-0.1f).OrderBy(j=>j.transform.position.x).ToArray();
		}
		// Two neighbours of the front row, of colour t or (other) of any colour but t.
		static Jelly[] pair(Jelly.TYPE_ID t,bool other=false){
			Jelly[] f=front();
			for(int i=0;i+1<f.Length;i++){
				if(f[i].m_type==f[i+1].m_type&&(f[i].m_type==t)!=other&&f[i].m_type!=Jelly.TYPE_ID.Clearance_桃子){
					return new[]{f[i],f[i+1]};
				}
			}
			return null;
		}
		static Vector3 mid(Jelly[] p){ return (p[0].transform.position+p[1].transform.position)/2; }
		static Jelly nearest(Jelly.TYPE_ID t,Vector3 p){ return board.Where(j=>j.m_type==t).OrderBy(j=>Vector3.Distance(j.transform.position,p)).First(); }
		static string text(string path){ return Scene.obj(A+path).GetComponent<UILabel>().text; }

		// A test level written to Resources in place of the shipped one (put back by restore), as the
		// game reads levels: rows left to right from the hidden anchor row, '.' empty, R/B a colour,
		// I ice; red shots only.
		static string writeLevel(int rank,params string[] rows){
			string xml="<ROOT>\n";
			foreach(string r in rows){
				char[] c=r.PadRight(9,'.').Substring(0,r.Length).Reverse().ToArray();
				xml+="<jellys";
				for(int i=0;i<9;i++){
					string n=i<c.Length ? (c[i]=='R' ? "RED" : c[i]=='B' ? "BLUE" : c[i]=='I' ? "Ice_冰块" : "NULL") : "NULL";
					xml+=" jellyname"+(i+1)+"=\""+n+"\"";
				}
				xml+="/>\n";
			}
			xml+="<shootjellys shootjelly=\"RED\"/><randomjellys randomjellyname=\"RED\"/><showline line=\""+(rows.Length-1)+"\"/>"
				+"<maxstarscore score=\"3000\"/><sencetype sencetypename=\"Jungle\" locationx=\"0\" locationy=\"0\"/>"
				+"<stargold stargold=\"1\"/><stargold stargold=\"99\"/><steps step=\"30\"/></ROOT>";
			string file=Path.Combine(Resources.folder,"RankData/GeneralData/rank"+(rank+1)+".xml");
			File.Copy(file,file+".shipped",true);
			File.WriteAllText(file,xml);
			return file;
		}
		static void restore(string file){ File.Move(file+".shipped",file,true); }
		static bool achieved(int type){
			int i=Array.FindIndex(Achievement2.achiInfos,a=>a.type==type);
			return Achievement2.achiInfos[i].isached;
		}

		// G1 -------------------------------------------------------------------------------------

		// The HUD stays hidden and presses do nothing while the camera flies in and 3-2-1-GO
		// counts; then the HUD comes back, the camera is home and the level's tutorial opens.
		[Fact]
		public void introCountsDownThenOpensPlayAndTheLevelsTutorial(){
			save();
			GameManager.teachingMark[67]=false;
			Engine.reset();
			LevelScene.build(0);
			Engine.frames(10);
			Vector3 home=new Vector3(0,12,-0.5f);
			Assert.False(GameUi.instance.isShow());
			Assert.NotEqual(home,Camera.main.transform.position);
			press(new Vector3(0,0,-2));
			Engine.frames(60);
			Assert.Equal(0,gm.shootnum);
			Engine.seconds(4);
			Assert.True(MainCamera.instance.isBeginOver());
			Assert.True(GameBegin.instance.isOver());
			Assert.True(GameUi.instance.isShow());
			Assert.Equal(home,Camera.main.transform.position);
			Assert.Equal(2,Scene.obj(A+"gamebegin").GetComponent<AudioSource>().played.Count);
			Assert.True(newTeaching.instance.isTeaching());
			Assert.Equal(67,newTeaching.showTeachingIndex);
			Assert.Empty(Engine.exceptions);
		}

		// G2 -------------------------------------------------------------------------------------

		// A shot into a pair of its colour clears the three, scores, and counts a step; a second
		// match in a row makes a combo of 2.
		[Fact]
		public void shotsMatchThreeScoreAndCombo(){
			play(0);
			Jelly.TYPE_ID c=loaded.m_type;
			Jelly[] p=pair(c);
			int n=count(c);
			shoot(mid(p));
			Assert.True(p[0]==null&&p[1]==null);
			Assert.Equal(n-2,count(c));
			Assert.Equal(1,gm.combo);
			int score=gm.score;
			Assert.True(score>0);
			p=pair(loaded.m_type);
			shoot(mid(p));
			Assert.True(p[0]==null&&p[1]==null);
			Assert.Equal(2,gm.combo);
			Assert.True(gm.score>score);
			Engine.seconds(2);
			Assert.Equal(""+gm.score,text("gameui/score"));
			Assert.Equal(25-gm.shootnum,jd.gameSteps);
			Assert.Equal(""+jd.gameSteps,text("gameui/steps"));
			Assert.Empty(Engine.exceptions);
		}

		// A press behind the gun fires forward as the gun points: at (1, 5.5), 1.2 behind the gun
		// at (0, 4.3) and 1 to the side, the shot flies along (1, -1.2). A press on the gun's own
		// point fires straight ahead, and the next press shoots again.
		[Fact]
		public void aPressBehindTheGunFiresForward(){
			play(0);
			Jelly shot=loaded;
			press(new Vector3(1,0,5.5f));
			Engine.frame();
			Assert.Equal(Jelly.State.SHOOTMOVE,shot.m_state);
			Assert.True(Vector3.Distance(new Vector3(1,0,-1.2f).normalized,shot.rigidbody.velocity.normalized)<0.01f);
			Engine.seconds(3);
			shot=loaded;
			press(new Vector3(0,0,4.3f));
			Engine.frame();
			Assert.True(Vector3.Distance(new Vector3(0,0,-1),shot.rigidbody.velocity.normalized)<0.01f);
			Engine.seconds(3);
			shoot(side);
			Assert.Equal(3,gm.shootnum);
			Assert.Empty(Engine.exceptions);
		}

		// Rules: the shot sticks; a group of two stays, a group of three pops, and what then hangs
		// from nothing falls (28 here, counting the 20+ and the 25+ slide achievements).
		[Fact]
		public void twoStayThreePopAndWhatHangsFreeFalls(){
			save();
			string file=writeLevel(15,
				"RRRRRRRRR",
				".....RRB",
				"BBBBBB..B",
				"BBBBB..B",
				"BBBBB...B",
				"BBBB...B",
				"BBBB....B",
				"BBBB...R");
			try {
				open(15);
				int n=board.Length;
				Jelly single=front().Last();
				Assert.Equal(Jelly.TYPE_ID.RED,single.m_type);
				shoot(single.transform.position);
				Assert.Equal(n+1,board.Length);
				Jelly stuck=board.OrderBy(j=>j.transform.position.z).Last();
				Assert.Equal(Jelly.TYPE_ID.RED,stuck.m_type);
				Assert.InRange(Vector3.Distance(stuck.transform.position,single.transform.position),LevelScene.spacing-0.01f,LevelScene.spacing+0.1f);

				Jelly[] hold=board.Where(j=>j.m_type==Jelly.TYPE_ID.RED&&j.transform.position.z<-4).ToArray();
				Jelly[] hanging=board.Where(j=>j.m_type==Jelly.TYPE_ID.BLUE&&j.transform.position.x<1).ToArray();
				Assert.Equal(2,hold.Length);
				Assert.Equal(28,hanging.Length);
				shoot(mid(hold)+new Vector3(0,0,LevelScene.spacing));
				Assert.True(hold[0]==null&&hold[1]==null);
				Assert.All(hanging,j=>Assert.True(j==null||j.m_state==Jelly.State.SLIDE&&j.rigidbody.useGravity));
				Assert.DoesNotContain(board,j=>hanging.Contains(j));
				Assert.True(achieved(5));
				Assert.True(achieved(6));
				Assert.Empty(Engine.exceptions);
			} finally {
				restore(file);
			}
		}

		// A pop of 20 or more counts "15+" and "20+" alike, each with its popup.
		[Fact]
		public void aPopOfTwentyCountsBothBigGroupAchievements(){
			save();
			string file=writeLevel(16,"RRRRRRRRR","RRRRRRRR","RRRRRRRRR","RRRRRRRR","RRRRRRRRR");
			try {
				open(16);
				Jelly[] all=board;
				Assert.Equal(34,all.Length);
				press(front()[3].transform.position);
				for(int i=0;i<120&&!achieved(4);i++){
					Engine.frame();
				}
				// Its slow motion holds no popup back: NGUI tweens in real time, so the second
				// popup waits its 1.6 s and opens in 1 s.
				Assert.True(Time.timeScale<1);
				TweenScale second=((Achfx)UnityEngine.Object.FindObjectsOfType(typeof(Achfx))[1]).GetComponent<TweenScale>();
				Engine.seconds(2.5f);
				Assert.True(second.enabled);
				Engine.seconds(0.2f);
				Assert.False(second.enabled);
				Assert.All(all,j=>Assert.True(j==null));
				Assert.True(achieved(3));
				Assert.True(achieved(4));
				Assert.Empty(Engine.exceptions);
			} finally {
				restore(file);
			}
		}

		// Ice stops a shot: late in a level too (15 s in), the shot is gone by the end of the frame
		// it cracks the ice in, and the ice takes that one hit.
		[Fact]
		public void iceStopsTheShotInTheFrameItHits(){
			save();
			string file=writeLevel(15,"RRRRRRRRR","IIIIIIII");
			try {
				open(15);
				Engine.frames(604);
				Jelly ice=front()[3];
				Jelly shot=loaded;
				press(ice.transform.position);
				for(int i=0;i<120&&ice.iceHitNum==0;i++){
					Engine.frame();
				}
				Assert.True(shot==null);
				Engine.frames(60);
				Assert.Equal(1,ice.iceHitNum);
				Assert.Equal(Jelly.State.STOP,ice.m_state);
				Assert.Empty(Engine.exceptions);
			} finally {
				restore(file);
			}
		}

		// A level file's row may leave out a cell, which stays empty, and each scene element keeps
		// its own times.
		[Fact]
		public void aLevelFileMayLeaveOutCellsAndTimesEachSceneElement(){
			save();
			string file=writeLevel(15,"RRRRRRRRR","BBBBBBBB");
			File.WriteAllText(file,File.ReadAllText(file).Replace(" jellyname9=\"NULL\"","").Replace("<sencetype sencetypename=\"Jungle\" locationx=\"0\" locationy=\"0\"/>",
				"<sencetype sencetypename=\"Jungle\" locationx=\"0\" locationy=\"0\" outtime=\"5\" losemaxtime=\"8\" losemintime=\"4\" intime=\"3\"/>"
				+"<sencetype sencetypename=\"Jungle\" locationx=\"0\" locationy=\"0\" outtime=\"6.5\" losemaxtime=\"9\" losemintime=\"4\" intime=\"3\"/>"));
			try {
				open(15);
				RankData.RankDataTable t=RankData.instance.m_关卡数[15];
				Assert.Equal(Jelly.TYPE_ID.NULL,t.m_果冻行数[1].m_行果冻数[8]);
				Assert.Equal(new[]{5f,6.5f},t.m_场景元素.Select(e=>e.outtime));
				Assert.Empty(Engine.exceptions);
			} finally {
				restore(file);
			}
		}

		// Rule: the last shot's slow motion is a slow-down at 30 frames a second too.
		[Fact]
		public void theLastShotsSlowMotionHoldsAtThirtyFrames(){
			play(0);
			Engine.frame(1f/30);
			MainCamera.instance.startMove(loaded.gameObject);
			Assert.Equal(0.125f,Time.timeScale);
			Assert.Empty(Engine.exceptions);
		}

		// G3 -------------------------------------------------------------------------------------

		// Each shipped scene's obstacle is made from the level data and does its part: the snow
		// clouds come a row nearer after a shot that clears nothing, a lightning bean knocks the
		// factory jet out, the rainbow black hole pulls a passing shot and its aim preview, the
		// jungle snail crawls after each shot.
		[Fact]
		public void sceneObstaclesAreCreatedAndAct(){
			play(1);
			Transform clouds=((Ice_Clouds)UnityEngine.Object.FindObjectOfType(typeof(Ice_Clouds))).transform;
			float z=clouds.position.z;
			Jelly.TYPE_ID c=loaded.m_type;
			shoot(mid(pair(c,true)));
			Engine.seconds(1);
			Assert.Equal(z+0.6f,clouds.position.z,2);

			play(3);
			Jetpipe jet=(Jetpipe)UnityEngine.Object.FindObjectOfType(typeof(Jetpipe));
			Assert.Equal(new Vector3(3.5f,-0.4f,1.5f),jet.transform.position);
			GameManager.itemnum_lb=1;
			tap("GameUi/Item_Lb");
			Assert.Equal(Jelly.TYPE_ID.Lightning_闪电豆,loaded.m_type);
			press(new Vector3(3f,0,1.5f));
			Engine.frames(20);
			Assert.False(jet.transform.Find("jet").gameObject.activeSelf);
			Assert.Equal(1,PlayerPrefs.GetInt("frequency_sceneObstacle"));

			// The hole sits at its entry (50,30) as the snail would, and pulls the aim preview as
			// it pulls the shot (launched at x speed -4.6 past its left).
			play(4);
			Magnetic hole=(Magnetic)UnityEngine.Object.FindObjectOfType(typeof(Magnetic));
			Assert.Equal(new Vector3(0,0,0.75f),hole.transform.position);
			for(int i=0;i<900&&hole.transform.localScale.x<1;i++){
				Engine.frame();
			}
			Jelly shot=loaded;
			press(new Vector3(-1.5f,0,-2));
			Engine.frame();
			Jelly preview=gm.m_SimulationJelly;
			Engine.frames(8);
			Assert.Equal(Jelly.State.SHOOTMOVE,shot.m_state);
			Assert.True(shot.rigidbody.velocity.x>-4);
			Assert.True(preview.rigidbody.velocity.x>-4);

			play(13);
			Transform snail=((Snail)UnityEngine.Object.FindObjectOfType(typeof(Snail))).transform;
			Assert.Equal(new Vector3(1.8f,0,0.75f),snail.position);
			shoot(side);
			Assert.Equal(1.3f,snail.position.x,1);
			Assert.Empty(Engine.exceptions);
		}

		// Level 6: ice stops a shot and breaks at the second hit, a shot glances off a pinball, and a
		// match opens a packaged jelly to the plain jelly inside.
		[Fact]
		public void iceStopsPinballTurnsPackagingOpens(){
			play(5);
			Jelly ice=board.Single(j=>j.m_type==Jelly.TYPE_ID.Ice_冰块);
			int n=board.Length;
			shoot(ice.transform.position);
			Assert.Equal(1,ice.iceHitNum);
			Assert.Equal(n,board.Length);
			shoot(ice.transform.position);
			Assert.True(ice==null);

			Jelly pin=board.Single(j=>j.m_type==Jelly.TYPE_ID.Pinball);
			Jelly shot=loaded;
			n=board.Length;
			shoot(pin.transform.position);
			Assert.True(shot==null&&pin!=null);
			Assert.Equal(n,board.Length);

			Jelly.TYPE_ID c=loaded.m_type;
			Jelly box=front().Single(j=>j.m_type==c&&j.name.StartsWith("P_"));
			Vector3 at=box.transform.position;
			Jelly two=front().Single(j=>j.m_type==c&&j!=box);
			shoot(mid(new[]{box,two}));
			Assert.True(box==null&&two==null);
			Jelly opened=board.Single(j=>Vector3.Distance(j.transform.position,at)<0.05f);
			Assert.Equal(c,opened.m_type);
			Assert.False(opened.name.StartsWith("P_"));
			Assert.Empty(Engine.exceptions);
		}

		// Level 7: a shot bursts a dye, an air bubble and a gold jelly (10 gold, remembered for the
		// level) on its way; the dye turns the shot and the plain jellies beside it blue.
		[Fact]
		public void bubbleGoldAndDyeBurstOnContact(){
			play(6);
			Jelly dye=board.Single(j=>j.m_type==Jelly.TYPE_ID.Dyeing_染色蓝);
			Vector3 d=dye.transform.position;
			Jelly[] around=board.Where(j=>j!=dye&&Mathf.Abs(j.transform.position.z-d.z)<0.1f&&Mathf.Abs(j.transform.position.x-d.x)<0.7f).ToArray();
			Jelly shot=loaded;
			shoot(dye.transform.position);
			Assert.True(dye==null);
			Assert.Equal(2,around.Length);
			Assert.All(around,j=>Assert.Equal(Jelly.TYPE_ID.BLUE,j.m_type));
			Assert.True(shot==null||shot.m_type==Jelly.TYPE_ID.BLUE);

			Jelly bubble=nearest(Jelly.TYPE_ID.AirBubbles_空气泡,Gun.instance.transform.position);
			shoot(bubble.transform.position);
			Assert.True(bubble==null);

			Jelly gold=board.Single(j=>j.m_type==Jelly.TYPE_ID.Gold);
			int g=GameManager.gold;
			shoot(gold.transform.position);
			Assert.True(gold==null);
			Assert.Equal(g+10,GameManager.gold);
			Assert.Equal(1,PlayerPrefs.GetInt("tookGoldNum6"));
			Assert.Empty(Engine.exceptions);
		}

		// Level 8: a shot landing next to a morph jelly turns it plain, next to a bomb sets it off
		// (taking the peach beside it), next to thunder clears the thunder's row.
		[Fact]
		public void morphBombAndThunderGoOffBesideALandedShot(){
			play(7);
			Jelly m=board.Single(j=>j.m_type==Jelly.TYPE_ID.M_Red);
			Vector3 at=m.transform.position;
			shoot(at);
			Assert.True(m==null);
			Assert.Contains(board,j=>j.m_type==Jelly.TYPE_ID.RED&&Vector3.Distance(j.transform.position,at)<0.05f);

			Jelly bomb=board.Single(j=>j.m_type==Jelly.TYPE_ID.Bomb1);
			Jelly[] around=board.Where(j=>j!=bomb&&Vector3.Distance(j.transform.position,bomb.transform.position)<0.7f).ToArray();
			Assert.Equal(4,around.Length);
			shoot(bomb.transform.position);
			Assert.True(bomb==null);
			Assert.All(around,j=>Assert.True(j==null));
			Assert.Equal(1,jd.ClearanceIndex);

			Jelly thunder=board.Single(j=>j.m_type==Jelly.TYPE_ID.Thunder);
			Jelly[] row=board.Where(j=>Mathf.Abs(j.transform.position.z-thunder.transform.position.z)<0.1f).ToArray();
			Assert.Equal(4,row.Length);
			shoot(thunder.transform.position);
			Assert.All(row,j=>Assert.True(j==null));
			Assert.Empty(Engine.exceptions);
		}

		// Level 10: a wild jelly joins a match of any colour; the star turns at the first landing and
		// fills the gaps around it with air bubbles; a shot into a step jelly gives its 2 steps.
		[Fact]
		public void wildStarAndStepJelly(){
			play(9);
			Jelly wild=front().Single(j=>j.m_type==Jelly.TYPE_ID.Wild_百搭);
			Assert.Equal(0,count(Jelly.TYPE_ID.AirBubbles_空气泡));
			shoot(wild.transform.position);
			Assert.True(wild==null);
			Assert.True(count(Jelly.TYPE_ID.AirBubbles_空气泡)>0);

			Jelly s=board.Single(j=>j.m_type==Jelly.TYPE_ID.S_Red);
			Assert.Equal(2,s.starStep);
			int steps=jd.gameSteps;
			shoot(s.transform.position);
			Assert.True(s==null);
			Assert.Equal(steps-1+2,jd.gameSteps);
			Assert.Empty(Engine.exceptions);
		}

		// Level 11 (haunted house): each imp rides its jelly and goes with it in a match; the monitor
		// lights one more lamp at each landing (its third lamp's animation, which sends out the air
		// brushes, is art the engine stand-in does not play); the rot takes a neighbour after 5
		// seconds and another 15-25 seconds later.
		[Fact]
		public void impsMonitorsAndRot(){
			play(10);
			Assert.Equal(1,count(Jelly.TYPE_ID.Rot_腐坏));
			Engine.seconds(5);
			Assert.Equal(2,count(Jelly.TYPE_ID.Rot_腐坏));
			Assert.Equal(4,UnityEngine.Object.FindObjectsOfType(typeof(Imp)).Length);
			Jelly.TYPE_ID c=loaded.m_type;
			Jelly g=front().Single(j=>j.m_type==c&&j.isHaveImp);
			Jelly two=front().Single(j=>j.m_type==c&&!j.isHaveImp&&Vector3.Distance(j.transform.position,g.transform.position)<0.7f);
			shoot(mid(new[]{g,two}));
			Assert.True(g==null);
			Assert.Equal(3,UnityEngine.Object.FindObjectsOfType(typeof(Imp)).Length);

			Jelly monitor=board.Single(j=>j.m_type==Jelly.TYPE_ID.Monitors);
			shoot(front()[0].transform.position);
			shoot(front()[0].transform.position);
			Assert.Equal(2,monitor.monitorsIndex);
			Engine.seconds(20);
			Assert.Equal(3,count(Jelly.TYPE_ID.Rot_腐坏));
			Assert.Empty(Engine.exceptions);
		}

		// Level 12: key cells take the level's key list for its difficulty ("n": blue, yellow) and a
		// random cell one of its random colours; a shot takes a cherry on its way without counting
		// it. Level 13: a gopher beside a match digs up a jelly of the matched colour.
		[Fact]
		public void keysRandomCherryAndGophers(){
			play(11);
			Jelly[] f=front();
			Assert.Equal(0,count(Jelly.TYPE_ID.Key)+count(Jelly.TYPE_ID.Random));
			Assert.Equal(new[]{Jelly.TYPE_ID.BLUE,Jelly.TYPE_ID.YELLOW},new[]{f[6].m_type,f[7].m_type});
			Assert.Contains(f[0].m_type,new[]{Jelly.TYPE_ID.PURPLE,Jelly.TYPE_ID.BLUE,Jelly.TYPE_ID.YELLOW});
			Jelly cherry=nearest(Jelly.TYPE_ID.Clearance_樱桃,Gun.instance.transform.position);
			shoot(cherry.transform.position);
			Assert.True(cherry==null);
			Assert.Equal(0,jd.ClearanceIndex);

			play(12);
			Jelly.TYPE_ID c=loaded.m_type;
			Jelly[] p=pair(c);
			Jelly gopher=front().Where(j=>j.isU_jelly()).OrderBy(j=>Vector3.Distance(j.transform.position,mid(p))).First();
			Vector3 at=gopher.transform.position;
			shoot(mid(p));
			Engine.seconds(2);
			Assert.True(p[0]==null&&p[1]==null&&gopher==null);
			Assert.Equal(c,board.Single(j=>Vector3.Distance(j.transform.position,at)<0.05f).m_type);
			Assert.Empty(Engine.exceptions);
		}

		// G4 -------------------------------------------------------------------------------------

		// Level 1 (two peaches), or rank's level of the same layout: a yellow match opens the first
		// peach, a shot takes it, a flame fruit burns the second.
		internal static void winLevel1(int rank=0){
			play(rank);
			// From level 18 an item offer comes first.
			if(rank>=17){
				Scene.tap(Scene.obj(A+"buy/close"));
				Engine.frames(30);
			}
			GameManager.strength=3;
			GameManager.itemnum_flame=1;
			GameManager.itemuprate[1]=9;
			load(Jelly.TYPE_ID.YELLOW);
			shoot(mid(pair(Jelly.TYPE_ID.YELLOW)));
			Jelly[] peaches=board.Where(j=>j.m_type==Jelly.TYPE_ID.Clearance_桃子).OrderByDescending(j=>j.transform.position.z).ToArray();
			Vector3 first=peaches[0].transform.position;
			shoot(first);
			Assert.Equal(1,jd.ClearanceIndex);
			Assert.Equal("1/2",text("gameui/cranknum"));
			tap("GameUi/Item_Flame");
			shoot(first+new Vector3(0.15f,0,0.1f));
		}

		// The second peach wins: the win panel counts the score up, the level is cleared and saved,
		// the next level opens, and the win gives back a point of stamina.
		[Fact]
		public void clearingThePeachesWinsSavesAndOpensTheNextLevel(){
			winLevel1();
			Assert.True(WinInterface.instance.isShow());
			Assert.True(GameManager.isRanked[0]);
			Assert.Equal("True",PlayerPrefs.GetString("isRanked0"));
			Assert.Equal(Rankbutton.State.Ranked,GameManager.rankbuttons_st[0]);
			Assert.Equal(Rankbutton.State.Ranking,GameManager.rankbuttons_st[1]);
			Engine.seconds(3);
			Assert.Equal(""+gm.score,text("winInterface/winscore"));
			Assert.Equal(gm.score,PlayerPrefs.GetInt("rankHighScore0"));
			Assert.NotNull(Scene.find("Ranking(Clone)"));
			Assert.Equal(1,PlayerPrefs.GetInt("frequency_Clearance_s1"));
			Assert.Equal(4,PlayerPrefs.GetInt("strength"));
			Assert.Empty(Engine.exceptions);
		}

		// The first win of level 36 starts the 24-hour lock of boss level 37; "next" then goes to
		// the map without moving on.
		[Fact]
		public void winningLevel36LocksTheBossLevel(){
			winLevel1(35);
			Engine.seconds(3);
			Assert.True(GameManager.isOpenBossLock());
			RankSceneManager.isRankingGO=false;
			Scene.tap(Scene.obj(A+"winInterface/b_next"));
			Assert.Equal(1,PlayerPrefs.GetInt("bosslockedmark36"));
			Assert.False(GameManager.isOpenBossLock());
			Assert.Equal("newSelecthurdles",Application.levelRequested);
			Assert.False(RankSceneManager.isRankingGO);
			Assert.Empty(Engine.exceptions);
		}

		// G5 -------------------------------------------------------------------------------------

		// After the win: "again" spends stamina and reloads this scene; "next" goes to the map,
		// which then moves on to the next level.
		[Fact]
		public void afterWinAgainReloadsAndNextGoesToTheMap(){
			winLevel1();
			Engine.seconds(3);
			int strength=GameManager.strength;
			Scene.tap(Scene.obj(A+"winInterface/b_again"));
			Assert.Equal("gamescene",Application.levelRequested);
			Assert.Equal(strength-1,PlayerPrefs.GetInt("strength"));

			winLevel1();
			Engine.seconds(3);
			RankSceneManager.isRankingGO=false;
			Scene.tap(Scene.obj(A+"winInterface/b_next"));
			Assert.Equal("newSelecthurdles",Application.levelRequested);
			Assert.True(RankSceneManager.isRankingGO);
			Assert.Empty(Engine.exceptions);
		}

		// Without strength, again and next offer the refill (here the pack, unpaid) and stay; the
		// map button goes to the map.
		[Fact]
		public void afterWinWithoutStrengthAgainAndNextStayAndTheMapButtonLeaves(){
			winLevel1();
			Engine.seconds(3);
			// The win gives a point back, so no game path reaches the win screen with none.
			GameManager.strength=0;
			foreach(string b in new[]{"b_again","b_next"}){
				Scene.tap(Scene.obj(A+"winInterface/"+b));
				Assert.True(Taskinshop.instance.isShow());
				Scene.tap(Scene.obj(A+"Taskinshop/yesb"));
				Engine.seconds(1);
				Assert.False(Taskinshop.instance.isShow());
			}
			Assert.Null(Application.levelRequested);
			Assert.Equal(0,GameManager.strength);
			RankSceneManager.isRankingGO=false;
			Scene.tap(Scene.obj(A+"winInterface/b_close"));
			Assert.Equal("newSelecthurdles",Application.levelRequested);
			Assert.True(Loading.instance.isShow());
			Assert.False(RankSceneManager.isRankingGO);
			Assert.Empty(Engine.exceptions);
		}

		// G6 -------------------------------------------------------------------------------------

		// Level 9: the boss flies in, the HUD shows its health and the countdown, it goes down to
		// grab a peach, and a flame fruit burning that peach strikes it with lightning.
		[Fact]
		public void theBossGrabsAPeachAndALightningStrikeHurtsIt(){
			play(8);
			GameManager.itemnum_flame=1;
			GameManager.itemuprate[1]=9;
			NewBoss2 boss=(NewBoss2)UnityEngine.Object.FindObjectOfType(typeof(NewBoss2));
			Assert.True(Scene.obj(A+"gameui/Sprite (boss-血条)").GetComponent<UISprite>().enabled);
			Assert.False(Scene.obj(A+"gameui/steps").activeSelf);
			int t=GameUi.instance.getBossTime();
			Assert.Equal(120,t);
			// Open the front row before both peaches: pop the pair in front of each.
			System.Collections.Generic.List<Vector3> gaps=new System.Collections.Generic.List<Vector3>();
			foreach(Jelly p in board.Where(j=>j.m_type==Jelly.TYPE_ID.Clearance_桃子).ToArray()){
				Jelly[] f=front();
				int i=Array.IndexOf(f,f.OrderBy(j=>Mathf.Abs(j.transform.position.x-p.transform.position.x)).First());
				Jelly[] two=i>0&&f[i-1].m_type==f[i].m_type ? new[]{f[i-1],f[i]} : new[]{f[i],f[i+1]};
				gaps.Add(mid(two));
				load(two[0].m_type);
				shoot(mid(two));
				Assert.True(two[0]==null&&two[1]==null);
			}
			for(int i=0;i<1200&&boss.m_state!=NewBoss2.State.AbsorbEnergy;i++){
				Engine.frame();
			}
			Assert.Equal(NewBoss2.State.AbsorbEnergy,boss.m_state);
			Assert.True(GameUi.instance.getBossTime()<t);
			Vector3 b=boss.transform.position;
			Jelly grabbed=nearest(Jelly.TYPE_ID.Clearance_桃子,new Vector3(b.x,0,b.z));
			Assert.True(Vector2.Distance(new Vector2(b.x,b.z),new Vector2(grabbed.transform.position.x,grabbed.transform.position.z))<0.2f);
			tap("GameUi/Item_Flame");
			shoot(gaps.OrderBy(g=>Vector3.Distance(g,grabbed.transform.position)).First());
			Assert.Contains(Scene.labels(Scene.obj(A+"gameui")),l=>l.StartsWith("Sprite (boss-血条): 0."));
			Assert.Empty(Engine.exceptions);
		}

		// Rule: after a grab the boss level brings a new peach out in place of a jelly; when that
		// happens while a shot flies, the level goes on.
		[Fact]
		public void aPeachComingOutDuringAFlightKeepsTheLevelGoing(){
			play(8);
			NewBoss2 boss=(NewBoss2)UnityEngine.Object.FindObjectOfType(typeof(NewBoss2));
			int peaches=count(Jelly.TYPE_ID.Clearance_桃子);
			for(int i=0;i<1200&&boss.m_state!=NewBoss2.State.AbsorbEnergy;i++){
				Engine.frame();
			}
			for(int i=0;i<600&&boss.m_state==NewBoss2.State.AbsorbEnergy;i++){
				Engine.frame();
			}
			Assert.Equal(peaches-1,count(Jelly.TYPE_ID.Clearance_桃子));
			Engine.frames(40);
			press(front()[0].transform.position);
			Engine.frames(40);
			Assert.Equal(peaches,count(Jelly.TYPE_ID.Clearance_桃子));
			Assert.Empty(Engine.exceptions);
		}

		// G7 -------------------------------------------------------------------------------------

		// Tapping an item turns the loaded shot into it (from stock, or paid in gold): the lightning
		// bean clears the struck colour across rows, the flame fruit burns around where it lands,
		// the grapes arc to the aim and clear what they touch.
		[Fact]
		public void itemsLightningFlameAndGrapes(){
			play(0);
			GameManager.itemnum_lb=1;
			GameManager.gold=1000;
			GameManager.itemnum_magic=1;
			tap("GameUi/Item_Lb");
			Assert.Equal(Jelly.TYPE_ID.Lightning_闪电豆,loaded.m_type);
			Assert.Equal(0,PlayerPrefs.GetInt("itemnum_lb"));
			int reds=count(Jelly.TYPE_ID.RED);
			shoot(front()[0].transform.position);
			Assert.True(count(Jelly.TYPE_ID.RED)<=reds-4);
			Assert.Equal(0,count(Jelly.TYPE_ID.Lightning_闪电豆));

			tap("GameUi/Item_Flame");
			Assert.Equal(Jelly.TYPE_ID.Flame_火焰果,loaded.m_type);
			Assert.Equal(1000-190,PlayerPrefs.GetInt("gold"));
			int n=board.Length;
			shoot(front()[front().Length/2].transform.position);
			Assert.True(board.Length<=n-2);
			Assert.Equal(0,count(Jelly.TYPE_ID.Flame_火焰果));

			tap("GameUi/Item_magic");
			Assert.Equal(Jelly.TYPE_ID.MagicGrapes_葡萄,loaded.m_type);
			n=board.Length;
			Jelly target=front()[0];
			shoot(target.transform.position);
			Assert.True(target==null);
			Assert.True(board.Length<n);
			Assert.Equal(0,count(Jelly.TYPE_ID.MagicGrapes_葡萄));
			Assert.Equal(new[]{0,0},new[]{GameManager.itemnum_lb,GameManager.itemnum_magic});
			Assert.Empty(Engine.exceptions);
		}

		// An item paid for is used or not taken: a second item is refused while one is loaded or
		// waits for the shot in flight, the clock while an item is loaded, an item while the clock
		// undoes. Each item or clock used counts daily-task slot 1 ("use 3 items").
		[Fact]
		public void anItemIsTakenOnlyToBeUsedAndCountsTheDailyTask(){
			play(0);
			GameManager.isRanked[4]=true;
			GameManager.tastbranch_id[1]=1;
			GameManager.tastMaxRate[1]=3;
			GameManager.itemnum_flame=2;
			GameManager.itemnum_lb=1;
			GameManager.timeclocknum=1;
			tap("GameUi/Item_Flame");
			tap("GameUi/Item_Lb");
			Assert.Equal(Jelly.TYPE_ID.Flame_火焰果,loaded.m_type);
			Assert.Equal(1,GameManager.itemnum_lb);
			press(front()[0].transform.position);
			Engine.frames(2);
			tap("GameUi/Item_Lb");
			tap("GameUi/Item_Flame");
			Assert.Equal(1,GameManager.itemnum_flame);
			Engine.frames(60);
			Assert.Equal(Jelly.TYPE_ID.Lightning_闪电豆,loaded.m_type);
			tap("Clock");
			Assert.Equal(1,GameManager.timeclocknum);
			shoot(front()[0].transform.position);
			tap("Clock");
			tap("GameUi/Item_Flame");
			Engine.seconds(4);
			Assert.Equal(new[]{0,0,1},new[]{GameManager.timeclocknum,GameManager.itemnum_lb,GameManager.itemnum_flame});
			Assert.Equal(3,PlayerPrefs.GetInt("tastRate1"));
			Assert.Empty(Engine.exceptions);
		}

		// With none in stock and too little gold, an item opens the fast-buy for the 2400-gold pack;
		// paid, the item is bought from it and loaded.
		[Fact]
		public void itemWithoutStockOrGoldOpensTheFastBuy(){
			play(0);
			Jelly.TYPE_ID c=loaded.m_type;
			tap("GameUi/Item_Lb");
			Assert.True(Taskinshop.instance.isShow());
			Assert.Equal("当前金币不足，是否购买19元超值包获取2400金币？",text("Taskinshop/text/text"));
			Assert.Equal(c,loaded.m_type);
			AndroidJava.payAnswer="1";
			Scene.tap(Scene.obj(A+"Taskinshop/yesb"));
			Assert.Equal("PluginsForUnitedPay.pay(activity, 3, Callback, callback)",AndroidJava.calls[AndroidJava.calls.Count-1]);
			Engine.frame();
			Assert.Equal(2400-400,PlayerPrefs.GetInt("gold"));
			Assert.Equal(Jelly.TYPE_ID.Lightning_闪电豆,loaded.m_type);
			Assert.Empty(Engine.exceptions);
		}

		// G8 -------------------------------------------------------------------------------------

		// A shot that sticks, then a tap on the clock: the clock flies up, and the board, the steps
		// and the loaded shot come back as before the shot; one undo per shot.
		[Fact]
		public void theClockUndoesTheLastShot(){
			play(0);
			GameManager.timeclocknum=1;
			Jelly.TYPE_ID c=loaded.m_type;
			string[] before=board.Select(j=>j.m_type+" "+j.transform.position).OrderBy(x=>x).ToArray();
			int steps=jd.gameSteps;
			shoot(mid(pair(c,true)));
			Assert.Equal(before.Length+1,board.Length);
			Assert.True(gm.isCanBackTime());
			tap("Clock");
			Assert.Equal(0,PlayerPrefs.GetInt("timeclocknum"));
			Assert.False(BackTimeClock.instance.isOver());
			Engine.seconds(4);
			Assert.True(BackTimeClock.instance.isOver());
			Assert.Equal(before,board.Select(j=>j.m_type+" "+j.transform.position).OrderBy(x=>x).ToArray());
			Assert.Equal(steps,jd.gameSteps);
			Assert.Equal(""+steps,text("gameui/steps"));
			Assert.Equal(c,loaded.m_type);
			Assert.False(gm.isCanBackTime());
			Assert.Empty(Engine.exceptions);
		}

		// Rule: the last step spent without a win opens the revive screen ("out of candy").
		[Fact]
		public void theLastStepWithoutAWinOpensTheReviveScreen(){
			play(0);
			jd.updateSteps(1-jd.gameSteps);
			shoot(side);
			Assert.False(fuhuoInterface.instance.isShow());
			Engine.seconds(1.5f);
			Assert.True(fuhuoInterface.instance.isShow());
			Assert.Equal("糖果没有了\n要接着玩么？",text("fuhuoInterface/Panel/content"));
			press(new Vector3(0,0,-2));
			Assert.Equal(Jelly.State.BESHOOT,loaded.m_state);
			Assert.Empty(Engine.exceptions);
		}
	}
}
