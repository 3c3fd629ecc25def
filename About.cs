/*
 * Shows an info panel with a scale effect: toShow activates it and starts a fresh UniversalScale,
 * Update advances that effect every frame, the close button asks it to leave, and the panel
 * deactivates itself once isLeaveOver reports the leave is finished.
 */
using UnityEngine;
/// <summary>
/// About界面
/// </summary>
public class About : MonoBehaviour {
    public static About instance;
    private UniversalScale usSet = null;
    private GameObject closeb;
    void Awake()
    {
        instance = this;
    }
	void Start () {
        this.closeb = this.transform.Find("closeb").gameObject;
        UIEventListener.Get(this.closeb).onClick = this.click_closeb;
        this.gameObject.SetActive(false);
	}

    void click_closeb( GameObject g )
    {
        // Only starts the leave effect; the panel is hidden later, in Update, when the effect
        // ends.
        this.usSet.toLeave();
    }

    public bool isShow()
    {
        return this.gameObject.activeSelf;
    }
    public void toShow()
    {
        this.gameObject.SetActive(true);
        this.usSet = new UniversalScale(this.gameObject.transform, 1.2f, 0f, 1f, 1f, 5f);
    }
	void Update () {
        if (this.usSet != null)
        {
            this.usSet.upDateScale();
            if (this.usSet.isLeaveOver())
            {
                this.gameObject.SetActive(false);
            }
        }
	}
}
