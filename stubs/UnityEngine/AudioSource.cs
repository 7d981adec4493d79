// Stand-in for UnityEngine's audio: AudioSource, AudioClip (a blank placeholder with a length) and AudioListener; nothing is heard.

namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		public void Play () {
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
