/*
 * Stores the state of one music channel and passes on to next without waiting. It stores either
 * only the time position of the current clip, or the playing clip and its position under storedID.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Store music node.
	/// </summary>
	[EditorHelp("Store Music", "Stores a music channel's currently playing music clip and its time position, or only store the time position of the music clip without storing the playing clip on the channel.", "")]
	[NodeInfo("Audio/Music")]
	public class StoreMusicNode : BaseSchematicNode
	{
		[EditorHelp("Music Channel", "Define the music channel that will be stored.\nThe default channel is 0.", "")]
		[EditorLimit(0, false)]
		public int channel = 0;
		[EditorHelp("Only Store Time Position", "Only store the time position of the channel's currently playing music clip.\nThis doesn't store the channel's playing music clip, only remembering the last stored time position of the music clip.\nIf disabled, the channel's music clip and time position is stored.")]
		public bool onlyStoreTimePosition = false;
		[EditorHelp("Stored ID", "Define the ID used to store the clip.\nYou can store multiple clips by using different IDs.\nThe default ID is 0.", "")]
		[EditorLimit(0, false)]
		[EditorCondition("onlyStoreTimePosition", false)]
		[EditorEndCondition()]
		public int storedID = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreMusicNode"/> class.
		/// </summary>
		public StoreMusicNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// storedID is passed only in the full mode, through StoreCurrent; time-only mode
			// ignores it.
			if(onlyStoreTimePosition)
			{
				Maki.Audio.GetMusicChannel(channel).StoreTimePosition();
			}
			else
			{
				Maki.Audio.GetMusicChannel(channel).StoreCurrent(storedID);
			}
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// For example, channel 0 with ID 2 reads 'Channel 0: 2', and time-only mode reads
			// 'Channel 0: Time Position'.
			return "Channel " + channel + (onlyStoreTimePosition ? ": Time Position" : ": " + storedID);
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
	}
}
