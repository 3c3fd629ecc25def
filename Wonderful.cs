/*
 * Shows a score label and a title sprite, then destroys itself after dietime seconds.
 */
using UnityEngine;

public class Wonderful : MonoBehaviour
{

	private UILabel ui_score;
	private UISprite ui_title;
	public float dietime;
	private TweenScale ts;
	// Use this for initialization
	void Start ()
	{
	
	}

	public void toShow()
	{

	}
	
	public void setScore(int score,string name,float delay)
	{
		ui_score = transform.Find("score").GetComponent<UILabel>();
		ui_title = transform.Find("title").GetComponent<UISprite>();
		// A score of 0 hides the label rather than printing 0.
		if(score == 0)
		{
			ui_score.enabled = false;
		}
		else
		{
			ui_score.text = string.Empty + score;
		}

		ui_title.spriteName = name;
		ts = transform.GetComponent<TweenScale>();
		ts.delay = delay;
	}

	// Update is called once per frame
	void Update ()
	{
		// dietime counts down from the first Update, not from setScore.
		dietime -= Time.deltaTime;
		if(dietime < 0)
		{
			Destroy(gameObject);
		}
	}
}
