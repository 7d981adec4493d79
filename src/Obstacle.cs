/*
 * Spawns an obstacle's visual from a prefab under this transform and swaps in a mesh and material
 * from the current level. The mesh is chosen by the spawned object's name. During play, it
 * registers a non-kinematic rigidbody with the parent track's end points. Awake does all the work.
 * GetMesh matches lowercase name fragments in a fixed order, so the first fragment that matches
 * decides the mesh, and no match keeps the prefab's own mesh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Obstacle : MonoBehaviour
{
	public enum pushDir
	{
		left,
		right,
		defaultDir
	}

	[HideInInspector]
	public float pushForce = 50f;

	public GameObject obstacleObject;

	public pushDir dir = pushDir.defaultDir;

	private GameObject createdObject;

	private Rigidbody body;

	private TrackScript parentTrack;

	private void Awake()
	{
		// Children are destroyed back to front because each removal shifts the indices of later
		// children, so a forward loop would skip some.
		for (int i = base.transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(base.transform.GetChild(i).gameObject);
		}
		if (createdObject == null)
		{
			createdObject = Object.Instantiate(obstacleObject, base.transform);
			createdObject.transform.localPosition = Vector3.zero;
			Animator animator = createdObject.GetComponent<Animator>();
			if (animator)
			{
				// Starting the Bob clip at a random normalized time keeps neighbouring obstacles
				// from bobbing in step.
				animator.Play("Bob", 0, Random.value);
			}
			try
			{
				Mesh mesh = GetMesh();
				if (mesh != null)
				{
					createdObject.GetComponentInChildren<MeshFilter>().mesh = mesh;
				}
				createdObject.GetComponentInChildren<MeshRenderer>().material = The.generateTrack.currentlevel.obstacleMaterial;
			}
			catch
			{
				Debug.Log("Counldnt find obstacle object");
			}
		}
		if (Application.isPlaying)
		{
			body = GetComponentInChildren<Rigidbody>();
			// A kinematic body is dropped here, so only physics-driven bodies are added as track
			// end points.
			if (body && body.isKinematic)
			{
				body = null;
			}
			if (body)
			{
				parentTrack = base.transform.GetComponentInParent<TrackScript>();
				if (parentTrack)
				{
					parentTrack.endPoints.Add(body.transform);
				}
			}
		}
	}

	private Mesh GetMesh()
	{
		try
		{
			if (createdObject.name.ToLower().Contains("big bouy 2"))
			{
				return The.generateTrack.currentlevel.barrel;
			}
			if (createdObject.name.ToLower().Contains("big buoy 1"))
			{
				return The.generateTrack.currentlevel.bigBouy;
			}
			if (createdObject.name.ToLower().Contains("candy buoy"))
			{
				return The.generateTrack.currentlevel.pole;
			}
			if (createdObject.name.ToLower().Contains("net trap"))
			{
				return The.generateTrack.currentlevel.net;
			}
			if (createdObject.name.ToLower().Contains("small bouy 1"))
			{
				return The.generateTrack.currentlevel.smallTriangleBouy;
			}
			if (createdObject.name.ToLower().Contains("small bouy 2"))
			{
				return The.generateTrack.currentlevel.smallRoundBouy;
			}
			return null;
		}
		catch
		{
			return null;
		}
	}

	private void Update()
	{
	}
}
