/*
 * Sets the sound's volume every frame from its own level, a distance factor for ambient sounds and
 * the sound preference, and mutes it while Audio is off. It can follow a transform and destroy
 * itself after playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rennotra;

[RequireComponent(typeof(AudioSource))]
public class GameSound : MonoBehaviour {

	public AudioSource source;
	public bool isAmbient;
	public float distanceVolume = 1;
	public bool destroyAfterPlayed = true;
	[Range(0,1)]
	public float volume = 1;
	public Transform attachedToTransform;
	public Vector3 localOffset, offset;

	void Start () {
		if (source == null) {
			source = GetComponent<AudioSource>();
		}
		if (!source) {
			enabled = false;
		}
		if (destroyAfterPlayed) {
			StartCoroutine (DestructionTimer ());
		}
		SetVolume ();
	}

	void Reset () {
		if (source == null) {
			source = GetComponent<AudioSource>();
		}
	}
	
	void Update () {
		SetVolume ();
	}

	public void SetVolume () {
		if (Audio.enabled) {
			if (isAmbient) {
				float distance = Vector3.Distance (Camera.main.transform.position, transform.position);
				// The volume falls off linearly between min and max distance. With min 2, max 12
				// and distance 7 the factor is 1 - 5/10 = 0.5. Clamping holds it at 1 inside min
				// and 0 beyond max.
				distanceVolume = 1 - (distance - source.minDistance) / (source.maxDistance - source.minDistance);
				distanceVolume = Mathf.Clamp01 (distanceVolume);
			}
			source.volume = volume * distanceVolume * Prefs.soundVolume;
		} else {
			source.volume = 0;
		}
	}

	void LateUpdate () {
		if (attachedToTransform != null) {
			// localOffset turns with the target's rotation, while offset is added in world space.
			transform.position = attachedToTransform.position + attachedToTransform.rotation * localOffset + offset;
		}
	}

	IEnumerator DestructionTimer () {
		float t = 0;
		// Clearing the clip ends the loop and destroys the object, which also removes looping
		// sounds.
		while (source.clip) {
			if (!source.loop && destroyAfterPlayed) {
				// Unscaled time keeps a timeScale pause from delaying destruction.
				t += Time.unscaledDeltaTime;
				if (t > source.clip.length) {
					break;
				}
			}
			yield return new WaitForEndOfFrame ();
		}
		Destroy (gameObject);
	}
}
