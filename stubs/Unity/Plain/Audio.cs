// Part of the stand-in for the Unity engine: audio (sources, clips, listener, filters, mixers); values are held, nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	/// <summary>An audio clip: its sample count and frequency give its length.</summary>
	public sealed class AudioClip : Object
	{
		private int m_Samples;
		private int m_Frequency;
		private int m_Channels;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Channels = channels;
			clip.m_Frequency = frequency;
			return clip;
		}

		public int samples { get { return m_Samples; } }
		public int frequency { get { return m_Frequency; } }
		public int channels { get { return m_Channels; } }

		public float length
		{
			get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0; }
		}
	}

	/// <summary>
	/// An audio source: holds clip, volume, position in the clip and the playing state that Play
	/// sets and Pause and Stop clear. Nothing is heard and the position does not advance.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private float m_Time;
		private bool m_Playing;

		public AudioClip clip;
		public AudioMixerGroup outputAudioMixerGroup;
		public float volume = 1;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		/// <summary>The position in the clip in seconds, kept inside the clip.</summary>
		public float time
		{
			get { return m_Time; }
			set { m_Time = clip != null ? Mathf.Clamp(value, 0, clip.length) : 0; }
		}

		/// <summary>The position in the clip in samples.</summary>
		public int timeSamples
		{
			get { return clip != null ? (int)(m_Time * clip.frequency) : 0; }
			set { time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0; }
		}

		public void Play() { m_Playing = true; }
		public void Pause() { m_Playing = false; }

		public void Stop()
		{
			m_Time = 0;
			m_Playing = false;
		}

		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	#region Filters
	public sealed class AudioChorusFilter : Behaviour
	{
		public float dryMix = 0.5f;
		public float wetMix1 = 0.5f;
		public float wetMix2 = 0.5f;
		public float wetMix3 = 0.5f;
		public float delay = 40;
		public float rate = 0.8f;
		public float depth = 0.03f;
	}

	public sealed class AudioDistortionFilter : Behaviour
	{
		public float distortionLevel = 0.5f;
	}

	public sealed class AudioEchoFilter : Behaviour
	{
		public float delay = 500;
		public float decayRatio = 0.5f;
		public float dryMix = 1;
		public float wetMix = 1;
	}

	public sealed class AudioHighPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
		public float highpassResonanceQ = 1;
	}

	public sealed class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
		public float lowpassResonanceQ = 1;
	}

	public sealed class AudioReverbFilter : Behaviour
	{
		public float dryLevel;
		public float room;
		public float roomHF;
		public float roomLF;
		public float decayTime = 1;
		public float decayHFRatio = 0.5f;
		public float reflectionsLevel = -10000;
		public float reflectionsDelay;
		public float reverbLevel;
		public float reverbDelay = 0.04f;
		public float hfReference = 5000;
		public float lfReference = 250;
		public float diffusion = 100;
		public float density = 100;
	}
	#endregion
}

namespace UnityEngine.Audio
{
	/// <summary>An audio mixer: exposed parameters kept in a dictionary, its snapshots and the snapshot last moved to.</summary>
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> values = new Dictionary<string, float>();
		internal readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();

		public AudioMixerGroup outputAudioMixerGroup;

		/// <summary>The snapshot of the last transition (stand-in: transitions end at once).</summary>
		public AudioMixerSnapshot currentSnapshot { get; internal set; }

		public bool SetFloat(string name, float value)
		{
			this.values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return this.values.TryGetValue(name, out value);
		}

		public bool ClearFloat(string name)
		{
			return this.values.Remove(name);
		}

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			return this.snapshots.Find(s => s.name == name);
		}

		/// <summary>Moves to the snapshot with the highest weight.</summary>
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			AudioMixerSnapshot best = null;
			float bestWeight = float.NegativeInfinity;
			for(int i = 0; i < snapshots.Length && i < weights.Length; i++)
			{
				if(snapshots[i] != null && weights[i] > bestWeight)
				{
					best = snapshots[i];
					bestWeight = weights[i];
				}
			}
			if(best != null)
			{
				this.currentSnapshot = best;
			}
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}

	public class AudioMixerSnapshot : Object
	{
		/// <summary>A snapshot belongs to a mixer, which finds it by name.</summary>
		public AudioMixerSnapshot(AudioMixer mixer, string name)
		{
			this.audioMixer = mixer;
			this.name = name;
			if(mixer != null)
			{
				mixer.snapshots.Add(this);
			}
		}

		public AudioMixer audioMixer { get; private set; }

		public void TransitionTo(float timeToReach)
		{
			if(this.audioMixer != null)
			{
				this.audioMixer.currentSnapshot = this;
			}
		}
	}
}
