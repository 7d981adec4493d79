// Stand-in for InfiniScrollRect, the shop's looping carousel: its elements are its active children, laid out in a row that wraps around, the one nearest the centre being the closest; a finger drags the row.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniScrollRect : MonoBehaviour {
	public class ListElement {
		public readonly GameObject gameObject;

		internal ListElement (GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	// Whether the player may scroll it.
	public bool interactable = true;
	// How fast the row is moving (local units a second); it slows down, then settles on the closest element.
	public float scrollSpeed;
	public readonly List<ListElement> listElements = new List<ListElement> ();

	// The element index at the centre; fractional while moving.
	[NonSerialized]
	float position;

	[field: NonSerialized]
	public ListElement closestElement { get; private set; }

	// Each element is one slot wide: the first element's width.
	float Spacing => listElements.Count > 0 && listElements[0].gameObject.transform is RectTransform rect ? rect.rect.width : 1f;

	// Takes the active children, in order, as the elements.
	public void BuildList () {
		listElements.Clear ();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				listElements.Add (new ListElement (child.gameObject));
		AdjustElements (false);
	}

	// Lays the elements out in a row around the centre, each at its nearest place in the loop, and
	// finds the closest. With settle, the row also eases toward that element.
	public void AdjustElements (bool settle) {
		int count = listElements.Count;
		if (count == 0) {
			closestElement = null;
			return;
		}
		int closest = Mathf.RoundToInt (position);
		if (settle)
			position = Mathf.MoveTowards (position, closest, 5f * Time.unscaledDeltaTime);
		float spacing = Spacing;
		for (int i = 0; i < count; i++) {
			float offset = i - position;
			offset -= count * MathF.Round (offset / count);
			Transform t = listElements[i].gameObject.transform;
			t.localPosition = new Vector3 (offset * spacing, t.localPosition.y, t.localPosition.z);
		}
		closestElement = listElements[(closest % count + count) % count];
	}

	public void JumpToElement (ListElement element) {
		scrollSpeed = 0f;
		position = listElements.IndexOf (element);
		AdjustElements (false);
	}

	// Takes every element out of the carousel.
	public void RemoveAllElements () {
		foreach (ListElement element in listElements)
			element.gameObject.transform.SetParent (null, false);
		listElements.Clear ();
		closestElement = null;
		position = 0f;
	}

	// Where the finger was last frame while it drags the row (it went down on the row).
	[NonSerialized]
	Vector2? dragFrom;

	void Update () {
		// The finger drags the row along; let go, the row settles on the closest element.
		Vector2 touch = Input.mousePosition;
		if (Input.GetMouseButtonDown (0) && interactable && Holds (touch))
			dragFrom = touch;
		if (dragFrom.HasValue && Input.GetMouseButton (0)) {
			position -= (touch.x - dragFrom.Value.x) / Spacing;
			dragFrom = touch;
			scrollSpeed = 0f;
			AdjustElements (false);
			return;
		}
		dragFrom = null;
		if (scrollSpeed != 0f) {
			position -= scrollSpeed * Time.unscaledDeltaTime / Spacing;
			scrollSpeed *= Mathf.Pow (0.135f, Time.unscaledDeltaTime);
			if (Mathf.Abs (scrollSpeed) < 1f)
				scrollSpeed = 0f;
		}
		AdjustElements (scrollSpeed == 0f);
	}

	bool Holds (Vector2 screenPoint) {
		var rect = (RectTransform)transform;
		return RectTransformUtility.ScreenPointToLocalPointInRectangle (rect, screenPoint, null, out Vector2 local) && rect.rect.Contains (local);
	}
}
