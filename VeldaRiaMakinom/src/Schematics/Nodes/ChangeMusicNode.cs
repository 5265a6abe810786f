using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Change music node.
	/// </summary>
	[EditorHelp("Change Music", "Plays or stops a music clip.", "")]
	[NodeInfo("Audio/Music")]
	public class ChangeMusicNode : BaseSchematicNode
	{
		/// <summary>
		/// Playback settings are evaluated by PlayMusic itself; this node only triggers them.
		/// </summary>
		public PlayMusic music = new PlayMusic();

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeMusicNode"/> class.
		/// </summary>
		public ChangeMusicNode()
		{
		}
		
		/// <summary>
		/// Starts playback and continues to the next node at once, without waiting for the clip to
		/// finish or fade in.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			music.Play();
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return music.ToString();
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
	}
}
