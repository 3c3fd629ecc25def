/*
 * Drives one level-select button: setRankID and then setRb configure its label, textures, path
 * lines and theme icon from its state. A click starts a three-stage press animation in Update, and
 * that animation then opens the chosen level. setRankID must run before setRb, because the open
 * cases of setRb show the label. clickb needs setRb first, because it reads the button and icon
 * objects that setRb looks up.
 */
using UnityEngine;

[AddComponentMenu("MyGame/newRankButton")]
public class newRankButton : MonoBehaviour {

	public enum State
	{
		Open,
		Locked,
		newOpen,
	}
	public enum rankButtonMark 
	{
		jungle,
		haunted,
		ice,
		factory,
		raindow,
		boss,
	}
	public State m_state;
	public int linenum;
	[HideInInspector]
	public int rankID;
	public rankButtonMark m_markType;
	// Use this for initialization
	SpriteRenderer sr;
	GameObject buttonObj0;
	GameObject buttonObj1;
	SpriteRenderer[] lines;
	TextMesh text;
	/// <summary>
	/// Animation stage: 0 is idle, 1 presses down, 2 bounces up, and 3 settles and then loads the
	/// level.
	/// </summary>
	int clickbst;
	/// <summary>
	/// Multiplier applied to the y of the stored local positions, so 1 leaves them where they were.
	/// </summary>
	float clickFrame;
	float clickFrame2;
	Vector3 lastClickPos;
	Vector3 lastClickPos_sr;
	Vector3 lastScale;

	float laterTime;

