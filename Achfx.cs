/*
 * Starts a scale tween after a delay and destroys the object 1.5 seconds after it ends, or at once
 * when the game is won.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/Achfx")]
public class Achfx : MonoBehaviour {
	TweenScale tween;
	float time;
	void Start () {
	
	}

	public void toShow(float delay) {
		tween = GetComponent<TweenScale> ();
		time = 1.5f;
		tween.delay = delay;
	}

	void Update () {
		// tween is set only in toShow, so that must be called before the first Update.
		if (!tween.enabled) {
			if(GameManager.instance.isGameWin) {
				Destroy(gameObject);
			}
			time -= Time.deltaTime;
			if (time < 0) {
				Destroy(gameObject);
			}
		}
	}
}
