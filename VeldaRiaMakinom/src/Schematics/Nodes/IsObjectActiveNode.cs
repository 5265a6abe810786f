using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Is Object Active", "Checks if a game object is active (enabled) or inactive (disabled).\nIf the object is active, 'Active' will be executed, otherwise 'Inactive'.", "")]
	[NodeInfo("Game Object/Game Object", "Check/Game Object")]
	public class IsObjectActiveNode : BaseSchematicCheckNode
	{
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", @"Either all or only one of the game objects must be active.", "")]
		public Needed needed = Needed.One;

		[EditorHelp("Check Active Self", "Checks if the game object itself is active.\n" +
			"If disabled, checks if the game object is active in the hierarchy (e.g. the game object is active, but a parent object is inactive, making the game object not active in the scene).", "")]
		public bool checkActiveSelf = false;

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
						if (checkActiveSelf ? list[j].activeSelf : list[j].activeInHierarchy)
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

		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Active";
			}
			else if (index == 1)
			{
				return "Inactive";
			}

			return "";
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
