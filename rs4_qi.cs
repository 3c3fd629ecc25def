/*
 * Switches a legacy ParticleEmitter's output between 50 and 0 in alternating phases; st holds the
 * phase and delay times it.
 */
using UnityEngine;

[AddComponentMenu("MyGame/rs4_qi")] 
public class rs4_qi : MonoBehaviour {
	private ParticleEmitter pe;
	public float m_delay;float delay;int st;
	// Use this for initialization
	void Start () {
		pe=GetComponent<ParticleEmitter>();
		// Each phase lasts a random time from m_delay/2 up to m_delay, for example 2–4s when
		// m_delay is 4.
		delay=Random.Range(m_delay/2,m_delay);
		pe.maxEmission=50; 
	}
	// Update is called once per frame
	void Update () {
		delay-=Time.deltaTime;
		switch(st){
		 // When a phase ends, a new random duration is drawn, output is set to the other level,
		 // and st flips.
		 case 0:{ if (delay<0) {delay=Random.Range(m_delay/2,m_delay);pe.maxEmission=0; st=1;}	break;}	
		 case 1: {if (delay<0) {delay=Random.Range(m_delay/2,m_delay);pe.maxEmission=50; st=0;}	break;}	
		case 2: { break;}	
		}
	}
}
