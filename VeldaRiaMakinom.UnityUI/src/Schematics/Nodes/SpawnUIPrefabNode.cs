using System;
using UnityEngine;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic node that spawns a UI prefab.
	/// </summary>
	[EditorHelp("Spawn UI Prefab","Spawns a prefab on a selected UI layer's canvas.","")]
	[NodeInfo("UI/UI Components")]
	public class SpawnUIPrefabNode : BaseSchematicNode {
		/// <summary>
		/// Selected UI layer to spawn on.
		/// Spawning uses the layer's canvas.
		/// </summary>
		[EditorHelp("UI Layer", "Select the UI layer the prefab will spawn on.\nUses the canvas of the UI layer.")]
		public AssetSelection<UILayerAsset> uiLayer = new AssetSelection<UILayerAsset>();
		/// <summary>
		/// Selected UI prefab.
		/// </summary>
		[EditorHelp("UI Prefab", "Select the prefab that will be spawned.\nSpawning uses the prefab's own UI setup (e.g. 'Rect Transform' settings).")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// What to do with the spawned UI prefab game object.
		/// </summary>
		[EditorHelp("Use Spawned Object", "Define what the spawned game object will be used for:\n- None: Nothing.\n- Selected Data: The game object will be used to change selected data.\n- Selected Object: The game object will be the new selected object.")]
		[EditorSeparator]
		[EditorTitleLabel("Select Game Object")]
		public UsedObjectChange useObjectChange = UsedObjectChange.None;
		/// <summary>
		/// Data change.
		/// Game object has to be of type 'DataContainer.Object'.
		/// </summary>
		[EditorCondition("useObjectChange", UsedObjectChange.SelectedData)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		public override void Execute(Schematic schematic) {
			// Missing layer or prefab skips spawning, but the node still moves on to the next
			// node.
			if(((AssetSource<UILayerAsset>)uiLayer).StoredAsset != null && prefab.StoredAsset != null) {
				// get canvas of the layer, a prefab doesn't use the layer's settings
				Canvas parent = UnityUISystem.Handler.GetCanvas(((AssetSource<UILayerAsset>)uiLayer).StoredAsset);
				if(parent != null) {
					GameObject child = UnityWrapper.Instantiate(prefab.StoredAsset, parent.transform);
					if(child != null) {
						if(UsedObjectChange.SelectedData == useObjectChange) {
							dataChange.Change(child, schematic, true);
						}
						else if(UsedObjectChange.SelectedObject == useObjectChange) {
							// If the spawned object has no SelectableObject component, the
							// selection is set to null.
							Maki.Game.Interactions.Selected = child.GetComponent<Components.SelectableObject>();
						}
					}
				}
			}
			schematic.NodeFinished(next);
		}

		#region From BaseSchematicNode

		public override string GetNodeDetails()
		{
			return uiLayer.ToString() + ": " + prefab.ToString();
		}
		public override Color EditorColor { get { return Maki.EditorSettings.uiNodeColor; } }

		#endregion
	}
}
