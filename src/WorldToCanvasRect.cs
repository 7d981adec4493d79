using UnityEngine;

/// <summary>
/// Keeps its RectTransform over a world point, vectorTarget, on the canvas it sits in.
/// </summary>
public class WorldToCanvasRect : MonoBehaviour
{
	public Vector3 vectorTarget;

	void LateUpdate ()
	{
		Refresh();
	}

	/// <summary>
	/// Works before Awake too: GuiControl calls it on a copy that is still inactive.
	/// </summary>
	public void Refresh ()
	{
		RectTransform rect = GetComponent<RectTransform>();
		RectTransform canvasRect = Rennotra.UI.UI.GetParentCanvas(transform).GetComponent<RectTransform>();
		rect.anchoredPosition = Rennotra.UI.UI.WorldToCanvas(rect, vectorTarget, canvasRect);
	}
}
