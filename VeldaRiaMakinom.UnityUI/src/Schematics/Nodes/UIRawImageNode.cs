/*
 * Sets chosen properties of the RawImage components on the objects picked by usedObject. Only the
 * properties whose set flag is on are written. Objects that are null or have no RawImage are
 * skipped without notice. After the loop the list goes to Maki.Pooling.GameObjectLists, and
 * NodeFinished continues with next.
 */
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("UI Raw Image", "Changes settings of a 'Raw Image' component.", "")]
	[NodeInfo("UI/UI Components")]
	public class UIRawImageNode : BaseSchematicNode
	{
		[EditorHelp("Set Texture", "Set the texture of the image component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Image Settings")]
		public bool setTexture = false;

		[EditorHelp("Texture", "Select the texture that will be used.", "")]
		[EditorCondition("setTexture", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicTextureSelection texture;

		[EditorHelp("Set Color", "Set the color of the image component.", "")]
		[EditorSeparator]
		public bool setColor = false;

		[EditorHelp("Color", "The color that will be used.", "")]
		[EditorCondition("setColor", true)]
		[EditorEndCondition]
		public Color color = Color.white;

		[EditorHelp("Set UV Rect", "Set the UV rect of the image component.", "")]
		[EditorSeparator]
		public bool setUVRect = false;

		/// <summary>
		/// The default of x 0, y 0, width 1, height 1 shows the whole texture once. A width of 0.5
		/// would show only the left half of it.
		/// </summary>
		[EditorHelp("UV Rect", "The UV rect that will be used.", "")]
		[EditorCondition("setUVRect", true)]
		[EditorEndCondition]
		public Rect uvRect = new Rect(0, 0, 1, 1);

		[EditorHelp("Set Material", "Set the material of the image component.", "")]
		[EditorSeparator]
		public bool setMaterial = false;

		[EditorHelp("Material", "The material that will be used.", "")]
		[EditorCondition("setMaterial", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicMaterialSelection material;

		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			var usedObjects = usedObject.GetObjects(schematic);

			for (int i = 0; i < usedObjects.Count; i++)
			{
				if (usedObjects[i] != null)
				{
					var uiImage = usedObjects[i].GetComponent<RawImage>();
					if (uiImage != null)
					{
						// Texture and material are fetched from the schematic for each object in
						// turn. Color and uvRect are fixed values, copied just as they were set in
						// the editor.
						if (setTexture) uiImage.texture = texture.GetTexture(schematic);
						if (setColor) uiImage.color = color;
						if (setUVRect) uiImage.uvRect = uvRect;
						if (setMaterial) uiImage.material = material.GetMaterial(schematic);
					}
				}
			}

			// The list is handed on only after every object has been edited, and it is not read
			// after this point.
			Maki.Pooling.GameObjectLists.Add(usedObjects);

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The texture text is added only when setTexture is on. Color, UV rect and material
			// never appear in the summary.
			return usedObject.ToString()+(setTexture ? ": "+texture.ToString() : "");
		}
		
		public override Color EditorColor => Maki.EditorSettings.uiNodeColor;
	}
}
