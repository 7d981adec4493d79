/*
 * Sets up a Rigidbody on Awake and turns collisions into feedback. For each contact it looks for
 * the first CollisionFeedback set whose impact range fits the relative speed. It then plays a
 * random sound from that set, spawns a random effect and triggers a vibration. Once a set matches,
 * the remaining contacts are skipped, so one collision gives at most one round of feedback.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ExtendedRigidbody : MonoBehaviour
{
	public bool sleeping;
	public float maxAngularVelocity = 60;
	public CollisionFeedback[] collisionSets;
	internal Rigidbody body;
	internal Collider coll;
	void Awake()
	{
		body = GetComponent<Rigidbody>();
		coll = GetComponent<Collider>();
		if (body != null)
		{
			body.maxAngularVelocity = maxAngularVelocity;
			// With sleeping set, the body starts asleep.
			if (sleeping)
			{
				body.Sleep();
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		bool hasHit = false;
		foreach (ContactPoint contact in collision.contacts)
		{
			if (hasHit) break;
			foreach (CollisionFeedback set in collisionSets)
			{
				// Impact is the magnitude of the relative velocity, so it is the same for every
				// set and every contact.
				float impact = collision.relativeVelocity.magnitude;
				bool correctImpact = ImpactForceWithinRange(set, impact);
				if (correctImpact)
				{
					if (set.sounds.Length > 0)
					{
						GameSound newSound = Audio.PlayClipAt(set.sounds[UnityEngine.Random.Range(0, set.sounds.Length)], contact.point, 1, 1, true);
						
						if (newSound != null)
						{
							// Volume scales linearly with impact: a speed of 3 with a set volume
							// of 0.5 gives 1.5.
							newSound.volume = impact * set.volume;
							// Pitch is 1 plus a uniform offset in [-randomPitch, randomPitch]; for
							// example, a randomPitch of 0.2 gives 0.8 to 1.2.
							newSound.source.pitch = 1 + (-1 + UnityEngine.Random.value * 2) * set.randomPitch;
							newSound.source.minDistance = 4;
						}
					}
					if (set.effectPrefabs.Length > 0)
					{
						// Effects spawn unparented at the contact point with identity rotation,
						// unless they are then aligned to the surface.
						GameEffect effect = Instantiate(set.effectPrefabs[UnityEngine.Random.Range(0, set.effectPrefabs.Length)], contact.point, Quaternion.identity);
						if (set.alignEffectToSurface)
						{
							// gets "flat" forward vector
							Vector3 dir = (effect.transform.forward - Vector3.Dot(effect.transform.forward, contact.normal) * contact.normal);
							// because some normals will be zero'd out when we get hit with oblique angle
							if (dir.magnitude > 0.02f) effect.transform.rotation = Quaternion.LookRotation(dir, contact.normal);
						}
					}
					// None, or any value without a case, gives no vibration.
					if (set.vibrationType != ImpactVibration.None)
					{
						switch (set.vibrationType)
						{
							case ImpactVibration.Small: Vibration.Impact(IosTapticFeedback.ImpactFeedback.Light); break;
							case ImpactVibration.Medium: Vibration.Impact(IosTapticFeedback.ImpactFeedback.Medium); break;
							case ImpactVibration.Large: Vibration.Impact(IosTapticFeedback.ImpactFeedback.Heavy); break;
						}
					}
					hasHit = true;
					break;
				}
			}
		}
	}

	private bool ImpactForceWithinRange(CollisionFeedback feedback, float force)
	{
		// If both limits are zero or below, the set accepts any impact. Otherwise the range is
		// exclusive at both ends: with the defaults 0 and 5, speeds of exactly 0 or 5 don't match.
		return (feedback.minImpact <= 0 && feedback.maxImpact <= 0) ||
			(force > feedback.minImpact && force < feedback.maxImpact);
	}

	/// <summary>
	/// Sets are tested in array order, so when ranges overlap the earlier set wins.
	/// </summary>
	[System.Serializable]
	public class CollisionFeedback
	{
		public string Name;
		[Header("Impact range")]
		public float minImpact = 0;
		public float maxImpact = 5;
		[Header("Audio")]
		public AudioClip[] sounds;
		[Range(0, 3)]
		public float randomPitch;
		public float volume = 1;
		[Header("Effects")]
		public GameEffect[] effectPrefabs;
		public bool alignEffectToSurface;
		[Header("Vibration")]
		public ImpactVibration vibrationType;
	}

	public enum ImpactVibration { None, Small, Medium, Large }
}
