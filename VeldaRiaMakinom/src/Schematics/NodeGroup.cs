using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A named group of nodes on a layer of a schematic, used to arrange nodes in the editor.
	/// Nodes name their group by index (<see cref="Nodes.BaseSchematicNode.nodeGroup"/>).
	/// </summary>
	public class NodeGroup : BaseData
	{
		/// <summary>
		/// The group's name.
		/// </summary>
		[EditorHelp("Name", "The name of this node group.\nWill only be displayed in the editor.", "")]
		public string name = "";

		/// <summary>
		/// The layer the group is placed on.
		/// </summary>
		[EditorHide]
		public int layer = 0;

		/// <summary>
		/// The group's area in the editor.
		/// </summary>
		[EditorHide]
		public Rect rect = new Rect(0, 0, 200, 200);

		/// <summary>
		/// Creates a node group.
		/// </summary>
		public NodeGroup()
		{

		}
	}
}
