/*
 * Returns the object that a pointer's last raycast hit, or null without event data; the
 * parameterless overload uses the left mouse pointer.
 */
using UnityEngine.EventSystems;
using UnityEngine;


[System.Serializable]
public class StandaloneInputModuleV2 : StandaloneInputModule
{
	public GameObject GameObjectUnderPointer (int pointerId)
	{
		var lastPointerEventData = GetLastPointerEventData(pointerId);
		if (lastPointerEventData != null)
		{
			return lastPointerEventData.pointerCurrentRaycast.gameObject;
		}
		return null;
	}

	public GameObject GameObjectUnderPointer ()
	{
		return GameObjectUnderPointer(kMouseLeftId);
	}
}
