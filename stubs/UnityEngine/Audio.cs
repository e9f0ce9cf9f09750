// Stand-in for the Unity engine: audio sources, clips and mixers (state only, nothing is played).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object { public float length { get; set; } = 1f; }

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void UnPause() => playing = clip != null;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
		/// <summary>
		/// Any name is stored and true is always returned, whereas Unity returns false for a
		/// parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
	}
	public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
}
