/*
 * Wanders a character around a box spanning x −7 to 7 and z −16 to 2. init places it at height 10
 * on one of four edges with a matching heading, a pitch drift and a random speed. Move shifts its
 * local position toward −z while its yaw drifts at a randomly changing rate, and re-runs init
 * whenever x or z leaves the box. updateAni clears each animator bool once its state is reached.
 */
using System;
using UnityEngine;

[AddComponentMenu("MyGame/RS_Imp")]
public class RS_Imp : MonoBehaviour
{
    public enum moveType
    {
        type1
    }
    public moveType m_type=moveType.type1;
    int st;
    Vector3 targetpos;
    Vector3 lastPos;

    Animator m_ani;

    private void setOutInfo(float faceto, Vector3 pos)
    {
        transform.localEulerAngles = new Vector3(0, faceto, 0);
        transform.localPosition = pos;
    }
    
    public void init(moveType type)
    {
        // Speed is a float from 0.5 to 2 units per second.
        sp = UnityEngine.Random.Range(0.5f, 2f);
        // Integer Range picks 0 to 3, one case per edge, and the random x or z within each case is
        // an integer up to one less than its upper bound.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                setOutInfo(0f,new Vector3(UnityEngine.Random.Range(-7, 7), 10f, 2f));
                rotx_sp = 5f;
                break;
            case 1:
                setOutInfo(180f,new Vector3(UnityEngine.Random.Range(-7, 7), 10f, -16f));
                rotx_sp = 3f;
                break;
            case 2:
                setOutInfo(90f,new Vector3(7f, 10f, UnityEngine.Random.Range(-16, 2)));
                rotx_sp = 0f;
                break;
            case 3:
                setOutInfo(-90f,new Vector3(-7f, 10f, UnityEngine.Random.Range(-16, 2)));
                rotx_sp = 0f;
                break;
        }
    }

    void Start()
    {
        // The Animator must be fetched before toMove, which sets a parameter on it.
        m_ani = gameObject.GetComponent<Animator>();
        m_ani.SetBool("move", false);
        toMove();

        init(moveType.type1);
	}

    public void toMove()
    {
        st = 0;
        m_ani.SetBool("move", true);
    }

    float changeDelay;
    float faceto;
    float rotx_sp = 0f;
    float sp = 1f;
    void Update()
    {
        switch (st)
        {
            case 0:
                Move();
                break;
        }

        updateAni();
    }

    void updateAni()
    {
        AnimatorStateInfo stateinfo;

        stateinfo = m_ani.GetCurrentAnimatorStateInfo(0);
        // Each bool is cleared once the animator has settled in the matching state and is no
        // longer transitioning, so setting it acts as a one-time request.
        if (stateinfo.nameHash == Animator.StringToHash("Base Layer.in") && !m_ani.IsInTransition(0))
        {
            m_ani.SetBool("in", false);
        }
        else if (stateinfo.nameHash == Animator.StringToHash("Base Layer.out") && !m_ani.IsInTransition(0))
        {
            m_ani.SetBool("out", false);
        }
        else if (stateinfo.nameHash == Animator.StringToHash("Base Layer.move") && !m_ani.IsInTransition(0))
        {
            m_ani.SetBool("move", false);
        }
    }


    void Move()
    {
        switch (m_type)
        {
            case moveType.type1:
                changeDelay -= Time.deltaTime;
                if (changeDelay < 0f)
                {
                    // changeDelay starts at 0, so a yaw rate from −10 to 9 degrees per second is
                    // chosen on the first frame. After that a new rate is chosen every 0 to 9
                    // seconds.
                    changeDelay = UnityEngine.Random.Range(0,10);
                    faceto = UnityEngine.Random.Range(-10, 10);
                }
                transform.localEulerAngles += new Vector3(-rotx_sp*Time.deltaTime, faceto*Time.deltaTime, 0);
                transform.localPosition += new Vector3(0, 0, -sp*Time.deltaTime);
                break;
            default:
                break;
        }

        Vector3 p = transform.localPosition;
        // Leaving the box sends the character to a new random edge instead of stopping it.
        if (p.x < -7f || p.x > 7f || p.z < -16f || p.z > 2f || p.y < 0f)
        {
            init(moveType.type1);
        }
    }
}
