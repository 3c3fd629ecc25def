/*
 * Achievement reward chest tile: init looks up its sprites and label and stores the target,
 * updateRate adds progress and shows it, and achReward pays out once progress is full. init must
 * run before updateRate or achReward, because both use the components it finds. updateRate shows a
 * gold or clock icon, dims it until the target is reached, and fills the background bar. achReward
 * grants gold or time clocks, spawns a notice under the Achievement UI, and saves the claimed flag
 * to PlayerPrefs.
 */
using UnityEngine;
/// <summary>
/// 成就宝箱.
/// </summary>
[AddComponentMenu("MyGame/GameInterface/AchReward")]
public class AchReward : MonoBehaviour {
	int rate;
	int maxRate;

	UISprite ui_rate;

	UISprite sp_clock, sp_gold;
	UILabel label_num;

	int type;
	int num;
	int index;
	public Transform trans_notice;

	void Start () {
	}

	void achRewardonClick(GameObject g) {

	}

	public void achReward() {
		// Pays only when progress has been clamped to exactly maxRate and this index is unclaimed,
		// so a second call does nothing.
		if (rate == maxRate && !Achievement.isRewarded[index]) {
			label_num.text = "已领取";
			ui_rate.enabled = false;
			Transform trans = (Transform)Instantiate (trans_notice);
			trans.parent = GameObject.Find ("UI Root (2D)/Camera/Anchor/Achievement").transform;
			Notice notice = trans.GetComponent<Notice>();
			// A type other than 0 or 1 grants nothing but is still marked claimed below.
			switch (type) {
			case 0:
				GameManager.addGold (num);
				notice.toShow("恭喜获得：金币x"+num);
				break;
			case 1:
				GameManager.timeclocknum += num;
				notice.toShow ("恭喜获得：时间控制器x" + num);
				PlayerPrefs.SetInt ("timeclocknum", GameManager.timeclocknum);
				break;
			}
			Achievement.isRewarded [index] = true;
			// The flag is saved as the bool's string form under a key that ends in the index.
			PlayerPrefs.SetString ("achisRewarded"+index, Achievement.isRewarded [index].ToString ());
		}
	}

	public void init(int maxRate) {
        UIEventListener.Get(gameObject).onClick = achRewardonClick;
        ui_rate = transform.Find("Background").GetComponent<UISprite>();
		ui_rate.fillAmount = 0f;
		this.maxRate = maxRate;
		sp_gold = transform.Find("gold").GetComponent<UISprite>();
		sp_clock = transform.Find("clock").GetComponent<UISprite>();
		label_num = transform.Find("num").GetComponent<UILabel>();
    }

	void setSpColor(UISprite sprite, float brightness) {
		Color color = sprite.color;
		color.r = brightness;
		color.g = brightness;
		color.b = brightness;
		sprite.color = color;
	}
	void setLabelColor(UILabel label, float brightness) {
		Color color = label.color;
		color.r = brightness;
		color.g = brightness;
		color.b = brightness;
		label.color = color;
	}

	public void updateRate(int rate, int type, int num, int index) {
		this.index = index;
		this.type = type;
		this.num = num;
		if (type == 0) {
			//金币
			sp_gold.enabled = true;
			sp_clock.enabled = false;
		} else {
			//道具
			sp_gold.enabled = false;
			sp_clock.enabled = true;
		}
		//设置半透明，未达成
		setSpColor (sp_clock, 0.5f);
		setSpColor (sp_gold, 0.5f);
		setLabelColor (label_num, 0.5f);

		// Progress accumulates across calls and is clamped to maxRate: with maxRate 10, calls of 4
		// and then 7 give fills of 0.4 and then 1.0.
		this.rate += rate;
		if (this.rate >= maxRate) {
			this.rate = maxRate;
			//完成了，全金色透明
			setSpColor (sp_clock, 1f);
			setSpColor (sp_gold, 1f);
			setLabelColor (label_num, 1f);
		}
		ui_rate.fillAmount = this.rate * 1f / maxRate;
		label_num.text = "x"+num;
		// An index that is already claimed hides the bar whatever the progress.
		if (Achievement.isRewarded [index]) {
			label_num.text = "已领取";
			ui_rate.enabled = false;
		}
	}

	void Update () {
	}
}
