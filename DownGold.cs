/*
 * Plays a short pickup effect. The object's gold child is set fully opaque and spins 400 degrees
 * per second while the whole object rises two units per second, and the object destroys itself
 * after half a second.
 */
using UnityEngine;

[AddComponentMenu("MyGame/DownGold")]
public class DownGold : MonoBehaviour {
		
	private GameObject m_gold;
	
	private float delay;
	
	void Start () {
		delay = 0.5f;
		m_gold = transform.Find("gold").gameObject;
		Color co = m_gold.renderer.material.color;
		co.a = 1;
		m_gold.renderer.material.color = co;
	}
	
	void Update () {
		changeAlpha();
		m_gold.transform.localEulerAngles += new Vector3(0,400*Time.deltaTime,0);
		transform.Translate(new Vector3(0,2*Time.deltaTime,0));
	}
	
	
	private void changeAlpha(){
		if(delay>0){
			delay-=Time.deltaTime;
			return;
		}
		
		// Reached once the 0.5 second countdown in delay has run out, at frame granularity.
		Destroy(gameObject);
	}
}
