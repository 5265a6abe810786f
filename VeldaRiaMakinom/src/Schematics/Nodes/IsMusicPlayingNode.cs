/*
 * Goes to next or nextFail depending on whether music is playing, either on one channel or on any
 * channel, and optionally only when it is a given clip.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Check music node.
	/// </summary>
	[EditorHelp("Is Music Playing", "Checks if a defined music channel or any channel is currently playing music or a defined music clip.", "")]
	[NodeInfo("Audio/Music", "Check/Audio")]
	public class IsMusicPlayingNode : BaseSchematicCheckNode
	{
		[EditorHelp("Music Clip", "Select the music clip that will be checked for.", "")]
		[EditorCondition("checkClip", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<MusicClipAsset> musicClip;
		[EditorHelp("Any Channel", "Checks if music is played on any channel.\nIf disabled, only the defined channel will be checked.", "")]
		public bool any = false;
		[EditorHelp("Music Channel", "Define the music channel that will be stored.\nThe default channel is 0.", "")]
		[EditorLimit(0, false)]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		public int channel = 0;
		[EditorHelp("Check Clip", "Check if a defined music clip is playing.\nIf disabled, any currently playing clip will be valid.", "")]
		[EditorSeparator()]
		public bool checkClip = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="IsMusicPlayingNode"/> class.
		/// </summary>
		public IsMusicPlayingNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			if(Check())
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Protected and virtual, so a derived node can replace the test while the routing in
		/// Execute stays the same.
		/// </summary>
		protected virtual bool Check()
		{
			if(checkClip)
			{
				// The selection is converted to its asset. If that gives null, the check fails
				// before any channel is queried.
				MusicClipAsset clip = (AssetSource<MusicClipAsset>)musicClip;

				return clip != null && (any ? Maki.Audio.IsPlayingMusic(clip.Settings) : Maki.Audio.GetMusicChannel(channel).IsPlaying(clip.Settings));
			}
			else
			{
				// Without checkClip, any playing clip counts, and channel is ignored when any is
				// on.
				return any ? Maki.Audio.IsPlayingMusic() : Maki.Audio.GetMusicChannel(channel).IsPlaying();
			}
		}
		
		public override string GetNodeDetails()
		{
			// Clip text is only appended when checkClip is on, and it is empty when no selection
			// exists.
			return (any ? "Any Channel" : "Channel " + channel) + (checkClip ? ": " + (musicClip != null ? musicClip.ToString() : "") : "");
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
	}
}
