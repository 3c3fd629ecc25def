using System;
using UnityEngine;

/// <summary>
/// A level scene (gamescene*) as its scripts look it up: the HUD and panels under
/// UI Root (2D)/Camera/Anchor, GameUi with its item buttons, the clock, the gun, the main camera
/// looking straight down on the board (ground plane y=0, top row at z=-4.5, gun at z=4.3), the
/// walls, the level data objects and GameManager, and inactive prefab templates under "prefabs"
/// (every jelly type, named so the game's "RedJelly(Clone)" comparisons hold, with a kinematic
/// Rigidbody and a SphereCollider of the grid's half spacing). Art and audio are blank.
/// The shared overlays come from Panels.build().
/// </summary>
public static class LevelScene {

	public const string anchor="UI Root (2D)/Camera/Anchor";
	// Layers: GameUi's item buttons, the clock, the walls.
	public const int layerFlame=8, layerLb=9, layerMagic=10, layerThird=11, layerClock=12, layerWall=13;
	// Grid spacing (rows and columns) and the lose line; jellies are spheres of half the spacing.
	public const float spacing=0.6f, loseLine=3f;

	static readonly string[] colours={"Red","Blue","Yellow","White","Brown","Green","Purple"};

	// rank: 0-based level; masterRank: master level index or -1. Builds inactive, wakes at the end.
	public static void build(int rank,int masterRank=-1){
		RankData.rank=rank;
		RankData.masterRank=masterRank;
		GameObject ui=Scene.obj("UI Root (2D)");
		ui.SetActive(false);
		GameObject prefabs=Scene.obj("prefabs");
		prefabs.SetActive(false);
		string[] roots={"Main Camera","GameUi","Clock","Gun","Level","Walls"};
		foreach(string r in roots){
			Scene.obj(r).SetActive(false);
		}
		Panels.build();
		ui.SetActive(false);
		if(Scene.obj("UI Root (2D)/Camera").GetComponent<Camera>()==null){
			Scene.add<Camera>("UI Root (2D)/Camera").orthographic=true;
		}
		hud();
		panels();
		world();
		level();
		Application.loadedLevelName=sceneName(rank,masterRank);
		ui.SetActive(true);
		foreach(string r in roots){
			Scene.obj(r).SetActive(true);
		}
	}

	// The scene file RankData.loadScene picks for the level's first scene element.
	static string sceneName(int rank,int masterRank){
		string file=masterRank>=0 ? "masterData/rankM"+(masterRank+1) : "GeneralData/rank"+(rank+1);
		string text=((TextAsset)Resources.Load("RankData/"+file,typeof(TextAsset))).text;
		foreach(string s in new[]{"Snow:_ice","HauntedHouse:_hauntedhouse","Factory:_factory","Rainbow:_rainbow"}){
			string[] p=s.Split(':');
			if(text.Contains("sencetypename=\""+p[0]+"\"")){
				return "gamescene"+p[1];
			}
		}
		return "gamescene";
	}

	static GameObject ob(string path){ return Scene.obj(path); }
	static T add<T>(string path) where T : Component { return Scene.add<T>(path); }
	static UILabel label(string path){ return add<UILabel>(anchor+"/"+path); }
	static UISprite sprite(string path){ return add<UISprite>(anchor+"/"+path); }
	static void objs(string parent,params string[] names){
		foreach(string n in names){
			ob(anchor+"/"+parent+n);
		}
	}
	static Material mat(){ return new Material(Shader.Find("blank")); }
	static MeshRenderer mesh(string path){
		MeshRenderer r=add<MeshRenderer>(path);
		r.sharedMaterial=mat();
		return r;
	}
	static GameObject box(string path,Vector3 pos,Vector3 size,int layer){
		GameObject g=ob(path);
		g.transform.position=pos;
		g.layer=layer;
		g.AddComponent<BoxCollider>().size=size;
		return g;
	}

