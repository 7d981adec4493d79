/*
 * Each time a camera is about to render the object, this picks a mesh from meshes by distance,
 * with index 0 the closest, and puts it on the MeshFilter. Beyond the visibility range it clears
 * the mesh if hideInDistance is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
public class TinyLod : MonoBehaviour {
	public static float maxDistance = 400f;
	public static float visibilityDistance = 500f;

	[Reorderable]
	public Mesh[] meshes;

	public float distanceMultiplier = 1f;

	public bool hideInDistance = true;

	private MeshFilter filter;
	
	void OnEnable()
	{
		GetMeshFilter();
	}

	void OnValidate()
	{
		GetMeshFilter();
	}

	void OnWillRenderObject()
	{
		if(meshes == null || Camera.current == null)
		{
			return;
		}

		var meshCount = meshes.Length;

		if(filter && meshCount > 0)
		{
			var distance = Vector3.Distance(transform.position, Camera.current.transform.position);

			if(distance < visibilityDistance * distanceMultiplier)
			{
				// Example: range 400 and three meshes. At distance 150, 0.375 * 3 = 1.125, which
				// gives index 1; at 400 or more the index clamps to 2.
				var meshIndex = Mathf.Clamp(Mathf.FloorToInt(Mathf.InverseLerp(0, maxDistance * distanceMultiplier, distance) * meshCount), 0, meshCount - 1);

				filter.sharedMesh = meshes[meshIndex];
			}
			else if(hideInDistance)
			{
				filter.sharedMesh = null;
			}
		}
	}

	private void GetMeshFilter()
	{
		if(!filter)
		{
			filter = GetComponent<MeshFilter>();

			// An empty or null list is seeded with the mesh already on the filter, so there is
			// always one entry.
			if(meshes == null || (meshes != null && meshes.Length == 0))
			{
				meshes = new Mesh[]{filter.sharedMesh};
			}
		}
	}
}
