/*
 * Sets this camera's orthographic size once, in Awake, when the screen is narrower than the 720 by
 * 1280 design ratio; wider screens keep the size already set.
 */
using UnityEngine;

[AddComponentMenu("MyGame/ScreenAdaptation/UICameraAdjustor")]
public class UICameraAdjustor : MonoBehaviour
{

		private float device_width;
		private float device_height;

		private float standard_width = 720;
		private float standard_height = 1280;

		void Awake ()
		{
			device_width = Screen.width;
			device_height = Screen.height;

			SetCameraSize ();
		}

		private void SetCameraSize ()
		{
				float tmp = 0;//摄相机高度
		float tmp_aspect_ratio = standard_width/standard_height;//设计分辨率
		float device_aspect_ratio = device_width/device_height;//设备分辨率
		
		if(device_aspect_ratio<tmp_aspect_ratio){//当设备分辨率小于设计分辨率时
			// For example, a 1080 by 2400 screen gives 0.45, so the size becomes 0.5625 / 0.45 =
			// 1.25.
			tmp=tmp_aspect_ratio/device_aspect_ratio;
			camera.orthographicSize=tmp;
		}
		
}
}