	// HUD: gameui, ItemBar, the guide and buy offers, the countdown.
	static void hud(){
		add<UIPanel>(anchor+"/gameui");
		foreach(string l in new[]{"score","gold","bosstime","cranknum"}){
			label("gameui/"+l);
		}
		foreach(string s in new[]{"Sprite (boss-血条框)","Sprite (boss-血条)","Sprite (水量框子)","Sprite (水量条)","Sprite (聚气条480)","Sprite (聚气框480)","name"}){
			sprite("gameui/"+s);
		}
		objs("gameui/","pause","goldaddb","stepsk","Panel/bosstimejg","warning2","warning3","warning4","wineff0","crank0","crank_lv","itemupb");
		add<AudioSource>(anchor+"/gameui/warning1");
		label("gameui/steps");
		add<TweenScale>(anchor+"/gameui/steps");
		add<UIPanel>(anchor+"/ItemBar");
		for(int i=0;i<4;i++){
			label("ItemBar/itemnum"+i);
		}
		foreach(string g in new[]{"guide/flame","guide/lb","guide/magic","guide/gun","buy/clock","buy/flame","buy/lb","buy/magic"}){
			label(g+"/lvInfo/LVNum");
			label(g+"/lvInfo/LVShadow");
		}
		objs("","guide/close","guide/update","guide/updateAll","buy/close","buy/buy");
		string b="gamebegin/Sprite (倒计时";
		objs(b,"1)","2)","3)","go)","背景框)");
		add<AudioSource>(anchor+"/gamebegin");
		GameBegin gb=add<GameBegin>(anchor+"/gamebegin");
		gb.a_ready=new AudioClip();
		gb.a_go=new AudioClip();
	}

	// Win, win offer, lose, revive, bundle offer, pause, loading, tutorial captions.
	static void panels(){
		string w="winInterface/";
		add<UIPanel>(anchor+"/winInterface");
		objs(w,"tips","b_again","b_next","b_close","bg","stepsk");
		label(w+"winscore");
		label(w+"Panel/tilinum");
		label(w+"steps");
		sprite(w+"name");
		WinInterface wi=add<WinInterface>(anchor+"/winInterface");
		wi.trans_ranking=rankingPrefab();
		wi.trans_laststepsfx=fx("CollectFX",typeof(CollectFX));
		wi.trans_heartfx_add=fx("heartfx");

		objs("winPushUi/","buyb","closeb");
		add<WinPushUi>(anchor);

		string l="loseInterface/";
		add<UIPanel>(anchor+"/loseInterface");
		sprite(l+"Sprite (失败布丁)");
		objs(l,"Again","back","itemupb","upitemtext","againtext","tiliani");
		add<loseInterface>(anchor+"/loseInterface");

		string f="fuhuoInterface/";
		add<UIPanel>(anchor+"/fuhuoInterface");
		add<UIPanel>(anchor+"/"+f+"Panel");
		label(f+"Panel/content");
		label(f+"countDown");
		objs(f,"Panel/bg","Panel/yesb","backb");
		add<fuhuoInterface>(anchor+"/fuhuoInterface").trans_fhFx=ob("prefabs/Notice").transform;

		objs("PushUi/","icon0","icon1","text0","text1","buyb","closeb");
		label("PushUi/name");
		add<PushUi>(anchor+"/PushUi");

		objs("GamePause/","tips","backgameb","again","backrankb","itemshopb","setb");
		add<UIScrollBar>(anchor+"/GamePause/Scroll Bar");
		add<GamePause>(anchor+"/GamePause");

		if(Loading.instance==null){
			label("Loading/loadingz");
			add<Loading>(anchor+"/Loading");
		}

		label("teachingtext/Label");
		teachingtext tt=add<teachingtext>(anchor+"/teachingtext");
		tt.textPanelPre=ob("prefabs/textPanel").transform;
		tt.textRootPre=ob("prefabs/textRoot").transform;
		tt.textbgkPre=add<UISprite>("prefabs/textbg").transform;
		tt.texticonPre=add<UISprite>("prefabs/texticon").transform;
		tt.textPre=add<UILabel>("prefabs/text").transform;
	}

