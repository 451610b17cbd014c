/*
 * Each frame, projects two world markers through the source camera and sets this camera's
 * normalized viewport rect and orthographic size to the screen region between them.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 min = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 max = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// The rect starts at the bottom-right marker's screen y because screen y grows upward;
			// its height is the top-left y minus that value.
			Rect rect = new Rect(min.x / Screen.width, max.y / Screen.height, (max.x - min.x) / Screen.width, (min.y - max.y) / Screen.height);
			float val = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != val) mCam.orthographicSize = val;
		}
	}
}
