/*
 * Tells game input whether the pointer currently sits over any UI element that the current
 * EventSystem's raycasters can hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class TouchControls : MonoBehaviour {

	// Do not count taps that are over the pause/shop/leaderboard buttons
	public static bool IsPointerBlocked()
	{
		var eventData = new PointerEventData(EventSystem.current);
		eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> raycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, raycastResults);
		// Any hit blocks, whatever element it is.
		return raycastResults.Count > 0;
	}
}