	// GameUi and its item buttons, the clock, the camera, the gun, the walls.
	static void world(){
		GameUi gu=add<GameUi>("GameUi");
		add<AudioSource>("GameUi");
		string[] items={"Item_Flame/FlameJelly","Item_Lb/LightningBeans","Item_magic/MagicGrapes"};
		int[] layers={layerFlame,layerLb,layerMagic};
		for(int i=0;i<items.Length;i++){
			string button="GameUi/"+items[i].Split('/')[0];
			box(button,new Vector3(-4.5f,0.5f,3-1.5f*i),Vector3.one,layers[i]);
			add<ItemPush>(button+"/"+items[i].Split('/')[1]);
		}
		box("GameUi/bu",new Vector3(4.5f,0.5f,3),Vector3.one,layerThird);
		ob("GameUi/道具槽");
		ob("GameUi/changegunfx");
		ob("GameUi/thirdpos").transform.position=new Vector3(1.5f,0.5f,4.3f);
		gu.layer_flame=1<<layerFlame;
		gu.layer_lb=1<<layerLb;
		gu.layer_magic=1<<layerMagic;
		gu.layer_thirdbu=1<<layerThird;
		gu.itemusecolor=new[]{Color.white,Color.red};
		gu.comboColor=new[]{Color.white,Color.yellow,Color.red};
		gu.trans_notice=ob("prefabs/Notice").transform;
		gu.trans_wonderful=textPrefab();
		gu.trans_achfx=achPrefab();

		box("Clock",new Vector3(4.5f,0.5f,1.5f),Vector3.one,layerClock).AddComponent<BackTimeClock>();
		add<Animator>("Clock");

		GameObject cam=ob("Main Camera");
		cam.tag="MainCamera";
		cam.transform.position=new Vector3(0,12,-0.5f);
		cam.transform.eulerAngles=new Vector3(90,180,0);
		cam.AddComponent<Camera>();
		cam.AddComponent<MainCamera>();

		ob("Gun").transform.position=new Vector3(0,0,4.3f);
		ob("Gun/sprayfx");
		add<Animator>("Gun");
		add<AudioSource>("Gun");
		Gun gun=add<Gun>("Gun");
		gun.m_shootFx=fx("shootFx");
		gun.trans_Spray=body("Spray",0.3f,true,typeof(Spray));
		gun.trans_Spray.tag="Spray";
		gun.nextShootPos=ob("Level/nextShootPos");
		gun.trans_lineAdd=ob("Level/lineAdd").transform;
		gun.mtb=body("Trackball",0.45f,true,typeof(MagicTrackball));
		mesh("prefabs/Trackball/Plane");
		gun.mtb.GetComponent<MagicTrackball>().colors=new MagicTrackball.Color[0];
		gun.layer=1<<layerWall;

		// Side walls just outside the widest row, the top wall above the hidden anchor row.
		float side=4*spacing+spacing/2+0.5f;
		box("Walls/lbound",new Vector3(-side,0,0),new Vector3(1,2,20),layerWall).tag="bound";
		box("Walls/rbound",new Vector3(side,0,0),new Vector3(1,2,20),layerWall).tag="bound";
		box("Walls/Upbound",new Vector3(0,0,-4.5f-2*spacing-0.5f),new Vector3(12,2,1),layerWall).tag="bound";
	}

