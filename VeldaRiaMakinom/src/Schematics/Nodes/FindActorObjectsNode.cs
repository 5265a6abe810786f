using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Find Actor Objects", "Searches for actor game objects again.\n" +
		"Only actors that have 'Find Object' enabled will be searched again.", "")]
	[NodeInfo("Machine")]
	public class FindActorObjectsNode : BaseSchematicNode
	{
		//PUBLIC

		public override void Execute(Schematic schematic)
		{
			// Only actors set to find their object are searched again; the others keep their
			// current objects.
			schematic.ReFindActors();

			schematic.NodeFinished(next);
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.machineNodeColor;
			}
		}
	}
}
