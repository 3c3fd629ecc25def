/*
 * Scrolls this object's material texture offset along X or Y and resets it to 0 on reaching 1;
 * Update drives it each frame while isAuto is set.
 */
using UnityEngine;
[AddComponentMenu("MyGame/Text/TurnMaterialOffset")]

public class TurnMaterialOffset : MonoBehaviour {
	public static TurnMaterialOffset instance;
	public bool isAuto;
	public bool isX;
	public bool isY;
	public float speed = 1;
	private float offset;
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(isAuto)
		{
			move(speed);
		}
	}
	public void move(float sp)
	{
		// Scaled by frame time here, while the three-argument overload adds sp unscaled per call
		// and uses its own axis flags.
		offset += sp * Time.deltaTime;
		if(offset >= 1)
		{
			// The offset resets instead of wrapping: 0.98 plus 0.05 gives 0, not 0.03.
			offset = 0;
		}
		Vector2 vec = new Vector2(0,0);
		if(isX)
		{
			vec = new Vector2(offset,0);
		}
		if(isY)
		{
			// If both flags are set, Y wins because it is assigned last.
			vec = new Vector2(0,offset);
		}
		gameObject.renderer.material.mainTextureOffset = vec;
	}
	public void move(float sp,bool isX,bool isY)
	{
		offset += sp;
		if(offset >= 1)
		{
			offset = 0;
		}
		Vector2 vec = new Vector2(0,0);
		if(isX)
		{
			vec = new Vector2(offset,0);
		}
		if(isY)
		{
			vec = new Vector2(0,offset);
		}
		gameObject.renderer.material.mainTextureOffset = vec;
	}
}