	// RankData, Sence, JellysData, GameManager.
	static void level(){
		RankData rd=add<RankData>("Level/RankData");
		Array types=Enum.GetValues(typeof(Jelly.TYPE_ID));
		rd.JellyTypes=new RankData.JellyType[types.Length];
		for(int i=0;i<types.Length;i++){
			rd.JellyTypes[i]=new RankData.JellyType{jellyname=types.GetValue(i).ToString(),jellyType=(Jelly.TYPE_ID)types.GetValue(i)};
		}
		Array scenes=Enum.GetValues(typeof(Sence.SenceType));
		rd.getSceneTypes=new RankData.getSceneType[scenes.Length];
		for(int i=0;i<scenes.Length;i++){
			rd.getSceneTypes[i]=new RankData.getSceneType{name=scenes.GetValue(i).ToString(),type=(Sence.SenceType)scenes.GetValue(i)};
		}

		add<AudioSource>("Level/Sence");
		add<Sence>("Level/Sence");

		add<AudioSource>("Level/JellysData");
		JellysData jd=add<JellysData>("Level/JellysData");
		jd.h_interval=spacing;
		jd.v_interval=spacing;
		jd.h_pos=-4*spacing;
		jd.loseLine=loseLine;
		jellies(jd);
		obstacles(jd);
		// The lightning strike: a tall trigger column that reaches a boss hovering above.
		jd.trans_FX_shandian=box("prefabs/FX_shandian",Vector3.zero,new Vector3(1.2f,8,1.2f),0).transform;
		jd.trans_FX_shandian.tag="shandian";
		jd.trans_FX_shandian.GetComponent<BoxCollider>().isTrigger=true;
		// Every other effect flies off and removes itself, as CollectFX does.
		foreach(System.Reflection.FieldInfo fi in typeof(JellysData).GetFields()){
			if(fi.FieldType==typeof(Transform) && fi.GetValue(jd)==null){
				fi.SetValue(jd,fx(fi.Name,typeof(CollectFX)));
			}
		}
		jd.starTextures=new JellysData.StarTexture[6];
		for(int i=0;i<6;i++){
			jd.starTextures[i]=new JellysData.StarTexture{texture=new Texture2D(1,1),num=i};
		}

		GameManager gm=add<GameManager>("Level/GameManager");
		gm.trans_lastShootFX=fx("lastShootFX");
		gm.trans_thirdJellyPos=ob("GameUi/thirdpos").transform;
		gm.layer_clock=1<<layerClock;
	}

	// Name of a type's prefab, as Jelly/JellysData compare "<name>(Clone)".
	static string jellyName(Jelly.TYPE_ID t){
		string s=t.ToString();
		foreach(string c in colours){
			if(s==c.ToUpper()){ return c+"Jelly"; }
			if(s=="Packaging_"+c.ToLower()){ return "P_"+c+"Jelly"; }
		}
		switch(t){
		case Jelly.TYPE_ID.STAKES: return "Stakes";
		case Jelly.TYPE_ID.Rot_腐坏: return "RotJelly";
		case Jelly.TYPE_ID.Star_星星: return "StarJelly";
		case Jelly.TYPE_ID.Ice_冰块: return "IceJelly";
		case Jelly.TYPE_ID.AirBubbles_空气泡: return "AirBubbles";
		case Jelly.TYPE_ID.Gold: return "GoldJelly";
		}
		return s;
	}

	// One template per jelly type the level data can name (G_ and Key/Random map to others).
	static void jellies(JellysData jd){
		System.Collections.Generic.List<JellysData.JellysTable> table=new System.Collections.Generic.List<JellysData.JellysTable>();
		System.Collections.Generic.List<JellysData.DyeingTable> dye=new System.Collections.Generic.List<JellysData.DyeingTable>();
		foreach(Jelly.TYPE_ID t in Enum.GetValues(typeof(Jelly.TYPE_ID))){
			string s=t.ToString();
			if(t==Jelly.TYPE_ID.NULL||t==Jelly.TYPE_ID.Random||t==Jelly.TYPE_ID.Key||s.StartsWith("G_")||s.StartsWith("Boss")){
				continue;
			}
			string p="prefabs/"+jellyName(t);
			Transform j=body(jellyName(t),spacing/2,false,typeof(Jelly));
			j.tag="jelly";
			j.GetComponent<Jelly>().m_type=t;
			mesh(p+"/jelly/jelly");
			ob(p+"/JellyShadow");
			if(t==Jelly.TYPE_ID.Ice_冰块){ ob(p+"/ice/1"); ob(p+"/ice/2"); }
			if(t==Jelly.TYPE_ID.Star_星星){ ob(p+"/star"); }
			if(t==Jelly.TYPE_ID.Monitors){ add<Animator>(p+"/计时球"); }
			if(s.StartsWith("U_")){ ob(p+"/gophers"); }
			if(s.StartsWith("S_")){ mesh(p+"/num"); }
			// The undo rebuilds jellies by their clone name.
			table.Add(new JellysData.JellysTable{m_jellyType=t,jellyPrefab=j,name=jellyName(t)+"(Clone)"});
			if(s.StartsWith("Dyeing_")||s.StartsWith("M_")||t==Jelly.TYPE_ID.AirBubbles_空气泡||t==Jelly.TYPE_ID.Gold){
				dye.Add(new JellysData.DyeingTable{dyeingType=t,transDyeing=fx("boom_"+s)});
			}
		}
		jd.m_allJelly=table.ToArray();
		jd.m_DyeingTables=dye.ToArray();
	}

