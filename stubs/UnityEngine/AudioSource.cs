// Stand-in for UnityEngine's audio: AudioSource, AudioClip (a blank placeholder with a length) and AudioListener; nothing is heard.
using System;

namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		// When Play last started, in real time; a copy does not play.
		[NonSerialized] float playedAt = -1f;

		public void Play () {
			playedAt = Time.realtimeSinceStartup;
		}

		// A clip plays for its length at the source's pitch, or on while it loops; a switched-off
		// source or one on an inactive object is silent.
		public bool isPlaying {
			get {
				if (playedAt < 0f || clip == null || !enabled || !gameObject.activeInHierarchy)
					return false;
				return loop || (Time.realtimeSinceStartup - playedAt) * Mathf.Abs (pitch) < clip.length;
			}
		}
	}

	public sealed class AudioClip : Object {
		public float length { get; private set; }

		AudioClip () {
		}

		// A blank clip of lengthSamples / frequency seconds (the host makes its placeholders so).
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}
}
