/*
 * Changes settings of the Unity UI Text components on the objects picked by usedObject. Each
 * display setting has a set flag and is written only when flagged, in a fixed order with the text
 * content last. The text is built through UIText from the current entry of text. The variable
 * handler it uses comes either from each object's own ObjectVariablesComponent or from
 * variable.GetFirstHandler, as decided by variable. After the loop the list goes to
 * Maki.Pooling.GameObjectLists, and NodeFinished continues with next.
 */
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("UI Text", "Changes settings of a 'Text' component.", "")]
	[NodeInfo("UI/UI Components")]
	public class UITextNode : BaseSchematicNode
	{
		[EditorHelp("Set Font", "Set the font of the text component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Font Settings")]
		public bool setFont = false;

		[EditorHelp("Font", "Select the font that will be used.", "")]
		[EditorCondition("setFont", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSource<Font> font;

		[EditorHelp("Set Font Size", "Set the font size of the text component.", "")]
		[EditorSeparator]
		public bool setFontSize = false;

		[EditorHelp("Font Size", "The font size that will be used.", "")]
		[EditorCondition("setFontSize", true)]
		[EditorEndCondition]
		public int fontSize = 20;

		[EditorHelp("Set Font Style", "Set the font style of the text component.", "")]
		[EditorSeparator]
		public bool setFontStyle = false;

		[EditorHelp("Font Style", "The font style that will be used.", "")]
		[EditorCondition("setFontStyle", true)]
		[EditorEndCondition]
		public FontStyle fontStyle = FontStyle.Normal;

		[EditorHelp("Set Line Spacing", "Set the line spacing of the text component.", "")]
		[EditorSeparator]
		public bool setLineSpacing = false;

		[EditorHelp("Line Spacing", "The line spacing that will be used.", "")]
		[EditorCondition("setLineSpacing", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> lineSpacingValue;

		[EditorHelp("Set Alignment", "Set the alignment of the text component.", "")]
		[EditorSeparator]
		public bool setAlignment = false;

		[EditorHelp("Alignment", "The alignment that will be used.", "")]
		[EditorCondition("setAlignment", true)]
		[EditorEndCondition]
		public TextAnchor alignment = TextAnchor.UpperLeft;

		[EditorHelp("Set Color", "Set the color of the text component.", "")]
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

		[EditorHelp("Set Text", "Set the text of the text component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Text Settings")]
		public bool setText = false;

		/// <summary>
		/// Decides where the variable handler passed to UIText comes from. The two cases are chosen
		/// in Execute.
		/// </summary>
		[EditorAutoInit]
		[EditorCondition("setText", true)]
		public VariableOrigin<SchematicObjectSelection> variable;

		/// <summary>
		/// Execute and GetNodeDetails both read text.Current. Execute writes the text it builds
		/// into the Text component's text property.
		/// </summary>
		[EditorHelp("Text", "The text that will be printed to the Unity console.", "")]
		[EditorSeparator]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("UITextNode")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			var usedObjects = usedObject.GetObjects(schematic);

			for (int i = 0; i < usedObjects.Count; i++)
			{
				if (usedObjects[i] != null)
				{
					var uiText = usedObjects[i].GetComponent<Text>();
					if (uiText != null)
					{
						// font is assigned straight from the AssetSource field, which relies on
						// its conversion to Font. Font size, style, alignment and color are plain
						// field values. Only line spacing and material are read from the schematic
						// for each object.
						if (setFont) uiText.font = font;
						if (setFontSize) uiText.fontSize = fontSize;
						if (setFontStyle) uiText.fontStyle = fontStyle;
						if (setLineSpacing) uiText.lineSpacing = lineSpacingValue.GetValue(schematic);
						if (setAlignment) uiText.alignment = alignment;
						if (setColor) uiText.color = color;
						if (setMaterial) uiText.material = material.GetMaterial(schematic);
						if (setText)
						{
							// When the variable origin selects the same objects as usedObject,
							// each object uses its own variables. The ObjectVariablesComponent is
							// searched on the object and its children. If none is found, that
							// object's text stays unchanged while its other flagged settings still
							// apply.
							if (variable.IsSameObject(usedObject))
							{
								var variableComponent = usedObjects[i].GetComponentInChildren<ObjectVariablesComponent>();
								if (variableComponent != null)
								{
									var t = new VeldaRia.Makinom.UIText(text.Current, schematic, -1, handler: variableComponent.Handler);
									uiText.text = t.Text;
								}
							}
							else
							{
								// Otherwise the handler comes from variable.GetFirstHandler rather
								// than from the object being edited, so the objects are not
								// matched to their own variables.
								var t = new VeldaRia.Makinom.UIText(text.Current, schematic, -1, handler: variable.GetFirstHandler(schematic));
								uiText.text = t.Text;
							}
						}
					}

				}
			}

			// The list is handed on only once all objects are done, and usedObjects is not used
			// after this.
			Maki.Pooling.GameObjectLists.Add(usedObjects);

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// With setText on and a current text of Score, the summary is the object text followed
			// by ': Score'. None of the other settings ever appear.
			return usedObject.ToString()+(setText ? ": "+text.Current.text : "");
		}
		
		public override Color EditorColor => Maki.EditorSettings.uiNodeColor;
	}
}
