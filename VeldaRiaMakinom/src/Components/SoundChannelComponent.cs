using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A sound channel on a game object: sounds played on the object (e.g. one-shots of schematic
	/// nodes) use the object's audio source through a sound channel, so the channel's volume and
	/// the game's sound and global volume apply. The audio source is added if the object has none.
	/// </summary>
	[AddComponentMenu("Makinom/Sound Channel")]
	public class SoundChannelComponent : MonoBehaviour
	{
		[Tooltip("The volume of the sound channel (between 0 and 1).")]
		[Range(0.0f, 1.0f)]
		public float volume = 1.0f;

		protected SoundChannel channel = null;

		/// <summary>
		/// The sound channel, created on the object's audio source when first used.
		/// </summary>
		protected virtual SoundChannel Channel
		{
			get
			{
				if(this.channel == null)
				{
					this.channel = new SoundChannel(ComponentHelper.Get<AudioSource>(this.gameObject));
					this.channel.Volume = this.volume;
				}
				return this.channel;
			}
		}

		/// <summary>
		/// Plays an audio clip once on the sound channel.
		/// </summary>
		/// <param name="clip">The audio clip.</param>
		/// <param name="volume">The volume scale (between 0 and 1).</param>
		/// <returns>True if a clip was played.</returns>
		public virtual bool PlayOneShot(AudioClip clip, float volume)
		{
			if(clip != null)
			{
				SoundChannel useChannel = this.Channel;
				if(useChannel.Source != null)
				{
					useChannel.UpdateVolume();
					useChannel.PlayOneShot(clip, volume);
					return true;
				}
			}
			return false;
		}

		protected virtual void Update()
		{
			if(this.channel != null)
			{
				// the game's sound and global volume may have changed
				if(this.channel.Volume != this.volume)
				{
					this.channel.Volume = this.volume;
				}
				else
				{
					this.channel.UpdateVolume();
				}
			}
		}
	}
}
