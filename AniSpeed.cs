using UnityEngine;

public class AniSpeed : MonoBehaviour {

	private Animator ani;
	public float speed;

	// Use this for initialization
	void Start () {
		ani=GetComponent<Animator>();
		// Speed is applied once at start; changing the field later has no effect.
		ani.speed=speed;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
