/*
 * Animates a UISprite by setting its name to frameName followed by a frame index from 0 to len-1.
 * The frame advances once every m_delay+1 fixed steps, and the animation either wraps around or
 * stops on the last frame.
 */
using UnityEngine;

[AddComponentMenu("MyGame/NGUI_FrameAnimation")]
public class NGUI_FrameAnimation : MonoBehaviour
{
    public int len;
    public bool isLoop;
    public int m_delay;

    [HideInInspector]
    public bool play = true;

    UISprite sprite;
    public string frameName;
	int frame,delay;

    void Start()
    {
        sprite = GetComponent<UISprite>();
        play = true;
	}

	void FixedUpdate() {
        if (!play)
        {
            return;
        }
		if (delay>0) {
			delay--;
			return;
		} else {
			delay = m_delay;
			if (isLoop) {
				frame++;
				// With len 4, the frame runs 1, 2, 3, 0 and then repeats.
				frame %= len;
			} else {
				if (frame<len-1) {
					frame++;
				}	
			}
		}
        sprite.spriteName = frameName + frame;
	}

    public bool isFrameOver()
    {
        // Becomes true once the last index is reached. reset sets the frame back to 0 but keeps
        // the current delay count.
        return frame == (len - 1);
    }

    public void reset()
    {
        frame = 0;
    }

    void Update()
    {
	}
}
