using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A music channel plays one music clip at a time and crossfades between two music sources
	/// when the clip changes. Its volume is combined with the music and global volume of the
	/// audio handler; clips and their time positions can be stored and played again.
	/// </summary>
	public class MusicChannel
	{
		protected MusicSource sourceA;

		protected MusicSource sourceB;

		/// <summary>
		/// The source playing the current clip; the other one fades out.
		/// </summary>
		protected MusicSource current;

		protected float volume = 1;

		protected bool mute = false;

		protected AudioFade volumeFade;

		/// <summary>
		/// The fade factor (0 to 1) of the current source and of the fading out one.
		/// </summary>
		protected float currentFactor = 0;

		protected float otherFactor = 0;

		protected AudioFade currentFade;

		protected AudioFade otherFade;

		protected Dictionary<int, StoredMusic> stored = new Dictionary<int, StoredMusic>();

		protected Dictionary<MusicClipSetting, float> timePosition = new Dictionary<MusicClipSetting, float>();

		/// <summary>
		/// A stored music clip and its time position.
		/// </summary>
		protected class StoredMusic
		{
			public MusicClipSetting clip;

			public float time;
		}

		public MusicChannel(GameObject gameObject)
		{
			sourceA = new MusicSource(gameObject);
			sourceB = new MusicSource(gameObject);
			current = sourceA;
		}

		public MusicSource SourceA
		{
			get { return sourceA; }
		}

		public MusicSource SourceB
		{
			get { return sourceB; }
		}

		/// <summary>
		/// The music clip that is played, or null.
		/// </summary>
		public MusicClipSetting Current
		{
			get { return current.Clip; }
		}

		/// <summary>
		/// The play position of the current clip in seconds.
		/// </summary>
		public float Time
		{
			get { return current.Time; }
		}

		/// <summary>
		/// Gets or sets the channel's volume (0 to 1). Setting it stops a running volume fade.
		/// </summary>
		public float Volume
		{
			get { return volume; }
			set
			{
				volumeFade = null;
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
		/// True while a music clip is played.
		/// </summary>
		public bool IsPlaying()
		{
			return current.Clip != null;
		}

		/// <summary>
		/// True while the music clip is played.
		/// </summary>
		public bool IsPlaying(MusicClipSetting clip)
		{
			return clip != null && current.Clip == clip;
		}

		/// <summary>
		/// Plays the music clip, fading it in over the time in seconds while the current clip fades
		/// out. A clip whose time position was stored continues at it.
		/// </summary>
		public void Play(MusicClipSetting clip, float fadeTime, Interpolation interpolation)
		{
			float time = 0;
			if(clip != null && timePosition.TryGetValue(clip, out time))
			{
				timePosition.Remove(clip);
			}
			Play(clip, time, fadeTime, interpolation);
		}

		/// <summary>
		/// Plays the music clip from the time in seconds, fading it in over the fade time while the
		/// current clip fades out.
		/// </summary>
		public void Play(MusicClipSetting clip, float time, float fadeTime, Interpolation interpolation)
		{
			if(clip == null)
			{
				return;
			}
			MusicSource other = current;
			otherFactor = currentFactor;
			otherFade = other.Clip != null ? new AudioFade(otherFactor, 0, interpolation, fadeTime) : null;
			if(otherFade == null || otherFade.Finished)
			{
				other.Stop();
				otherFade = null;
				otherFactor = 0;
			}

			current = current == sourceA ? sourceB : sourceA;
			currentFade = new AudioFade(0, 1, interpolation, fadeTime);
			currentFactor = currentFade.Finished ? 1 : 0;
			if(currentFade.Finished)
			{
				currentFade = null;
			}
			current.Play(clip, time, 0);
			UpdateVolume();
		}

		/// <summary>
		/// Plays the music clip stored with the ID, continuing at its stored time position.
		/// </summary>
		public void PlayStored(int id, float fadeTime, Interpolation interpolation)
		{
			StoredMusic music;
			if(stored.TryGetValue(id, out music))
			{
				Play(music.clip, music.time, fadeTime, interpolation);
			}
		}

		/// <summary>
		/// Fades the current clip out over the time in seconds and stops it.
		/// </summary>
		public void Stop(float fadeTime, Interpolation interpolation)
		{
			if(current.Clip != null)
			{
				MusicSource other = current;
				current = current == sourceA ? sourceB : sourceA;
				current.Stop();
				otherFactor = currentFactor;
				currentFactor = 0;
				currentFade = null;
				otherFade = new AudioFade(otherFactor, 0, interpolation, fadeTime);
				if(otherFade.Finished)
				{
					other.Stop();
					otherFade = null;
					otherFactor = 0;
				}
				UpdateVolume();
			}
		}

		/// <summary>
		/// Stores the current clip and its time position with the ID.
		/// </summary>
		public void StoreCurrent(int id)
		{
			if(current.Clip != null)
			{
				StoredMusic music = new StoredMusic();
				music.clip = current.Clip;
				music.time = current.Time;
				stored[id] = music;
			}
		}

		/// <summary>
		/// Remembers the time position of the current clip; the next time the clip is played it
		/// continues there.
		/// </summary>
		public void StoreTimePosition()
		{
			if(current.Clip != null)
			{
				timePosition[current.Clip] = current.Time;
			}
		}

		/// <summary>
		/// Sets the output mixer group of all audio sources of the channel.
		/// </summary>
		public void SetOutput(AudioMixerGroup group)
		{
			sourceA.SetOutput(group);
			sourceB.SetOutput(group);
		}

		/// <summary>
		/// Sets the play position of the current clip in samples.
		/// </summary>
		public void SetPCM(int samples)
		{
			current.SetPCM(samples);
		}

		/// <summary>
		/// Sets the play position of the current clip in seconds.
		/// </summary>
		public void SetTime(float time)
		{
			current.Time = time;
		}

		/// <summary>
		/// Fades the channel's volume to the value over the time in seconds.
		/// </summary>
		public void FadeVolume(float value, Interpolation interpolation, float time)
		{
			volumeFade = new AudioFade(volume, value, interpolation, time);
		}

		/// <summary>
		/// Sets the audio sources' volumes from the fades, the channel's, the music and the global
		/// volume.
		/// </summary>
		public void UpdateVolume()
		{
			float real = RealVolume * (Maki.Audio != null ? Maki.Audio.RealMusicVolume * Maki.Audio.RealGlobalVolume : 1);
			current.SetVolume(real * currentFactor);
			MusicSource other = current == sourceA ? sourceB : sourceA;
			other.SetVolume(real * otherFactor);
		}

		/// <summary>
		/// Advances the fades by the time in seconds and continues looping clips.
		/// </summary>
		public void Tick(float delta)
		{
			if(volumeFade != null)
			{
				volume = volumeFade.Tick(delta);
				if(volumeFade.Finished)
				{
					volumeFade = null;
				}
			}
			if(currentFade != null)
			{
				currentFactor = currentFade.Tick(delta);
				if(currentFade.Finished)
				{
					currentFade = null;
				}
			}
			if(otherFade != null)
			{
				otherFactor = otherFade.Tick(delta);
				if(otherFade.Finished)
				{
					otherFade = null;
					(current == sourceA ? sourceB : sourceA).Stop();
				}
			}
			UpdateVolume();
			sourceA.Tick();
			sourceB.Tick();
		}
	}
}
