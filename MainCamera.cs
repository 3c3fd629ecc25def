/*
 * Runs the main camera as a state machine from Update. BEGIN plays an opening flight from a fixed
 * pose to an overhead view and back to the scene pose, then shows level-specific tutorial prompts.
 * GAMEWIN is a slow-motion follow of a target, and Wonderful is a brief slow-motion burst. The
 * pose recorded in Start is home for the opening, backCamera and resCameraNow. Slow motion lowers
 * Time.timeScale and scales fixedDeltaTime by the same factor, and the exits put them back to 1
 * and 0.02.
 */
using UnityEngine;

[AddComponentMenu("MyGame/MainCamera")]
public class MainCamera : MonoBehaviour
{
    public static MainCamera instance;

    public GameObject winObj;
    GameObject LookAtTarget;

    Vector3 lastPos;
    Vector3 lastRot;
    public enum State
    {
        BEGIN, GAMEWIN, STOP,Wonderful
    }
    public GameObject[] beginLookobj;
    public Transform[] beginpos;
    int beginSt;
    /// <summary>
    /// Timer for the Wonderful state, counted in scaled time.
    /// </summary>
    float delayTime = 0f;
    public State m_state;

    /// <summary>
    /// While positive, it blocks new shakes from starting.
    /// </summary>
    float shakeTime;
    float speed = 40;
    float spIndex = 2f;

    /// <summary>
    /// Timer for the stages of the opening sequence; it starts at 0.6 seconds for stage 0.
    /// </summary>
    float delyTime = 0.6f;
	void Start()
    {
        instance = this;
        // The home pose is captured before the opening moves the camera, and every later return to
        // home relies on it.
        lastPos = transform.position;
        lastRot = transform.eulerAngles;
	}

    public void startMove(GameObject g)
    {
        m_state = State.GAMEWIN;
        float slowStep = Mathf.Min(45f*Time.deltaTime, 0.75f);
        float p = 0;
        // Only slows time if timeScale is exactly 1. At 60 fps or slower, slowStep is 0.75, which
        // gives timeScale (1 − 0.75)/2 = 0.125.
        if (Time.timeScale == 1f)
        {
            Time.timeScale -= slowStep;
            Time.timeScale /= 2f;
            p = Time.timeScale;
        }
        // fixedDeltaTime is multiplied by the new time scale so physics steps stay in step with
        // slowed time; for example, 0.125 gives 0.0025 seconds.
        if (Time.fixedDeltaTime == 0.02f)
        {
            Time.fixedDeltaTime = 0.02f * p;
        }
        LookAtTarget = g;
        speed = 100f;
        GameUi.instance.toShowWinEff();
        GameUi.instance.setItemUiShow(false);
        JellysData.instance.playSound(JellysData.instance.a_lastpush);
    }

    public void startMoveWonderful(float timeScale)
    {
        // The extra effect is only added when entering Wonderful, so repeated calls while it is
        // active do not stack it.
        if (m_state != State.Wonderful)
        {
            GameManager.instance.addLastShootFX();
        }
        m_state = State.Wonderful;
        
        // Time is reset to normal first so that both checks below pass and the given scale applies
        // directly. With 0.5, fixedDeltaTime becomes 0.01, and the 0.03-second delay, counted in
        // scaled time, lasts 0.06 real seconds.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        float p = 0;
        if (Time.timeScale == 1f)
        {
            Time.timeScale = timeScale;
            p = Time.timeScale;
        }
        if (Time.fixedDeltaTime == 0.02f)
        {
            Time.fixedDeltaTime = 0.02f * p;
        }
        delayTime = 0.03f;
    }

    public bool isSlowMove()
    {
        return m_state == State.GAMEWIN;
    }

    public void resCamera()
    {
        // Only GAMEWIN is ended here; other states are left alone. This version keeps the camera
        // where it is, while resCameraNow also snaps it back to home.
        if (m_state != State.GAMEWIN)
        {
            return;
        }
        m_state = State.STOP;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        GameUi.instance.leaveWinEff();
        LookAtTarget = null;

        GameUi.instance.setItemUiShow(true);
    }

    public void resCameraNow()
    {
        if (m_state != State.GAMEWIN)
        {
            return;
        }
        m_state = State.STOP;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        transform.position=lastPos;
        transform.eulerAngles=lastRot;
        GameUi.instance.leaveWinEff();
        LookAtTarget = null;

        GameUi.instance.setItemUiShow(true);
    }
    public void backCamera()
    {
        // Tweens back to the home pose over one second with no delay.
        iTween.moveTo(gameObject, 1f, 0f, lastPos);
        iTween.rotateTo(gameObject, 1f, 0f, lastRot);
    }

	void Update()
    {
        switch (m_state)
        {
            case State.BEGIN:
                UpdateBegin();
                break;
            case State.GAMEWIN:
                UpdateGameWin();
                break;
            case State.Wonderful:
                // When the timer expires, Wonderful ends in STOP with normal time.
                delayTime -= Time.deltaTime;
                if (delayTime < 0f)
                {
                    m_state = State.STOP;
                    Time.timeScale = 1f;
                    Time.fixedDeltaTime = 0.02f;
                }
                break;
        }
        if (shakeTime > 0f)
        {
            shakeTime -= Time.deltaTime;
        }
    }

