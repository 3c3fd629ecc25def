/*
 * Scrolls a cloud horizontally, right for Type1 or left for Type2. Once it passes x 15 or -13, it
 * jumps back to its starting position with a new speed.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/MainmenuCloud")]
public class MainmenuCloud : MonoBehaviour {
	
	public enum Type{
		Type1,Type2,
	}
	
	private Vector3 lastPos;
	private float speed;
	
	public Type m_type;
	
	void Start () {
		lastPos = transform.position;
		randomSpeed();
	}
	
	void Update () {
		switch(m_type){
		case Type.Type1:
			transform.Translate(new Vector3(speed*Time.deltaTime,0,0));
			if(transform.position.x>15){
				randomSpeed();
				transform.position = lastPos;
			}
			break;
		case Type.Type2:
			transform.Translate(new Vector3(-speed*Time.deltaTime,0,0));
			if(transform.position.x<-13){
				randomSpeed();
				transform.position = lastPos;
			}
			break;
		};
		
	}
	
	private void randomSpeed(){
		// Random.Range with int arguments excludes the upper bound, so the speed is 1, 2, 3 or 4
		// units per second.
		speed = Random.Range(1,5);
	}
}
