using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Don't Destroy On Load", "Marks an object to not be destroyed when loading a new scene.\nCalls 'DontDestroyOnLoad' using a selected object.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class DontDestroyOnLoadNode : BaseSchematicNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					Object.DontDestroyOnLoad(list[i]);
				}
			}

			Maki.Pooling.GameObjectLists.Add(list);

			schematic.NodeFinished(next);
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
