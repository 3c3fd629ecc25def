using System;
using UnityEngine;

/// <summary>
/// The level-select scene newSelecthurdles as its scripts look it up: the 3D map (Main Camera, the
/// light, RankData with its name tables, AroundMove, RankSceneManager and its prefabs: five
/// RankScene globes of 8 level buttons, M1 on the first), the UI under UI Root (2D)/Camera/Anchor
/// (Panel2 buttons, next, huodong, Loading, RankLockUi, winPushUi, the tutorial captions) and the
/// shared overlays of Panels. Prefabs are inactive templates under "prefabs". Art is blank.
/// The UI root sits far from the map, so the UI camera's rays and the map camera's never meet.
/// </summary>
public static class MapScene {

	public const string anchor="UI Root (2D)/Camera/Anchor";
	public const string panel2=anchor+"/Panel2";
	public const int scenes=5;
	public const int perScene=8;

	public static void build(){
		// Built inactive and woken at the end: a scene load sets the inspector fields before Awake.
		GameObject root=Scene.obj("UI Root (2D)");
		root.SetActive(false);
		root.transform.position=new Vector3(1000,0,0);
		Scene.add<Camera>("UI Root (2D)/Camera").orthographic=true;
		Scene.obj(anchor).transform.localPosition=new Vector3(0,0,10);
		Panels.build();
		Transform notice=Scene.obj("prefabs/Notice").transform;

		// Panel2: strength, gold and the feature buttons; next: the next-goal panel.
		foreach(string l in new string[]{"tilinum","tilitime","goldnum","next/nextLv","itemupb/text","achb/text","taskb/text"}){
			Scene.add<UILabel>(panel2+"/"+l);
		}
		foreach(string b in new string[]{"tilitimek","achb/bg","taskb/bg","goldaddb","itemshopb","huodong","welfareb","libaob0"}){
			Scene.obj(panel2+"/"+b);
		}
		for(int i=0;i<6;i++){
			Scene.obj(anchor+"/next/ele"+i);
			Scene.obj(panel2+"/next/ele"+i);
		}
		Scene.obj(anchor+"/next/confirm");
		for(int i=0;i<8;i++){
			Scene.obj(anchor+"/huodong/item"+i);
		}
		Scene.obj(anchor+"/huodong/close");
		Scene.obj(anchor+"/huodong/buy");

		Scene.add<UILabel>(anchor+"/Loading/loadingz").text="loading";
		Scene.add<Loading>(anchor+"/Loading");

		Scene.obj(anchor+"/RankLockUi/backb");
		Scene.obj(anchor+"/RankLockUi/fastopen");
		Scene.add<UILabel>(anchor+"/RankLockUi/time");
		Scene.add<RankLockUi>(anchor+"/RankLockUi");

		// The bundle popup's script sits on Anchor, not on the panel it opens.
		Scene.obj(anchor+"/winPushUi/buyb");
		Scene.obj(anchor+"/winPushUi/closeb");
		Scene.add<WinPushUi>(anchor);

		Scene.add<UILabel>(anchor+"/teachingtext/Label");
		teachingtext tt=Scene.add<teachingtext>(anchor+"/teachingtext");
		tt.textPre=Scene.add<UILabel>("prefabs/text").transform;
		tt.texticonPre=Scene.add<UISprite>("prefabs/texticon").transform;
		tt.textbgkPre=Scene.add<UISprite>("prefabs/textbgk").transform;
		tt.textPanelPre=Scene.obj("prefabs/textPanel").transform;
		tt.textRootPre=Scene.obj("prefabs/textRoot").transform;

		// The 3D side, each object woken once its fields are set.
		GameObject cam=inactive("Main Camera");
		cam.tag="MainCamera";
		cam.transform.position=new Vector3(0,0,-15);
		cam.AddComponent<Camera>();
		GameObject light=inactive("Directional light");
		light.AddComponent<Light>().type=LightType.Directional;
		GameObject data=inactive("RankData");
		RankData rd=data.AddComponent<RankData>();
		string[] jellies=Enum.GetNames(typeof(Jelly.TYPE_ID));
		rd.JellyTypes=new RankData.JellyType[jellies.Length];
		for(int i=0;i<jellies.Length;i++){
			rd.JellyTypes[i]=new RankData.JellyType();
			rd.JellyTypes[i].jellyname=jellies[i];
			rd.JellyTypes[i].jellyType=(Jelly.TYPE_ID)Enum.Parse(typeof(Jelly.TYPE_ID),jellies[i]);
		}
		string[] sences=Enum.GetNames(typeof(Sence.SenceType));
		rd.getSceneTypes=new RankData.getSceneType[sences.Length];
		for(int i=0;i<sences.Length;i++){
			rd.getSceneTypes[i]=new RankData.getSceneType();
			rd.getSceneTypes[i].name=sences[i];
			rd.getSceneTypes[i].type=(Sence.SenceType)Enum.Parse(typeof(Sence.SenceType),sences[i]);
		}
		GameObject around=inactive("AroundMove");
		around.AddComponent<AroundMove>();

		GameObject manager=inactive("RankSceneManager");
		RankSceneManager rsm=manager.AddComponent<RankSceneManager>();
		rsm.trans_notice=notice;
		rsm.texture_rbSt=new Texture[]{new Texture2D(1,1),new Texture2D(1,1)};
		rsm.texture_rbMark=new Sprite[]{new Sprite(),new Sprite()};
		rsm.texture_rbline=new Sprite[]{new Sprite(),new Sprite()};
		rsm.trans_tiliFx=Scene.add<heartfx>("prefabs/heartfx").transform;
		rsm.trans_Balloons=Scene.add<Balloons>("prefabs/Balloons").transform;
		rsm.trans_ach=achievementPrefab(notice);
		rsm.trans_task=taskPrefab(notice);
		Transform leavefx=Scene.add<Rankbossleavefx>("prefabs/bossleavefx").transform;
		rsm.trans_rs=new Transform[scenes];
		for(int s=0;s<scenes;s++){
			rsm.trans_rs[s]=rankScene(s,leavefx);
		}

		root.SetActive(true);
		foreach(GameObject g in new GameObject[]{cam,light,data,around,manager}){
			g.SetActive(true);
		}
	}

