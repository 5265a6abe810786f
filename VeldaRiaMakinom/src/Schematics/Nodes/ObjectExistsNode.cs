using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Object Exists", "Checks if a game object exists.\nIf the object exists, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Game Object", "Check/Game Object")]
	public class ObjectExistsNode : BaseSchematicCheckNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", @"Either all or only one of the game objects must exist.", "")]
		public Needed needed = Needed.One;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			if (Check(list))
			{
				Maki.Pooling.GameObjectLists.Add(list);

				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);

				schematic.NodeFinished(nextFail);
			}
		}

		private bool Check(List<GameObject> list)
		{
			if (list.Count > 0)
			{
				for (int j = 0; j < list.Count; ++j)
				{
					if (list[j] != null)
					{
						if (Needed.One == needed)
						{
							return true;
						}
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}

				if (needed == Needed.All)
				{
					return true;
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
