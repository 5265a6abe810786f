using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Handles the game's audio: the global, sound and music volumes (with mute and fades), the
	/// sound channels and the music channels. The channels' audio sources are placed on the
	/// Makinom handler's game object.
	/// </summary>
	public class AudioHandler
	{
		protected float globalVolume = 1;

		protected float soundVolume = 1;

		protected float musicVolume = 1;

		protected bool muteGlobalVolume = false;

		protected bool muteSoundVolume = false;

		protected bool muteMusicVolume = false;

		protected AudioFade globalFade;

		protected AudioFade soundFade;

		protected AudioFade musicFade;

		protected GameObject audioObject;

		protected Dictionary<int, SoundChannel> soundChannels = new Dictionary<int, SoundChannel>();

		protected Dictionary<int, MusicChannel> musicChannels = new Dictionary<int, MusicChannel>();

		public AudioHandler()
		{
		}

		/// <summary>
		/// Places the audio on the Makinom handler's game object, or on an own game object that is
		/// kept across scene loads when there is no handler.
		/// </summary>
		public void Init()
		{
			if(audioObject == null)
			{
				if(Maki.Handler != null)
				{
					audioObject = Maki.Handler.gameObject;
				}
				else
				{
					audioObject = new GameObject("_MakinomAudio");
					Object.DontDestroyOnLoad(audioObject);
				}
			}
		}


		/*
		============================================================================
		Volumes
		============================================================================
		*/
		/// <summary>
		/// Gets or sets the global volume (0 to 1) all sounds and music are scaled with. Setting
		/// it stops a running fade.
		/// </summary>
		public float GlobalVolume
		{
			get { return globalVolume; }
			set
			{
				globalFade = null;
				globalVolume = value;
				UpdateVolumes();
			}
		}

		/// <summary>
		/// Gets or sets the volume (0 to 1) of the sound channels.
		/// </summary>
		public float SoundVolume
		{
			get { return soundVolume; }
			set
			{
				soundFade = null;
				soundVolume = value;
				UpdateVolumes();
			}
		}

		/// <summary>
		/// Gets or sets the volume (0 to 1) of the music channels.
		/// </summary>
		public float MusicVolume
		{
			get { return musicVolume; }
			set
			{
				musicFade = null;
				musicVolume = value;
				UpdateVolumes();
			}
		}

		public bool MuteGlobalVolume
		{
			get { return muteGlobalVolume; }
			set
			{
				muteGlobalVolume = value;
				UpdateVolumes();
			}
		}

		public bool MuteSoundVolume
		{
			get { return muteSoundVolume; }
			set
			{
				muteSoundVolume = value;
				UpdateVolumes();
			}
		}

		public bool MuteMusicVolume
		{
			get { return muteMusicVolume; }
			set
			{
				muteMusicVolume = value;
				UpdateVolumes();
			}
		}

		/// <summary>
		/// The global volume, 0 while muted.
		/// </summary>
		public float RealGlobalVolume
		{
			get { return muteGlobalVolume ? 0 : globalVolume; }
		}

		/// <summary>
		/// The sound volume, 0 while muted.
		/// </summary>
		public float RealSoundVolume
		{
			get { return muteSoundVolume ? 0 : soundVolume; }
		}

		/// <summary>
		/// The music volume, 0 while muted.
		/// </summary>
		public float RealMusicVolume
		{
			get { return muteMusicVolume ? 0 : musicVolume; }
		}

		/// <summary>
		/// Fades the global volume to the value over the time in seconds.
		/// </summary>
		public void FadeGlobalVolume(float value, Interpolation interpolation, float time)
		{
			globalFade = new AudioFade(globalVolume, value, interpolation, time);
		}

		/// <summary>
		/// Fades the sound volume to the value over the time in seconds.
		/// </summary>
		public void FadeSoundVolume(float value, Interpolation interpolation, float time)
		{
			soundFade = new AudioFade(soundVolume, value, interpolation, time);
		}

		/// <summary>
		/// Fades the music volume to the value over the time in seconds.
		/// </summary>
		public void FadeMusicVolume(float value, Interpolation interpolation, float time)
		{
			musicFade = new AudioFade(musicVolume, value, interpolation, time);
		}

		/// <summary>
		/// Applies the volumes to all channels.
		/// </summary>
		protected void UpdateVolumes()
		{
			foreach(KeyValuePair<int, SoundChannel> pair in soundChannels)
			{
				pair.Value.UpdateVolume();
			}
			foreach(KeyValuePair<int, MusicChannel> pair in musicChannels)
			{
				pair.Value.UpdateVolume();
			}
		}


		/*
		============================================================================
		Channels
		============================================================================
		*/
		/// <summary>
		/// The sound channel with the index, created on first use.
		/// </summary>
		public SoundChannel GetSoundChannel(int index)
		{
			SoundChannel channel;
			if(!soundChannels.TryGetValue(index, out channel))
			{
				Init();
				channel = new SoundChannel(audioObject.AddComponent<AudioSource>());
				soundChannels.Add(index, channel);
			}
			return channel;
		}

		/// <summary>
		/// The music channel with the index, created on first use.
		/// </summary>
		public MusicChannel GetMusicChannel(int index)
		{
			MusicChannel channel;
			if(!musicChannels.TryGetValue(index, out channel))
			{
				Init();
				channel = new MusicChannel(audioObject);
				musicChannels.Add(index, channel);
				channel.UpdateVolume();
			}
			return channel;
		}

		/// <summary>
		/// True while any music channel plays music.
		/// </summary>
		public bool IsPlayingMusic()
		{
			foreach(KeyValuePair<int, MusicChannel> pair in musicChannels)
			{
				if(pair.Value.IsPlaying())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True while any music channel plays the music clip.
		/// </summary>
		public bool IsPlayingMusic(MusicClipSetting clip)
		{
			foreach(KeyValuePair<int, MusicChannel> pair in musicChannels)
			{
				if(pair.Value.IsPlaying(clip))
				{
					return true;
				}
			}
			return false;
		}


		/*
		============================================================================
		Tick
		============================================================================
		*/
		/// <summary>
		/// Advances the volume fades and the channels in unscaled time, so audio goes on while the
		/// game is paused.
		/// </summary>
		public void Tick()
		{
			float delta = Time.unscaledDeltaTime;
			bool changed = false;
			if(globalFade != null)
			{
				globalVolume = globalFade.Tick(delta);
				globalFade = globalFade.Finished ? null : globalFade;
				changed = true;
			}
			if(soundFade != null)
			{
				soundVolume = soundFade.Tick(delta);
				soundFade = soundFade.Finished ? null : soundFade;
				changed = true;
			}
			if(musicFade != null)
			{
				musicVolume = musicFade.Tick(delta);
				musicFade = musicFade.Finished ? null : musicFade;
				changed = true;
			}
			if(changed)
			{
				UpdateVolumes();
			}
			foreach(KeyValuePair<int, SoundChannel> pair in soundChannels)
			{
				pair.Value.Tick(delta);
			}
			foreach(KeyValuePair<int, MusicChannel> pair in musicChannels)
			{
				pair.Value.Tick(delta);
			}
		}


		/*
		============================================================================
		Save game
		============================================================================
		*/
		/// <summary>
		/// The music played on each music channel: the channel, the music clip's GUID and the time
		/// position.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			List<DataObject> music = new List<DataObject>();
			foreach(KeyValuePair<int, MusicChannel> pair in musicChannels)
			{
				string guid = GetGUID(pair.Value.Current);
				if(guid != "")
				{
					DataObject channel = new DataObject();
					channel.Set("channel", pair.Key);
					channel.Set("clip", guid);
					channel.Set("time", pair.Value.Time);
					music.Add(channel);
				}
			}
			data.Set("music", music.ToArray());
			return data;
		}

		/// <summary>
		/// Plays the saved music on its music channels; other channels are stopped.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			foreach(KeyValuePair<int, MusicChannel> pair in musicChannels)
			{
				pair.Value.Stop(0, null);
			}
			DataObject[] music = data != null ? data.GetFileArray("music") : null;
			if(music != null && Maki.Data != null)
			{
				for(int i = 0; i < music.Length; i++)
				{
					if(music[i] != null)
					{
						int channel = 0;
						string guid = "";
						float time = 0;
						music[i].Get("channel", ref channel);
						music[i].Get("clip", ref guid);
						music[i].Get("time", ref time);
						MusicClipAsset clip = Maki.Data.FindAsset<MusicClipAsset>(guid);
						if(clip != null)
						{
							GetMusicChannel(channel).Play(clip.Settings, time, 0, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// The GUID of the music clip's asset in the loaded project, or an empty string.
		/// </summary>
		protected string GetGUID(MusicClipSetting clip)
		{
			if(clip != null && Maki.Data != null)
			{
				List<MusicClipAsset> assets = Maki.Data.GetAssets<MusicClipAsset>();
				for(int i = 0; i < assets.Count; i++)
				{
					if(object.ReferenceEquals(assets[i].Settings, clip))
					{
						return assets[i].GUID;
					}
				}
			}
			return "";
		}
	}
}
