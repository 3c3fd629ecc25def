/*
 * Drives the player's gun. Each frame it aims at GameManager's shot position, keeps the muzzle and
 * rest points on circles around the gun, fires when asked, and spawns trackball guide markers
 * along the aim line. When item 4 is unlocked, it also spawns guides along a wall bounce. gunSt is
 * a small state machine: 0 is normal, 1 is changing to spray, 2 is spraying and 3 is changing
 * back. FixedUpdate spawns spray objects in state 2. Update runs, in this order, the state timers,
 * the shot, the animator flag resets, the guides and the rotation, and it returns early while the
 * lose screen shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("MyGame/Gun")]
public class Gun : MonoBehaviour {

	private Transform m_transform;
	private Animator m_ani;
	public static Gun instance = null;
	
	public Vector3 gunmuzzle_pos;
	public Vector3 gunmuzzle_nextpos;
	public Vector3 simulationStayPos;

	/// <summary>
	/// Guide length multipliers, indexed by the upgrade level in GameManager.itemuprate[4]. Levels
	/// 0 to 10 map to 1.0 to 2.0.
	/// </summary>
	public static float[] lineLen = new float[]{1,1.1f,1.2f,1.3f,1.4f,1.5f,1.6f,1.7f,1.8f,1.9f,2};
	
	public Transform m_shootFx;
	public Transform trans_Spray;
	public GameObject nextShootPos;
	
	private GameObject sprayfx;
	
	/// <summary>
	/// Set by toSetGunShoot and cleared in the next Update, so requests made within one frame
	/// produce at most one shot.
	/// </summary>
	private bool isShoot = false;
	
	public Transform trans_lineAdd;
	
	private AudioSource m_audio;
	public AudioClip a_shootClip;
	
	private GameObject changeGunFx;
	
	private ArrayList spraylist = new ArrayList();
	
	
	private float sprayTime;
	
	/// <summary>
	/// 0 normal, 1 turning into the spray gun, 2 spraying, 3 turning back; see toSpray, backGun and
	/// Update.
	/// </summary>
	private int gunSt;
	private float changeGunTime;
	
	/// <summary>
	/// Counts FixedUpdate steps while in state 2; every tenth step spawns a spray.
	/// </summary>
	private long fixedStepCount;
	
	
	/// <summary>
	/// Countdown to the next aim-line guide: the first fires after 0.2 s, and later ones every 0.15
	/// s.
	/// </summary>
	private float laterTime  = 0.2f;
	private float s_far = 0.7f;
	/// <summary>
	/// Countdown between bounce guides, reset to 0.15 s in updateNextShootTrans.
	/// </summary>
	private float timezdDely = 0.2f;
	[HideInInspector]
	public float getTrackballHitScale = 0;
	
	private bool isAddShootingGuides = false;
	
	/// <summary>
	/// Live MagicTrackball guides. Entries are added by addShootingTrackball and pruned in
	/// addShootingGuides.
	/// </summary>
	private ArrayList trackballList ;
	public Transform mtb;
	private float targetTurnAngle = 180; //转向的目标角度
	private float gunAngle  = 180;
	private bool isRotate = false; //是枪在动作吗
	private bool isTurnGun = false;
	
	private const float turnGunSpeed = 800f;
	
	private float far  = 1f;
	
	public LayerMask layer;
	
	void Awake () {
		instance  = this;
		m_transform = transform;
		trackballList = new ArrayList();
		
		// The muzzle starts far (1) unit toward -z at height 0. RotateTo then swings it around the
		// gun toward the target.
		gunmuzzle_pos = new Vector3(m_transform.position.x,0,m_transform.position.z-far);
		
		gunmuzzle_nextpos = new Vector3(m_transform.position.x,m_transform.position.y+0.5f,m_transform.position.z);
		simulationStayPos = new Vector3(m_transform.position.x,0,m_transform.position.z-s_far);
		
		
	}
	
	
	void Start () {
		m_ani = (Animator)GetComponent("Animator");
		m_ani.SetBool("still",true);
		trans_lineAdd.position = transform.position;
		
		m_audio = audio;
		
		changeGunFx = GameObject.Find ("GameUi/changegunfx");
		changeGunFx.SetActive(false);
		sprayfx = transform.Find("sprayfx").gameObject;
		sprayfx.SetActive(false);
		
		updateGun();
	}
	
	private void updateGun(){
		
	}
	
	/// <summary>
	/// Enters state 1. It hides the guides, lowers both muzzle points by one unit, starts a
	/// two-second change timer, shows the change effects and hides the item UI. State 3 finishing
	/// in Update raises the points back.
	/// </summary>
	public void toSpray(){
		gunSt = 1;
		setShowShootLine(false);
		gunmuzzle_pos -= new Vector3(0,1,0);
		gunmuzzle_nextpos -= new Vector3(0,1,0);
		m_ani.SetBool("tospray",true);
		changeGunTime = 2;
		changeGunFx.SetActive(true);
		sprayfx.SetActive(true);
		
		spraylist = new ArrayList();
		GameUi.instance.setItemUiShow(false);
	}
	
	/// <summary>
	/// Enters state 3 with a two-second timer. Update restores the muzzle height, guides and
	/// effects when the timer runs out.
	/// </summary>
	public void backGun(){
		gunSt = 3;
		m_ani.SetBool("backgun",true);
		changeGunTime = 2;
		GameUi.instance.setItemUiShow(true);
	}
	
	public bool isbackGun(){
		return gunSt == 3;
	}
	
	/// <summary>
	/// Shot requests are ignored while the gun is turning.
	/// </summary>
	public void toSetGunShoot(){
		if(isTurnGun){
			return;
		}
		isShoot  =true;
	}
	
	
	/// <summary>
	/// FixedUpdate runs on a fixed step. At Unity's default 0.02 s step, every tenth step gives
	/// five sprays per second.
	/// </summary>
	void addSpray(){
		if(gunSt!=2){
			return;
		}
		fixedStepCount++;
		if(fixedStepCount%10==0){
			Transform js = (Transform)Instantiate(trans_Spray);
			js.position = gunmuzzle_pos+new Vector3(0,1.6f,0);
			// The gun model faces away from its aim (RotateTo subtracts 180), so adding 180 points
			// the spray toward the target.
			js.eulerAngles = transform.eulerAngles+new Vector3(0,180,0);
			spraylist.Add(js);
			
		}
		
		
	}
	
	
	void FixedUpdate () {
		addSpray();
		
	}
	
	void Update () {
		if(loseInterface.instance.isShow()){
			return ;
		}
		// State 1 becomes 2 once the two-second timer passes zero, and state 3 becomes 0 in the
		// same way.
		if(gunSt==1){
			changeGunTime -= Time.deltaTime;
			if(changeGunTime<0){
				gunSt =2;
				sprayTime=10;
			}
		}else if(gunSt==2){
		}else if(gunSt==3){
			changeGunTime -= Time.deltaTime;
			if(changeGunTime<0){
				gunSt =0;
				setShowShootLine(true);
				gunmuzzle_pos += new Vector3(0,1,0);
				gunmuzzle_nextpos += new Vector3(0,1,0);
				changeGunFx.SetActive(false);
				sprayfx.SetActive(false);
			}
		}
		
		if(isShoot){
			
			// Shots fire only in the normal state. A request made in any other state is dropped
			// when isShoot is cleared.
			if(gunSt==0){
				Transform t = (Transform)Instantiate(m_shootFx,gunmuzzle_pos
				,Quaternion.LookRotation(new Vector3(0,90,0)));
				// Keeps the effect's x and z tilt and takes only the yaw from looking at the
				// target, turned 180 degrees.
				Vector3 r = t.eulerAngles;
				t.LookAt(GameManager.instance.getShootPos());
				Vector3 newR = t.eulerAngles;
				t.eulerAngles = new Vector3(r.x,newR.y+180,r.z);
				
				GameManager.instance.toShootJelly();
				m_audio.PlayOneShot(a_shootClip);
			}
			isShoot = false;
		}
		
		// The animator bools act as one-shot triggers. Once the named state is active and no
		// transition is running, its flag is cleared so the state doesn't play again. When
		// backgun's clip has played through (normalizedTime of at least 1), still is set again.
		AnimatorStateInfo st = m_ani.GetCurrentAnimatorStateInfo(0);
		if(st.nameHash==Animator.StringToHash("Base Layer.still")
			&& !m_ani.IsInTransition(0)){
			m_ani.SetBool("still",false);
		}else if(st.nameHash==Animator.StringToHash("Base Layer.tospray")
			&& !m_ani.IsInTransition(0)){
			m_ani.SetBool("tospray",false);
		}else if(st.nameHash==Animator.StringToHash("Base Layer.backgun")
			&& !m_ani.IsInTransition(0)){
			m_ani.SetBool("backgun",false);
			if(st.normalizedTime>=1){
				m_ani.SetBool("still",true);
			}
		}
		
		addShootingGuides();
		
		RotateTo();
	}
	
	/// <summary>
	/// Showing is refused outside state 0, so guides stay hidden while spraying. Visible guides get
	/// scale 0.6 and hidden ones get 0.
	/// </summary>
	public void setShowShootLine(bool isb){
		if(isb && gunSt!=0){
			return;
		}
		for(int i=0;i<trackballList.Count;i++){
			MagicTrackball tt =  (MagicTrackball)trackballList[i];
			if(tt!=null){
				if(isb){
					tt.setScale(0.6f);
				}else{
					tt.setScale(0);
				}
				
			}
			
		}
	}
	
	
	private void addShootingGuides(){
		
		laterTime -= Time.deltaTime;
		if(laterTime<0){
			// The lifetime is 0.77 times the length multiplier. For example, level 5 gives 0.77 ×
			// 1.5 = 1.155.
			addShootingTrackball(trans_lineAdd,0.77f*lineLen[GameManager.itemuprate[4]]);	
			laterTime = 0.15f;
		}
		
		// Drops entries whose trackball object has already been destroyed.
		for(int i=0;i< trackballList.Count;i++){
			MagicTrackball tt = (MagicTrackball)trackballList[i];
			if(tt == null){
				trackballList.Remove(tt);
			}
		}
		
		// A trackball with faceTo -1 marks a cutoff. The first listed trackball at or behind its z
		// is destroyed, so at most one is removed per frame.
		MagicTrackball cutoffTrackball = null;
		for(int i=0;i < trackballList.Count;i++){
			MagicTrackball tt =  (MagicTrackball)trackballList[i];
			if(tt!=null&&tt.faceTo == -1){
				cutoffTrackball = tt;
				break;
			}
			
		}
		if(cutoffTrackball!=null){
			for(int i =0 ;i < trackballList.Count;i++){
				MagicTrackball tt = (MagicTrackball)trackballList[i];
				if(tt!=null){
					if(tt.transform.position.z <= cutoffTrackball.transform.position.z){
						trackballList.Remove(tt);
						Destroy (tt.gameObject);
						break;
					}
				}
					
			}
		}
		
		
	}
	
	/// <summary>
	/// Spawns a guide 0.3 above muzzle height at the parent's x and z. It uses Type2 for the
	/// MagicGrapes jelly and Type1 otherwise, starts at scale 0 with the given lifetime, and is
	/// parented so it moves with the parent.
	/// </summary>
	private void addShootingTrackball(Transform parentTrans,float lifeTime){
		Vector3 lp = parentTrans.position;
		Vector3 lp2 = new Vector3(lp.x,gunmuzzle_pos.y+0.3f ,lp.z);
		Transform t = (Transform)Instantiate(mtb,lp2,Quaternion.identity);
		
		
		MagicTrackball tt = t.GetComponent<MagicTrackball>();
		if(GameManager.instance.getShootJtype()==Jelly.TYPE_ID.MagicGrapes_葡萄){
			tt.m_type = MagicTrackball.Type.Type2;
		}else{
			tt.m_type = MagicTrackball.Type.Type1;
		}
		
		tt.setColliderR(0.45f);
		tt.setScale(0);
		tt.lifeTime = lifeTime;
		tt.setColor(GameManager.instance.getShootJtype());
		t.parent = parentTrans;
		
		trackballList.Add(tt);
	}
	
	public void setTrackballColor(Jelly.TYPE_ID type){
		for(int i = 0;i<trackballList.Count;i++){
			MagicTrackball tt = (MagicTrackball)trackballList[i];
			tt.setColor(type);
		}
	}
	
	
	public bool isTurn(){
		return isTurnGun;
		
	}
	public void toTurn(){
		GameManager.instance.changeJellyColor();
	}
	
	/// <summary>
	/// Moves gunAngle toward targetTurnAngle at 800 degrees per second while isTurnGun is set,
	/// asking GameManager to turn the jelly by the same step. On arrival it clears isTurnGun, flips
	/// isRotate and sets the target to 0. It returns true when no turn is running or there is no
	/// GameManager.
	/// </summary>
	private bool RotateTo2(){
		if(GameManager.instance!=null){
			if(!isTurnGun) return true;
			Vector3 vec = transform.eulerAngles;   
			gunAngle = Mathf.MoveTowards(gunAngle,targetTurnAngle,turnGunSpeed*Time.deltaTime);
			vec.y = gunAngle;
			transform.eulerAngles = vec;
			if(vec.y!=targetTurnAngle){
				GameManager.instance.roundJellytoGun(this,turnGunSpeed*Time.deltaTime);
			}else{
				isTurnGun = false;
				isRotate = !isRotate;
				targetTurnAngle = 0;
			}
			return false;
		}
		return true;
	}
	
	
	private void RotateTo(){
		
		Vector3 targetVec = GameManager.instance.getShootPos();
		
		
		trans_lineAddRotateTo(targetVec);
		
		Vector3 vec = transform.eulerAngles;
		// The gun looks at the target on yaw only, minus 180, so its back faces the target.
		transform.LookAt(targetVec);   
		Vector3 newV = transform.eulerAngles;
		transform.eulerAngles = new Vector3(vec.x,newV.y-180,vec.z);
		
		float x1 = transform.position.x;
		float z1 = transform.position.z;
		float x2 = targetVec.x;
		float z2 = targetVec.z;
		//不同角度的远处坐标
		float x3 = Mathf.Sin(Mathf.Atan((x2-x1)/Mathf.Abs(z2-z1)))*far+x1;
		float z3 = z1-Mathf.Cos(Mathf.Atan((x2-x1)/Mathf.Abs(z2-z1)))*far;
		gunmuzzle_pos = new Vector3(x3,gunmuzzle_pos.y,z3);
		
		float x3_2 = Mathf.Sin(Mathf.Atan((x2-x1)/Mathf.Abs(z2-z1)))*s_far+x1;
		float z3_2 = z1-Mathf.Cos(Mathf.Atan((x2-x1)/Mathf.Abs(z2-z1)))*s_far;
		simulationStayPos = new Vector3(x3_2,simulationStayPos.y,z3_2);
		
		updateNextShootTrans();
	}
	
	/// <summary>
	/// Copies only the yaw toward pos, keeping the marker's x and z tilt.
	/// </summary>
	private void trans_lineAddRotateTo(Vector3 pos){
		Vector3 vec = trans_lineAdd.eulerAngles;
		trans_lineAdd.LookAt(pos);   
		Vector3 newV = trans_lineAdd.eulerAngles;
		trans_lineAdd.eulerAngles = new Vector3(vec.x,newV.y,vec.z);
		
	}
	
	/// <summary>
	/// Runs only with item 4 unlocked. It casts along the aim line up to 4 times the length
	/// multiplier (4 to 8 units) against layer. Hitting objects named lbound or rbound marks a left
	/// or right wall bounce. On a miss, nextShootPos keeps its previous position.
	/// </summary>
	private void updateNextShootTrans(){
		if(!GameManager.isopeneditem[4]){
			return ;
		}
		int hitSt = 0;
		Vector3 lineAddPos = trans_lineAdd.position;
		Vector3 stayPos = GameManager.instance.getShootPos();
		
		RaycastHit hit;
	    Ray ray = new Ray(trans_lineAdd.position, trans_lineAdd.forward);
		
		if (Physics.Raycast (ray, out hit,4*lineLen[GameManager.itemuprate[4]], layer)) {
			nextShootPos.transform.position = hit.point;
			if(hit.transform.gameObject.name == "lbound"){
				hitSt = 1;
			}else if(hit.transform.gameObject.name == "rbound"){
				hitSt = 2;
			}
		}
		
		//下一个子弹
		float efar = Mathf.Abs(stayPos.x - lineAddPos.x)*2;
		Vector3 eorinPos = new Vector3(stayPos.x+(hitSt==1?-efar:efar),stayPos.y,stayPos.z);
		
		float xf = Mathf.Abs(transform.position.x - nextShootPos.transform.position.x);
		float zf = Mathf.Abs(transform.position.z- nextShootPos.transform.position.z);
		//计算反弹后的方向
		Vector3 finPos = new Vector3(eorinPos.x+(hitSt==1?xf:-xf),eorinPos.y ,eorinPos.z-zf);
		
		Vector3 vec = nextShootPos.transform.eulerAngles;
		nextShootPos.transform.LookAt(finPos);   
		Vector3 newV = nextShootPos.transform.eulerAngles;
		nextShootPos.transform.eulerAngles = new Vector3(vec.x,newV.y,vec.z);
		
		
		
		// Bounce guides appear every 0.15 s only while a wall is being hit, with lifetime
		// getTrackballHitScale.
		if(hitSt!=0){
			timezdDely -= Time.deltaTime;
			if(timezdDely<0){
				addShootingTrackball(nextShootPos.transform,getTrackballHitScale);
				timezdDely = 0.15f;
			}
		}
		
	}
	
}
