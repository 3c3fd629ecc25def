/*
 * Drives one game piece on a board: its kind, its lifecycle state, its flight when launched, what
 * happens when it touches other pieces and walls, and a squash-and-settle animation after it
 * sticks. Update runs a fixed series of per-frame steps: the flight-bounds checks, spin, alpha
 * pulse, morph, the U-type rise sequence, the delayed bomb, the ejection timer and the monitor
 * animation. The trigger and collision callbacks decide the outcome of a moving shot. They hand
 * list removal, effects and slide checks to the JellysData singleton. A piece normally goes from
 * BESHOOT to SHOOTMOVE when launched, then to Morph and STOP when it sticks, or to SLIDE, DANFEI
 * or Crashed when it is cleared, flies off or breaks. During a collision one Jelly writes
 * final_scale, moveto_pos and finalstop_pos on the other, and upDateMorph reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("MyGame/Jelly")]
public class Jelly : MonoBehaviour {
	
	/// <summary>
	/// Piece kinds. isS_jelly, isU_jelly and the iron damage switch in OnTriggerEnter group these
	/// by listing members one by one, so a new member has to be added to each relevant switch by
	/// hand.
	/// </summary>
	public enum TYPE_ID{RED,BLUE,YELLOW,WHITE,BROWN,GREEN,PURPLE,STAKES,NULL,
		Packaging_red,Packaging_blue,Packaging_yellow,Packaging_white,Packaging_green,Packaging_purple,Packaging_brown,
		Ice_冰块,Rot_腐坏,Star_星星,
		Dyeing_染色红,Dyeing_染色蓝,Dyeing_染色黄,Dyeing_染色白,Dyeing_染色绿,Dyeing_染色紫,Dyeing_染色灰,
		Wild_百搭,AirBubbles_空气泡,MagicGrapes_葡萄,Flame_火焰果,Lightning_闪电豆,
		Clearance_桃子,Clearance_橙子,Clearance_樱桃,Clearance_苹果,Clearance_柠檬,Obstacle,
		Boss_1,Boss_2,Boss_3,Boss_4,
		Bossk_1,Bossk_2,Bossk_3,Bossk_4,
		Simulation,Gold,Random,Thunder,
		M_Red,M_Blue,M_Yellow,M_Green,M_White,M_Brown,M_Purple,
		G_Red,G_Blue,G_Yellow,G_Green,G_White,G_Brown,G_Purple,Iron,
		U_Red,U_Blue,U_Yellow,U_Green,U_White,U_Brown,U_Purple,
		Bomb1,Bomb2,Bomb3,BombR,Pinball,
		S_Red,S_Blue,S_Yellow,S_Green,S_White,S_Brown,S_Purple,Monitors,Key}
	
	/// <summary>
	/// A piece starts in BESHOOT. toShoot and toAddForceAtPosition move it to SHOOTMOVE, and a
	/// stick moves it through Morph to STOP. SLIDE, DANFEI and Crashed end its normal play.
	/// </summary>
	public enum State {STOP,SHOOTMOVE,MARKED,BESHOOT,SLIDE,DEAD,DANFEI,Deform,Morph,Crashed};
	
	/// <summary>
	/// Squash target for the morph. OnCollisionEnter writes it on both the shot and the piece it
	/// hit.
	/// </summary>
	public Vector3 final_scale;
	/// <summary>
	/// Phase-0 target of upDateMorph. For the struck piece it is pushed away from the contact; for
	/// the shot it equals its own position.
	/// </summary>
	public Vector3 moveto_pos;
	/// <summary>
	/// Phase-1 target of upDateMorph, where the piece rests once it reaches STOP.
	/// </summary>
	public Vector3 finalstop_pos;
	
	[HideInInspector]
	public int jellyGold;
	
	[HideInInspector]
	public string specialTags=string.Empty;
	
	[HideInInspector]
	public State m_state=State.BESHOOT;
	
	[HideInInspector]
	public Jelly isStruck_j;
	
	/// <summary>
	/// Seconds left on the isCanRot countdown. It is reset to 10 each time it fires.
	/// </summary>
	private float infectionDelay=10;
	
	[HideInInspector]
	public float afterEjectionTime=-1;
	
	private Vector3 lastJellyPos;
	
	[HideInInspector]
	public int ironLife;
	
	public TYPE_ID m_type;
	
	/// <summary>
	/// Largest fraction of scale lost along x or z when squashed on impact.
	/// </summary>
	private float coefficientx=0.3f;
	private float coefficientz=0.3f;
	private float coefficientv=0.0005f;
	
	public GameObject m_jellyshadow;
	private Transform getJellyShadow;
	
	private float speed=20;
	private bool move=true;
	
	private PhysicMaterial m_material;
	private Animator m_ani;
	private AudioSource m_audio;
	
	public AudioClip a_morph;
	
	[HideInInspector]
	public	bool isMountJ;
	[HideInInspector]
	public	int score;
	
	private bool isBoomBomb;
	private float boomdelay;
	
	[HideInInspector]
	public	bool isHaveImp=false;
	
	private int starTurnDelay;
	
	private GameObject iceComponent1,iceComponent2;
	
	[HideInInspector]
	public int monitorsIndex;
	private ArrayList airBrushList;
	
	[HideInInspector]
	public int starStep;
	private MeshRenderer starMr;
	private GameObject impfx;
	
	private GameObject obj_uj;
	private Vector3 lastujpos;
	private int ujst;
	private TYPE_ID U_jellyDownType;
	private Jelly newUj;
	
	private float zsAlpha;
	private int isZsTurn=0;
	
	private SphereCollider collider_sp;
	
	[HideInInspector]
	public int iceHitNum=0;
	
	private Material m_copyJellyMat;
	private Material m_jellyPaoMat;
	
	private int beDyeingNum=0;
	
	[HideInInspector]
	public Vector3 rigidbody_v;
	private int ejectionnum=0;
	
	public void setIronLife(int life){
		ironLife=life;
	}
	
	/// <summary>
	/// Subtracts the frame time on each call and returns true once the accumulated time passes 10
	/// s, then restarts. It only counts while it is called, so it is meant to be polled once per
	/// frame.
	/// </summary>
	public bool isCanRot(){
		infectionDelay-=Time.deltaTime;
		if(infectionDelay<0){
			infectionDelay=10;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Arms the bomb only once. Calling it again while armed does not restart the 0.3 s delay.
	/// </summary>
	public void toBoomBomb(){
		if(!isBoomBomb){
			boomdelay=0.3f;
			isBoomBomb=true;
		}
	}
	
	/// <summary>
	/// After the 0.3 s delay, checkBombHit runs on every frame this executes with the flag still
	/// set. The flag is not cleared here.
	/// </summary>
	private void updateBomb(){
		if(isBoomBomb){
			boomdelay-=Time.deltaTime;
			if(boomdelay<0){
				JellysData.instance.checkBombHit(this);
			}
		}
	}
	
	private void initStarTurnDelay(){
		int min=(int)RankData.instance.m_关卡数[RankData.rank].intervalvalues_min;
		int max=(int)RankData.instance.m_关卡数[RankData.rank].intervalvalues_max;
		starTurnDelay=UnityEngine.Random.Range(min,max);
		starTurnDelay=UnityEngine.Random.Range(0,10);
	}
	
	/// <summary>
	/// Counts down one step per call. When the count reaches zero, it turns the child "star" 60
	/// degrees about y over 0.1 s, draws a new delay and returns true. The child "star" must exist.
	/// </summary>
	public bool toTurnstarJelly(){
		if(starTurnDelay>0){
			starTurnDelay--;
			return false;
		}
		GameObject star=transform.Find("star").gameObject;
		iTween.rotateTo(star,0.1f,0f,star.transform.localEulerAngles+new Vector3(0,60f,0));
		initStarTurnDelay();
		return true;
	}
	
	void Start () {
		m_audio = audio;
		// AirBubbles and MagicGrapes keep the mass from their prefab; every other kind gets 0.3.
		if(m_type==Jelly.TYPE_ID.AirBubbles_空气泡){
			
		}else if(m_type!=Jelly.TYPE_ID.MagicGrapes_葡萄){
			rigidbody.mass=0.3f;
		}
		
		if(m_type==TYPE_ID.Ice_冰块){
			iceComponent1=transform.Find("ice/1").gameObject;
			iceComponent2=transform.Find("ice/2").gameObject;
			// Both ice parts are shown unless iceHitNum was already set to 1 before Start, for
			// example through setIceType.
			if(iceHitNum!=1){
				iceComponent1.SetActive(true);
				iceComponent2.SetActive(true);
			}
		}
		
		if(m_type==TYPE_ID.Clearance_桃子){
			isZsTurn=0;
		}
		
		
		// The starting physics material is kept so toSlide, toSlide2 and the DANFEI switch can put
		// it back.
		m_material=collider.material;
		
		setImpJelly();
		
		collider_sp=GetComponent<SphereCollider>();
		
		// The shadow starts hidden; setJellyShadowShow and UpdateShadowPos turn it on later.
		getJellyShadow=transform.Find("JellyShadow");
		if(getJellyShadow!=null){
			getJellyShadow.gameObject.SetActive(false);
		}
		
		initU_jelly();
		afterEjectionTime=-1;
	}
	
	/// <summary>
	/// Looks up the Animator on a named child. It only does anything for Monitors pieces.
	/// </summary>
	private void initMonitors(){
		if(m_type==TYPE_ID.Monitors){
			m_ani=transform.Find("计时球").GetComponent<Animator>();
		}
	}
	
	/// <summary>
	/// Indexes 0 to 2 raise the matching animator bool and 3 raises the close bool. A negative
	/// index is stored without animating. updateMonitors clears each bool again once its state is
	/// reached.
	/// </summary>
	public void setMonitorsLights(int index){
		if(m_type==TYPE_ID.Monitors){
			initMonitors();
			monitorsIndex=index; if(monitorsIndex<0){return;}
			Debug.Log("monitorsIndex==="+monitorsIndex);
			switch(monitorsIndex){
			case 0:
				m_ani.SetBool("monitors_0",true);
				break;
			case 1:
				m_ani.SetBool("monitors_1",true);
				break;
			case 2:
				m_ani.SetBool("monitors_2",true);
				break;
			case 3:
				m_ani.SetBool("monitors_close",true);
				break;
			}
		}
	}
	
	/// <summary>
	/// Cycles the light count. -2 is ignored while air brushes are out. -1 or 3 restart at 0, and
	/// 0, 1 and 2 step up by one, so a call at 2 before the brushes spawn closes the lights at 3.
	/// </summary>
	public void addMonitorsLights(){
		if(monitorsIndex==-2){return;}
		if(monitorsIndex==-1||monitorsIndex==3){
			setMonitorsLights(0);
			return;
		}else if(monitorsIndex<3){
			monitorsIndex++;
		}else{
			return;
		}
		setMonitorsLights(monitorsIndex);
	}
	
	/// <summary>
	/// m_ani must already be set by setMonitorsLights before the first frame for a Monitors piece,
	/// because it is read without a null check.
	/// </summary>
	private void updateMonitors(){
		if(m_type==TYPE_ID.Monitors){
			if(monitorsIndex==2){
				
			}else if(monitorsIndex==-2){
				
				// Destroyed brushes compare equal to null, so the lights close only after all
				// spawned brushes are gone. Until then this returns early and skips the bool
				// clearing below.
				foreach(Airbrush g in airBrushList){
					if(g!=null){
						return;
					}
				}
				setMonitorsLights(3);
			}
			
			
			
			// Each bool is cleared as soon as its state is entered and no transition is running,
			// so the bools behave like one-shot triggers.
			AnimatorStateInfo stateInfo = m_ani.GetCurrentAnimatorStateInfo(0);
			if(stateInfo.nameHash == Animator.StringToHash("Base Layer.monitors_0") &&!m_ani.IsInTransition(0)){
				m_ani.SetBool("monitors_0",false);
			}else if(stateInfo.nameHash == Animator.StringToHash("Base Layer.monitors_1") &&!m_ani.IsInTransition(0)){
				m_ani.SetBool("monitors_1",false);
			}else if(stateInfo.nameHash == Animator.StringToHash("Base Layer.monitors_2") &&!m_ani.IsInTransition(0)){
				m_ani.SetBool("monitors_2",false);
				// When the monitors_2 clip has fully played, three air brushes with indexes 0 to 2
				// are spawned. Setting the index to -2 stops them from spawning again.
				if(stateInfo.normalizedTime >= 1.0f&&monitorsIndex==2){
					airBrushList=new ArrayList ();
					for(int v=0;v<3;v++){
						airBrushList.Add(JellysData.instance.addAirBrush(this,v));
					}
					monitorsIndex=-2;
				}
			}else if(stateInfo.nameHash == Animator.StringToHash("Base Layer.monitors_close") &&!m_ani.IsInTransition(0)){
				m_ani.SetBool("monitors_close",false);
			}
			
		}
	}
	
	/// <summary>
	/// Lazily caches the renderer of the child "num", and only for S-type pieces.
	/// </summary>
	private void initStarJelly(){
		if(!isS_jelly()){return;}
		if(starMr==null){
			Transform getnum=transform.Find("num");
			if(getnum!=null){
				starMr=getnum.GetComponent<MeshRenderer>();
			}
		}
	}
	
	/// <summary>
	/// Stores the step and shows its texture. It does nothing when no "num" renderer was found.
	/// </summary>
	public void updateStarStepNum(int starStep){
		initStarJelly();
		if(starMr!=null){
			this.starStep=starStep;
			starMr.material.mainTexture=JellysData.instance.getStarNumTexture(starStep);
		}
	}
	
	/// <summary>
	/// Needs starMr cached by updateStarStepNum first. The step grows only while it is below 5, so
	/// 4 plus 2 gives 6. The texture is refreshed whether or not the step grew.
	/// </summary>
	public void addStarStepNum(int addnum){
		if(starMr!=null){
			if(starStep<5){
				starStep+=addnum;
				Instantiate(JellysData.instance.trans_fx_starup,transform.position+new Vector3(0,0.5f,0),Quaternion.identity);
			}
			starMr.material.mainTexture=JellysData.instance.getStarNumTexture(starStep);
		}
	}
	
	public bool isS_jelly(){
		switch(m_type){
		case Jelly.TYPE_ID.S_Red:
		case Jelly.TYPE_ID.S_Blue:
		case Jelly.TYPE_ID.S_Yellow:
		case Jelly.TYPE_ID.S_Green:
		case Jelly.TYPE_ID.S_White:
		case Jelly.TYPE_ID.S_Brown:
		case Jelly.TYPE_ID.S_Purple:
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows or hides the icon to match isHaveImp, so it has to be called again after isHaveImp
	/// changes.
	/// </summary>
	public void setImpJelly(){
		Transform impIcon=transform.Find("jellypao/impicon");
		if(impIcon!=null){
			impIcon.gameObject.SetActive(isHaveImp);
		}
	}
	
	/// <summary>
	/// lastujpos is the child's raised local position. ujst phases are 0 idle, 1 child rising, 3
	/// new piece rising, 4 finished, and 2 sinking away after a slide.
	/// </summary>
	private void initU_jelly(){
		if(isU_jelly()){
			obj_uj=transform.Find("gophers").gameObject;
			lastujpos=new Vector3(0f,-1.144335f,-0.1200387f);
			ujst=0;
		}
	}
	public bool isU_jelly(){
		switch(m_type){
		case Jelly.TYPE_ID.U_Red:
		case Jelly.TYPE_ID.U_Blue:
		case Jelly.TYPE_ID.U_Yellow:
		case Jelly.TYPE_ID.U_Green:
		case Jelly.TYPE_ID.U_White:
		case Jelly.TYPE_ID.U_Brown:
		case Jelly.TYPE_ID.U_Purple:
			return true;
		}
		return false;
	}
	/// <summary>
	/// Freezes physics and sinks the child 1 unit over 0.5 s. Case 2 of updateU_jelly then removes
	/// this piece once the child arrives.
	/// </summary>
	private void toSildeU_jelly(){
		if(isU_jelly()){
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			iTween.moveTo(obj_uj,0.5f,0f,lastujpos-new Vector3(0,1f,0));
			ujst=2;
		}
	}
	
	/// <summary>
	/// True while rising or sinking, that is, in phases 1, 2 and 3.
	/// </summary>
	public bool isUj_Uping(){
		return (ujst>0&&ujst<4);
	}
	
	/// <summary>
	/// Only starts from the idle phase. The requested kind is stored so that phase 1 can spawn it.
	/// </summary>
	public void toDownU_jelly(TYPE_ID U_jellyDownType){
		if(isU_jelly()&&ujst==0){
			this.U_jellyDownType=U_jellyDownType;
			iTween.moveTo(obj_uj,0.5f,0f,lastujpos);
			ujst=1;
		}
	}
	
	/// <summary>
	/// Acts only after phase 4. It removes this piece from the list and runs the same-piece check
	/// on the piece that rose in its place.
	/// </summary>
	public void toCheckUjEliminate(){
		if(ujst==4){
			JellysData.instance.removeListJelly(this);
			JellysData.instance.upDateSameJelly(newUj,false);
		}
	}
	
	private void updateU_jelly(){
		switch(ujst){
		case 1:
			// Waits for the iTween move to land exactly on lastujpos, then spawns the stored kind
			// 1 unit below this piece.
			if(obj_uj.transform.localPosition==lastujpos){
				newUj=JellysData.instance.addJellyToScene(U_jellyDownType,transform.position-new Vector3(0,1f,0),false);
				ujst=3;
			}
			break;
		case 3:
			Vector3 uppos=transform.position;
			// Pulls the spawned piece up toward y 0 at this piece's x and z. Within 0.1 units it
			// is replaced by a fresh piece created with the two-argument overload at that spot.
			iTween.moveToUpdate(newUj.gameObject, 0.04f, new Vector3(uppos.x,0,uppos.z));
			float uph=Vector3.Distance(newUj.transform.position,new Vector3(uppos.x,0,uppos.z));
			if(uph<0.1f){
				ujst=4;
				Destroy(newUj.gameObject);
				newUj=JellysData.instance.addJellyToScene(U_jellyDownType,new Vector3(uppos.x,0,uppos.z));
				JellysData.instance.addU_jellydiefx(transform.position);
			}
			break;
		case 4:
			break;
		case 2:
			// Once the child is within 0.1 of the sunk position, the effect plays and both the
			// risen piece, if any, and this piece are destroyed.
			float dowh=Vector3.Distance(obj_uj.transform.localPosition,lastujpos-new Vector3(0,1f,0));
			if(dowh<0.1f){
				JellysData.instance.addU_jellydiefx(transform.position);
				if(newUj!=null){
					Destroy(newUj.gameObject);
				}
				Destroy(gameObject);
			}
			break;
		}
	}
	
	public void zuanshiToAlpha(){
		isZsTurn=1;
	}
	/// <summary>
	/// Only for Clearance_桃子 after zuanshiToAlpha. zsAlpha falls from its value to 0, then rises to
	/// 1, then falls again, at 1 unit per second, so a full cycle takes 2 s.
	/// </summary>
	private void setZuanshiAlpha(){
		if(m_type!=TYPE_ID.Clearance_桃子||isZsTurn==0){return;}
		if(isZsTurn==2){
			zsAlpha=Mathf.MoveTowards(zsAlpha,1,Time.deltaTime);
			if(zsAlpha==1){
				isZsTurn=1;
			}
		}else if(isZsTurn==1){
			zsAlpha=Mathf.MoveTowards(zsAlpha,0,Time.deltaTime);
			if(zsAlpha==0){
				isZsTurn=2;
			}
		}
	}
	
	/// <summary>
	/// Looks the child up again on each call, so this works before Start has cached it.
	/// </summary>
	public void setJellyShadowShow(bool isShow){
		getJellyShadow=transform.Find("JellyShadow");
		if(getJellyShadow!=null){
			getJellyShadow.gameObject.SetActive(isShow);
		}
	}
	
	/// <summary>
	/// Fetches the collider lazily, so the radius can be set before Start.
	/// </summary>
	public void setColliderR(float r){
		if(collider_sp==null){
			collider_sp=GetComponent<SphereCollider>();
		}
		collider_sp.radius=r;
	}
	
	private void updateAni(){
	}
	
	/// <summary>
	/// Finds the ice parts itself and switches to the cracked look when iceHitNum is 1. It can run
	/// before Start.
	/// </summary>
	public void setIceType(){
		if(m_type==TYPE_ID.Ice_冰块){
			iceComponent1=transform.Find("ice/1").gameObject;
			iceComponent2=transform.Find("ice/2").gameObject;
			if(iceHitNum==1){
				iceComponent1.SetActive(false);
				iceComponent2.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Any count other than 1, including 0, takes the first hit and shows the cracked part. A hit
	/// at 1 adds to the saved counter, updates achievement 36 and sets Crashed. The ice parts must
	/// already be cached by Start or setIceType.
	/// </summary>
	public void iceBeHit(){
		switch(iceHitNum){
		default: 
			Task.updateTaskRate(4,5);
			iceHitNum=1;
			iceComponent1.SetActive(false);
			iceComponent2.SetActive(true);
			JellysData.instance.addFX_Ice(transform.position);
			break;
		case 1:
			GameManager.hitfrequency_ice++;
			PlayerPrefs.SetInt("hitfrequency_ice",GameManager.hitfrequency_ice);
			Achievement.updateAchRate(36,GameManager.hitfrequency_ice);
			JellysData.instance.addFX_Ice(transform.position);
			m_state=State.Crashed;
			break;
		}
	}
	
	/// <summary>
	/// Gives the shell child and one body child their own materials, copying the shader and main
	/// texture, so setJellyMatAlpha fades only this instance. The body child is chosen by the exact
	/// clone name.
	/// </summary>
	private void initMatJellyMat(){
		Transform jellyPao=transform.Find("jellypao");
		if(jellyPao!=null){
			m_jellyPaoMat =new Material(jellyPao.gameObject.renderer.sharedMaterial.shader);
			m_jellyPaoMat.mainTexture = jellyPao.gameObject.renderer.sharedMaterial.mainTexture;
			MeshRenderer meshr =jellyPao.gameObject.GetComponent<MeshRenderer> ();
			meshr.material = m_jellyPaoMat;
		}
		
		string cloneName=gameObject.name;
		if(cloneName.CompareTo("BlueJelly(Clone)")==0){
			getJellyMat("blue");
		}else if(cloneName.CompareTo("BrownJelly(Clone)")==0){
			getJellyMat("brown");
		}else if(cloneName.CompareTo("GreenJelly(Clone)")==0){
			getJellyMat("green");
		}else if(cloneName.CompareTo("PurpleJelly(Clone)")==0){
			getJellyMat("purple");
		}else if(cloneName.CompareTo("RedJelly(Clone)")==0){
			getJellyMat("red");
		}else if(cloneName.CompareTo("WhiteJelly(Clone)")==0){
			getJellyMat("white");
		}else if(cloneName.CompareTo("YellowJelly(Clone)")==0){
			getJellyMat("yellow");
		}else if(cloneName.CompareTo("Stakes(Clone)")==0){
			getJellyMat("stakes");
		}else if(cloneName.CompareTo("RotJelly(Clone)")==0){
			getJellyMat("rotjelly");
		}else if(cloneName.CompareTo("StarJelly(Clone)")==0){
			getJellyMat("star");
		}else if(cloneName.CompareTo("IceJelly(Clone)")==0){
			getJellyMat("ice/2");
		}else if(cloneName.CompareTo("Clearance_桃子(Clone)")==0){
			getJellyMat("钻石/1");
		}
	}
	/// <summary>
	/// The path must name an existing child that has a renderer.
	/// </summary>
	private void getJellyMat(string s){
		GameObject copy=transform.Find(s).gameObject;
		m_copyJellyMat =new Material(copy.renderer.sharedMaterial.shader);
		m_copyJellyMat.mainTexture = copy.renderer.sharedMaterial.mainTexture;
		MeshRenderer meshr =copy.GetComponent<MeshRenderer> ();
		meshr.material = m_copyJellyMat;
	}
	
	/// <summary>
	/// Each call lowers the body alpha by alpha and the shell tint alpha by half of that. From 1
	/// with alpha 0.1, the body drops below 0 on the 11th call. Below 0, the piece is destroyed at
	/// the end of the frame and removed from m_jellyList.
	/// </summary>
	private void setJellyMatAlpha(float alpha){
		if(m_copyJellyMat!=null){
			Color c=m_copyJellyMat.color;
			c.a-=alpha;
			m_copyJellyMat.color=c;
			if(c.a<0){
				JellysData.instance.addWildEnFX(transform.position);
				Destroy(gameObject);
				JellysData.instance.m_jellyList.Remove(gameObject);
			}
		}
		
		if(m_jellyPaoMat!=null){
			Color cj=m_jellyPaoMat.GetColor("_TintColor");
			cj.a-=alpha/2;
			m_jellyPaoMat.SetColor("_TintColor",cj);
			if(cj.a<0){
				JellysData.instance.addWildEnFX(transform.position);
				Destroy(gameObject);
				JellysData.instance.m_jellyList.Remove(gameObject);
			}
		}
	}
	
	/// <summary>
	/// The shadow is visible only while the piece is in STOP.
	/// </summary>
	private void UpdateShadowPos(){
		if(getJellyShadow!=null){
			if(m_state==State.STOP){
				if(!getJellyShadow.gameObject.active){
					getJellyShadow.gameObject.SetActive(true);
				}
			}else{
				if(getJellyShadow.gameObject.active){
					getJellyShadow.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void setMat(Texture2D changeTexture,TYPE_ID type){
		
		string jellypath="jelly/jelly";
		Transform jellyBody=transform.Find(jellypath);
		// Needs the child "jelly/jelly" and a texture; otherwise nothing changes, including the
		// dye count.
		if(jellyBody==null||changeTexture==null){return;}
		
		// The second and every later dye of the same piece adds to achievement condition 37.
		beDyeingNum++;
		if(beDyeingNum>1){
			Achievement2.addcondition(37,1,false);
		}
		
		
		MeshRenderer jellyMr =jellyBody.GetComponent<MeshRenderer> ();
		if(jellyMr!=null){
			jellyMr.material.mainTexture = changeTexture;
			// The kind changes only when the body renderer exists, so texture and kind stay in
			// step.
			m_type=type;
		}
		
		// A piece dyed while in flight is not tagged.
		if(m_state!=State.SHOOTMOVE){
			specialTags="deying";
		}
	}
	
	/// <summary>
	/// Launches only once, from BESHOOT, by applying v as an impulse, and then marks the piece as
	/// flying.
	/// </summary>
	public void toAddForceAtPosition(Vector3 v,ForceMode mode){
		if(m_state==State.BESHOOT){
			rigidbody.AddForce(v,ForceMode.Impulse);
			m_state=State.SHOOTMOVE;
		}
	}
	
	/// <summary>
	/// Works from any state but BESHOOT. It flattens y to 0.2, frees physics without gravity, puts
	/// the material back and drops the piece from the board list.
	/// </summary>
	public void toSlide2(){
		if(m_state==State.BESHOOT){return;}
		rigidbody.isKinematic =false;
		rigidbody.useGravity =false;
		transform.localScale=new Vector3(1,0.2f,1);
		collider.material=m_material;
		m_state=State.SLIDE;
		JellysData.instance.removeListJelly(this);
		if(getJellyShadow!=null){
			getJellyShadow.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only a MARKED piece slides. It falls under gravity, and U-type pieces also start sinking
	/// their child.
	/// </summary>
	public void toSlide(){
		if(m_state==State.MARKED){
			rigidbody.isKinematic =false;
			rigidbody.useGravity =true;
			
			collider.material=m_material;
			m_state=State.SLIDE;
			JellysData.instance.playSound(JellysData.instance.a_jellysilde);
			
			if(getJellyShadow!=null){
				getJellyShadow.gameObject.SetActive(false);
			}
			toSildeU_jelly();
		}
		
	}
	
	/// <summary>
	/// Moves along local z by speed on each call, not per second.
	/// </summary>
	public void H_MoveJelly(float speed){
		transform.Translate(new Vector3(0,0,speed));
	}
	
	private Vector3 target;
	
	void Update () {
		if(m_state==State.SHOOTMOVE){
			// Keeps the last velocity seen while flying.
			rigidbody_v=rigidbody.velocity;
		}
		
		if(m_state==State.SHOOTMOVE){
			if(rigidbody.velocity.z>0){
				// A forward-moving shot past 80% of loseLine becomes DANFEI. With loseLine 10,
				// that happens at z greater than 8.
				if(transform.position.z>JellysData.instance.loseLine*0.8f){
					m_state=State.DANFEI;
					collider.material=m_material;
				}
			}
		}
		
		if(m_state==State.DANFEI||m_state==State.SHOOTMOVE||m_state==State.SLIDE){
			if(rigidbody.velocity.z>0){
				if(transform.position.z>JellysData.instance.loseLine){
					// Collisions are turned off first so the piece touches nothing more before the
					// deferred Destroy takes effect.
					rigidbody.detectCollisions=false;
					Destroy(gameObject);
				}
			}
		}
		updateAni();
		
		turnRun();
		
		setZuanshiAlpha();
		
		upDateMorph(2.5f,1.2f);
		
		updateU_jelly();
		updateBomb();
		
		updateAfterEjectionTime();
		
		updateMonitors();
		
	}
	
	/// <summary>
	/// Any object tagged "jelly" is assumed to carry a Jelly component.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("jelly")){
			Jelly otherJ=other.gameObject.GetComponent<Jelly>();
			// A Simulation piece only reacts to Clearance_桃子 while flying. It destroys itself, and
			// in a last-step clear outside boss ranks the camera follows the real shot. It returns
			// in every case.
			if(m_type==Jelly.TYPE_ID.Simulation){
				if(m_state==State.SHOOTMOVE&&otherJ.m_type==TYPE_ID.Clearance_桃子){
					if(!JellysData.instance.isBossRank()&&JellysData.instance.isLastStepModeClear() && GameManager.instance.m_getShootJelly.m_type!=Jelly.TYPE_ID.MagicGrapes_葡萄)
					{
						MainCamera.instance.startMove(GameManager.instance.getShootJelly().gameObject);
						GameManager.instance.addLastShootFX();
					}
					Destroy(gameObject);
				}
				return ;
			}else{
				// Iron takes damage from the table below: dye and bubble pieces deal 0, the listed
				// heavy kinds deal 2, Thunder deals 1 and runs a thunder check, and any other kind
				// deals 1, or 2 with an imp. For example, iron at 3 hit by a plain piece drops to
				// 2. Obstacle removes the iron outright.
				if(otherJ.m_type==TYPE_ID.Iron){
					if(m_type==TYPE_ID.Obstacle){
						Destroy(otherJ.gameObject);
						MainCamera.instance.resCameraNow();
					}else{
						switch(m_type){
						case TYPE_ID.Dyeing_染色红:case TYPE_ID.Dyeing_染色蓝:case TYPE_ID.Dyeing_染色黄:case TYPE_ID.Dyeing_染色白:case TYPE_ID.Dyeing_染色绿:case TYPE_ID.Dyeing_染色紫:case TYPE_ID.Dyeing_染色灰:case TYPE_ID.AirBubbles_空气泡:
							break;
						case TYPE_ID.STAKES:case TYPE_ID.Packaging_red:case TYPE_ID.Packaging_blue:case TYPE_ID.Packaging_yellow:
						case TYPE_ID.Packaging_white:case TYPE_ID.Packaging_green:case TYPE_ID.Packaging_purple:case TYPE_ID.Packaging_brown:
						case TYPE_ID.Rot_腐坏:case TYPE_ID.U_Red:case TYPE_ID.Monitors:
							otherJ.ironLife-=2;
							break;
						case TYPE_ID.Thunder:
							otherJ.ironLife--;
							JellysData.instance.checkThunderHit(this);
							break;
						default:
							if(isHaveImp){
								otherJ.ironLife-=2;
							}else{
								otherJ.ironLife--;
							}
							break;
						}
						// At 0 or below the iron is destroyed and this piece's own ironLife is
						// zeroed. Either way this piece is then removed from the board and the
						// slide check runs.
						if(otherJ.ironLife<=0){
							ironLife=0;
							Destroy(otherJ.gameObject);
							MainCamera.instance.resCameraNow();
						}
						if(isHaveImp){
							m_state=State.MARKED;
						}
						if(m_type==TYPE_ID.Clearance_樱桃){//樱桃炸铁了的话 需要检击周围的铁
							JellysData.instance.updateClearance(transform.position);
						}
						
						JellysData.instance.addFX_Eliminate(transform.position);
						JellysData.instance.removeListJelly(this);
						JellysData.instance.checkIsSlide();
					}
					return ;
				}
				
				
				// An S piece touched by a real flying shot advances a step, leaves the board and
				// destroys the shot.
				if(isS_jelly()){
					if(otherJ.m_type!=TYPE_ID.Simulation&&otherJ.m_state==State.SHOOTMOVE){
						JellysData.instance.s_jellyToStep(this);
						JellysData.instance.removeListJelly(this);
						Destroy(otherJ.gameObject);
						JellysData.instance.checkIsSlide();
					}
				}
				
				// Everything below applies only when this piece is the flying shot.
				if(m_state!=State.SHOOTMOVE){return ;}
				switch(otherJ.m_type){
				case TYPE_ID.Clearance_樱桃:
					JellysData.instance.removeListJelly(otherJ);
					JellysData.instance.checkIsSlide();
					break;
				}
				// Touching any of these kinds pops them with its effect. Bubbles count toward task
				// 4, Gold adds to the saved count for the rank, and dyes recolor the shooter
				// through toChangeMat.
				TYPE_ID[] burstTypes=new TYPE_ID[]{
					TYPE_ID.AirBubbles_空气泡,
					TYPE_ID.Gold,
					TYPE_ID.Dyeing_染色红,
					TYPE_ID.Dyeing_染色蓝,
					TYPE_ID.Dyeing_染色黄,
					TYPE_ID.Dyeing_染色绿,
					TYPE_ID.Dyeing_染色白,
					TYPE_ID.Dyeing_染色紫,
					TYPE_ID.Dyeing_染色灰,
				};
				for(int a=0;a<burstTypes.Length;a++){
					if(otherJ.m_type==burstTypes[a]){
						Instantiate(JellysData.instance.FindDyeingBoomPrefab(otherJ.m_type),otherJ.transform.position+new Vector3(0,0.5f,0),Quaternion.identity);
						if(otherJ.m_type==TYPE_ID.AirBubbles_空气泡){
							Task.updateTaskRate(4,1);
							JellysData.instance.removeListJelly(otherJ);
							JellysData.instance.checkIsSlide();
						}else if(otherJ.m_type==TYPE_ID.Gold){
							GameManager.tookGoldNum[RankData.rank]++;
							GameManager.instance.tookingGold2++;
							PlayerPrefs.SetInt("tookGoldNum"+RankData.rank,GameManager.tookGoldNum[RankData.rank]);
							JellysData.instance.addGoldFX();
							JellysData.instance.removeListJelly(otherJ);
							JellysData.instance.checkIsSlide();
						}else{
							Task.updateTaskRate(4,3);
							JellysData.instance.toChangeMat(otherJ,this);
							JellysData.instance.removeListJelly(otherJ);
							JellysData.instance.checkIsSlide();
						}
					}
				}
				
				
				
				// A grape clears any piece except the kinds listed, skipping the effect for box
				// pieces and setting off Thunder. Placed targets leave the board. The grape itself
				// is destroyed on any such contact while flying.
				if(m_type==TYPE_ID.MagicGrapes_葡萄){
					if(otherJ.m_type!=TYPE_ID.MagicGrapes_葡萄&&otherJ.m_type!=TYPE_ID.Obstacle&&
					   otherJ.m_type!=TYPE_ID.Ice_冰块&&otherJ.m_type!=TYPE_ID.Star_星星
					   &&otherJ.m_type!=TYPE_ID.Clearance_桃子){
						if(!JellysData.instance.isJellyBox(otherJ)){
							JellysData.instance.addFX_Eliminate(otherJ.transform.position);
						}
						if(otherJ.m_type==TYPE_ID.Thunder){
							JellysData.instance.checkThunderHit(otherJ);
						}
						if(otherJ.m_state!=State.BESHOOT){
							JellysData.instance.removeListJelly(otherJ);
						}
					}
					if(m_state!=State.BESHOOT){
						Destroy(gameObject);
					}
					JellysData.instance.UpdateJellyList();
					JellysData.instance.checkIsSlide();
				}
				
				// A non-grape shot that reaches Clearance_桃子 destroys both pieces with a lightning
				// effect in boss ranks. Otherwise it clears around the target, and it either wins
				// a clear-step level or just removes the target, before the shot itself leaves the
				// board.
				if(otherJ.m_type==TYPE_ID.Clearance_桃子){
					if(m_state==State.SHOOTMOVE){
						if(m_type!=TYPE_ID.MagicGrapes_葡萄){
							
							if(JellysData.instance.isBossRank()){
								JellysData.instance.addShandianFX(otherJ.transform.position);
								Destroy(otherJ.gameObject);
								Destroy(gameObject);
								JellysData.instance.checkIsSlide();
							}else{
								JellysData.instance.updateClearance(otherJ.transform.position);
								JellysData.instance.addFX_Eliminate(transform.position);
								if(JellysData.instance.isClearStepMode()){
									GameManager.instance.isGameWin=true;
									JellysData.instance.toWinDetonated(otherJ);
									MainCamera.instance.resCamera();
								}else{
									JellysData.instance.removeListJelly(otherJ);
									MainCamera.instance.resCameraNow();
								}
								GameManager.instance.DestroyShootFX();
								JellysData.instance.removeListJelly(this);
								JellysData.instance.checkIsSlide();
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Counts up from 0 after a Simulation wall hit. After 0.25 s it starts the camera effect,
	/// shows the fixed mark label and returns to idle at -1.
	/// </summary>
	private void updateAfterEjectionTime(){
		if(afterEjectionTime>=0){
			afterEjectionTime+=Time.deltaTime;
			if(afterEjectionTime>=0.25f){
				Debug.Log("长距离弹射了。。。。。。。。");
				MainCamera.instance.startMoveWonderful(0.4f);
				JellysData.instance.set_techniqueShootMark("远程弹射",transform.position);
				
				afterEjectionTime=-1;
			}
		}
	}
	
	private void OnCollisionEnter(Collision collision) {	
		
		if(collision.gameObject.CompareTag("snail")){
			m_state=State.DANFEI;
		}
		
		if(collision.gameObject.CompareTag("bound")){
			if(m_type==Jelly.TYPE_ID.Simulation){
				// Only starts the timer from idle, so repeated wall hits do not restart it.
				if(afterEjectionTime==-1){
					afterEjectionTime=0;
				}
				if(collision.gameObject.name.CompareTo("Upbound")==0){
					Destroy(gameObject);
				}
			}else{
				if(m_type!=Jelly.TYPE_ID.Iron){
					// Counts wall bounces. The camera effect and mark fire on the second bounce
					// and on every bounce after it. Iron never counts.
					ejectionnum++;
					if(ejectionnum>=2){
						MainCamera.instance.startMoveWonderful(0.4f);
						JellysData.instance.set_techniqueShootMark("多重弹射",transform.position);
					}
				}
				
				
				JellysData.instance.playSound(JellysData.instance.a_hitwall);
			}
		}
		
		if(collision.gameObject.CompareTag("jelly")){
			
			Jelly struckJ=collision.gameObject.GetComponent<Jelly>();
			
			Vector3 contactPos=new Vector3();
			// When there are several contacts, the last contact point is the one used.
			foreach(ContactPoint contact in collision.contacts){
				contactPos=contact.point;
			}
			
			// Only a flying shot sticks. A Simulation piece vanishes, Pinball is left to physics,
			// and Ice, unless the shot is Flame, destroys the shot and takes a hit.
			if(collision.gameObject.tag=="jelly"&&m_state==State.SHOOTMOVE)
			{
				if(m_type==Jelly.TYPE_ID.Simulation){
					Destroy(gameObject);
					return ;
				}
				if(struckJ.m_type==Jelly.TYPE_ID.Pinball){
					return ;
				}
				
				if(struckJ.m_type==TYPE_ID.Ice_冰块&&m_type!=TYPE_ID.Flame_火焰果){
					Destroy(gameObject);
					struckJ.iceBeHit();
					MainCamera.instance.resCameraNow();
					return ;
				}
				
				
				// A closer neighbour found by JellysData replaces the piece that was physically
				// hit.
				Jelly closerJ=JellysData.instance.checkShootJellyAroundM_Jelly(this,struckJ);
				if(closerJ!=null){
					struckJ=closerJ;
				}
				
				isStruck_j=struckJ;
				// Stops the shot's physics and clears its rotation so the morph works on a level,
				// unrotated piece.
				rigidbody.isKinematic=true;
				rigidbody.Sleep();
				transform.eulerAngles=new Vector3(0,0,0);
				
				#region get final scale
				float x1=contactPos.x;
				float z1=contactPos.z;
				
				float x2=transform.position.x;
				float z2=transform.position.z;
				
				float ofx=Mathf.Abs(x1-x2);
				float ofz=Mathf.Abs(z1-z2);
				float ofmax=Mathf.Sqrt(ofx*ofx+ofz*ofz);
				
				// ofx/ofmax and ofz/ofmax are the direction cosines of the contact in the xz
				// plane. A pure x contact gives scale (0.7, 1, 1); a 45 degree contact gives about
				// 0.788 on both axes. Both pieces get the same squash.
				final_scale=new Vector3(1-(coefficientx*(ofx/ofmax)),1,1-(coefficientz*(ofz/ofmax)));
				struckJ.final_scale=new Vector3(1-(coefficientx*(ofx/ofmax)),1,1-(coefficientz*(ofz/ofmax)));
				#endregion
				
				// The struck piece comes back to its current spot in the second morph phase.
				struckJ.finalstop_pos=struckJ.transform.position;
				
				#region get last move position
				// The struck piece is pushed away from the shot on each axis by 0.35 times the
				// squash. A pure x contact moves it 0.35 × 0.3 = 0.105 units in x.
				float movehalfofxmax=0.35f*coefficientx*(ofx/ofmax);
				float movehalfofzmax=0.35f*coefficientz*(ofz/ofmax);
				Vector3 struckPos=struckJ.transform.position;
				struckJ.transform.position=new Vector3(struckPos.x,0,struckPos.z);
				if(x2>x1){
					struckJ.moveto_pos=new Vector3(struckPos.x-movehalfofxmax,0,struckPos.z);
				}else{
					struckJ.moveto_pos=new Vector3(struckPos.x+movehalfofxmax,0,struckPos.z);
				}
				
				struckPos=struckJ.moveto_pos;
				if(z2>z1){
					struckJ.moveto_pos=new Vector3(struckPos.x,0,struckPos.z-movehalfofzmax);
				}else{
					struckJ.moveto_pos=new Vector3(struckPos.x,0,struckPos.z+movehalfofzmax);
				}
				#endregion
				
				#region if morph
				// The shot is flattened to y 0 and squashes in place, then settles on the snap
				// point returned by getNearestPoint.
				Vector3 mpos=transform.position;
				mpos.y=0;
				moveto_pos=mpos;
				transform.position=moveto_pos;
				finalstop_pos=JellysData.instance.getNearestPoint(transform.position,struckJ.transform.position);
				#endregion
				
				toMorph();
				struckJ.toMorph();
			}
		}
	}
	
	
	private void turnRun(){
		// Spins the flying shot at 4000 degrees per second only while the camera is in slow
		// motion.
		if(m_state==State.SHOOTMOVE && m_type!=TYPE_ID.Simulation && MainCamera.instance.isSlowMove()){
			transform.Rotate(new Vector3(0,4000f*Time.deltaTime,0));
		}
	}
	
	/// <summary>
	/// Ice, Simulation and sliding pieces skip the morph, but the camera is reset for every call.
	/// </summary>
	public void toMorph(){
		if(m_state!=State.SLIDE){
			switch(m_type){
			case TYPE_ID.Ice_冰块:case TYPE_ID.Simulation:
				break;
			default:
				JellysData.instance.playSound(JellysData.instance.a_jellymorph);
				morphSt=0;
				m_state=State.Morph;
				break;
			}
		}
		MainCamera.instance.resCameraNow();
	}
	
	private int morphSt=0;
	/// <summary>
	/// Phase 0 moves toward moveto_pos and final_scale, and phase 1 moves toward finalstop_pos and
	/// scale 1, both at movesp per second. MoveTowards lands exactly on its target, which lets the
	/// equality tests end each phase. At 2.5, a 0.3 squash takes 0.12 s.
	/// </summary>
	private void upDateMorph(float movesp,float scalesp){
		if(m_state==State.Morph){
			if(morphSt==0){
				
				float movePx=Mathf.MoveTowards(transform.position.x,moveto_pos.x,movesp*Time.deltaTime);
				float movePz=Mathf.MoveTowards(transform.position.z,moveto_pos.z,movesp*Time.deltaTime);
				transform.position=new Vector3(movePx,0,movePz);
				
				float newscalex=Mathf.MoveTowards(transform.localScale.x,final_scale.x,movesp*Time.deltaTime);
				float newscalez=Mathf.MoveTowards(transform.localScale.z,final_scale.z,movesp*Time.deltaTime);
				transform.localScale=new Vector3(newscalex,1,newscalez);
				
				if(transform.position.x==moveto_pos.x){
					if(transform.localScale.x==final_scale.x){
						if(transform.position.z==moveto_pos.z){
							if(transform.localScale.z==final_scale.z){
								morphSt=1;
							}
						}
					}
				}
			}else if(morphSt==1){
				
				float movePx2=Mathf.MoveTowards(transform.position.x,finalstop_pos.x,movesp*Time.deltaTime);
				float movePz2=Mathf.MoveTowards(transform.position.z,finalstop_pos.z,movesp*Time.deltaTime);
				transform.position=new Vector3(movePx2,0,movePz2);
				
				float newscalex2=Mathf.MoveTowards(transform.localScale.x,1,movesp*Time.deltaTime);
				float newscalez2=Mathf.MoveTowards(transform.localScale.z,1,movesp*Time.deltaTime);
				transform.localScale=new Vector3(newscalex2,1,newscalez2);
				
				if(transform.position.x==finalstop_pos.x){
					if(transform.localScale.x==1){
						if(transform.position.z==finalstop_pos.z){
							if(transform.localScale.z==1){
								m_state=State.STOP;
							}
						}
					}
				}
			}
		}
	}
	
	private void OnCollisionExit(Collision collision) {

	}
				
	
	/// <summary>
	/// Starts an iTween move to the target lasting lifetime seconds.
	/// </summary>
	public void toMoveTarget(Vector3 target,float lifetime){
		iTween.moveTo(gameObject, lifetime, 0f, target);
	}
	
	/// <summary>
	/// Meant to be called every frame; each call nudges the piece toward the target with a 0.1 s
	/// smoothing time.
	/// </summary>
	public void toMoveTargetUpdate(Vector3 target){
		iTween.moveToUpdate(gameObject, 0.1f, target);
	}
	
	private float distanceToTarget;
	
	/// <summary>
	/// Only a piece in BESHOOT can be shot; it then flies along the arc in Shoot and is marked
	/// SHOOTMOVE. toJump runs the same flight without checking or changing the state.
	/// </summary>
	public void toShoot(Vector3 target,float speed){
		if(m_state==State.BESHOOT){
			this.target=target;
			move=true;
			this.speed=speed;
			distanceToTarget=Vector3.Distance(transform.position,target);
			StartCoroutine(Shoot());
			m_state=State.SHOOTMOVE;
		}
	}
	
	public void toJump(Vector3 target,float speed){
		this.target=target;
		move=true;
		this.speed=speed;
		distanceToTarget=Vector3.Distance(transform.position,target);
		StartCoroutine(Shoot());
	}
	
	/// <summary>
	/// Stays true until Shoot arrives within 0.15 units of its target.
	/// </summary>
	public bool isJump(){
		return move;
	}
	
	IEnumerator Shoot() {
		while (move) {
			Vector3 targetPos = target;
			transform.LookAt(targetPos);
			
			// Pitches the nose up in proportion to the distance still left: 65 degrees at the
			// start, 32.5 halfway and 0 at the target, which traces an arc.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 65;
			transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -65f, 65f), 0, 0);
			
			float currentDist = Vector3.Distance(transform.position, target);
			if (currentDist < 0.15f) {
				move = false;
				// A shot still flying on arrival never hit anything, so it clears the clouds and
				// is destroyed.
				if(m_state==State.SHOOTMOVE){
					JellysData.instance.leaveClouds();
					Destroy(gameObject);
				}
			}
			
			// The step is capped at the remaining distance so the piece cannot overshoot the
			// target.
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
			yield return null;
		}
	}
	
}
