using UnityEngine;

/// <summary>
/// Plays clips as one-shot GameSounds: each gets its own object with an AudioSource, which
/// GameSound destroys once the clip has played. Nothing plays while the sound is switched off in
/// the options.
/// </summary>
public static class Audio {

	public static bool enabled = true;

	public static void PlayClip (AudioClip clip, float volume = 1) {
		PlayClipAt(clip, Vector3.zero, volume);
	}

	/// <summary>
	/// Plays one of the clips, picked at random.
	/// </summary>
	public static void PlayClip (AudioClip[] clips) {
		PlayClip(clips[Random.Range(0, clips.Length)]);
	}

	public static GameSound PlayClipAt (AudioClip[] clips, Vector3 position) {
		return PlayClipAt(clips[Random.Range(0, clips.Length)], position);
	}

	/// <summary>
	/// Spawns the sound at position and returns it, or null while sound is off. An ambient sound
	/// fades out with its distance from the camera, between the source's min and max distance.
	/// </summary>
	public static GameSound PlayClipAt (AudioClip clip, Vector3 position, float volume = 1, float pitch = 1, bool isAmbient = false) {
		if (!enabled)
			return null;

		GameObject go = new GameObject("Sound");
		go.transform.position = position;

		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.pitch = pitch;

		GameSound sound = go.AddComponent<GameSound>();
		sound.source = source;
		sound.volume = volume;
		sound.isAmbient = isAmbient;
		// Volume is set before the first frame, so the clip never starts at full volume.
		sound.SetVolume();

		source.Play();
		return sound;
	}
}
