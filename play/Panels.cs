using UnityEngine;

/// <summary>
/// The overlays the map and the levels share, as their scripts look them up under
/// UI Root (2D)/Camera/Anchor: GameShop, ItemShop, Itemup, Taskinshop, the tutorial controller Itemup
/// asks (newTeaching, teach0..teach70, built only if none is alive), the Notice prefab
/// (prefabs/Notice, reused if present) and the Callback object the billing plug-in answers to.
/// Each panel is built inactive and woken at the end; their Start hides them in the first frame.
/// </summary>
public static class Panels {

	public const string anchor="UI Root (2D)/Camera/Anchor";

	// Gold packs 1..3 as the shop's labels print them (the amounts GameShop reports: 200, 600, 1080).
	public static readonly string[] goldPacks={"200","600","1080"};
	// Itemup's price of one level, per item: 9 levels at 80% (2160) fit the 2400 of spc_10..13.
	public const int upGold=300;

	public static void build(){
		Transform notice=noticePrefab();
		GameObject[] panels={gameShop(),itemShop(notice),itemup(notice),taskinshop(),teaching()};
		if(GameObject.Find("Callback")==null){
			Scene.add<Callback>("Callback");
		}
		foreach(GameObject p in panels){
			if(p!=null){
				p.SetActive(true);
			}
		}
	}

	// A panel object made inactive before its children and scripts are added.
	static GameObject panel(string name){
		GameObject cam=Scene.obj("UI Root (2D)/Camera");
		if(cam.GetComponent<Camera>()==null){
			cam.AddComponent<Camera>().orthographic=true;
		}
		GameObject p=Scene.obj(anchor+"/"+name);
		p.SetActive(false);
		return p;
	}

	static Transform noticePrefab(){
		GameObject prefabs=Scene.obj("prefabs");
		prefabs.SetActive(false);
		Notice old=Scene.obj("prefabs/Notice").GetComponent<Notice>();
		if(old!=null){
			return old.transform;
		}
		return MainmenuScene.noticePrefab("prefabs/Notice");
	}

	static GameObject gameShop(){
		GameObject p=panel("GameShop");
		string s=anchor+"/GameShop";
		Scene.obj(s+"/closeb");
		Scene.add<UILabel>(s+"/goldnum");
		for(int i=1;i<=3;i++){
			Scene.obj(s+"/addgoldb"+i);
			Scene.add<UILabel>(s+"/addgold"+i).text=goldPacks[i-1];
		}
		p.AddComponent<GameShop>();
		return p;
	}

	static GameObject itemShop(Transform notice){
		GameObject p=panel("ItemShop");
		string s=anchor+"/ItemShop";
		Scene.add<UILabel>(s+"/text");
		for(int i=0;i<3;i++){
			Scene.obj(s+"/bg"+i);
			Scene.obj(s+"/select"+i);
			Scene.obj(s+"/libaopage/iconb"+i);
			Scene.add<UILabel>(s+"/libaopage/price"+i);
			Scene.obj(s+"/libaopage/Specials/Specials"+i);
		}
		Scene.add<UILabel>(s+"/goldadd/goldnum");
		Scene.obj(s+"/goldadd/goldaddb");
		Scene.obj(s+"/backb");
		Scene.obj(s+"/buyb");
		p.AddComponent<ItemShop>().trans_notice=notice;
		return p;
	}

	static GameObject itemup(Transform notice){
		GameObject p=panel("Itemup");
		string s=anchor+"/Itemup";
		for(int i=0;i<4;i++){
			Scene.add<UILabel>(s+"/upinfo"+i);
			Scene.add<UILabel>(s+"/upinfo"+i+"_");
			Scene.add<UILabel>(s+"/itemupb"+i+"/gold");
			Scene.add<UILabel>(s+"/itemupallb"+i+"/gold");
			Scene.obj(s+"/Panel/itemupmax"+i);
			Scene.add<UILabel>(s+"/itemlvnum"+i);
			Scene.obj(s+"/Panel/locked"+i);
		}
		Scene.obj(s+"/backb");
		Scene.obj(s+"/Panel/goldaddb");
		Scene.add<UILabel>(s+"/goldnum");
		Itemup up=p.AddComponent<Itemup>();
		up.trans_notice=notice;
		up.infos=new Itemup.upinfo[5];
		for(int i=0;i<up.infos.Length;i++){
			up.infos[i]=new Itemup.upinfo();
			up.infos[i].gold=upGold;
			up.infos[i].info=new string[10];
			for(int lv=0;lv<10;lv++){
				up.infos[i].info[lv]="效果"+(lv+1);
			}
		}
		return p;
	}

	static GameObject taskinshop(){
		GameObject p=panel("Taskinshop");
		string s=anchor+"/Taskinshop";
		Scene.obj(s+"/closeb");
		Scene.obj(s+"/yesb");
		Scene.add<UILabel>(s+"/text/text");
		Scene.obj(s+"/text/showGold");
		p.AddComponent<Taskinshop>();
		return p;
	}

	// The steps newTeaching.fingerClick handles: they wait for a tap on their finger.
	static readonly int[] fingerSteps={2,4,12,14,15,16,18,19,20,23,26,27,28,29,30,33,34,35,39,43,44,45,46,47,48,49,50,51,56,57,58,59,63,64};

	// newTeaching wakes, finds its 71 steps and hides itself; Itemup asks it whether a step runs.
	static GameObject teaching(){
		if(newTeaching.instance!=null){
			return null;
		}
		GameObject p=panel("newTeaching");
		for(int i=0;i<71;i++){
			Scene.obj(anchor+"/newTeaching/teach"+i);
		}
		foreach(int i in fingerSteps){
			Scene.add<UISprite>(anchor+"/newTeaching/teach"+i+"/finger");
		}
		p.AddComponent<newTeaching>();
		return p;
	}
}
