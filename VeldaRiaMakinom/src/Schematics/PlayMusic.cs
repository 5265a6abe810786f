/*
 * Holds the settings for one action on a music channel and performs it when Play is called. Play
 * looks the channel up by its number, then the play type picks one of three actions: play the
 * selected clip, stop the music, or play the clip stored under an ID. The fade settings only set
 * the time and interpolation passed to the channel. ToString summarises the same settings.
 */
namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Plays a music clip or a stored music clip on a music channel or stops the channel's music,
	/// optionally fading.
	/// </summary>
	public class PlayMusic : BaseData
	{
		/// <summary>
		/// What happens on the music channel.
		/// </summary>
		public enum PlayType
		{
			Play = 0,
			Stop,
			PlayStored
		}

		[EditorHelp("Play Type", "Select what will happen:\n- Play: Plays a music clip, the current clip fades out.\n- Stop: Stops the current music clip.\n- Play Stored: Plays the music clip stored with the ID (Store Music node) from its stored time position, the current clip fades out.", "")]
		public PlayType type = PlayType.Play;

		[EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0, false)]
		public int channel = 0;

		[EditorHelp("Music Clip", "Select the music clip that will be played.", "")]
		[EditorCondition("type", PlayType.Play)]
		[EditorEndCondition]
		public AssetSelection<MusicClipAsset> musicClip = new AssetSelection<MusicClipAsset>();

		[EditorHelp("Stored ID", "Define the ID the music clip was stored with.\nThe default ID is 0.", "")]
		[EditorLimit(0, false)]
		[EditorCondition("type", PlayType.PlayStored)]
		[EditorEndCondition]
		public int storedID = 0;

		[EditorHelp("Fade", "Fade the music in (play) or out (stop).", "")]
		[EditorSeparator]
		public bool fade = false;

		[EditorHelp("Fade Time (s)", "The time in seconds used to fade.", "")]
		[EditorCondition("fade", true)]
		[EditorLimit(0, false)]
		public float fadeTime = 1;

		[EditorEndCondition]
		public Interpolation interpolation = new Interpolation();

		public PlayMusic()
		{
		}

		/// <summary>
		/// Plays the music clip or stops the music on the music channel.
		/// </summary>
		public virtual void Play()
		{
			// If no channel exists for this number, Play does nothing.
			MusicChannel musicChannel = Maki.Audio.GetMusicChannel(this.channel);
			if(musicChannel != null)
			{
				// For example, fade on with fadeTime 2 passes 2 seconds, while fade off passes 0
				// whatever fadeTime holds. The interpolation is passed in both cases.
				float time = this.fade ? this.fadeTime : 0;
				if(PlayType.Play == this.type)
				{
					// Play with no clip selected does nothing and leaves the current music
					// untouched.
					if(this.musicClip.StoredAsset != null)
					{
						musicChannel.Play(this.musicClip.StoredAsset.Settings, time, this.interpolation);
					}
				}
				else if(PlayType.Stop == this.type)
				{
					musicChannel.Stop(time, this.interpolation);
				}
				else if(PlayType.PlayStored == this.type)
				{
					musicChannel.PlayStored(this.storedID, time, this.interpolation);
				}
			}
		}

		public override string ToString()
		{
			// For example, PlayStored with storedID 3 on channel 1, with fade on and fadeTime 0.5,
			// gives "Stored 3 (channel 1), fade 0.5s".
			return (PlayType.Play == this.type ? this.musicClip.ToString() :
					PlayType.PlayStored == this.type ? "Stored " + this.storedID : "Stop") +
				" (channel " + this.channel + ")" + (this.fade ? ", fade " + this.fadeTime + "s" : "");
		}
	}
}
