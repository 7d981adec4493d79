/*
 * Base behaviour for spawned effects. With AfterTime it counts frame time since the last enable or
 * Kill and calls Kill after lifetime seconds. Kill either destroys the object or deactivates it,
 * as destroyMethod chooses. It also sets start colors on the listed particle systems.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour
{
	public DestroyType destroy;
	public DestroyMethod destroyMethod;
	public bool useUnscaledTime;
	public float lifetime =1;
	private float time;
	[Header("References")]
	public Renderer[] renderers;
	[Header("Particles")]
	public ParticleSystem[] particleSystems;
	public Transform floor;

	private void OnEnable()
	{
		// Kill also resets the timer, so a disabled effect that is enabled again runs its full
		// lifetime.
		time = 0;
	}

	public virtual void Update()
	{
		if (destroy == DestroyType.AfterTime)
		{
			float delta = Time.deltaTime;
			if (useUnscaledTime) delta = Time.unscaledDeltaTime;
			time += delta;
			// The check uses >=, so a lifetime of zero kills the effect on its first Update.
			if (time >= lifetime) Kill();
		}
	}

	public void SetParticleColor(Color col)
	{
		for (int i = 0; i < particleSystems.Length; i++)
		{
			SetParticleColor(col, i);
		}
	}

	public void SetParticleColor(Color col, int partId)
	{
		particleSystems[partId].startColor = col;
	}

	public void SetParticleColor(ParticleSystem.MinMaxGradient gradient)
	{
		foreach(ParticleSystem part in particleSystems)
		{
			// Only the gradient's color property is read.
			part.startColor = gradient.color;
		}
	}

	public virtual void Kill()
	{
		time = 0;
		switch (destroyMethod)
		{
			case DestroyMethod.Destroy:	Destroy(gameObject); break;
			case DestroyMethod.Disable:	gameObject.SetActive(false); break;
		}
	}

	public enum DestroyType { AfterTime, Manually }
	public enum DestroyMethod { Destroy, Disable }

}
