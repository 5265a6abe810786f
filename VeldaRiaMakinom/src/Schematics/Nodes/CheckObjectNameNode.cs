using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Check Object Name", "Checks an object's name or tag.\nIf check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Game Object", "Check/Game Object")]
	public class CheckObjectNameNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check Tag", "Check the tag of the object.\nIf disabled, the name will be checked.", "")]
		public bool checkTag = false;

		[EditorHelp("Check Value", "The string value the name or tag will be checked with.", "")]
		public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();

	    [EditorHelp("Check Type", "The check is valid if:\n" +
			"- Is Equal: The game object's name/tag equals the defined value.\n" +
			"- Starts With: The game object's name/tag starts with the defined value.\n" +
			"- Ends With: The game object's name/tag ends with the defined value.\n" +
			"- Contains: The game object's name/tag contains the defined value.", "")]
		public StringValueCheck check = StringValueCheck.IsEqual;

		[EditorHelp("Needed", @"Either all or only one of the objects must match the defined name or tag.", "")]
		[EditorTitleLabel("Check Object")]
		[EditorSeparator]
	    public Needed needed = Needed.All;

	    public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			if (DoCheck(value.GetValue(schematic), list))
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

		private bool DoCheck(string name, List<GameObject> list)
		{
			bool somethingTrue = false;

			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					if (checkTag ? ValueHelper.CheckValue(list[i].tag, name, check) : ValueHelper.CheckValue(list[i].name, name, check))
					{
						if (Needed.One == needed)
						{
							return true;
						}

						somethingTrue = true;
					}
					else if (needed == Needed.All)
					{
						return false;
					}
				}
			}

			return somethingTrue;
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (checkTag ? "Tag " : "Name ") + check.ToString() + " " + value.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
