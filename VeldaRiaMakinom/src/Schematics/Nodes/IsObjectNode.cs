using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Is Object", "Checks if 2 game objects are the same.\nIf the objects are the same, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Game Object", "Check/Game Object")]
	public class IsObjectNode : BaseSchematicCheckNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Object 1")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorTitleLabel("Object 2")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

		[EditorHelp("Needed", @"Either all or only one of the game objects must match.", "")]
		[EditorSeparator]
		public Needed needed = Needed.One;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			List<GameObject> list2 = usedObject2.GetObjects(schematic);
			if (Check(list, list2))
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(list2);

				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				Maki.Pooling.GameObjectLists.Add(list2);

				schematic.NodeFinished(nextFail);
			}
		}

		private bool Check(List<GameObject> list, List<GameObject> list2)
		{
			if (list.Count > 0 && list2.Count > 0)
			{
				if (needed == Needed.All)
				{
					if (list.Count == list2.Count)
					{
						for (int i = 0; i < list.Count; ++i)
						{
							if ((list[i] == null && list2[i] == null) || list[i] != list2[i])
							{
								return false;
							}
						}

						return true;
					}
				}
				else if (Needed.One == needed)
				{
					for (int i = 0; i < list.Count; ++i)
					{
						if (list[i] != null)
						{
							for (int j = 0; j < list2.Count; ++j)
							{
								if (list2[j] != null && list[i] == list2[j])
								{
									return true;
								}
							}
						}
					}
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
