using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Set the screen color.
	/// </summary>
	[EditorHelp("Set Screen Color", "Set's the screen fade color, canceling all ongoing screen fades.", "")]
	[NodeInfo("Animation/Fade", "UI")]
	public class SetScreenColorNode : BaseSchematicNode
	{
		/// <summary>
		/// The used screen color.
		/// </summary>
		[EditorHelp("Color", "Select the color that will be used.", "")]
		public Color color = new Color(0, 0, 0, 1);
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The used schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Sets the fade color directly and cancels any running screen fade.
			Maki.UI.ScreenFader.SetColor(color);
			// No wait, since setting the color takes effect immediately.
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return color.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}
}
