/*
 * Holds project options for the editor as public fields of a BaseData class, each tagged with help
 * text and foldout markers from the editor attributes; the order of these markers sets the layout
 * into a one-field schematic foldout followed by a node color foldout.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Editor-only settings of the project: the colours of the schematic node categories and the
	/// automatic schematic debugging when playing in the editor.
	/// </summary>
	public class EditorSettings : BaseData
	{
		/// <summary>
		/// The foldout opens and ends on this same field, so "Schematic Settings" holds only this
		/// toggle, which is off by default.
		/// </summary>
		[EditorHelp("Schematic Auto Debug", "Automatically enable debugging of running schematics when playing in the Unity editor.", "")]
		[EditorFoldout("Schematic Settings", "Settings for the schematic editor.", "")]
		[EditorEndFoldout]
		public bool schematicAutoDebug = false;

		/// <summary>
		/// Opens the "Node Colors" foldout, which stays open until the end marker on
		/// valueNodeColor; every default color here is opaque (alpha 1).
		/// </summary>
		[EditorHelp("Base Nodes", "The color used by base nodes.", "")]
		[EditorFoldout("Node Colors", "The colors used to display the schematic nodes of the different categories.", "")]
		public Color baseNodeColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);

		[EditorHelp("Layer Gate Nodes", "The color used by layer gate nodes.", "")]
		public Color layerGateNodeColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

		[EditorHelp("Animation Nodes", "The color used by animation and audio nodes.", "")]
		public Color animationNodeColor = new Color(0.9f, 0.6f, 0.2f, 1.0f);

		[EditorHelp("Function Nodes", "The color used by function nodes.", "")]
		public Color functionNodeColor = new Color(0.6f, 0.4f, 0.8f, 1.0f);

		[EditorHelp("Game Nodes", "The color used by game nodes.", "")]
		public Color gameNodeColor = new Color(0.8f, 0.3f, 0.3f, 1.0f);

		[EditorHelp("Game Object Nodes", "The color used by game object nodes.", "")]
		public Color gameObjectNodeColor = new Color(0.3f, 0.6f, 0.9f, 1.0f);

		[EditorHelp("Input Nodes", "The color used by input nodes.", "")]
		public Color inputNodeColor = new Color(0.9f, 0.9f, 0.3f, 1.0f);

		[EditorHelp("Machine Nodes", "The color used by machine nodes.", "")]
		public Color machineNodeColor = new Color(0.8f, 0.4f, 0.6f, 1.0f);

		[EditorHelp("Movement Nodes", "The color used by movement nodes.", "")]
		public Color movementNodeColor = new Color(0.3f, 0.8f, 0.5f, 1.0f);

		[EditorHelp("UI Nodes", "The color used by UI nodes.", "")]
		public Color uiNodeColor = new Color(0.4f, 0.8f, 0.8f, 1.0f);

		/// <summary>
		/// Closes the "Node Colors" foldout, so a color field added below this one would fall
		/// outside it.
		/// </summary>
		[EditorHelp("Value Nodes", "The color used by value nodes.", "")]
		[EditorEndFoldout]
		public Color valueNodeColor = new Color(0.6f, 0.8f, 0.3f, 1.0f);

		/// <summary>
		/// All defaults come from the field initializers.
		/// </summary>
		public EditorSettings()
		{
		}
	}
}
