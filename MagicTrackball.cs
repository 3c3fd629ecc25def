/*
 * Drives a ball projectile whose behaviour is chosen by m_type. Type1 slides along local z until
 * it leaves an x band or its lifeTime runs out. Type2 arcs toward GameManager.instance.targetpos,
 * pitching up at first and levelling out as it closes in. The last instance to wake is exposed
 * through the static field. The colors table maps Jelly types to textures, and trigger contacts
 * record in faceTo what the ball touched.
 */
using UnityEngine;

[AddComponentMenu("MyGame/MagicTrackball")]
public class MagicTrackball : MonoBehaviour
{
    /// <summary>
    /// Update destroys the ball once this reaches zero, so it must be set to a positive value
    /// before the first Update or the ball lasts only one frame.
    /// </summary>
    [HideInInspector]
    public float lifeTime = 0f;
    public enum Type
    {
        Type1, Type2
    }
    public Type m_type = Type.Type1;

    [HideInInspector]
    public int faceTo;//0正方向,-1到前击中了果冻 1弹到了两侧 2击中了后

    public static MagicTrackball instance;

    Material ballmat;

    [System.Serializable]
    public class Color
    {
        public Texture m_texture;
        public Jelly.TYPE_ID type;
    }
    public Color[] colors;

    /// <summary>
    /// Returns the texture of the first entry with a matching type, or null when there is none, in
    /// which case setColor leaves the texture unchanged.
    /// </summary>
    Texture getColor(Jelly.TYPE_ID type)
    {
        foreach (Color entry in colors)
        {
            if (entry.type == type)
            {
                return entry.m_texture;
            }
        }
        return null;
    }
    float scale = 0.6f, far = 1f;
    float tempscale = 0.2f;
    void Awake()
    {
        instance = this;
    }
    public void setColor(Jelly.TYPE_ID type)
    {
        if (ballmat == null)
        {
            // The material is looked up on the child named "Plane" on the first call and then
            // cached, so setColor also works if it runs before Start.
            ballmat = transform.Find("Plane").GetComponent<MeshRenderer>().materials[0];
        }
        Texture tempTex = getColor(type);
        if (tempTex != null)
        {
            ballmat.SetTexture(0, tempTex);
        }
    }
    void Start()
    {
        instance = this;
        switch (m_type)
        {
            case Type.Type1:
                tempscale = 0.15f;
                //迷你彩弹
                break;
            case Type.Type2:
                tempscale = 0.3f;
                //极限超级彩弹
                toShoot();
                break;
        }
        setScale(scale);
        faceTo = 0;
    }

    public void setScale(float scale)
    {
        this.scale = scale;
        transform.localScale = new Vector3(scale, scale, scale);
    }

    SphereCollider collider_sp;


    public void setColliderR(float r)
    {
        if (collider_sp == null)
        {
            collider_sp = GetComponent<SphereCollider>();
        }
        collider_sp.radius = r;
    }

    private float sp = 5f;
    void Update()
    {
        switch (m_type)
        {
            case Type.Type1:
                transform.localPosition += new Vector3(0, 0, sp * Time.deltaTime);
                if (transform.position.x < -3.025f || transform.position.x > 2.9f)
                {
                    // When the ball leaves the x band, its remaining lifeTime is handed to
                    // Gun.instance before the ball is destroyed.
                    Gun.instance.getTrackballHitScale = lifeTime;
                    Destroy(gameObject);
                    // Destroy takes effect at the end of the frame, so this assignment still
                    // reaches the component.
                    faceTo = 2;
                }
                break;
            case Type.Type2:
                Type2Move();
                break;
        }

        if (lifeTime > 0f)
        {
            lifeTime -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    float speed = 5f;
    private Vector3 target;
    bool move = true;
    float distanceToTarget;
    void Type2Move()
    {
        Vector3 targetPos = GameManager.instance.targetpos;
        transform.LookAt(targetPos);
        // The upward tilt is proportional to the fraction of the starting distance that remains.
        // At launch the ratio is 1, giving 65 degrees. Halfway it is 32.5 degrees, and near the
        // end it approaches 0, so the ball points straight at the target.
        float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 65;
        transform.rotation = (transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -65, 65), 0, 0));
        // This distance is measured to the target captured in toShoot, while the heading follows
        // the live targetPos.
        float currentDist = Vector3.Distance(transform.position, target);

        if (currentDist < 0.2f)
        {
            Destroy(gameObject);
            move = false;
        }

        // The ball is also removed once it passes beyond the target's z.
        if (transform.position.z < targetPos.z)
        {
            Destroy(gameObject);
        }
        // The step is capped at the remaining distance so that one frame never carries the ball
        // past the target.
        transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("bound"))
        {
            // Touching a bound records 1 and skips the jelly check.
            faceTo = 1;
            return;
        }
        if (other.gameObject.CompareTag("jelly"))
        {
            Jelly tempjelly = other.gameObject.GetComponent<Jelly>();
            // Only jellies that are not themselves in a shot state count as a front hit (-1).
            if (tempjelly.m_state != Jelly.State.BESHOOT && tempjelly.m_state != Jelly.State.SHOOTMOVE)
            {
                faceTo = -1;
            }

            if (transform.position.z < 3f)
            {
            }
        }
    }

    void toShoot()
    {
        target = GameManager.instance.targetpos;
        move = true;
        distanceToTarget = Vector3.Distance(transform.position, target);
    }
}
