/*
 * Sets chosen properties on the Image components of the objects picked by usedObject when the
 * schematic runs this node. Each property has its own set flag, so properties left unflagged keep
 * whatever value the Image already has. Execute resolves the object list and edits every non-null
 * object that has an Image. It then hands the list to Maki.Pooling.GameObjectLists and calls
 * NodeFinished with next. GetNodeDetails builds the short editor summary.
 */
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("UI Image", "Changes settings of an 'Image' component.", "")]
	[NodeInfo("UI/UI Components")]
	public class UIImageNode : BaseSchematicNode
	{
		[EditorHelp("Set Sprite", "Set the sprite of the image component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Image Settings")]
		public bool setSprite = false;

		[EditorHelp("Sprite", "Select the sprite that will be used.", "")]
		[EditorCondition("setSprite", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicSpriteSelection sprite;

		[EditorHelp("Set Color", "Set the color of the image component.", "")]
		[EditorSeparator]
		public bool setColor = false;

		[EditorHelp("Color", "The color that will be used.", "")]
		[EditorCondition("setColor", true)]
		[EditorEndCondition]
		public Color color = Color.white;

		[EditorHelp("Set Material", "Set the material of the image component.", "")]
		[EditorSeparator]
		public bool setMaterial = false;

		[EditorHelp("Material", "The material that will be used.", "")]
		[EditorCondition("setMaterial", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicMaterialSelection material;

		[EditorHelp("Set Fill Amount", "Set the fill amount of the image component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Fill Amount")]
		public bool setFillAmount = false;

		[EditorHelp("Fill Amount", "The amount the image is filled.\nValue has to be between 0 and 1.", "")]
		[EditorCondition("setFillAmount", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> fillAmount;

		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			var usedObjects = usedObject.GetObjects(schematic);

			for (int i = 0; i < usedObjects.Count; i++)
			{
				// Null entries and objects without an Image are skipped without notice, so a wrong
				// selection simply changes nothing.
				if (usedObjects[i] != null)
				{
					var uiImage = usedObjects[i].GetComponent<Image>();
					if (uiImage != null)
					{
						if (setSprite) uiImage.sprite = sprite.GetSprite(schematic);
						if (setColor) uiImage.color = color;
						if (setMaterial) uiImage.material = material.GetMaterial(schematic);
						// Clamp01 keeps the value in the 0 to 1 range that fillAmount accepts, so
						// 1.4 becomes 1 and -0.2 becomes 0. Like the sprite and the material, the
						// value is read from the schematic again for each object.
						if (setFillAmount) uiImage.fillAmount = Mathf.Clamp01(fillAmount.GetValue(schematic));
					}
				}
			}

			// This runs only after the loop, and usedObjects is not read again once it has been
			// handed on.
			Maki.Pooling.GameObjectLists.Add(usedObjects);

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// With setSprite on, the summary is the object text followed by ': ' and the sprite
			// text. With it off, only the object text is shown.
			return usedObject.ToString()+(setSprite ? ": "+sprite.ToString() : "");
		}
		
		public override Color EditorColor => Maki.EditorSettings.uiNodeColor;
	}
}
