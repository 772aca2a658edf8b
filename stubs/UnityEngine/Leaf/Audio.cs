// Stand-in for Unity's AudioSource, AudioClip, AudioListener and AudioRolloffMode (not Unity): no sound, values held.

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioRolloffMode rolloffMode;
		public bool loop;
		public bool playOnAwake = true;
		public float maxDistance = 500;
		public float pitch = 1;
		public float spatialBlend;
		public float volume = 1;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
