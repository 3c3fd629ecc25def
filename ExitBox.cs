/*
 * Exit confirmation box whose yes and no buttons both start the leave animation, after which
 * Update hides the object. Yes also calls pay with "exit" before leaving. The box stays inactive
 * until toShow opens it.
 */
using UnityEngine;

[AddComponentMenu("MyGame/GameUi/ExitBox")]
public class ExitBox : MonoBehaviour {
    public static ExitBox instance;

    private GameObject yesb;
    private GameObject nob;

    private UniversalScale us_exitbox;

	void Awake () {
        instance = this;
    }

    void Start() {
        yesb = this.transform.Find("yesb").gameObject;
        UIEventListener.Get(yesb).onClick = click_yesb;
        nob = this.transform.Find("nob").gameObject;
        UIEventListener.Get(nob).onClick = click_nob;
        this.gameObject.SetActive(false);
    }

    private void click_yesb(GameObject g) {
        ScriptForEgame.Instance.pay("exit", string.Empty, string.Empty);
        us_exitbox.toLeave();
    }

    private void click_nob(GameObject g) {
        us_exitbox.toLeave();
    }


    public void toShow() {
        this.gameObject.SetActive(true);
        // A new UniversalScale is built on every opening so the scale animation restarts from its
        // beginning.
        us_exitbox = new UniversalScale(transform,1.2f,0, 1, 1, 5);
    }

    public bool isShow() {
        return this.gameObject.activeSelf;
    }

    void Update() {
        if (us_exitbox != null) {
            us_exitbox.upDateScale();
            // The object is deactivated only after the leave animation reports it has finished.
            if (us_exitbox.isLeaveOver()) {
                this.gameObject.SetActive(false);
            }
        }
    }
}
