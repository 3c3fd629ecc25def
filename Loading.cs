/*
 * Animates a loading label: toShow activates the object and restarts the cycle, and Update swaps
 * the label text every 0.3 seconds while the object is active.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameInterface/Loading")]
public class Loading : MonoBehaviour {
	public static Loading instance;
	private UILabel loadingz;
	private static string[] loadingzs={"loading",
									  	"loading.",
										"loading..",
										"loading..."};
	private int id=0;
	private float delay=0.3f;
	void Awake(){
		instance=this;
	}
	// Use this for initialization
	void Start () {
		loadingz=this.transform.Find("loadingz").GetComponent<UILabel>();
		this.gameObject.SetActive(false);
	}
	
	public void toShow(){
		this.gameObject.SetActive(true);
		delay=0.3f;
		id=0;
	}
	
	public bool isShow(){
		return this.gameObject.activeSelf;
	}
	
	// Update is called once per frame
	void Update () {
		delay-=Time.deltaTime;
		if(delay<=0){
			delay=0.3f;
			// Shows the current string, then moves id on and wraps it to 0 after the fourth, so
			// the dots grow and restart.
			loadingz.text=loadingzs[id];
			id++;
			id%=loadingzs.Length;
		}
	}
}
