/*
 * Keeps a LineRenderer's vertices on a list of Transforms, copying their world positions just
 * before each render, in edit mode as well as play mode.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class DynamicLine : MonoBehaviour
{
	internal LineRenderer line;
	[Reorderable]public Transform[] points;

	private void Awake()
	{
		if (!line) line = GetComponent<LineRenderer>();
	}

	void OnWillRenderObject()
	{
		// With fewer than two points the line is left unchanged; otherwise the vertex count is
		// matched to the array first.
		if (points != null && points.Length > 1)
		{
			if (line.positionCount != points.Length)
				line.positionCount = points.Length;
			UpdatePoints();
		}
	}

	void UpdatePoints()
	{
		if (line.positionCount != points.Length || !line)
			return;
		int count = line.positionCount;
		Vector3[] positions = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			// A null entry leaves that vertex at the zero vector.
			if (points[i] != null)
				positions[i] = points[i].position;
		}
		line.SetPositions(positions);
	}

	void OnValidate()
	{
		if (!line) line = GetComponent<LineRenderer>();
	}
}
