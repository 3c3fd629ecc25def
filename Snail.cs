using UnityEngine;

/// <summary>
/// Jungle-level snail. Each toMove it crawls for moveTime seconds along its row; a positive
/// m_movespeed crawls toward -x, away from the x 3 side where locationx 0 puts it (JellysData
/// mirrors it and negates the speed when it starts on the other half). At the board's side edge it
/// turns round.
/// </summary>
[AddComponentMenu("MyGame/Snail")]
public class Snail : MonoBehaviour {
	public float m_movespeed = 0.5f;  //爬行速度(每秒)，带方向
	public float moveTime = 1f;       //每次爬行的时间
	public float edgeX = 3f;          //两侧边界
	private float time;

	public void toMove(){
		time = moveTime;
	}

	void Update(){
		if(time <= 0){
			return;
		}
		time -= Time.deltaTime;
		Vector3 v = transform.position;
		v.x -= m_movespeed*Time.deltaTime;
		transform.position = v;
		// Past an edge it faces and crawls back the other way.
		if((v.x < -edgeX && m_movespeed > 0) || (v.x > edgeX && m_movespeed < 0)){
			m_movespeed = -m_movespeed;
			Vector3 s = transform.localScale;
			s.x = -s.x;
			transform.localScale = s;
		}
	}
}
