using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Fade the screen.
	/// </summary>
	[EditorHelp("Fade Screen", "Fades the screen.", "")]
	[NodeInfo("Animation/Fade", "UI")]
	public class FadeScreenNode : BaseSchematicNode
	{
		/// <summary>
		/// Wait until fading finishes before executing the next node?
		/// </summary>
		[EditorHelp("Wait", "Wait until fading has finished before the next node is executed.", "")]
		public bool wait = false;
		
		/// <summary>
		/// Flash the screen?
		/// </summary>
		[EditorHelp("Flash Screen", "The screen will be flashed, not faded - i.e. half of the time is used to fade to the set color values, half of the time to fade back.", "")]
		public bool flash = false;
		
		/// <summary>
		/// The fade color settings.
		/// </summary>
		[EditorSeparator]
		public FadeColorSettings color = new FadeColorSettings();
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The used schematic.</param>
		public override void Execute(Schematic schematic)
		{
			if (flash)
			{
				// A flash spends half of color.time fading in and half fading back.
				Maki.UI.ScreenFader.FlashScreen(color);
			}
			else
			{
				Maki.UI.ScreenFader.FadeScreen(color);
			}
			
			if (wait)
			{
				// Waits for the full color.time in both modes, which also covers a flash.
				schematic.StartTime(color.time, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			// Shows the fade time followed by "s" for seconds, for example "Flash 2s (wait)".
			return (flash ? "Flash " : "") + color.time + (wait ? "s (wait)" : "s");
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
