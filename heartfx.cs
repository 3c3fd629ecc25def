using UnityEngine;

/// <summary>
/// The heart spent on entering a level: it starts on the clicked level button, floats up while it
/// shrinks away, and removes itself after lifeTime. RankSceneManager takes no clicks while it exists.
/// </summary>
[AddComponentMenu("MyGame/heartfx")]
public class heartfx : MonoBehaviour {
	public float lifeTime = 1f;                 //飘走用时，到时销毁
	public Vector3 rise = new Vector3(0,1,0);   //飘走的位移
	private float time;

	public void init(Vector3 pos){
		transform.position = pos;
		iTween.moveTo(gameObject,lifeTime,0,pos+rise);
		iTween.scaleTo(gameObject,lifeTime,0,Vector3.zero);
		time = lifeTime;
	}

	void Update(){
		time -= Time.deltaTime;
		if(time < 0){
			Destroy(gameObject);
		}
	}
}
