/*
 * Writes chosen layout values to the RectTransform of each object picked by usedObject. Every
 * value is a Vector3Value that is read from the schematic for each object, and its own flag alone
 * decides whether it is written. Only the anchored position uses all three axes. The other targets
 * are two-dimensional, so their Z part is dropped. The writes run in a fixed order, and because
 * Unity derives offsets from anchors, position and size, later assignments can change what earlier
 * ones set.
 */
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("UI Rect Transform", "Changes settings of a 'Rect Transform' component.", "")]
	[NodeInfo("UI/UI Components")]
	public class UIRectTransformNode : BaseSchematicNode
	{
		[EditorHelp("Set Anchored Position", "Set the anchored position (3D) of the rect transform.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Anchored Position Settings")]
		public bool setAnchoredPosition = false;

		/// <summary>
		/// This value is written to anchoredPosition3D, so its Z value is applied as well, unlike
		/// every other value in this node.
		/// </summary>
		[EditorCondition("setAnchoredPosition", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> anchoredPosition;

		[EditorHelp("Set Size Delta", "Set the size delta of the rect transform.\nThe Z-axis is not used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Size Delta Settings")]
		public bool setSizeDelta = false;

		/// <summary>
		/// The Vector3 to Vector2 conversion on assignment drops Z. For example, (200, 50, 9) gives
		/// a size delta of 200 by 50.
		/// </summary>
		[EditorCondition("setSizeDelta", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> sizeDelta;

		/// <summary>
		/// Pivot and both anchors are described as 0 to 1 positions, but the code writes whatever
		/// value is read, without clamping it.
		/// </summary>
		[EditorHelp("Set Pivot", "Set the pivot of the rect transform.\nI.e. the normalized position (0-1) in the rect transform it rotates around.\nThe Z-axis is not used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Pivot Settings")]
		public bool setPivot = false;

		[EditorCondition("setPivot", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> pivot;

		[EditorHelp("Set Anchor Min", "Set the anchor minimum of the rect transform.\nI.e. the normalized position (0-1) to the lower left corner of the parent rect transform.\nThe Z-axis is not used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Anchor Min Settings")]
		public bool setAnchorMin = false;

		[EditorCondition("setAnchorMin", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> anchorMin;

		[EditorHelp("Set Anchor Max", "Set the anchor maximum of the rect transform.\nI.e. the normalized position (0-1) to the upper right corner of the parent rect transform.\nThe Z-axis is not used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Anchor Max Settings")]
		public bool setAnchorMax = false;

		[EditorCondition("setAnchorMax", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> anchorMax;

		[EditorHelp("Set Offset Min", "Set the offset minimum of the rect transform.\nI.e. the offset of the lower left corner relative to the lower left anchor.\nThe Z-axis is not used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Offset Min Settings")]
		public bool setOffsetMin = false;

		[EditorCondition("setOffsetMin", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> offsetMin;

		[EditorHelp("Set Offset Max", "Set the offset maximum of the rect transform.\nI.e. the offset of the upper right corner to the upper right anchor.\nThe Z-axis is not used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Offset Max Settings")]
		public bool setOffsetMax = false;

		[EditorCondition("setOffsetMax", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> offsetMax;

		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			var usedObjects = usedObject.GetObjects(schematic);

			for (int i = 0; i < usedObjects.Count; i++)
			{
				if (usedObjects[i] != null)
				{
					// Objects that are null or have no RectTransform are skipped, and the loop
					// goes on to the next object.
					var rectTransform = usedObjects[i].GetComponent<RectTransform>();
					if (rectTransform != null)
					{
						if (setAnchoredPosition) rectTransform.anchoredPosition3D = anchoredPosition.GetValue(schematic);
						if (setSizeDelta) rectTransform.sizeDelta = sizeDelta.GetValue(schematic);
						if (setPivot) rectTransform.pivot = pivot.GetValue(schematic);
						if (setAnchorMin) rectTransform.anchorMin = anchorMin.GetValue(schematic);
						if (setAnchorMax) rectTransform.anchorMax = anchorMax.GetValue(schematic);
						// The offsets are written last. Setting offsetMin or offsetMax in Unity
						// adjusts anchoredPosition and sizeDelta, so flagged offsets override the
						// position and size written above. They are measured from the anchors that
						// have just been set.
						if (setOffsetMin) rectTransform.offsetMin = offsetMin.GetValue(schematic);
						if (setOffsetMax) rectTransform.offsetMax = offsetMax.GetValue(schematic);
					}
				}
			}

			// The list is passed on only after the loop, and usedObjects is not touched again.
			Maki.Pooling.GameObjectLists.Add(usedObjects);

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The summary names only the object selection, whichever of the seven values are
			// flagged.
			return usedObject.ToString();
		}
		
		public override Color EditorColor => Maki.EditorSettings.uiNodeColor;
	}
}
