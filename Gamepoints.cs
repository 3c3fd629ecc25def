/*
 * Shows a floating "+score" popup. setText must be called first, because Update does nothing until
 * setText has cached the TextMesh. The popup then rises at a random speed. After one second its
 * material alpha falls by 0.3 per second, and once alpha drops below zero both the material and
 * the object are destroyed.
 */
using UnityEngine;
using System;

[AddComponentMenu("MyGame/Gamepoints")]
public class Gamepoints : MonoBehaviour{
	
	private TextMesh m_TextMesh;
	private Shader m_shader;
	private float sp;
	private float deadtime;
	
	void Start () {
		
	}
	public void  setText (int score){
		m_TextMesh = GetComponent<TextMesh>();
		// The alpha lives on this popup's own copy of the material, so each popup fades alone.
		Color color = transform.gameObject.renderer.material.color ;
		color.a = 1;
		transform.gameObject.renderer.material.color=color;
		
		// Rise speed is between 0.1 and 1 units per second.
		sp=UnityEngine.Random.Range(0.1f,1f);
		m_TextMesh.text = "+"+score;
		
		transform.eulerAngles = new Vector3(52.23566f,  -180f, 0); 
	}
	void  Update (){
		if(m_TextMesh== null) {
			return;
		}
		transform.Translate (new Vector3(0,sp*Time.deltaTime,0));
		deadtime+=Time.deltaTime;
		if(deadtime>1) {
			Color color = transform.gameObject.renderer.material.color ;
			// Starting from alpha 1, the fade takes about 3.3 s, so a popup lives roughly 4.3 s.
			color.a = color.a-0.3f*Time.deltaTime;
			transform.gameObject.renderer.material.color=color;	
			if (color.a < 0) {
				Destroy(transform.gameObject.renderer.material);
				Destroy(this.gameObject);
			}
		}
	}
}
