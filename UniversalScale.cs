/*
 * Animates a transform's zoom through a state number that the owner must advance by calling
 * upDateScale each frame. State 0 grows to maxScale, 1 settles to 1, 2 holds, 3 shrinks to 0 after
 * toLeave, and 4 means the shrink has finished.
 */
using UnityEngine;

public class UniversalScale  {

	private Transform trans;
	/// <summary>
	/// Starts at 0 whatever minScale is; minScale only sets the first localScale.
	/// </summary>
	private float scale;
	private float maxScale;
	private float minScale;

	private float localScalew;
	private float localScaleh;

	private float sp;
	private int st;

	public UniversalScale(Transform trans,float maxScale,float minScale,float localScalew,float localScaleh,float sp)
	{
		this.trans = trans;
		this.maxScale = maxScale;
		this.minScale = minScale;
		this.localScalew = localScalew;
		this.localScaleh = localScaleh;
		this.sp = sp;
		trans.localScale= new Vector3(localScalew * minScale,localScaleh * minScale,1);
	}

	public void toLeave()
	{
		st = 3;
	}
	
	public void upDateScale()
	{
		switch(st)
		{
		case 0:
			scale = Mathf.MoveTowards(scale,maxScale,sp * Time.deltaTime);
			// Exact equality works because Mathf.MoveTowards returns the target exactly once it is
			// within one step.
			if(scale == maxScale)
			{
				st = 1;
			}
			break;
		case 1:
			scale = Mathf.MoveTowards(scale,1,sp * Time.deltaTime);

			if(scale == 1)
			{
				st = 2;
			}
			break;
		case 2:
			break;
		case 3:
			scale = Mathf.MoveTowards(scale,0,sp * Time.deltaTime);
			if(scale == 0)
			{
				st = 4;
			}
			break;
		}
		trans.localScale= new Vector3(localScalew * scale,localScaleh * scale,1);
	}

	public bool isEnterOver()
	{
		return st == 2;
	}
	public bool isLeaveOver()
	{
		return st == 4;
	}
	public bool isLive()
	{
		return st >=0 && st<4;
	}

}
