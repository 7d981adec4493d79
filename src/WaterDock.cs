/*
 * Destroys its object once the game camera's z exceeds the object's z by more than 5.
 */
using UnityEngine;

public class WaterDock : MonoBehaviour
{
    void LateUpdate()
    {
        if (transform.position.z + 5 < The.gameCamera.transform.position.z)
        {
            Destroy(gameObject);
        }
    }
}
