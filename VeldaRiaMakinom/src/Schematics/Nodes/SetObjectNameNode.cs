using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Set Object Name", "Sets an object's name or tag.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class SetObjectNameNode : BaseSchematicNode
	{
		[EditorHelp("Set Tag", "Set the tag of the object.\nIf disabled, the name will be set.", "")]
		public bool setTag = false;

		[EditorHelp("Value", "The string value the name or tag will be set tp.", "")]
		public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			string name = value.GetValue(schematic);

			List<GameObject> list = usedObject.GetObjects(schematic);

			if (setTag)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null)
					{
						list[i].tag = name;
					}
				}
			}
			else
			{
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null)
					{
						list[i].name = name;
					}
				}
			}

			Maki.Pooling.GameObjectLists.Add(list);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (setTag ? "Tag = " : "Name = ") + value.ToString();
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
