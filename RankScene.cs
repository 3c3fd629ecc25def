/*
 * Drives one level-select element that turns about its X axis: init sets and records a starting
 * angle, toMove adds relative turns while keeping a running total, and reset returns both the
 * total and the transform to the recorded start; setShow switches the object on or off and, for id
 * 1 only, hands its transform to AroundMove.
 */
using UnityEngine;

[AddComponentMenu ("MyGame/RankScene")]
public class RankScene : MonoBehaviour 
{
	public int id ;
	public int buttonNum = 1 ;
	[HideInInspector]
	public float tempMoveRotX ;
	ParticleEmitter pe ;
	GameObject connection;	
	float initialRotateX;
	Vector3 initialRotate;
	// Use this for initialization
	void Start () 
	{	
		
	}
	
	public void init()
	{
		
	}
	
	/// <summary>
	/// Sets an absolute rotation, then stores it as the target for reset.
	/// </summary>
	public void init(float rotateX)
	{
		transform.eulerAngles = new Vector3 (rotateX, 0, 0);	
		tempMoveRotX = rotateX ;
		initialRotateX = tempMoveRotX;
		initialRotate = transform.eulerAngles;
	}
	
	public void setConnectionShow(bool isb)
	{
		
	}
	
	public void setCanSee(bool isb)
	{
		
	}
	
	public void setShow( bool isShow )
	{
		gameObject.SetActive (isShow);
		// Only the element with id 1 is handed to AroundMove, and only when it is being shown.
		if(id == 1 && isShow){
			AroundMove.instance.toShow(transform,0);
		}
	}
	
	public bool isShow()
	{
		return gameObject.activeSelf;
	}
	
	/// <summary>
	/// Rotate applies the delta relative to the current rotation, unlike init, which sets it
	/// outright.
	/// </summary>
	public void toMove( float RotateX)
	{
		tempMoveRotX += RotateX ;
		transform.Rotate( new Vector3(RotateX,0,0));
	}
	
	public void reset(){
		tempMoveRotX = initialRotateX;
		transform.eulerAngles = initialRotate;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
