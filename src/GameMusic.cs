/*
 * Sets the music source's volume every frame to its own level times a fade factor times the music
 * preference. Fade coroutines lerp the fade factor, and a fade to zero destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rennotra;

public class GameMusic : MonoBehaviour {

	internal AudioSource source;

	public static GameMusic current;
	internal float volume = 1;

	void Start () {
		SetVolume(volume);
		current = this;
	}

	public void SetVolume (float amount) {
		volume = amount;
	}

	private float fade = 1;

	void Update () {
		source.volume = volume * fade * Prefs.musicVolume;
	}

	public void StartFade (float duration) {
		// Snaps the music to silence before ramping it up to full volume.
		fade = 0;
		StartCoroutine (Fade(1, duration));
	}

	public void FadeIn (float duration) {
		StartCoroutine (Fade(1, duration));
	}

	public void FadeOut (float duration) {
		StartCoroutine (Fade(0, duration));
	}

	public void Stop() {
		Destroy (gameObject);
	}

	IEnumerator Fade (float goal, float duration) {
		float t = 0, origFade = fade;
		while (t < 1) {
			t += Time.deltaTime/duration;
			fade = Mathf.Lerp (origFade, goal, t);
			if (t < 1) {
				yield return new WaitForEndOfFrame ();
			}
		}
		if (goal == 0) {
			Destroy (gameObject);
		}
	}
}
