/*
 * In the scene view, draws a yellow sphere of radius 0.25 at each direct child's position.
 */
using UnityEngine;
using Rennotra.Math;

public class CoinSpawner : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        foreach (Transform t in transform)
        {
            Gizmos.DrawSphere(t.position, 0.25f);
        }
    }
}
