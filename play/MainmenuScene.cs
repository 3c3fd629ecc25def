using UnityEngine;

/// <summary>
/// The boot scene mainmenu as its scripts look it up: the UI camera with the menu and its panels under
/// Anchor, the Callback object the billing plug-in answers to, and the prefabs the scripts
/// instantiate. Art and audio are blank placeholders.
/// </summary>
public static class MainmenuScene {

	public const string anchor="UI Root (2D)/Camera/Anchor";

	public static void build(){
		// Built inactive and woken at the end: a scene load sets the inspector fields before Awake.
		GameObject root=Scene.obj("UI Root (2D)");
		root.SetActive(false);
		Scene.add<Camera>("UI Root (2D)/Camera").orthographic=true;

		// Prefabs are inactive templates outside the scene.
		Scene.obj("prefabs").SetActive(false);
		Transform notice=noticePrefab("prefabs/Notice");
		Transform task=taskPrefab("prefabs/Task",notice);

		string m=anchor+"/Mainmenu";
		Scene.add<AudioSource>(m).clip=new AudioClip();
		foreach(string b in new string[]{"setb","rankgamemodeb","Registrationb","aboutb","moregameb"}){
			Scene.obj(m+"/"+b);
		}
		Scene.add<UISprite>(m+"/360icon");
		Scene.add<Mainmenu>(m).trans_task=task;

		Scene.add<UILabel>(anchor+"/Loading/loadingz").text="loading";
		Scene.add<Loading>(anchor+"/Loading");

		string g=anchor+"/GameSet";
		Scene.obj(g+"/close");
		Scene.obj(g+"/setb");
		Scene.add<UIScrollBar>(g+"/soundset");
		Scene.add<GameSet>(g);

		// The calendar's reward labels show the day table of Registration.
		string r=anchor+"/Registration";
		string[] rewards={"金币x200","金币x400","火焰果x5","金币x500","时光机x3","金币x800","缤纷道具包x1","金币x400"};
		for(int i=0;i<8;i++){
			Scene.add<UILabel>(r+"/labels/rewardnum"+i).text=rewards[i];
			Scene.obj(r+"/kuang/kuang"+i);
			Scene.obj(r+"/sprites_qd/isqd"+(i+1));
		}
		foreach(string b in new string[]{"exitb","bpicb/receiveb","bpicb/chaozhib","bucivb/chaozhib","bucivb/vipb","bpivb/receiveb","bpivb/vipb","bcivi","bvi"}){
			Scene.obj(r+"/"+b);
		}
		Scene.add<UILabel>(r+"/goldadd/goldnum");
		Scene.add<Registration>(r).trans_notice=notice;

		Scene.obj(anchor+"/About/closeb");
		Scene.add<About>(anchor+"/About");

		Scene.obj(anchor+"/ExitBox/yesb");
		Scene.obj(anchor+"/ExitBox/nob");
		Scene.add<ExitBox>(anchor+"/ExitBox");

		Scene.add<Callback>("Callback");
		root.SetActive(true);
	}

	// The "恭喜获得" toast: opens by its scale tween, text in the child "text".
	public static Transform noticePrefab(string n){
		Scene.add<UILabel>(n+"/text");
		Scene.add<UIPanel>(n);
		TweenScale ts=Scene.add<TweenScale>(n);
		ts.from=new Vector3(1,0,1);
		ts.to=Vector3.one;
		ts.duration=0.2f;
		return Scene.add<Notice>(n).transform;
	}

	// The daily task panel: five rows, and the task table Task reads. Slot 1 has a follow-up branch
	// 1; slot 2 has five branches and their five follow-ups; slot 4's branches are the ones the
	// game counts (Task.updateTaskRate(4, n)).
	public static Transform taskPrefab(string t,Transform notice){
		for(int i=1;i<=5;i++){
			string s=t+"/task"+i;
			Scene.add<UIPanel>(s);
			Scene.obj(s+"/needto");
			Scene.obj(s+"/needword");
			Scene.obj(s+"/ratebg"+i);
			Scene.add<UILabel>(s+"/taskinfo"+i);
			Scene.add<UILabel>(s+"/rewardinfo"+i);
			Scene.add<UILabel>(s+"/percentage"+i);
			Scene.add<UISprite>(s+"/rate"+i);
			Scene.add<UISprite>(s+"/receiveed_bg"+i);
		}
		foreach(string icon in new string[]{"colck","flame","gold","lb","magic"}){
			Scene.obj(t+"/task3/imgIcon/"+icon);
		}
		Scene.add<UILabel>(t+"/goldadd/goldnum");
		Scene.obj(t+"/goldadd/goldaddb");
		Scene.obj(t+"/closeb");
		Task task=Scene.add<Task>(t);
		task.trans_notice=notice;
		string[] gold={"金币","金币","金币","金币","金币","金币","金币","金币","金币","金币","金币","金币","金币","金币"};
		task.infos=new Task.TaskInfo[]{
			info(new string[]{"消除100个果冻"},new int[]{100},gold,new int[]{100}),
			info(new string[]{"使用1次道具","使用3次道具"},new int[]{1,3},gold,new int[]{100,200}),
			info(new string[]{"打败1个Boss","打败1个Boss","打败1个Boss","打败1个Boss","打败1个Boss",
				"打败2个Boss","打败2个Boss","打败2个Boss","打败2个Boss","打败2个Boss"},
				new int[]{1,1,1,1,1,2,2,2,2,2},
				new string[]{"破坏球","火焰果","魔法葡萄","时光机","金币","破坏球","火焰果","魔法葡萄","时光机","金币"},
				new int[]{2,2,2,2,300,3,3,3,3,500}),
			info(new string[]{"胜利3次"},new int[]{3},gold,new int[]{200}),
			info(new string[]{"一次消除6个以上果冻","打破10个空气泡","消除10个钉子方块","染色10个果冻","消除10个老鼠果",
				"击碎10块冰","还原10个变色果冻","收集10个金币","使用5次闪电","掉落30个果冻",
				"连击5次","引爆5个炸弹","一次消除10个果冻","消灭5个小鬼"},
				new int[]{10,10,10,10,10,10,10,10,5,30,5,5,3,5},gold,
				new int[]{100,150,150,150,150,150,150,200,200,200,200,200,300,300}),
		};
		return task.transform;
	}

	static Task.TaskInfo info(string[] info,int[] maxRate,string[] rewardinfo,int[] rewardnum){
		Task.TaskInfo ti=new Task.TaskInfo();
		ti.info=info;
		ti.maxRate=maxRate;
		ti.rewardinfo=rewardinfo;
		ti.rewardnum=rewardnum;
		ti.isMarked=new bool[info.Length];
		return ti;
	}
}
