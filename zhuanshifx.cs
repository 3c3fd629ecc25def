using UnityEngine;

public class zhuanshifx : MonoBehaviour
{
    Animator ani;
    // Use this for initialization
    void Start()
    {
        ani = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        // Waiting out transitions keeps the effect from vanishing mid-blend.
        if (info.nameHash == Animator.StringToHash("Base Layer.start") && !ani.IsInTransition(0))
        {
            // normalizedTime reaches 1 after one full play of the start clip.
            if (info.normalizedTime >= 1.0f)
            {
                Destroy(gameObject);
            }
        }

    }
}
