using UnityEngine;

/// <summary>
/// Snow-level cloud bank. Its origin is the clouds' front edge, put at the level's locationy
/// (z = 3 - locationy / 100 * 7.5, as for the other scene obstacles). A weak elimination brings it
/// one step (a row) toward the gun, at most maxStep; a big one drives it back 1 or 2 steps, never
/// behind where it started. A shot landing in it sends it off the far end until the next
/// elimination calls toAppear. updateClouds drifts it to its place every frame.
/// </summary>
[AddComponentMenu("MyGame/Ice_Clouds")]
public class Ice_Clouds : MonoBehaviour {
	public float stepLength = 0.6f;     //一步的距离(一排)
	public int maxStep = 5;             //最多前进的步数
	public float speed = 1f;            //移动速度(每秒)
	public float leaveDistance = 10f;   //离开时退到远处的距离
	private Vector3 startPos;
	private int step;
	private bool isLeave;

	void Awake(){
		float pos_y = RankData.instance.m_关卡数[RankData.rank].m_场景元素[0].locationy;
		startPos = transform.position;
		startPos.z = 3 - pos_y/100*7.5f;
		transform.position = startPos;
	}

	public void toAppear(){
		isLeave = false;
	}

	public void toLeave(){
		isLeave = true;
	}

	public void forwardClouds(){
		if(step < maxStep){
			step++;
		}
	}

	public void backClouds(int index){
		step = Mathf.Max(step-index,0);
	}

	public void updateClouds(){
		Vector3 target = startPos+new Vector3(0,0,isLeave ? -leaveDistance : step*stepLength);
		transform.position = Vector3.MoveTowards(transform.position,target,speed*Time.deltaTime);
	}
}
