using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Empty node - to remember the properties of a node that does not exist (anymore) in this project.
	/// </summary>
	[EditorHelp("Empty", "This is an empty node.\nThis node being empty can be the result of a custom node script not being found (e.g. removed from the project).\nThis node will remember the data previously stored in it in case the script is added to the project again at a later time.", "")]
	[NodeInfo("Base")]
	public class EmptyNode : BaseSchematicNode
	{
		/// <summary>
		/// Raw data of a node type that can't be loaded; kept so it is written back unchanged.
		/// </summary>
		private DataObject data;
		
		/// <summary>
		/// The base call runs first, then the full data is kept so fields the base doesn't know
		/// about aren't lost.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.data = data;
		}
		
		/// <summary>
		/// Falls back to the base data only when SetData was never called.
		/// </summary>
		public override DataObject GetData()
		{
			if(data == null)
			{
				return base.GetData();
			}
			
			return data;
		}
		
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(next);
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.baseNodeColor; } }
	}
}
