/*
 * Moves an effect from a fixed local start to a target with iTween. On arrival it spawns a burst
 * under the win interface, and after one more second it calls toWinAgain if downst is winagain.
 */
using UnityEngine;

public class heartdownfx : MonoBehaviour
{

	public  Transform trans_boom;
	private string downst;
	private float time;
	private Vector3 target;
	private int st;
	// Use this for initialization
	void Start ()
	{

	}

	public void toMove(Vector3 target,string downst)
	{
		this.target = target;
		// The two-argument Vector3 sets z to 0.
		transform.localScale = new Vector3(102,92);
		transform.localPosition = new Vector3(-312f,583,0f);
		iTween.moveTo(gameObject,0.5f,0,target);
		this.downst = downst;
		st = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(st)
		{
		case 0:
			// Arrival means localPosition exactly equals target, so target is treated as a local
			// position.
			if(Vector3.Distance(transform.localPosition,target) == 0)
			{
				Transform boom = Instantiate(trans_boom) as Transform;
				boom.parent = GameObject.Find("UI Root (2D)/Camera/Anchor/winInterface").transform;
				boom.localPosition = target;
				boom.localScale = new Vector3(1,1,1);

				st = 1;
			}
			break;
		case 1:
			time += Time.deltaTime;
			if(time > 1)
			{
				if(downst.CompareTo("winagain") == 0)
				{
					WinInterface.instance.toWinAgain();
				}
				st = 2;
			}
			break;
		}
	}
}
