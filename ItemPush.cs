using UnityEngine;

/// <summary>
/// In-level item button (FlameJelly, LightningBeans, MagicGrapes). bePush squashes it to
/// pushScale of its size in pushTime and springs it back in the same time.
/// </summary>
[AddComponentMenu("MyGame/ItemPush")]
public class ItemPush : MonoBehaviour {
	public float pushScale = 0.8f;  //按下时的缩放
	public float pushTime = 0.1f;   //按下、弹回各用的时间
	private Vector3 lastScale;

	void Awake(){
		lastScale = transform.localScale;
	}

	public void bePush(){
		iTween.scaleTo(gameObject,pushTime,0,lastScale*pushScale);
		iTween.scaleTo(gameObject,pushTime,pushTime,lastScale);
	}
}
