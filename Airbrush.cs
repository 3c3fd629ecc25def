using UnityEngine;

/// <summary>
/// Air brush launched by a Monitors jelly. delay seconds after toOut it flies from the monitor to a
/// plain-coloured jelly picked by JellysData.getCanBrushJellys and dyes it another of the colours
/// the level shoots, then removes itself; the monitor closes once all its brushes are gone. A dyed
/// jelly is tagged "deying" by setMat, so the next brush picks another one. With nothing to brush
/// it just goes.
/// </summary>
[AddComponentMenu("MyGame/Airbrush")]
public class Airbrush : MonoBehaviour {
	public float flyTime = 0.5f;    //飞到果冻的时间
	private Jelly target;
	private float time;
	private int st;

	public void toOut(float delay,Jelly j){
		transform.position = j.transform.position;
		time = delay;
		st = 0;
	}

	void Update(){
		time -= Time.deltaTime;
		if(time > 0){
			return;
		}
		switch(st){
		case 0:
			target = JellysData.instance.getCanBrushJellys();
			if(target == null){
				Destroy(gameObject);
				st = 2;
				break;
			}
			iTween.moveTo(gameObject,flyTime,0,target.transform.position);
			time = flyTime;
			st = 1;
			break;
		case 1:
			// The jelly may have been removed while the brush was on its way.
			if(target != null){
				toBrush(target);
			}
			Destroy(gameObject);
			st = 2;
			break;
		}
	}

	// Dyes j one of the other colours the level shoots.
	private void toBrush(Jelly j){
		Jelly.TYPE_ID[] colorTypes = RankData.instance.m_关卡数[RankData.rank].m_射击球;
		int ran = Random.Range(0,colorTypes.Length);
		if(colorTypes[ran] == j.m_type){
			ran = (ran+1)%colorTypes.Length;
		}
		j.setMat(JellysData.instance.getNewDyeing(j.m_type,colorTypes[ran]),colorTypes[ran]);
	}
}
