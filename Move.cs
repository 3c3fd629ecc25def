using UnityEngine;

/// <summary>
/// Achievement-screen pager. Dragging sideways moves Globe.ListPanel with the finger (one screen
/// width is one page, Globe.list_offset apart); a drag of more than turnDistance of the screen
/// width turns to the next or previous page (0 to Globe.list_count), and once released the panel
/// settles on Globe.list_currentIndex. A press becomes a drag when it travels more than
/// dragDistance pixels; isOnDraging stays true until the next press, so the release that ends a
/// drag is not taken as a tap.
/// </summary>
[AddComponentMenu("MyGame/GameInterface/Move")]
public class Move : MonoBehaviour {
	public static Move instance;
	public float dragDistance = 10f;    //超过此像素算拖动
	public float turnDistance = 0.2f;   //拖动超过屏幕宽度的此比例则翻页
	public float settleTime = 0.2f;     //松开后回到页面的时间
	private bool isDown;
	private bool isDraging;
	private Vector3 downPos;
	private Vector3 lastPos;
	private GameObject panel;
	private float baseX;

	void Awake(){
		instance = this;
	}

	public bool isOnDraging(){
		return isDraging;
	}

	void Update(){
		if(Globe.ListPanel == null){
			return;
		}
		if(panel != Globe.ListPanel){
			panel = Globe.ListPanel;
			baseX = panel.transform.localPosition.x;
		}
		Vector3 m = Input.mousePosition;
		if(Input.GetMouseButtonDown(0)){
			isDown = true;
			isDraging = false;
			downPos = m;
			lastPos = m;
		}
		if(isDown && Input.GetMouseButton(0)){
			if(Mathf.Abs(m.x-downPos.x) > dragDistance){
				isDraging = true;
			}
			if(isDraging){
				panel.transform.localPosition += new Vector3((m.x-lastPos.x)*Globe.list_offset/Screen.width,0,0);
			}
			lastPos = m;
		}
		if(isDown && Input.GetMouseButtonUp(0)){
			isDown = false;
			if(isDraging){
				// Dragging to the left shows the next page.
				float d = (m.x-downPos.x)/Screen.width;
				if(d < -turnDistance && Globe.list_currentIndex < Globe.list_count){
					Globe.list_currentIndex++;
				}else if(d > turnDistance && Globe.list_currentIndex > 0){
					Globe.list_currentIndex--;
				}
			}
		}
		if(!isDown){
			Vector3 v = panel.transform.localPosition;
			v.x = baseX-Globe.list_currentIndex*Globe.list_offset;
			iTween.moveToUpdate(panel,settleTime,v);
		}
	}
}
