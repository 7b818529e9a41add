// Stand-in for the Unity engine (audio, animation, particles, lights): components that only keep
// their values; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = clip != null;

		public void Stop() => isPlaying = false;

		/// <summary>
		/// Does nothing in this stub and leaves isPlaying unchanged, while Unity plays the clip
		/// once at the given volume scale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class Animator : Behaviour
	{
		[System.NonSerialized] Dictionary<string, object> parameters;

		Dictionary<string, object> Parameters => parameters ??= new Dictionary<string, object>();

		public void SetTrigger(string name) => Parameters[name] = true;
		public void SetBool(string name, bool value) => Parameters[name] = value;
		public void SetFloat(string name, float value) => Parameters[name] = value;
		public void SetInteger(string name, int value) => Parameters[name] = value;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}
}