	GameObject camera;
	void Start () {
	camera = GameObject.Find("Main Camera");
	}
	public void clickb()
	{
		// Stores the resting positions so that every stage scales from the same base and not from
		// values already moved.
		clickbst = 1;
		clickFrame = 1;
		clickFrame2 = 1;
	lastClickPos = buttonObj0.transform.localPosition;
	lastClickPos_sr = sr.transform.localPosition;
		lastScale = transform.localScale;
	}
	//得到是否可以点击关卡
	public bool isCanClickRank()
	{
		// A click is accepted only while no animation is running.
		if (clickbst == 0) {
				return true;
		}
		return false;
	}
	public void setRankID(int rankid)
	{	//设置关卡数
		text = transform.Find ("rankid").GetComponent<TextMesh> ();
		rankID = rankid;
		// Shows the level number counting from one, so rankID 0 displays as "1".
		text.text = "" + (rankID+1);
		text.transform.localScale = new Vector3 (0.1f,0.1f,0.1f);
		text.gameObject.SetActive (false);
		
	}
	public void setRb(State st,Texture[] textures,Sprite[] sp_mark,Sprite[] sp_line)
	{	
		//根据传入的参数设置
		//textures是贴图，sp_mark用来设置被boss关卡的Icon，sp_line用来设置关卡的线 
		lines = new SpriteRenderer[linenum];
		for (int i = 0; i < lines.Length; i++) {
			lines[i] = transform.Find ("line" + i).GetComponent<SpriteRenderer>();
		}
		sr = transform.Find ("小鬼").GetComponent<SpriteRenderer>();
		sr.transform.localPosition+= new Vector3(0,0.05f,0);
		buttonObj0 = transform.Find ("Object01").gameObject;
		buttonObj1 = transform.Find ("Object02").gameObject;
		m_state = st;
		switch (st)
		{
		case State.Locked:
			// Texture slots: 0 is locked, 1 is open, and 2 is boss, which applies only to
			// State.Open, not newOpen.
			buttonObj0.renderer.material.mainTexture = textures[0];
			buttonObj1.renderer.material.mainTexture = textures[0];
			for (int i = 0; i < lines.Length; i++) {
				lines[i].sprite = sp_line[0];
			}
			break;
		case State.Open:
		case State.newOpen:
			text.gameObject.SetActive (true);
			buttonObj0.renderer.material.mainTexture = textures[1];
			buttonObj1.renderer.material.mainTexture = textures[1];
					for (int i = 0; i < lines.Length; i++) {
						lines[i].sprite = sp_line[1];
					}
			break;
		}

		// Any rank listed in GameManager.bossrankid becomes a boss button, whatever mark was set
		// in the inspector.
		for (int i = 0; i < GameManager.bossrankid.Length; i++) {
			if(GameManager.bossrankid[i] == rankID)
				m_markType = rankButtonMark.boss;
		}
		switch (m_markType)
		{
				case rankButtonMark.jungle:
						sr.sprite = sp_mark [0];
						break;
				case rankButtonMark.haunted:
						sr.sprite = sp_mark [1];
						break;
				case rankButtonMark.ice:
						sr.sprite = sp_mark [2];
						break;
				case rankButtonMark.factory:
						sr.sprite = sp_mark [3];
						break;
				case rankButtonMark.raindow:
						sr.sprite = sp_mark [4];
						break;
				case rankButtonMark.boss:
		        sr.sprite = sp_mark [5];
				if(st == State.Open)
				{
					buttonObj0.renderer.material.mainTexture = textures[2];
					buttonObj1.renderer.material.mainTexture = textures[2];
				}
		        break;

			default:
				break;
		}
	}
	// Update is called once per frame
	void Update () {
		switch (clickbst) {
		case 0:
			break;
		case 1:
			// At 5 units per second, going from 1 to 0.6 takes about 0.08 s. MoveTowards returns
			// the exact target once it is within one step, so the equality test below does
			// succeed.
			clickFrame = Mathf.MoveTowards (clickFrame, 0.6f, 5 * Time.deltaTime);
			clickFrame2  = Mathf.MoveTowards (clickFrame2, 1.4f, 5 * Time.deltaTime);
			if(clickFrame == 0.6f)
			{
				clickbst = 2;
			}
			buttonObj0.transform.localPosition = new Vector3 (lastClickPos.x, lastClickPos.y * clickFrame,lastClickPos.z);
			sr.transform.localPosition = new Vector3 (lastClickPos_sr.x, lastClickPos_sr.y * clickFrame,lastClickPos_sr.z);
		
			break;
		case 2:
			// Both values move 0.6 here (0.6 to 1.2 and 1.4 to 0.8), so they reach their targets
			// on the same frame, after about 0.12 s.
			clickFrame = Mathf.MoveTowards (clickFrame, 1.2f, 5 * Time.deltaTime);
			clickFrame2  = Mathf.MoveTowards (clickFrame2, 0.8f, 5 * Time.deltaTime);
			if(clickFrame == 1.2f && clickFrame2== 0.8f)
			{
				clickbst = 3;
			}
			buttonObj0.transform.localPosition = new Vector3 (lastClickPos.x, lastClickPos.y * clickFrame,lastClickPos.z);
			sr.transform.localPosition = new Vector3 (lastClickPos_sr.x, lastClickPos_sr.y * clickFrame,lastClickPos_sr.z);
			break;
		case 3:
			clickFrame = Mathf.MoveTowards (clickFrame, 1f, 5 * Time.deltaTime);
			clickFrame2  = Mathf.MoveTowards (clickFrame2, 1f, 5 * Time.deltaTime);
			// Holds the load until at least 0.5 s has built up in this stage.
			laterTime += Time.deltaTime;
			if(clickFrame == 1f && laterTime >= 0.5f)
			{
				// The static rank is set before loadScene, so the scene being loaded can read
				// which level was chosen.
				RankData.rank = rankID;
				RankData.instance.loadScene();
				clickbst = 0;
				string rankIndexString=string.Empty;
				// Pads the mission name to two digits: rankID 4 gives "rank05" and rankID 11 gives
				// "rank12".
				if(RankData.rank+1>9){
					rankIndexString="rank"+(RankData.rank+1);
				}else{
					rankIndexString="rank0"+(RankData.rank+1);
				}
				TDGAMission.OnBegin(rankIndexString);

			}
			buttonObj0.transform.localPosition = new Vector3 (lastClickPos.x, lastClickPos.y * clickFrame,lastClickPos.z);
			sr.transform.localPosition = new Vector3 (lastClickPos_sr.x, lastClickPos_sr.y * clickFrame,lastClickPos_sr.z);
			break;
		default:
			break;
		}
	}
}
