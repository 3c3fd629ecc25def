/*
 * Runs the rewind-clock prop as a three-state machine in st: 2 is idle, 0 is parked at a fixed
 * target point, and 1 is moving back home. startClock flattens the z rotation, sends the object to
 * target with iTween and starts a 1.5 s countdown. Update then sends it back, and only when it is
 * within 0.1 of its start does it restore the saved pose, call GameManager.instance.backLastStep
 * and swap the animator bools. isOver reports the idle state.
 */
using UnityEngine;

/// <summary>
/// 倒退时间道具
/// </summary>
[AddComponentMenu("MyGame/GameUi/BackTimeClock")]
public class BackTimeClock : MonoBehaviour {
    ///状态
    private int st = 2;
    /// <summary>
    /// 做一个静态物体
    /// </summary>
    public static BackTimeClock instance;
    private Vector3 lastPos;
    private Vector3 lastRotat;
    /// <summary>
    /// 目标点
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// 停留时间
    /// </summary>
    private float stayTime;

    private Animator ani;

	void Start () {
        this.st = 2;
        instance = this;
        this.lastPos = this.transform.position;
        this.lastRotat = this.transform.eulerAngles;
        this.target = new Vector3(0f, 7.316857f, 5.9f);
        this.ani = this.transform.GetComponent<Animator>();
	}
    public void startClock()
    {
        this.st = 0;
        ///先调整角度
        Vector3 vs = this.transform.eulerAngles;
        vs.z = 0f;
        this.transform.eulerAngles = vs;
        ///在时空中移动
        iTween.moveTo(this.gameObject, 0.5f, 0f, this.target);
        ///停留一段时间
        this.stayTime = 1.5f;

        ///播放动画

        this.ani.SetBool("stop", false);
        this.ani.SetBool("run", true);
    }
    /// <summary>
    /// 这个过程是否结束
    /// </summary>
    /// <returns></returns>
    public bool isOver()
    {
        return this.st == 2;
    }

    
	void Update () {
	    switch(this.st)
        {
            case 0:
                // stayTime starts counting when startClock is called, so the outgoing move uses
                // part of the 1.5 s.
                this.stayTime -= Time.deltaTime;
                if (this.stayTime < 0)
                {
                    this.st = 1;
                    iTween.moveTo(this.gameObject, 0.5f, 0f, this.lastPos);
                }
                break;
            case 1:
                float dist = Vector3.Distance(this.transform.position, this.lastPos);
                // A distance threshold avoids needing an exact float match; the position is then
                // snapped to lastPos.
                if (dist < 0.1f)
                {
                    this.st = 2;
                    this.transform.position = this.lastPos;
                    this.transform.eulerAngles = this.lastRotat;
                    GameManager.instance.backLastStep();
                    ///播放动画

                    this.ani.SetBool("run", false);
                    this.ani.SetBool("stop", true);
                }
                break;
            case 2:
                // While idle, the z rotation shows availability every frame: upright when
                // GameManager allows going back, turned 180 degrees otherwise.
                if (GameManager.instance.isCanBackTime())
                {
                    this.transform.eulerAngles = this.lastRotat;
                }
                else
                {
                    ///用角度做个特效
                    this.transform.eulerAngles = new Vector3(this.lastRotat.x, this.lastRotat.y, 180f);
                }
                break;
        }
	}
}
