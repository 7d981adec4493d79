/*
 * Destroys its GameObject once the summed scaled or unscaled frame time passes time seconds.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	public float time = 1;
	public bool useUnscaledTime;
	float t;
	void Update()
	{
		float delta = Time.deltaTime;
		if (useUnscaledTime) delta = Time.unscaledDeltaTime;
		t += delta;
		if (t > time)
			Destroy(gameObject);
	}
}