	static GameObject inactive(string name){
		GameObject g=Scene.obj(name);
		g.SetActive(false);
		return g;
	}

	// One globe section: buttons in a row on its front face (local z -5), 1 unit apart; the first
	// section also carries the master button M1 above them.
	static Transform rankScene(int s,Transform leavefx){
		string p="prefabs/rs"+s;
		RankScene rs=Scene.add<RankScene>(p);
		rs.id=s;
		rs.buttonNum=perScene;
		for(int k=0;k<perScene;k++){
			rankButton(p+"/RankButton"+k,new Vector3(k-3.5f,0,-5),leavefx);
		}
		if(s==0){
			rankButton(p+"/RankButton_m",new Vector3(0,1.5f,-5),leavefx);
		}
		return rs.transform;
	}

	// A level button: a collider tagged rankbutton, its number, the sleeping boss, the four looks
	// (normal, time, master, boss) and one path line.
	static void rankButton(string p,Vector3 pos,Transform leavefx){
		GameObject b=Scene.obj(p);
		b.tag="rankbutton";
		b.transform.localPosition=pos;
		b.AddComponent<SphereCollider>().radius=0.4f;
		Scene.add<TextMesh>(p+"/rankid");
		Scene.add<Animator>(p+"/Boss");
		Scene.add<TweenPosition>(p+"/Boss").enabled=false;
		for(int i=0;i<4;i++){
			foreach(string o in new string[]{"obj0","obj1"}){
				Scene.add<MeshRenderer>(p+"/button"+i+"/"+o).sharedMaterial=new Material("blank");
			}
		}
		Scene.add<SpriteRenderer>(p+"/Ornaments/line0");
		Rankbutton rb=b.AddComponent<Rankbutton>();
		rb.linenum=1;
		rb.stTexture=new Texture[]{new Texture2D(1,1),new Texture2D(1,1)};
		rb.texture_rbline=new Sprite[]{new Sprite(),new Sprite()};
		rb.trans_bossleavefx=leavefx;
	}

	// The achievement screen: a row prefab per achievement (UIGrid) and per score milestone
	// (UIGrid2), the milestone claim button and its description.
	static Transform achievementPrefab(Transform notice){
		string r="prefabs/AchiItem";
		AchiItem ai=Scene.add<AchiItem>(r);
		ai.goldtText=Scene.add<UILabel>(r+"/gold");
		ai.contextText=Scene.add<UILabel>(r+"/context");
		ai.nameText=Scene.add<UILabel>(r+"/name");
		ai.jifentext=Scene.add<UILabel>(r+"/jifen");
		ai.rotetext=Scene.add<UILabel>(r+"/rate");
		ai.monster=Scene.add<UISprite>(r+"/monster");
		ai.power=Scene.add<UISprite>(r+"/power");
		ai.anniu=Scene.add<UIButton>(r+"/anniu");
		Scene.add<UISprite>(r+"/anniu/Background");
		Scene.obj(r+"/getb");

		string s="prefabs/AchiStar";
		AchiStar st=Scene.add<AchiStar>(s);
		st.star1=Scene.add<UISprite>(s+"/star1");
		st.star2=Scene.add<UISprite>(s+"/star2");
		st.star3=Scene.add<UISprite>(s+"/star3");
		st.star4=Scene.add<UISprite>(s+"/star4");
		st.anniu=Scene.add<UIButton>(s+"/anniu");
		Scene.add<UISprite>(s+"/anniu/Background");
		Scene.obj(s+"/getb");

		string a="prefabs/Achievement2";
		Scene.obj(a+"/backb");
		Scene.add<UILabel>(a+"/goldadd/goldnum");
		Scene.obj(a+"/goldadd/goldaddb");
		Scene.add<UISprite>(a+"/jifenbtn/Background");
		Scene.add<UIGrid>(a+"/UIGrid");
		Scene.add<UIGrid>(a+"/UIGrid2");
		Achievement2 ach=Scene.add<Achievement2>(a);
		ach.jifenContext=Scene.add<UILabel>(a+"/jifenContext");
		ach.achione=ai.transform;
		ach.achistar=st.transform;
		ach.trans_notice=notice;
		return ach.transform;
	}

	// The menu's daily task panel, each claim area ratebgN a 1-unit box the UI camera's ray meets
	// (rows 2 units apart).
	static Transform taskPrefab(Transform notice){
		Transform t=MainmenuScene.taskPrefab("prefabs/Task",notice);
		for(int i=1;i<=5;i++){
			t.Find("task"+i).localPosition=new Vector3(0,6-2*i,0);
			Transform rb=t.Find("task"+i+"/ratebg"+i);
			rb.localPosition=new Vector3(3,0,0);
			rb.gameObject.AddComponent<BoxCollider>().size=Vector3.one;
		}
		return t;
	}
}
