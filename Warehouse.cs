/*
 * Runs the gun upgrade screen: three one-time upgrades, each bought with gold for
 * GameManager.upGunGold[i] and saved under isUpGun plus its index. updateGun shows a model part
 * for each bought upgrade. Holding the mouse over the gun on the given layer spins it. While
 * GameShop is shown, the gun is hidden and purchases are refused.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/Warehouse")]
public class Warehouse : MonoBehaviour {

	private GameObject gun;

	private GameObject backb;
	private GameObject upb1;
	private GameObject upb2;
	private GameObject upb3;
	private UILabel goldlabel;
	private UILabel[] upgoldlabel;
	public Transform trans_lvupfx;

	public LayerMask layer;

	// Use this for initialization
	void Start () {

		//炮
		gun=transform.Find ("Gun").gameObject;

		//界面
		backb=transform.Find ("backb").gameObject;
		UIEventListener.Get(backb).onClick=click_backb;
		upb1=transform.Find ("upb1").gameObject;
		UIEventListener.Get(upb1).onClick=click_upb1;
		upb2=transform.Find ("upb2").gameObject;
		UIEventListener.Get(upb2).onClick=click_upb2;
		upb3=transform.Find ("upb3").gameObject;
		UIEventListener.Get(upb3).onClick=click_upb3;
		updateGun();
		
		goldlabel=transform.Find ("gold").GetComponent<UILabel>();
		upgoldlabel=new UILabel[3];
		for(int i=0;i<upgoldlabel.Length;i++){
			upgoldlabel[i]=transform.Find ("upgold"+(i+1)).GetComponent<UILabel>();
			// Bought upgrades show the purchased text in grey; the others show their price.
			if(GameManager.isUpGun[i]){
				upgoldlabel[i].text="已强化";
				upgoldlabel[i].color=new Color(0.3f,0.3f,0.3f);
			}else{
				upgoldlabel[i].text=string.Empty+GameManager.upGunGold[i];
			}
		}
	}
	
	void click_upb1(GameObject g){
		levelupGun(0);
	}

	void click_upb2(GameObject g){
		levelupGun(1);
	}

	void click_upb3(GameObject g){
		levelupGun(2);
	}

	void click_backb(GameObject g){
		Application.LoadLevelAsync("mainmenu");
	}

	void click_goldaddb(GameObject g){

	}

	public void levelupGun(int index){

		// With too little gold the shop opens instead of a purchase. An upgrade already bought
		// returns early and is never charged twice.
		if(GameShop.instance.isShow()) return;

		if(GameManager.isUpGun[index]) return;

		if(GameManager.gold>=GameManager.upGunGold[index]){
			GameManager.gold-=GameManager.upGunGold[index];
			PlayerPrefs.SetInt("gold",GameManager.gold);
			upgoldlabel[index].text="已强化";
			upgoldlabel[index].color=new Color(0.3f,0.3f,0.3f);
			GameManager.isUpGun[index]=true;
			PlayerPrefs.SetString("isUpGun"+index,GameManager.isUpGun[index].ToString());

			// Spawns the level-up effect at the gun's position.
			Instantiate(trans_lvupfx, gun.transform.position, Quaternion.identity);

			updateGun();

		}else{
			GameShop.instance.toShow();
		}

	}

	private void updateGun(){

		GameObject wall1=gun.transform.Find ("objCylinder01/炮-1").gameObject;
		GameObject wall2=gun.transform.Find ("objCylinder01/炮-2").gameObject;
		GameObject wall3=gun.transform.Find ("objCylinder01/炮-3").gameObject;

		// All three parts are hidden first so only bought ones appear. Upgrade 0 shows part 1,
		// upgrade 1 shows part 3 and upgrade 2 shows part 2.
		wall1.SetActive(false);
		wall2.SetActive(false);
		wall3.SetActive(false);

		if(GameManager.isUpGun[0]){
			wall1.SetActive(true);
		}
		if(GameManager.isUpGun[1]){
			wall3.SetActive(true);
		}
		if(GameManager.isUpGun[2]){
			wall2.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {

		goldlabel.text=string.Empty+GameManager.gold;

		if(GameShop.instance.isShow()){
			gun.SetActive(false);
		}else{
			gun.SetActive(true);
		}

		if(Input.GetMouseButton(0)){
			Vector3 v_mouse=Input.mousePosition;
			Camera camera=GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>();
			Ray ray=camera.ScreenPointToRay(v_mouse);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100f,layer)){
				// Horizontal mouse movement is scaled by 1000 and frame time. An axis value of 0.5
				// at 0.02 s rotates the gun -10 degrees about Y that frame.
				float px1=Input.GetAxis("Mouse X")*1000*Time.deltaTime;
				gun.transform.Rotate(new Vector3(0.0f,-px1,0.0f));
			}
		}

	}
}
