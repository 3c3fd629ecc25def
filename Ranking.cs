/*
 * Fills a two-row score list for the current level. Each row first gets a random score taken from
 * a percentage band of the level's maxStarScore, and row 0 then gets the player's own high score.
 * The rows are sorted high to low, with names and heads moved along with the scores. Any row that
 * does not show the first name is then given a random name and head from the temp lists.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameUi/Ranking")]
public class Ranking : MonoBehaviour {

	private UISprite[] rankhead;
	private UILabel[] rankname;
	private UILabel[] rankscore;
	private UISprite[] rankbg;
	private int[] score;

	private string[] playernames = new string[]{"我","莫咕","卡卡","球球","乐宝"};
	private string[] playernames_temp = new string[]{"莫咕","卡卡","球球","乐宝"};

	private string[] headnames = new string[]{"红色头像","紫色头像","左绿色头像", "蓝色头像", "黄色头像"};
	private string[] headnames_temp = new string[]{"紫色头像","左绿色头像", "蓝色头像", "黄色头像"};
	
	// Use this for initialization
	void Start () {
	
	}

	public void init(){
		rankhead = new UISprite[2];
		rankbg = new UISprite[2];
		rankname = new UILabel[2];
		rankscore = new UILabel[2];
		score = new int[2];

		int[] lowPercents = new int[]{100, 92, 85, 77};
		int[] highPercents = new int[]{100, 95, 88, 80};
		for(int i = 0; i < 2; ++i){
			rankhead[i] = transform.Find("rank"+(i+1)+"/head").GetComponent<UISprite>();
			rankhead[i].spriteName = headnames[i];
			rankname[i] = transform.Find("rank"+(i+1)+"/name").GetComponent<UILabel>();
			rankname[i].text = playernames[i];
			rankscore[i] = transform.Find("rank"+(i+1)+"/score").GetComponent<UILabel>();

			// The band's bounds are chosen separately, and the int Random.Range leaves out its
			// upper bound. For example, with maxStarScore 1000, low 85 and high 95, the score
			// falls in 850 to 949.
			int s = Random.Range(RankData.instance.m_关卡数[RankData.rank].maxStarScore * lowPercents[Random.Range(0,lowPercents.Length)] / 100, RankData.instance.m_关卡数[RankData.rank].maxStarScore * highPercents[Random.Range(0,highPercents.Length)]/100);
			score[i] = s;
		}

		score[0] = GameManager.rankHighScore[RankData.rank];

		// With two entries this bubble sort is a single compare and swap. The swaps change the
		// headnames and playernames fields themselves, so they carry over to the next init call.
		for(int i = 0; i < score.Length-1; ++i){
			for(int j = 0; j < score.Length-i-1; ++j){
				if(score[j] < score[j+1]){
					int c = score[j];
					score[j] = score[j+1];
					score[j+1] = c;

					string s = headnames[j];
					headnames[j] = headnames[j+1];
					headnames[j+1] = s;

					string n = playernames[j];
					playernames[j] = playernames[j+1];
					playernames[j+1] = n;
				}
			}
		}

		for(int i = 0; i < 2; ++i){
			rankhead[i].spriteName = headnames[i];
			rankname[i].text = playernames[i];
			rankscore[i].text = ""+score[i];
			// Each row draws its random pick on its own, so both rows can get the same name.
			if(rankname[i].text.CompareTo("我") != 0){
				int r = Random.Range(0, headnames_temp.Length);
				rankhead[i].spriteName = headnames_temp[r];
				rankname[i].text = playernames_temp[r];
			}
		}
	}


	// Update is called once per frame
	void Update () {
	
	}
}
