using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A sound channel plays sounds on its own audio source. Its volume is combined with the
	/// sound and global volume of the audio handler.
	/// </summary>
	public class SoundChannel
	{
		protected AudioSource source;

		protected float volume = 1;

		protected bool mute = false;

		protected AudioFade fade;

		public SoundChannel(AudioSource source)
		{
			this.source = source;
			UpdateVolume();
		}

		/// <summary>
		/// The audio source the channel plays on.
		/// </summary>
		public AudioSource Source
		{
			get { return source; }
		}

		/// <summary>
		/// Gets or sets the channel's volume (0 to 1). Setting it stops a running fade.
		/// </summary>
		public float Volume
		{
			get { return volume; }
			set
			{
				fade = null;
				volume = value;
				UpdateVolume();
			}
		}

		/// <summary>
		/// Gets or sets if the channel is muted; the volume is kept.
		/// </summary>
		public bool Mute
		{
			get { return mute; }
			set
			{
				mute = value;
				UpdateVolume();
			}
		}

		/// <summary>
		/// The channel's volume, 0 while muted.
		/// </summary>
		public float RealVolume
		{
			get { return mute ? 0 : volume; }
		}

		/// <summary>
		/// Fades the channel's volume to the value over the time in seconds.
		/// </summary>
		public void FadeVolume(float value, Interpolation interpolation, float time)
		{
			fade = new AudioFade(volume, value, interpolation, time);
		}

		/// <summary>
		/// Plays the clip once, scaled by the volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if(clip != null && source != null)
			{
				source.PlayOneShot(clip, volumeScale);
			}
		}

		/// <summary>
		/// Sets the play position of the audio source in samples.
		/// </summary>
		public void SetPCM(int samples)
		{
			if(source != null)
			{
				source.timeSamples = samples;
			}
		}

		/// <summary>
		/// Sets the play position of the audio source in seconds.
		/// </summary>
		public void SetTime(float time)
		{
			if(source != null)
			{
				source.time = time;
			}
		}

		/// <summary>
		/// Stops the audio source.
		/// </summary>
		public void Stop()
		{
			if(source != null)
			{
				source.Stop();
			}
		}

		/// <summary>
		/// Sets the audio source's volume from the channel's, the sound and the global volume.
		/// </summary>
		public void UpdateVolume()
		{
			if(source != null)
			{
				source.volume = RealVolume * (Maki.Audio != null ? Maki.Audio.RealSoundVolume * Maki.Audio.RealGlobalVolume : 1);
			}
		}

		/// <summary>
		/// Advances a running fade by the time in seconds.
		/// </summary>
		public void Tick(float delta)
		{
			if(fade != null)
			{
				volume = fade.Tick(delta);
				if(fade.Finished)
				{
					fade = null;
				}
				UpdateVolume();
			}
		}
	}
}
