/*
 * Controls scene music and the ice lighting. instance is set in Awake, so other scripts can reach
 * it once the scene has loaded.
 */
using UnityEngine;

[AddComponentMenu("MyGame/Sence")]
public class Sence : MonoBehaviour {
	public enum SenceType
	{		
		Jungle,
		Snow,
		Factory,
		HauntedHouse,
		Rainbow,
	}

	public static Sence instance;

	private AudioSource m_audio;
	private AudioClip senceClip;
	public AudioClip audio_bosshurryup;

	[HideInInspector]
	public Vector3 senceElement_pos;

	private GameObject iceLight; 
	private Light light;

	void Awake()
	{
		instance = this;
	}

	public void changeBossHurryUp(){
		// Saves the playing clip so backSceneMusic can bring it back, looping, after the one-time
		// hurry-up clip.
		senceClip = m_audio.clip;
		m_audio.clip = audio_bosshurryup;
		m_audio.loop = false;
		m_audio.Play();
	}
	
	public void backSceneMusic(){
		m_audio.clip = senceClip;
		m_audio.loop = true;
		m_audio.Play();
	}

	// Use this for initialization
	void Start () {
		m_audio = audio;
		senceClip = m_audio.clip;

		Transform iceLight_trans = transform.Find ("lighthouse/light");
		if (iceLight_trans != null) {
			iceLight = iceLight_trans.gameObject;
		}
		GameObject light_ice_go = GameObject.Find("Directional light_ice");
		if (light_ice_go != null) {
			light = light_ice_go.GetComponent<Light>();
		}

		setIcePerformanceSwitch(GameManager.effSwitch);
	}

	public void setIcePerformanceSwitch(bool isb){
		if (iceLight != null) {
			iceLight.SetActive(isb);
		}
		if (light != null) {
			// Turning effects on shows the lighthouse light and sets the directional light to 0.
			// Turning them off hides it and sets the light to 0.1. Each object is handled only if
			// it was found in Start.
			light.intensity = (isb)?0:0.1f;
		}
	}

	public void stopSceneMusic(){
		m_audio.Stop();
	}

	public void pauseSceneMusic(){
		m_audio.Pause();
	}

	// Update is called once per frame
	void Update () {
	
	}
	

}
