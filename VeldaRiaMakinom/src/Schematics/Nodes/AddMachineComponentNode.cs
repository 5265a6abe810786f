/*
 * Adds a machine component to every non-null game object chosen by usedObject. The component is
 * built from the selected template asset's machine setup or from this node's own machineSetup. The
 * object list is then added to Maki.Pooling.GameObjectLists and the schematic moves on to next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Add Machine Component", "Adds a machine component to a game object.", "")]
	[NodeInfo("Machine")]
	public class AddMachineComponentNode : BaseSchematicNode
	{
		[EditorHelp("Use Template", "Use a machine template to add the machine component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Component Settings")]
		public bool useTemplate = true;

		[EditorHelp("Machine Template", "Select the machine template that will be used.", "")]
		[EditorCondition("useTemplate", true)]
		[EditorAutoInit]
		public AssetSelection<MachineTemplateAsset> template = new AssetSelection<MachineTemplateAsset>();

		[EditorSeparator]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public MachineComponentSetup machineSetup;

		[EditorTitleLabel("Machine Object")]
		[EditorLabel("The game object the machine component will be added to.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{

			List<GameObject> usedObjectList = usedObject.GetObjects(schematic);

			for (int i = 0; i < usedObjectList.Count; i++)
			{
				if (usedObjectList[i] != null)
				{
					if (useTemplate)
					{
						// The template is read again for each object. If it resolves to null while
						// useTemplate is on, no object gets a component, but the schematic still
						// continues.
						MachineTemplateAsset t = template;
						if (t != null)
						{
							t.Settings.machineSetup.AddComponent(usedObjectList[i]);
						}
					}
					else
					{
						machineSetup.AddComponent(usedObjectList[i]);
					}
				}
			}

			// This runs on every path, including an empty list, and only after the loop has
			// finished with the list.
			Maki.Pooling.GameObjectLists.Add(usedObjectList);
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// The detail text shows the template or the inline setup, following the same
			// useTemplate choice as Execute.
			return usedObject.ToString() + ": " + (useTemplate ? template.ToString() : machineSetup.ToString());
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}
	}
}
