using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Activate Object", "Sets a game object active (enabled) or inactive (disabled).", "")]
	[NodeInfo("Game Object/Game Object")]
	public class ActivateObjectNode : BaseSchematicNode
	{
		[EditorHelp("Set Active", "If enabled, the game object will be set activate.\n" +
			"If disabled, the game object will be deactivated.", "")]
		public bool setActive = false;

		[EditorSeparator]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\n" +
			"Only used if greater than 0 and more than one object will be used.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\n" +
			"If disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			if (list.Count > 0)
			{
				new Runtime(this, schematic, list).Continue();

				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);

				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (setActive ? "Activate" : "Deactivate");
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif

		public class Runtime : SchematicRuntimeNode<ActivateObjectNode>
		{
			private List<GameObject> list = null;
			private int index = 0;
			private float timeBetween = 0;

			public Runtime(ActivateObjectNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;

				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}

			public override void Continue()
			{
				if (list[index] != null)
				{
					list[index].SetActive(settings.setActive);
				}

				++index;

				if (index < list.Count)
				{
					if (timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;

					if (settings.waitBetween)
					{
						schematic.NodeFinished(settings.next);
					}
				}
			}
		}
	}
}
