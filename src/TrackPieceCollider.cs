/*
 * Lets a collider find its track piece; editor Reset fills owner upward.
 */
using UnityEngine;

public class TrackPieceCollider : MonoBehaviour {

	public TrackScript owner;

	void Reset()
	{
		owner = GetComponentInParent<TrackScript>();
	}
}
