/*
 * Plays the pre-game countdown. toStart zeroes and activates the 3, 2, 1, frame and go sprites and
 * plays the ready clip, then Update walks st from 0 to 5. States 0 to 2 and state 4 pop one sprite
 * each through scaleGameObject, state 3 slides the frame across and plays the go clip, and isOver
 * turns true at 5. The scale and delay fields are shared by every pop and are reset by
 * scaleGameObject whenever one finishes, so the pops must run one after another.
 */
using UnityEngine;

/// <summary>
/// 游戏开始动画
/// </summary>
[AddComponentMenu("MyGame/GameUi/GameBegin")]
public class GameBegin : MonoBehaviour {

    public static GameBegin instance;
    //预备
    private GameObject three;
    //预备
    private GameObject two;
    //预备
    private GameObject one;
    //背景框
    private GameObject back;
    //go
    private GameObject go;
    // Idle (no state) until toStart begins the countdown.
    private int st = -1;
    //比例
    private float scale;
    //对时顿
    private float delay;

    private AudioSource m_audio;
    public AudioClip a_ready;
    public AudioClip a_go;
	void Start () {
        instance = this;
        // These are full hierarchy paths: if any sprite under the UI root is renamed or moved,
        // Find returns null and the SetActive calls below throw.
        this.three = GameObject.Find("UI Root (2D)/Camera/Anchor/gamebegin/Sprite (倒计时3)");
        this.two = GameObject.Find("UI Root (2D)/Camera/Anchor/gamebegin/Sprite (倒计时2)");
        this.one = GameObject.Find("UI Root (2D)/Camera/Anchor/gamebegin/Sprite (倒计时1)");
        this.back = GameObject.Find("UI Root (2D)/Camera/Anchor/gamebegin/Sprite (倒计时背景框)");
        this.go = GameObject.Find("UI Root (2D)/Camera/Anchor/gamebegin/Sprite (倒计时go)");
        this.m_audio = GameObject.Find("UI Root (2D)/Camera/Anchor/gamebegin").audio;
        this.three.SetActive(false);
        this.two.SetActive(false);
        this.one.SetActive(false);
        this.back.SetActive(false);
        this.go.SetActive(false);
	}

    /// <summary>
    /// 立即开始动画表现
    /// </summary>
    public void toStart()
    {
        this.scale = 5f;
        this.delay = 1f;
        this.st = 0;
        ///全初始化为0
        this.three.transform.localScale = new Vector3(0f, 0f, 0f);
        this.two.transform.localScale = new Vector3(0f, 0f, 0f);
        this.one.transform.localScale = new Vector3(0f, 0f, 0f);
        this.back.transform.localPosition = new Vector3(-360f, 0f, 0f);
        this.go.transform.localScale = new Vector3(0f, 0f, 0f);

        this.m_audio.PlayOneShot(this.a_ready);
        this.three.SetActive(true);
        this.two.SetActive(true);
        this.one.SetActive(true);
        this.back.SetActive(true);
        this.go.SetActive(true);
    }

    public bool isOver()
    {
        return this.st == 5;
    }
    /// <summary>
    /// 缩放一个物体
    /// </summary>
    /// <param name="g"></param>
    /// <returns></returns>
    bool scaleGameObject(GameObject g , float w , float h)
    {
        // scale runs from 5 down to 1 at 10 per second, about 0.4 s. MoveTowards returns exactly 1
        // once the target is within one step, so the equality test is reached. delay then drains
        // from 1 at 3 per second, about 0.33 s of hold, before the sprite is hidden and both
        // fields are reset for the next pop.
        this.scale = Mathf.MoveTowards(this.scale, 1f, 10f * Time.deltaTime);
        // w and h are the sprite's final size, so at scale 1 the 3 ends at 116 by 167; z stays 0.
        g.transform.localScale = new Vector3(this.scale*w, this.scale*h, 0f);
        if (this.scale == 1f)
        {
            this.delay -= 3f * Time.deltaTime;
            if (this.delay < 0)
            {
                this.delay = 1;
                g.SetActive(false);
                this.scale = 5f;
                return true;
            }
        }
        return false;
    }

	void Update () {
        switch (this.st)
        {
            case 0:
                ///显示3
                if (this.scaleGameObject(this.three, 116f, 167f))
                {
                    this.st = 1;
                }
                break;
            case 1:
                ///显示2
                if (this.scaleGameObject(this.two, 117f, 165f))
                {
                    this.st = 2;
                }
                break;
            case 2:
                ///显示1
                if (this.scaleGameObject(this.one, 106f, 166f))
                {
                    this.st = 3;
                }
                break;
            case 3:
                ///显示背景框
                Vector3 vn = this.back.transform.localPosition;
                // The frame moves from -360 to 360, which is 720 units at 4000 per second, about
                // 0.18 s. MoveTowards lands exactly on 360, so the equality test ends the slide.
                vn.x = Mathf.MoveTowards(vn.x, 360f, 4000f * Time.deltaTime);
                this.back.transform.localPosition = vn;
                if (vn.x == 360f)
                {
                    this.m_audio.PlayOneShot(this.a_go);
                    this.st = 4;
                }
                break;
            case 4:
                ///显示go
                if (this.scaleGameObject(this.go, 288f, 180f))
                {
                    this.st = 5;
                    this.back.SetActive(false);
                }
                break;
        }
	}
}
