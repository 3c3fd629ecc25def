using UnityEngine;

/// <summary>
/// Level-select effect that circles the scene with id 1: round center, in the scene's own space,
/// with radius, at speed degrees a second. RankScene.setShow calls toShow every frame the scene is
/// shown, so only the first call after toNoShow starts it. toUpdateMove puts it at its place on the
/// circle around the scene as the scene stands now; RankSceneManager calls it after turning the
/// scenes so it does not lag behind them.
/// </summary>
[AddComponentMenu("MyGame/AroundMove")]
public class AroundMove : MonoBehaviour {
	public static AroundMove instance;
	public Vector3 center;          //圆心(场景的局部坐标)
	public float radius = 1f;       //半径
	public float speed = 90f;       //每秒转的角度
	private Transform target;
	private float angle;

	void Awake(){
		instance = this;
	}

	// angle: where on the circle it starts, in degrees.
	public void toShow(Transform t,int angle){
		if(gameObject.activeSelf && target == t){
			return;
		}
		target = t;
		this.angle = angle;
		gameObject.SetActive(true);
		toUpdateMove();
	}

	public void toNoShow(){
		gameObject.SetActive(false);
	}

	public void toUpdateMove(){
		if(target == null){
			return;
		}
		float a = angle*Mathf.Deg2Rad;
		transform.position = target.TransformPoint(center+new Vector3(Mathf.Cos(a)*radius,0,Mathf.Sin(a)*radius));
	}

	void Update(){
		angle = (angle+speed*Time.deltaTime)%360;
		toUpdateMove();
	}
}
