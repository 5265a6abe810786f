/*
 * Holds a text note for the editor and passes straight on to next when run, with no other effect.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Comment node.
	/// </summary>
	[EditorHelp("Comment", "Leave a comment in your schematic.\nThis node does nothing and is only for commentary purposes.", "")]
	[NodeInfo("Base")]
	public class CommentNode : BaseSchematicNode
	{
		[EditorHelp("Comment", "The comment.", "")]
		public TextContent comment = new TextContent();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CommentNode"/> class.
		/// </summary>
		public CommentNode() : base()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Concatenating with an empty string yields text even when comment is null, because C#
			// treats a null operand as empty.
			return comment + "";
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.baseNodeColor; } }
	}
}
