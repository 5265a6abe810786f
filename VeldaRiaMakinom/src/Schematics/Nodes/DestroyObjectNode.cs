using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Game Object")]
	[EditorHelp("Destroy Object", "Destroys a game object.\n" +
		"When destroying the machine's game object, the machine might be stopped (due to it's settings).\n" +
		"Please note that game objects are not destroyed immediately and will be destroyed by Unity at the end of the frame." +
		" Use the 'Continue Next Frame' option (or 'Destroy After Time') to continue with the schematic after the game object has been destroyed by Unity.")]
	public class DestroyObjectNode : BaseSchematicNode
	{
		[EditorHelp("Time (s)", "The time in seconds before the prefab is destroyed.")]
		[EditorCondition("destroyAfter", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> timeValue;

		[EditorTitleLabel("Destroy Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Remove Prefab Saver", "Remove the game object from being saved by prefab savers.\nIf disabled and the game object was spawned via a saved prefab, destroying it will save the game object's data and respawn it when loading the scene again.")]
		[EditorSeparator]
	    public bool removePrefabSaver = true;

		[EditorHelp("Destroy After Time", "The prefab will be destroyed after a defined amount of time.\n" +
			"If disabled, the prefab is destroyed immediately.\n" +
			"You can use this setting to destroy prefabs after the schematic has ended.")]
		[EditorSeparator]
	    public bool destroyAfter = false;

	    [EditorHelp("Wait", "Wait until the prefab is destroyed before the next node is executed.")]
		[EditorCondition("destroyAfter", true)]
		public bool wait = false;

		[EditorHelp("Continue Next Frame", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool nextFrame = false;

		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);

			float time = destroyAfter ? Mathf.Max(0, timeValue.GetValue(schematic)) : -1;

			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i] != null)
				{
					if (removePrefabSaver)
					{
						PrefabSaverComponent.Remove(list[i], false);
					}

					if (destroyAfter)
					{
						TransformHelper.Destroy(list[i], time);
					}
					else
					{
						TransformHelper.Destroy(list[i]);
					}
				}
			}

			Maki.Pooling.GameObjectLists.Add(list);

			if (destroyAfter && wait)
			{
				schematic.StartTime(time, next);
			}
			else
			if (nextFrame)
			{
				schematic.StartTime(0, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + (destroyAfter ? " after " + timeValue.ToString() + (wait ? "s (Wait)" : "s") : (nextFrame ? " (Wait)" : ""));
		}

		#if UNITY_EDITOR
		public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
		#endif
	}
}
