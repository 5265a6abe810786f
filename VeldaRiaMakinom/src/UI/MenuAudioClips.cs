/*
 * Stores UI audio clips for eight box events and plays them on one sound channel at one volume.
 * Play maps a UIBoxAudioType to its clip, while PlayAccept, PlayCancel, PlayFail and
 * PlayPageChange go straight to a clip. Every route ends in PlayClip, which resolves the clip
 * asset and the channel on each call and plays nothing if either is missing.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The audio clips UI boxes play, e.g. when moving the cursor or accepting an input, on a sound
	/// channel.
	/// </summary>
	public class MenuAudioClips : BaseData
	{
		/// <summary>
		/// PlayClip looks up the channel number on every play, so a change applies to the next
		/// clip; a number without a channel plays nothing.
		/// </summary>
		[EditorHelp("Sound Channel", "Define the sound channel that will be used to play the clips.\nThe default channel is 0.", "")]
		[EditorLimit(0, false)]
		public int channel = 0;

		/// <summary>
		/// One volume for all clips, passed to PlayOneShot; there is no per-clip volume.
		/// </summary>
		[EditorHelp("Volume", "The volume (0-1) used to play the clips.", "")]
		[EditorLimit(0.0f, 1.0f)]
		public float volume = 1;

		/// <summary>
		/// Each clip may be left empty, and an empty clip makes its event silent instead of
		/// failing.
		/// </summary>
		[EditorHelp("Cursor Move", "Played when the cursor is moved (e.g. changing the selected input).", "")]
		[EditorSeparator]
		public AssetSource<AudioClip> cursorMoveClip = new AssetSource<AudioClip>();

		[EditorHelp("Accept", "Played when accepting (e.g. clicking an input).", "")]
		public AssetSource<AudioClip> acceptClip = new AssetSource<AudioClip>();

		[EditorHelp("Cancel", "Played when canceling (e.g. closing a UI box).", "")]
		public AssetSource<AudioClip> cancelClip = new AssetSource<AudioClip>();

		[EditorHelp("Fail", "Played when an action fails (e.g. accepting an inactive input).", "")]
		public AssetSource<AudioClip> failClip = new AssetSource<AudioClip>();

		[EditorHelp("Value Input", "Played when a value input is used (e.g. typing in a text input).", "")]
		public AssetSource<AudioClip> valueInputClip = new AssetSource<AudioClip>();

		[EditorHelp("Value Change", "Played when a value is changed (e.g. moving a slider).", "")]
		public AssetSource<AudioClip> changeClip = new AssetSource<AudioClip>();

		[EditorHelp("Tab Change", "Played when the tab is changed.", "")]
		public AssetSource<AudioClip> tabChangeClip = new AssetSource<AudioClip>();

		[EditorHelp("Page Change", "Played when the page of a text is changed.", "")]
		public AssetSource<AudioClip> pageChangeClip = new AssetSource<AudioClip>();

		public MenuAudioClips()
		{

		}

		/// <summary>
		/// Plays the clip of the audio type; 'None' and 'Custom' have no clip here.
		/// </summary>
		/// <param name="type">The audio type.</param>
		public virtual void Play(UIBoxAudioType type)
		{
			// Each listed type plays exactly one clip, e.g. TabChange plays tabChangeClip; a type
			// not listed falls through the chain and plays nothing.
			if(UIBoxAudioType.Cursor == type)
			{
				PlayClip(cursorMoveClip);
			}
			else if(UIBoxAudioType.Accept == type)
			{
				PlayClip(acceptClip);
			}
			else if(UIBoxAudioType.Cancel == type)
			{
				PlayClip(cancelClip);
			}
			else if(UIBoxAudioType.Fail == type)
			{
				PlayClip(failClip);
			}
			else if(UIBoxAudioType.ValueInput == type)
			{
				PlayClip(valueInputClip);
			}
			else if(UIBoxAudioType.Change == type)
			{
				PlayClip(changeClip);
			}
			else if(UIBoxAudioType.TabChange == type)
			{
				PlayClip(tabChangeClip);
			}
			else if(UIBoxAudioType.PageChange == type)
			{
				PlayClip(pageChangeClip);
			}
		}

		/// <summary>
		/// These shortcuts give the same result as Play with Accept, Cancel, Fail or PageChange,
		/// without comparing types.
		/// </summary>
		public virtual void PlayAccept()
		{
			PlayClip(acceptClip);
		}

		public virtual void PlayCancel()
		{
			PlayClip(cancelClip);
		}

		public virtual void PlayFail()
		{
			PlayClip(failClip);
		}

		public virtual void PlayPageChange()
		{
			PlayClip(pageChangeClip);
		}

		/// <summary>
		/// Plays the clip once on the sound channel; no clip plays nothing.
		/// </summary>
		/// <param name="clip">The clip.</param>
		protected virtual void PlayClip(AssetSource<AudioClip> clip)
		{
			// A null AssetSource is treated like one without a stored asset.
			AudioClip audioClip = clip != null ? clip.StoredAsset : null;
			if(audioClip != null)
			{
				// The channel is only looked up after a clip was found, and the lookup result
				// isn't kept.
				SoundChannel soundChannel = Maki.Audio.GetSoundChannel(channel);
				if(soundChannel != null)
				{
					soundChannel.PlayOneShot(audioClip, volume);
				}
			}
		}
	}
}
