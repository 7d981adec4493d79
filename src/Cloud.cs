/*
 * Places a cloud mesh on the horizon. The mesh is chosen at random in Awake, its height is
 * recomputed every frame, and the cloud is destroyed once it falls behind the camera.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public MeshFilter filter;
    public Mesh[] randomMeshes;

    void Awake()
    {
        SetHeight();

        // A missing or empty mesh list keeps the mesh that was already assigned.
        if (randomMeshes != null && randomMeshes.Length > 0)
            filter.sharedMesh = randomMeshes[Random.Range(0, randomMeshes.Length)];
    }

    void LateUpdate()
    {
        SetHeight();

        if (transform.position.z < The.gameCamera.transform.position.z)
            Destroy(gameObject);
    }

    void SetHeight()
    {
        filter.transform.localPosition = The.generateTrack.GetHorizonAppearPosition(transform.position, -300, 100, 2000);
    }
}
