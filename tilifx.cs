/*
 * Waits for the attached frame animation to finish, then loads a scene chosen by st (1 reloads the
 * current level, 2 loads newSelecthurdles) and destroys its own object.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameUi/tilifx")]
public class tilifx : MonoBehaviour {
	
	private NGUI_FrameAnimation ani;
	[HideInInspector]
	public int st;
	
	void Start () {
		ani=this.GetComponent<NGUI_FrameAnimation>();
	}
	
	void Update () {
		if (ani.isFrameOver()){
			switch(st){
			case 1:
				Application.LoadLevelAsync(Application.loadedLevelName);
				break;
			case 2:
				Application.LoadLevelAsync("newSelecthurdles");
				break;
			}
			Destroy(this.gameObject);
		}
	}
}
