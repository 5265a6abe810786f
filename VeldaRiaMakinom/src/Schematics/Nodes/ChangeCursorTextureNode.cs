/*
 * Changes the cursor image through Cursor.SetCursor, using a texture from the schematic's texture
 * selection, a hot spot and a cursor mode, then continues with next. When reset is on, or when the
 * resolved texture isn't a Texture2D, null is passed instead.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Change Cursor Texture", "Changes the texture of the cursor.", "")]
	[NodeInfo("Input")]
	public class ChangeCursorTextureNode : BaseSchematicNode
	{
		[EditorHelp("Reset", "Reset to the default cursor.", "")]
		public bool reset = false;

		[EditorHelp("Texture 2D", "Select the texture that will be used.\n" +
			"You must select a 'Texture2D' asset.\n" +
			"Use no texture to reset the cursor.", "")]
		[EditorCondition("reset", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicTextureSelection texture = new SchematicTextureSelection();

		[EditorHelp("Cursor Mode", "Select the mode of the cursor:\n" +
			"- Auto: Use hardware cursors on supported platforms.\n" +
			"- Force Software: Force the use of software cursors.", "")]
		public CursorMode mode = CursorMode.Auto;

		[EditorSeparator]
		[EditorTitleLabel("Hot Spot")]
		[EditorLabel("The offset from the top left of the texture to use as the target point.\n" +
			"Must be within the bounds of the cursor.")]
		public Vector3Value<SchematicObjectSelection> hotSpot = new Vector3Value<SchematicObjectSelection>();

		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// With reset on, the texture selection isn't queried at all.
			Texture tex = (reset ? null : texture.GetTexture(schematic));

			// Cursor.SetCursor accepts only a Texture2D, so any other Texture type, such as a
			// RenderTexture, becomes null here. The Vector3 hot spot is converted to a Vector2,
			// which drops its Z.
			Cursor.SetCursor(tex is Texture2D ? tex as Texture2D : null, hotSpot.GetValue(schematic), mode);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return (reset ? "Reset" : texture.ToString());
		}
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
