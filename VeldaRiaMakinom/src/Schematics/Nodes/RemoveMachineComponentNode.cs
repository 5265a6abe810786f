/*
 * Destroys every BaseMachineComponent whose assetSetting.schematicAsset is the selected schematic
 * asset. It does this on each non-null object from usedObject and, with inChildren set, on their
 * children as well. With no asset selected the objects are not even gathered. In every case the
 * schematic continues with next straight away.
 */
using VeldaRia.Makinom.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Remove Machine Component", "Removes a machine component from a game object.", "")]
	[NodeInfo("Machine")]
	public class RemoveMachineComponentNode : BaseSchematicNode
	{
		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used.\nEvery machine component that uses this schematic asset will be removed.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Component Settings")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("In Children", "The machine components of child objects will also be removed.", "")]
		public bool inChildren = false;

		[EditorTitleLabel("Machine Object")]
		[EditorLabel("The game object the machine component will be removed from.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		#region [ Methods: Workspaces ]
		public override void Execute(Schematic schematic)
		{
			MakinomSchematicAsset mSchematic = schematicAsset;
			if (mSchematic != null)
			{
				List<GameObject> usedObjectList = usedObject.GetObjects(schematic);
				for (int n = 0; n < usedObjectList.Count; n++)
				{
					if (usedObjectList[n] != null)
					{
						BaseMachineComponent[] bMachine = new BaseMachineComponent[0];
						// GetComponentsInChildren also returns components on the object itself, so
						// inChildren widens the search rather than replacing it.
						if (inChildren)
						{
							bMachine = usedObjectList[n].GetComponentsInChildren<BaseMachineComponent>();
						}
						else
						{
							bMachine = usedObjectList[n].GetComponents<BaseMachineComponent>();
						}

						for (int i = 0; i < bMachine.Length; i++)
						{
							if (bMachine[i] != null)
							{
								// Only components that point at this exact asset are removed;
								// other machine components on the same object stay.
								if (bMachine[i].assetSetting.schematicAsset == mSchematic)
								{
									// Destroy is called at the end of the frame.
									Object.Destroy(bMachine[i]);
								}
							}
						}
					}
				}

				// Only this branch fetched a list, so only this branch adds one to the pool.
				Maki.Pooling.GameObjectLists.Add(usedObjectList);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + schematicAsset.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}
		#endregion
	}
}
