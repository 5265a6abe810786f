using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Plays one music clip on two audio sources: when the playing source reaches the loop end,
	/// the other one continues from the loop start.
	/// </summary>
	public class MusicSource
	{
		protected AudioSource source1;

		protected AudioSource source2;

		protected AudioSource playing;

		protected MusicClipSetting clip;

		protected float volume = 0;

		public MusicSource(GameObject gameObject)
		{
			source1 = gameObject.AddComponent<AudioSource>();
			source2 = gameObject.AddComponent<AudioSource>();
			playing = source1;
		}

		public AudioSource Source1
		{
			get { return source1; }
		}

		public AudioSource Source2
		{
			get { return source2; }
		}

		/// <summary>
		/// The music clip that is played, or null.
		/// </summary>
		public MusicClipSetting Clip
		{
			get { return clip; }
		}

		/// <summary>
		/// The play position in seconds.
		/// </summary>
		public float Time
		{
			get { return playing.time; }
			set { playing.time = value; }
		}

		/// <summary>
		/// Sets the play position in samples.
		/// </summary>
		public void SetPCM(int samples)
		{
			playing.timeSamples = samples;
		}

		/// <summary>
		/// Plays the music clip from the time in seconds at the volume.
		/// </summary>
		public void Play(MusicClipSetting clip, float time, float volume)
		{
			Stop();
			this.clip = clip;
			playing = source1;
			source1.clip = clip.clip;
			source2.clip = clip.clip;
			SetVolume(volume);
			source1.time = time;
			source1.Play();
		}

		/// <summary>
		/// Stops both audio sources.
		/// </summary>
		public void Stop()
		{
			source1.Stop();
			source2.Stop();
			clip = null;
		}

		/// <summary>
		/// Sets the volume of both audio sources.
		/// </summary>
		public void SetVolume(float volume)
		{
			this.volume = volume;
			source1.volume = volume;
			source2.volume = volume;
		}

		/// <summary>
		/// Sets the output mixer group of both audio sources.
		/// </summary>
		public void SetOutput(UnityEngine.Audio.AudioMixerGroup group)
		{
			source1.outputAudioMixerGroup = group;
			source2.outputAudioMixerGroup = group;
		}

		/// <summary>
		/// Continues a looping clip from the loop start on the other source once the playing
		/// source reached the loop end.
		/// </summary>
		public void Tick()
		{
			if(clip != null && clip.loop && playing.clip != null)
			{
				float loopEnd = clip.loopEnd > 0 ? clip.loopEnd : playing.clip.length;
				if(loopEnd > clip.loopStart && playing.time >= loopEnd)
				{
					AudioSource next = playing == source1 ? source2 : source1;
					next.time = clip.loopStart;
					next.Play();
					playing.Stop();
					playing = next;
				}
			}
		}
	}
}