    void UpdateBegin()
    {
        switch (beginSt)
        {
            case 0:
                // Stage 0 holds a fixed pose and keeps the game UI hidden every frame until
                // delyTime runs out.
                transform.position = new Vector3(0.6f, 2.7f, -2.6f);
                transform.eulerAngles = new Vector3(17.5f, 151.7f, -9.3f);
                GameUi.instance.setGameUiAlpha(0);
                delyTime -= Time.deltaTime;
                if (delyTime < 0)
                {
                    GameBegin.instance.toStart();
                    beginSt = 1;
                    delyTime = 1f;
                    // Stage 1 starts a one-second tween to an overhead view. After a further
                    // second it starts a two-second tween back home.
                    iTween.moveTo(gameObject, 1f, 0f, new Vector3(0.480947f, 12.01426f, -0.0556f));
                    iTween.rotateTo(gameObject, 1f, 0f, new Vector3(80.11974f, 196.4228f, 16.20413f));
                }
                break;
            case 1:
                delyTime -= Time.deltaTime;
                if (delyTime < 0)
                {
                    iTween.moveTo(gameObject, 2f, 0f, lastPos);
                    iTween.rotateTo(gameObject, 2f, 0f, lastRot);
                    delyTime = 1f;
                    beginSt = 2;
                }
                break;
            case 2:
                // Stage 2 waits until the camera is within 0.05 of home, then snaps exactly onto
                // the home pose so no tween remainder is left.
                float dist=Vector3.Distance(transform.position, lastPos);
                if (dist < 0.05f)
                {
                    transform.position = lastPos;
                    transform.eulerAngles = lastRot;
                    beginSt = 3;
                }
                break;
            case 3:
                // Stage 3 waits for GameBegin to finish, restores the UI and shows the prompt for
                // the current level. It then moves to stage 4, which makes isBeginOver return
                // true.
                if (GameBegin.instance.isOver())
                {
                    GameUi.instance.setGameUiAlpha(255);
                    if (RankData.masterRank >= 0)
                    {
                        GameUi.instance.setItemUiNoShow();
                    }
                    beginSt = 4;
                    if (RankData.rank == 0)
                    {
                        newTeaching.instance.showTeaching(67);
                    }
                    else if (RankData.rank == 1)
                    {
                    }
                    else if (RankData.rank == 2)
                    {
                        newTeaching.instance.showTeaching(15);
                    }
                    else if (RankData.rank == 14)
                    {
                    }
                    else if (RankData.rank == 6)
                    {
                    }
                    else if (RankData.rank == 7)
                    {
                        newTeaching.instance.showTeaching(70);
                    }
                    else if (RankData.rank == 13)
                    {
                    }
                    else if (RankData.rank == 3)
                    {
                    }
                    else if (RankData.rank == 43)
                    {
                    }
                    else if (RankData.rank == 5)
                    {

                        newTeaching.instance.showTeaching(33);
                    }
                    else if (RankData.rank == 8)
                    {

                        newTeaching.instance.showTeaching(35);
                    }
                    else if (RankData.rank == 4)
                    {
                        newTeaching.instance.showTeaching(68);
                    }
                    else if (RankData.rank == 27)
                    {
                        newTeaching.instance.showTeaching(20);
                        // At this level every item is unlocked and saved under "isopeneditem" plus
                        // its index, stored as the bool's string form.
                        for (int i = 0; i < GameManager.isopeneditem.Length; i++)
                        {
                            GameManager.isopeneditem[i] = true;
                            PlayerPrefs.SetString("isopeneditem" + i, GameManager.isopeneditem[i].ToString());
                        }
                    }
                    else if (RankData.rank == 66)
                    {
                    }
                    else if (RankData.rank == 19)
                    {
                        newTeaching.instance.showTeaching(46);
                    }
                    else if (RankData.rank == 85)
                    {
                    }
                    else if (RankData.rank == 24)
                    {
                    }
                    else if (RankData.rank == 54)
                    {
                    }
                    else if (RankData.rank == 70)
                    {
                    }
                    else if (RankData.rank == 36)
                    {
                    }
                    else if (RankData.rank == 30)
                    {

                    }
                    // When masterRank is 0 or more, this prompt is shown after any level prompt,
                    // and the item UI was hidden above.
                    if (RankData.masterRank >= 0)
                    {
                        newTeaching.instance.showTeaching(69);
                    }
                    // checkPush runs only when no prompt is active.
                    if (!newTeaching.instance.isTeaching())
                    {
                        GameUi.instance.checkPush();
                    }
                }

                break;
        }
    }

    public bool isBeginOver()
    {
        return beginSt == 4;
    }

    public void toShake(float time,float delay,float margin)
    {
        // A shake request is ignored while an earlier one is still counting down.
        if (shakeTime > 0f)
        {
            return;
        }
        shakeTime = time;
        iTween.shake(gameObject, time, delay, new Vector3(margin, margin, margin));
    }

    void UpdateGameWin()
    {
        if (this.LookAtTarget != null)
        {
            Vector3 targetPos = this.LookAtTarget.transform.position;
            transform.LookAt(targetPos);
            // The camera looks at the target and tweens toward a world point at height 3, opposite
            // the target's velocity divided by 4. For example, velocity (8, 0, 4) gives the point
            // (-2, 3, -1).
            Vector3 p = -this.LookAtTarget.rigidbody.velocity / 4f;
            iTween.moveToUpdate(gameObject, 0.01f, new Vector3(p.x, 3f, p.z));
        }
    }

    void OnDrawGizmos()
    {
    }
}
