/*
 * Destroys a track segment once the camera passes its endPoint, and raises the segment's details
 * from below as the camera closes in on startPoint.
 */
using UnityEngine;

public class TrackSegment : MonoBehaviour {

	public Transform startPoint;
	public Transform endPoint;
	public Transform detailHolder;
	public float detailMinHeight = -7;

	public float farDistance = 180;
	public float nearDistance = 110;

	bool detailsRisen = false;

	void LateUpdate() {
		if (endPoint && endPoint.position.z < The.gameCamera.transform.position.z) {
			Destroy (gameObject);
		}

		if (startPoint && detailHolder && !detailsRisen) {
			float f = startPoint.position.z - farDistance;
			float n = startPoint.position.z - nearDistance;
			float c = The.gameCamera.transform.position.z;
			if (f < c) {
				// t is 1 at farDistance before startPoint and 0 at nearDistance: with startPoint
				// at 300, a camera at 155 gives 0.5. At 0 the details stay up and their renderers
				// turn static.
				float t = Mathf.InverseLerp(n, f, c);
				float offset = The.generateTrack.objectAppearCurve.Evaluate(t) * detailMinHeight;
				detailHolder.localPosition = new Vector3 (0, 0, offset);

				detailHolder.gameObject.SetActive(true);
				if (t <= 0) {
					detailsRisen = true;
					foreach (MeshRenderer r in transform.GetComponentsInChildren<MeshRenderer>()) {
						r.gameObject.isStatic = true;
					}
				}
			}
			else {
				detailHolder.gameObject.SetActive (false);
			}
		}
	}
}