	// Scene obstacles and the boss, as JellysData instantiates them.
	static void obstacles(JellysData jd){
		jd.m_snailprefab=body("Snail",spacing/2,false,typeof(Snail));
		jd.m_snailprefab.tag="snail";
		Transform imp=fx("Imp",typeof(AudioSource),typeof(Imp));
		ob("prefabs/Imp/Imp");
		imp.GetComponent<Imp>().trans_FX_Imp=fx("FX_Imp");
		jd.tans_Imp=imp;
		// The pipe's trigger reaches in over the wall, where a lightning bean meets it.
		Transform jet=box("prefabs/FactoryJet",Vector3.zero,new Vector3(2.4f,1.2f,1),0).transform;
		jet.GetComponent<BoxCollider>().isTrigger=true;
		jet.gameObject.AddComponent<Jetpipe>();
		add<ParticleEmitter>("prefabs/FactoryJet/qi");
		ob("prefabs/FactoryJet/jet");
		jet.GetComponent<Jetpipe>().trans_outFX=fx("jetOutFX");
		jd.trans_FactoryJet=jet;
		jd.trans_blackhole=fx("BlackHole",typeof(Magnetic));
		jd.trans_blackhole.position=new Vector3(1.5f,0,-1);
		jd.trans_iceclouds=fx("IceClouds",typeof(Ice_Clouds));
		jd.trans_AirBrush=fx("AirBrush",typeof(Airbrush));
		Transform boss=body("Boss",1,true,typeof(Animator),typeof(NewBoss2));
		foreach(string c in new[]{"Shadow","Claws_down","Claws_catch"}){
			ob("prefabs/Boss/"+c);
		}
		add<SkinnedMeshRenderer>("prefabs/Boss/Boss").sharedMaterial=mat();
		NewBoss2 nb=boss.GetComponent<NewBoss2>();
		nb.trans_bosshit=fx("bosshit");
		nb.trans_bossdiefx=fx("bossdiefx");
		nb.trans_bosspushfx=fx("bosspushfx");
		jd.trans_boss=boss;
	}

	// A blank template with the given components.
	static Transform fx(string name,params Type[] comps){
		GameObject g=ob("prefabs/"+name);
		foreach(Type c in comps){
			if(g.GetComponent(c)==null){
				g.AddComponent(c);
			}
		}
		return g.transform;
	}

	// A template with a kinematic Rigidbody and a SphereCollider (a trigger if asked).
	static Transform body(string name,float radius,bool trigger,params Type[] comps){
		Transform t=fx(name);
		Rigidbody rb=t.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic=true;
		rb.useGravity=false;
		SphereCollider sc=t.gameObject.AddComponent<SphereCollider>();
		sc.radius=radius;
		sc.isTrigger=trigger;
		foreach(Type c in comps){
			t.gameObject.AddComponent(c);
		}
		return t;
	}

	// The 3D text GameUi shows combos, scores and technique banners with.
	static Transform textPrefab(){
		foreach(string c in new[]{"outline0","outline1","outline2","outline3","text","textcombo"}){
			add<TextMesh>("prefabs/Gamingusetext/"+c);
		}
		return add<Gamingusetext>("prefabs/Gamingusetext").transform;
	}

	static Transform achPrefab(){
		add<UILabel>("prefabs/Achfx/achname");
		add<TweenScale>("prefabs/Achfx");
		return add<Achfx>("prefabs/Achfx").transform;
	}

	static Transform rankingPrefab(){
		for(int i=1;i<=2;i++){
			add<UISprite>("prefabs/Ranking/rank"+i+"/head");
			add<UILabel>("prefabs/Ranking/rank"+i+"/name");
			add<UILabel>("prefabs/Ranking/rank"+i+"/score");
		}
		return add<Ranking>("prefabs/Ranking").transform;
	}
}
