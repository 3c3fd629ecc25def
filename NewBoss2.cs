/*
 * Runs a boss as a state machine from Update. The boss flies at random, dives to a diamond jelly,
 * grips it with a claw and spawns new jellies in its place. Colliders tagged "shandian" cost it
 * health, and the third such hit since it last fled makes it land. On the ground it hops between
 * grid points through the Shoot coroutine, while "Spray" triggers chip at its health and a flee
 * counter fills; once the counter is full, the next hop's landing sends it back into the air. At
 * zero health it rises, spins to a fixed exit point, hides itself and reports the win and score.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AddComponentMenu("MyGame/NewBoss2")]
public class NewBoss2 : MonoBehaviour {
	/// <summary>
	/// Spawned where each Spray hit lands.
	/// </summary>
	public Transform trans_bosshit;
	/// <summary>
	/// Spawned around the boss every 40th frame while in Dead.
	/// </summary>
	public Transform trans_bossdiefx;
	/// <summary>
	/// Spawned at the boss for each jelly it pushes onto the board.
	/// </summary>
	public Transform trans_bosspushfx;
	
	/// <summary>
	/// Dead counts down while death effects appear; Dead2 spins the boss until it reaches the exit
	/// point.
	/// </summary>
	public enum State
	{
	    Land,
		RandFly,
		FindDiamond,
		AbsorbEnergy,
		BeHit,
		Dead,
		Dead2,
	}
	
	GameObject shadow;
	
	/// <summary>
	/// Claws_down is lowered onto the diamond while absorbing. Claws_catch replaces it at the same
	/// spot and rises back to lastClawsPos, the rest position both claws return to.
	/// </summary>
	GameObject Claws_down;
	Vector3 lastClawsPos;
	GameObject Claws_catch;
	int ClawsSt;
	
	public Texture2D texture_hit;
	public Texture2D texture_normal;
	public State m_state = State.Land;
	/// <summary>
	/// Forward speed while flying, rerolled to 0.5–2 on each init.
	/// </summary>
	float sp = 1;
	
	Vector3 targetpos;
	Vector3 lastPos;
	Animator m_ani;
	/// <summary>
	/// -1 means no replacement-diamond countdown is running; a positive value counts down in
	/// Update.
	/// </summary>
	float outDiamondDelay = -1;
	float pushDelay=5;
	/// <summary>
	/// Shared timer whose meaning follows the state: time until diving in RandFly, stun time in
	/// BeHit, pause between hops in Land, and countdown in Dead.
	/// </summary>
	float delay;
	ArrayList diamondpos_list;
	
	/// <summary>
	/// Hits since the boss last fled; the third one makes it land.
	/// </summary>
	int behitIndex;
	
	float hp;
	float maxHp;
	
	/// <summary>
	/// Diamond count the boss keeps on the board; outside Land, Update spawns a new diamond
	/// whenever JellysData reports fewer.
	/// </summary>
	int maxDiamondNums;
	int diamondNums;
	/// <summary>
	/// In RandFly this is the time until the turn rate is rerolled; in AbsorbEnergy it is the grip
	/// time left.
	/// </summary>
	float changeDelay;
	float turnRate;
	bool isRefreshJellys;
	
	/// <summary>
	/// Jelly found at the chosen diamond position; if it becomes null during a grip, the grab is
	/// abandoned.
	/// </summary>
	Jelly diamondj;
	int absorbEnergyNum;
	
	/// <summary>
	/// Seconds spent on the ground, capped at 15; when full, the boss flies off at the end of its
	/// next hop.
	/// </summary>
	float fleeNum;
	float maxFleeNum=15;
	
	/// <summary>
	/// Jellies spawned per grab, equal to the grip time in whole seconds (4 to 7).
	/// </summary>
	int pushnum;
	
	SkinnedMeshRenderer boss_smr;
	
	/// <summary>
	/// Hop state read by Shoot; setting move to false ends the coroutine.
	/// </summary>
	Vector3 target;
	float distanceToTarget;
	float speed = 20;
	bool move=true;
	
	/// <summary>
	/// Damage per upgrade level, indexed by GameManager.itemuprate[3]. A "shandian" hit deals half
	/// and a spray hit 5 percent, so level 0 gives 5 and 0.5.
	/// </summary>
	public static float[] attackPower = {10,12.5f,15,17.5f,20,22.5f,25,27.5f,30,35,40};
	
	/// <summary>
	/// Resets both the target and current diamond counts and cancels any pending replacement.
	/// </summary>
	public void updateDiamondNums(int num) {
		outDiamondDelay=-1;
		maxDiamondNums=diamondNums=num;
	}
	// Use this for initialization
	void Start () {
		diamondpos_list = new ArrayList();
		m_ani=GetComponent<Animator>();
		m_ani.SetBool("land",true);
		// Health is taken from the first bossTypes entry of the current rank's data.
		hp =maxHp= RankData.instance.m_关卡数[RankData.getRankID()].bossTypes[0].bossHp;
		
		shadow = transform.Find("Shadow").gameObject;
		
		Claws_down = transform.Find("Claws_down").gameObject;
		// Records the claws' rest position before hiding them; initClaws and each grab put the
		// claws back here.
		lastClawsPos=Claws_down.transform.localPosition;
		Claws_down.SetActive(false);
		
		Claws_catch = transform.Find("Claws_catch").gameObject;
		Claws_catch.SetActive(false);
		
		boss_smr = transform.Find("Boss").GetComponent<SkinnedMeshRenderer>();
		// init places the boss on a random edge, and toRandFly then starts it flying.
		init();
		toRandFly();
	}
	
	/// <summary>
	/// Returns false while the game is paused, a listed panel or shop reports being shown, a
	/// teaching step runs, or the camera intro is not over; Update and trigger handling stop then.
	/// </summary>
	bool isCanRun (){
		if(GamePause.instance.isPause()||Loading.instance.isShow()||Taskinshop.instance.isShow()||GameShop.instance.isShow()) {
			return false;
		}
		if(!MainCamera.instance.isBeginOver()||newTeaching.instance.isTeaching()||Itemup.instance.isShow()) {
			return false;
		}
		if(loseInterface.instance.isShow()||WinInterface.instance.isShow()||fuhuoInterface.instance.isShow()) {
			return false;
		}
		return true;
	}
	
	void setOutInfo(float faceto ,Vector3 pos ){
		transform.eulerAngles = new Vector3(0,faceto, 0);
		transform.position = pos;
	}
	
	/// <summary>
	/// Picks an entry side and faces the boss inward: type 0 at z 7 facing 180, type 1 at z -4
	/// facing 0, type 2 at x 3 facing -90, and type 3 at x -3 facing 90. The integer Random.Range
	/// excludes its upper bound, so types run 0 to 3.
	/// </summary>
	public void init() {
		sp=UnityEngine.Random.Range(0.5f,2f);
		int type=UnityEngine.Random.Range(0, 4);
		switch(type){
		case 0:
			setOutInfo(180,new Vector3(UnityEngine.Random.Range(-3,3), 2.6f, 7f));
			break;
		case 1:
			setOutInfo(0,new Vector3(UnityEngine.Random.Range(-5,5), 2.6f, -4f));
			break;
		case 2:
			setOutInfo(-90,new Vector3(3, 2.6f, UnityEngine.Random.Range(-5,5)));
			break;
		case 3:
			setOutInfo(90,new Vector3(-3, 2.6f, UnityEngine.Random.Range(-5,5)));
			break;
		}
	}
	
	public bool isRandFly(){
		return m_state==State.RandFly;
	}
	/// <summary>
	/// Flying step. The boss wanders with a random turn rate, re-enters from an edge when it leaves
	/// x in [-4,4] and z in [-7.5,7], dives once delay runs out, and refills the board when fewer
	/// than three jellies remain.
	/// </summary>
	void Move() {
		delay -= Time.deltaTime;
		
		changeDelay-=Time.deltaTime;
		if(changeDelay<0){
			// Integer ranges: the next reroll comes after 0 or 1 s, and the turn rate is -10 to 9,
			// doubled below to at most 20 degrees per second.
			changeDelay=UnityEngine.Random.Range(0,2);
			turnRate=UnityEngine.Random.Range(-10,10);
		}
		transform.eulerAngles+=new Vector3(0, turnRate*2*Time.deltaTime, 0);
		transform.Translate (new Vector3(0,0,sp*Time.deltaTime));
		Vector3 v3=transform.position;
		if(v3.x<-4||v3.x>4||v3.z<-7.5f||v3.z>7f) {
			init();
		}
		if (delay < 0) {
			toFindDiamond();
		}
		if(JellysData.instance.m_jellyList.Count<3){
			isRefreshJellys=true;
		}
		if(isRefreshJellys){
			// After refilling, the diamond target is reset to the new count.
			JellysData.instance.cleanLineJellys(10);
			JellysData.instance.addBossJellysInScene();
			updateDiamondNums(JellysData.instance.getDiamondNums());
			isRefreshJellys=false;
		}
	}
	/// <summary>
	/// Turns toward targetpos at up to 400 degrees per second. It moves forward at 3 units per
	/// second only once facing the target exactly, and starts absorbing within 0.1 of it.
	/// </summary>
	void moveToDiamond() {
		
		Vector3 v3 = transform.eulerAngles;
		// LookAt only supplies the wanted yaw; the previous x and z angles are put back two lines
		// down.
		transform.LookAt(targetpos);
		Vector3 lookAngles = transform.eulerAngles;
		float yangle= Mathf.MoveTowards(v3.y, lookAngles.y, 400*Time.deltaTime);
		transform.eulerAngles = new Vector3(v3.x, yangle, v3.z); 
		
		// Exact equality holds once MoveTowards reaches the target within one step.
		if(yangle==lookAngles.y){
			transform.Translate (new Vector3(0,0,3f*Time.deltaTime));
			
			float tempDis = Vector3.Distance(targetpos,transform.position);
			if (tempDis < 0.1f) {
				toAbsorbEnergy();
			}
		}
	}
		
	/// <summary>
	/// Waits out the grip time, and resets the claws and flies on if the diamond jelly vanishes
	/// first. When time is up it removes the diamond, spawns pushnum random boss jellies, swaps the
	/// lowered claw for the catching claw that rises back, and flies on.
	/// </summary>
	void absorbEnergy(){
		changeDelay -=Time.deltaTime;
		if(changeDelay<0){
			
			Jelly.State state=GameManager.instance.m_getShootJelly.m_state;
			// Returning leaves changeDelay below zero, so the grab is retried every frame until
			// the shot jelly settles.
			if(state==Jelly.State.SHOOTMOVE||state==Jelly.State.Morph) {
				return;
			}
			
			if(diamondj!=null) {
				// Starts a one-second countdown; Update spawns the replacement once the value
				// falls under 0.1.
				outDiamondDelay=1;
				diamondNums--;
				JellysData.instance.removeListJelly(diamondj);
				Jelly.TYPE_ID[] boss_jellys=RankData.instance.m_关卡数[RankData.getRankID()].boss_jellys;
				for(int i=0; i<pushnum; i++) {
					Jelly.TYPE_ID type=boss_jellys[UnityEngine.Random.Range(0, boss_jellys.Length)];
					Vector3 impPos=JellysData.instance.getImpStayPos(type);
					JellysData.instance.addBossTaFX(impPos);
					Instantiate (trans_bosspushfx, transform.position, Quaternion.identity);
					JellysData.instance.addJellyToScene(type, impPos);
				}
			} else {
				outDiamondDelay=-1;
			}
			
			Claws_catch.SetActive(true);
			Claws_catch.transform.localPosition=Claws_down.transform.localPosition;
			
			Claws_down.transform.localPosition=lastClawsPos;
			Claws_down.SetActive(false);
			iTween.moveTo(Claws_catch, 1f, 0.5f,lastClawsPos);
			
			absorbEnergyNum++;
			// From the fifth grab onward, every grab calls the achievement again.
			if(absorbEnergyNum>=5){
				Achievement2.addcondition(21,1,false);
			}
			toRandFly();
		}else{
			if(diamondj==null){
				initClaws();
				toRandFly();
			}
		}
	}
	/// <summary>
	/// After the 2 s stun, zero health levels the boss out, lifts it to 2.6 over 3 s and enters
	/// Dead with a 3 s timer. Otherwise the third hit since the last flee lands it, and earlier
	/// hits send it back to flying.
	/// </summary>
	void beHit() {
		
		delay -= Time.deltaTime;
		if (delay < 0) {
			if(hp<=0) {
				transform.eulerAngles = new Vector3(0,0, 0);
				Vector3 v3=transform.position;
				iTween.moveTo(gameObject, 3f, 0,new Vector3(v3.x,2.6f,v3.z));
				delay = 3;
				m_state=State.Dead;
			}else{
				if(behitIndex>=3){
					initClaws();
					toLand();
				}else{
					newTeaching.instance.showTeaching(36);
					initClaws();
					toRandFly();
				}
			}
		}
	}
	
	void initClaws(){
		Claws_down.SetActive(false);
		Claws_catch.SetActive(false);
		Claws_catch.transform.localPosition=lastClawsPos;
		Claws_down.transform.localPosition=lastClawsPos;
	}
	
	/// <summary>
	/// While grounded, fills the flee counter, shows the time left on the spray bar, and every 1 to
	/// 3 s hops to a random area point.
	/// </summary>
	void land() {
		fleeNum+=Time.deltaTime;
		if(fleeNum>=maxFleeNum) {
			fleeNum=maxFleeNum;
		}
		GameUi.instance.setBossSprayLine(maxFleeNum-fleeNum,maxFleeNum);
		if (delay > 0) {
			delay -= Time.deltaTime;
		} else {
			delay=UnityEngine.Random.Range(1,4);
			ArrayList areaPoints=JellysData.instance.getDesignatedAreaPoint();
			Vector3 v3=(Vector3)areaPoints[UnityEngine.Random.Range(0, areaPoints.Count)];
			// Redraws until the point lies at least 2 units from the boss.
			while(Vector3.Distance(v3,transform.position)<2) {
				v3=(Vector3)areaPoints[UnityEngine.Random.Range(0, areaPoints.Count)];
			}
			// The hop lands at height 0, shifted by half of h_interval in z, at speed 10.
			toJump(new Vector3(v3.x,0,v3.z+JellysData.instance.h_interval/2),10);
		}
	}
	public void toRandFly(){
		
		// Integer range, so 5 to 9 s pass before the next dive; while teachingMark[8] is unset,
		// the dive starts at once.
		delay = UnityEngine.Random.Range(5,10);
		if(!GameManager.teachingMark[8]){
			delay=0;
		}
		m_state=State.RandFly;
		shadow.SetActive(true);
		m_ani.SetBool("fly",true);
		Vector3 v3=transform.position;
		iTween.moveTo(gameObject, 0.5f, 0, new Vector3(v3.x,2.6f,v3.z));
		boss_smr.material.mainTexture = texture_normal;
	}
	/// <summary>
	/// Picks a random diamond position, or a fixed one while teachingMark[9] is unset. It keeps the
	/// boss's height for the target and looks up the jelly there; the two moveTo calls make a
	/// 1-unit bob up and back over 0.5 s.
	/// </summary>
	void toFindDiamond(){
		m_state=State.FindDiamond;
		
		diamondpos_list = JellysData.instance.getDiamondPos();
		if(diamondpos_list.Count>0)
		{
			Vector3 v3 =(Vector3)diamondpos_list[UnityEngine.Random.Range(0, diamondpos_list.Count)];
			if(!GameManager.teachingMark[9]){
				v3= new Vector3(-0.1f,0, -1.7f);
			}
			targetpos = new Vector3(v3.x,transform.position.y,v3.z);
			diamondj = JellysData.instance.getPosJelly(new Vector3(targetpos.x,0,targetpos.z));
		}
		Vector3 startPos=transform.position;
		iTween.moveTo(gameObject, 0.25f, 0, new Vector3(startPos.x,startPos.y+1,startPos.z));
		iTween.moveTo(gameObject, 0.25f, 0.25f, startPos);
	}
	/// <summary>
	/// Grip lasts 4 to 7 s. The boss bobs, then sinks to 1.44, and the claw drops 1.2 units
	/// starting at 0.75 s so it arrives as the grip ends; with a 5 s grip the descent takes 4.25 s.
	/// </summary>
	void toAbsorbEnergy(){
		m_state=State.AbsorbEnergy;
		changeDelay=UnityEngine.Random.Range(4,8);
		pushnum=(int)changeDelay;
		iTween.rotateTo(gameObject, 0.5f, 0, new Vector3(0,0,0));
		
		Vector3 v3=transform.position;
		iTween.moveTo(gameObject, 0.25f, 0, new Vector3(v3.x,v3.y+1,v3.z));
		iTween.moveTo(gameObject, 0.5f, 0.25f, new Vector3(v3.x,1.44f,v3.z));
		
		Claws_down.SetActive(true);
		v3=Claws_down.transform.localPosition;
		iTween.moveTo(Claws_down,changeDelay-0.75f,0.75f, v3-new Vector3(0, 1.2f, 0));
		
		m_ani.SetBool("absorbenergy",true);
		newTeaching.instance.showTeaching(9);
	}
	void toBeHit() {
		// Lightning damage is half the current attackPower entry.
		hp -= attackPower[GameManager.itemuprate[3]] * 0.5f;
		GameUi.instance.setBossHpLine(hp, maxHp);
		
		m_state=State.BeHit;
		m_ani.SetBool("behit",true);
		behitIndex++;
		MainCamera.instance.toShake(0.1f,0,0.3f);
		delay=2;
		newTeaching.instance.showTeaching(10);
		
		boss_smr.material.mainTexture =  texture_hit;
	}	
	/// <summary>
	/// Grounds the boss, restarts the flee counter, hides the shadow and calls Gun.toSpray.
	/// </summary>
	void toLand() {
		m_state=State.Land;
		m_ani.SetBool("land",true);
		Vector3 v3=transform.position;
		iTween.moveTo(gameObject, 0.5f, 0, new Vector3(v3.x,0f,v3.z));
		MainCamera.instance.toShake(0.3f,0.5f,0.3f);
		delay=1;
		fleeNum=0;		
		Gun.instance.toSpray();
		shadow.SetActive(false);
		newTeaching.instance.showTeaching(11);
		boss_smr.material.mainTexture = texture_normal;
	}
	
	/// <summary>
	/// Working state for fillBossAroundNullPoint: outerStep is the band width added per retry, and
	/// pushPos is the band centre.
	/// </summary>
	float outerStep;
	ArrayList allBossAroundNullP;
	ArrayList allPushJellys;
	ArrayList allPushJellysRealPos;
	Vector3 pushPos;
	/// <summary>
	/// Spawns up to pushnum jellies on free grid points around a random diamond, or around a random
	/// jelly if there is none. NULL type draws from the rank's boss jelly list, while any other
	/// type is used for every spawn. Points are taken in list order, so nearer bands fill first.
	/// </summary>
	public void fillBossAroundNullPoint(Jelly.TYPE_ID type,float outerDis ,float innerDis ,int pushnum)
	{
		allBossAroundNullP = new ArrayList();
		allPushJellys = new ArrayList();
		allPushJellysRealPos = new ArrayList();
		
		outerStep =outerDis;
		ArrayList diamondPoints= JellysData.instance.getDiamondPos();
		if(diamondPoints.Count>0){
			pushPos=(Vector3)diamondPoints[UnityEngine.Random.Range(0,diamondPoints.Count)];
		}else{
			ArrayList jellys=JellysData.instance.m_jellyList;
			pushPos=((Jelly)jellys[UnityEngine.Random.Range(0,jellys.Count)]).transform.position;
		}
		toCheckBossAroundNullP (JellysData.instance.m_allPosition,JellysData.instance.m_jellyList,outerDis,innerDis,pushnum);
		Jelly.TYPE_ID[] boss_jellys;
		if(type==Jelly.TYPE_ID.NULL){
			boss_jellys= RankData.instance.m_关卡数[RankData.getRankID()].boss_jellys;
		}else{
			boss_jellys=new Jelly.TYPE_ID[1];
			boss_jellys[0]=type;
		}
		for(int i=0; i<pushnum&&i<allBossAroundNullP.Count; i++) {
			// Fewer jellies are pushed when the whole grid has fewer free points than pushnum.
			Vector3 impPos=(Vector3)allBossAroundNullP[i];
			JellysData.instance.addBossTaFX(impPos);
			Instantiate (trans_bosspushfx, transform.position, Quaternion.identity);
			JellysData.instance.addJellyToScene(boss_jellys[UnityEngine.Random.Range(0, boss_jellys.Length)], impPos);
		}
	}
	/// <summary>
	/// Collects grid points in the distance band, drops ones occupied by a jelly (within 0.3), and
	/// moves on to the next band out until enough remain or no point lies farther; the list keeps
	/// points from earlier passes.
	/// </summary>
	void toCheckBossAroundNullP(ArrayList allPoint ,ArrayList jellylist ,float outerDis ,float innerDis ,int pushnum){
		bool farther=false;
		foreach(Vector3 c in allPoint){
			// Distance is measured on the x-z plane only.
			float dis=Vector2.Distance(new Vector2(c.x,c.z), new Vector2(pushPos.x,pushPos.z));
			// Records whether any point lies beyond this band; without one, no further band is
			// tried.
			farther|=dis>outerDis;
			// Keeps points with innerDis < distance <= outerDis.
			if(dis<=outerDis&&dis>innerDis){
				allBossAroundNullP.Add(c);
			}
		}
		foreach(Jelly j in jellylist ) {
			for(int i=0;i<allBossAroundNullP.Count;i++){
				Vector3 v = (Vector3)allBossAroundNullP[i];
				float dis =Vector2.Distance(new Vector2(j.transform.position.x,j.transform.position.z), new Vector2(v.x,v.z));
				if(dis<0.3f){
					// Remove drops the first equal entry, and i-- re-checks the index that shifted
					// down.
					allBossAroundNullP.Remove(v);
					i--;
				}
			}
		}
		if(allBossAroundNullP.Count<pushnum&&farther)
		{
			// Each retry takes the next band out, outerStep wider: after 1 and 0.5
			// come 2 and 1.
			toCheckBossAroundNullP(allPoint,jellylist,outerDis+outerStep,outerDis,pushnum);
		}
	}
	/// <summary>
	/// "shandian" hits count only while flying or absorbing. While landed, touched jellies are sent
	/// sliding, and spray objects deal damage and are destroyed.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if(!isCanRun()){
			return;
		}
		if(other.gameObject.CompareTag("shandian") ) {
			switch(m_state){
			case State.RandFly:
			case State.AbsorbEnergy:
				toBeHit();
				break;
			}
		}
		if(other.gameObject.CompareTag("jelly") ) {
			if(m_state!=State.Land){
				return;
			}
			Jelly slideJ=other.gameObject.GetComponent<Jelly>();
			slideJ.toSlide2();
		}	
		if(other.gameObject.CompareTag("Spray")) {
			if(m_state!=State.Land){
				return;
			}
			hp -= attackPower[GameManager.itemuprate[3]] * 0.05f;
			GameUi.instance.setBossHpLine(hp, maxHp);
			Instantiate (trans_bosshit, other.gameObject.transform.position, Quaternion.identity);
			m_ani.SetBool("behit2",true);
			Destroy(other.gameObject);
			// Spray clamps hp at 0 without killing; death is checked when the current hop lands in
			// Shoot.
			if(hp<=0)
			{
				hp=0;
			}
		}
	}
	/// <summary>
	/// Clears each animator bool once its state plays outside a transition, so each SetBool(true)
	/// triggers its clip once; when behit2 has finished, land is requested again.
	/// </summary>
	void updateAni() {
		AnimatorStateInfo stateInfo = m_ani.GetCurrentAnimatorStateInfo(0);
		if (stateInfo.nameHash == Animator.StringToHash("Base Layer.land") && !m_ani.IsInTransition(0)) {
			m_ani.SetBool("land",false);
		}else if (stateInfo.nameHash == Animator.StringToHash("Base Layer.behit") && !m_ani.IsInTransition(0)) {
			m_ani.SetBool("behit",false);
		}
		else if (stateInfo.nameHash == Animator.StringToHash("Base Layer.fly") && !m_ani.IsInTransition(0)) {
			m_ani.SetBool("fly",false);
		}
		else if (stateInfo.nameHash == Animator.StringToHash("Base Layer.absorbenergy") && !m_ani.IsInTransition(0)) {
			m_ani.SetBool("absorbenergy",false);
		}
		else if (stateInfo.nameHash == Animator.StringToHash("Base Layer.behit2") && !m_ani.IsInTransition(0)) {
			m_ani.SetBool("behit2",false);
			if (stateInfo.normalizedTime >= 1) {
				m_ani.SetBool("land",true);
			}
		}
	}
	
	void Update () {
		// Until teachingMark[8] is set, the boss is pinned to a fixed pose every frame.
		if(!GameManager.teachingMark[8]){
			transform.position=new Vector3(1.4f,2.6f,-1.1f);
			transform.eulerAngles=Vector3.zero;
		}
		// Runs before the pause check, so flags still clear while paused.
		updateAni();
		if(!isCanRun()||GameUi.instance.isLocked()) {
			return;
		}
		// Dead runs a 3 s countdown with an effect every 40th frame, then a 1 s move to the exit
		// point.
		if(m_state==State.Dead) {
			delay-=Time.deltaTime;
			if (delay < 0) {
				iTween.moveTo(gameObject, 1, 0, new Vector3(-0.07f,7.6f,5.84f));
				m_state=State.Dead2;
			}else{
				if(Time.frameCount%40==0){
					Vector3 pos =transform.position+new Vector3(UnityEngine.Random.Range(-0.5f,0.5f), UnityEngine.Random.Range(1f,1.5f), UnityEngine.Random.Range(-0.5f,0.5f));
					Instantiate (trans_bossdiefx, pos, Quaternion.identity);
				}
			}
			return;
		}
		if(m_state==State.Dead2) {
			transform.eulerAngles+=new Vector3(0, 0, 1500*Time.deltaTime);
			if(transform.position==new Vector3(-0.07f,7.6f,5.84f)){
				gameObject.SetActive(false);
				// Score is 300 per unit of getBossTime; less than 10 units, under 3000, adds
				// achievement 35.
				int tempscore=GameUi.instance.getBossTime()*300;
				GameManager.instance.addScore(tempscore);
				if(tempscore<3000)
				{
					Achievement2.addcondition(35,1,false);
				}
				GameManager.instance.isGameWin=true;
				WinInterface.instance.toWin();
			}
			return;
		}
		if(m_state!=State.Land){
			int diamondnum= JellysData.instance.getDiamondNums();
			if(diamondnum<maxDiamondNums) {
				// A missing diamond starts a 1 s countdown, and the replacement appears once it
				// drops under 0.1, after about 0.9 s.
				if(outDiamondDelay==-1){
					outDiamondDelay=1;
				}
				if(outDiamondDelay>0){
					outDiamondDelay-=Time.deltaTime;
					if(outDiamondDelay<0.1f) {
						JellysData.instance.outNewDiamond();
						outDiamondDelay=-1;
					}
				}
			}
		}
		switch(m_state) {
		case State.RandFly:
			Move();
			break;
		case State.FindDiamond:
			moveToDiamond();
			break;
		case State.AbsorbEnergy:
			absorbEnergy();
			break;
		case State.BeHit:
			beHit();
			break;
		case State.Land:
			land();
			break;
		case State.Dead:
			break;
		}
	}
	/// <summary>
	/// distanceToTarget keeps the starting distance that Shoot uses to scale the pitch.
	/// </summary>
	void toJump(Vector3 target,float speed) {
		this.target = target;
		move = true;
		this.speed = speed;
		distanceToTarget = Vector3.Distance(transform.position, target);
		StartCoroutine(Shoot());
	}
	IEnumerator Shoot () {
		while (move) {
			Vector3 targetPos = target;
			transform.LookAt(targetPos);
			// Pitch is 65 degrees times the share of distance left; halfway it is 32.5, and it
			// flattens toward the landing.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 65f;
			transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -65f,65f), 0, 0);
			float currentDist = Vector3.Distance(transform.position, target);
			// Within 0.2, the boss snaps to the target, checks for death, and flies off if the
			// flee counter is full.
			if(currentDist<0.2f){
				if(hp<=0) {
					transform.eulerAngles = new Vector3(0,0, 0);
					Vector3 v3=transform.position;
					iTween.moveTo(gameObject, 3f, 0,new Vector3(v3.x,2.6f,v3.z));
					delay = 3;
					m_state=State.Dead;
				}
				transform.eulerAngles = new Vector3(0,0, 0);
				transform.position=target;
				MainCamera.instance.toShake(0.2f,0,0.1f);
				if(fleeNum>=maxFleeNum&&m_state!=State.Dead) {
					// The board is refreshed on the first flying frame; the hit count resets and
					// the gun is restored.
					isRefreshJellys=true;
					Vector3 v3=transform.position;
					iTween.moveTo(gameObject, 0.5f, 0, new Vector3(v3.x,2.6f,v3.z));
					behitIndex=0;
					toRandFly();
					Gun.instance.backGun();
				}
				move=false;
			}
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
			yield return null;
		}
	}
}
