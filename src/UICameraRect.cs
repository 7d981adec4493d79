/*
 * Each LateUpdate, in edit mode too, fits the camera's pixel rectangle to this RectTransform's
 * area, scaling canvas units to pixels by the canvas scaleFactor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UICameraRect : MonoBehaviour {

	public Camera _camera;

	Canvas canvas = null;

	void LateUpdate()
	{
		if(_camera && transform is RectTransform && transform.parent != null || transform.parent is RectTransform)
		{
			if(!canvas)
			{
				canvas = GetComponentInParent<Canvas>();
			}


			if(canvas && _camera != null && _camera.gameObject.activeInHierarchy)
			{
				float s = canvas.scaleFactor;

				RectTransform t = (RectTransform) transform;
				RectTransform c = (RectTransform) canvas.transform;

				float x = t.anchoredPosition.x * s;
				float y = t.anchoredPosition.y * s;

				Vector2 size = new Vector2(t.sizeDelta.x * s, t.sizeDelta.y * s);

				// Treats the pivot as centred and measures from anchorMin: a 1000x600 canvas at
				// scale 1, anchorMin 0.5, position 0 and size 200x100 give the corner (400, 250).
				Vector2 pos = new Vector2(x - size.x * 0.5f + c.sizeDelta.x * t.anchorMin.x * s, y - size.y * 0.5f + c.sizeDelta.y * t.anchorMin.y * s);

				_camera.pixelRect = new Rect(pos, size);
			}
		}
	}
}
