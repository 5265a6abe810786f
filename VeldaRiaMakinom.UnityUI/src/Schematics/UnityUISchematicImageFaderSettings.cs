using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// An UI schematic image fader.
	/// </summary>
    public class UnityUISchematicImageFaderSettings : BaseUISchematicImageFaderSettings {
		/// <summary>
		/// What kind of image to display.
		/// </summary>
		[EditorHelp("Image Type", "Select which kind of image will be used:\n- Color: A defined color.\n- Texture: A selected texture.\n- Sprite: A selected sprite.","")]
		public UnityUIImageFaderType type = UnityUIImageFaderType.Color;
		/// <summary>
		/// The image's color.
		/// This is used if 'Type' is 'Color'.
		/// </summary>
		[EditorHelp("Color", "Select the color that will be used.","")]
		[EditorCondition("type", UnityUIImageFaderType.Color)]
		[EditorEndCondition]
		public Color color = Color.white;
		/// <summary>
		/// The image's color texture.
		/// Color is compressed into 2x2 texture.
		/// </summary>
		protected Texture2D colorTexture;
		/// <summary>
		/// The image's texture.
		/// This is used if 'Type' is 'Texture'.
		/// </summary>
		[EditorHelp("Texture", "Select the texture that will be displayed.","")]
		[EditorCondition("type", UnityUIImageFaderType.Texture)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicTextureSelection texture;
		/// <summary>
		/// The image's sprite.
		/// This is used if 'Type' is 'Sprite'.
		/// </summary>
		[EditorHelp("Sprite", "Select the sprite that will be displayed.","")]
		[EditorCondition("type", UnityUIImageFaderType.Sprite)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicSpriteSelection sprite;
		/// <summary>
		/// Whether or not to use an alpha mask.
		/// This allows hiding parts of the image (by making it transparent).
		/// </summary>
		[EditorHelp("Use Alpha Mask", "Use an alpha mask to hide parts of the image.","")]
		public bool useAlphaMask = false;
		/// <summary>
		/// Whether or not to use an own material.
		/// </summary>
		[EditorHelp("Own Material", "Override the default mask material defined in 'UI > UI System'.\nIf disabled, the default mask material will be used.","")]
		[EditorCondition("useAlphaMask", true)]
		public bool useMaterial = false;
		/// <summary>
		/// Material to use as an alpha mask.
		/// </summary>
		[EditorHelp("Mask Material", "Select the material that will be used.","")]
		[EditorCondition("useMaterial", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public SchematicMaterialSelection maskMaterial;

		/// <summary>
		/// Get the color texture.
		/// </summary>
		protected virtual Texture2D ColorTexture {
			// Made lazily and cached, so later changes to the color field do not reach an existing
			// texture.
			get {
				if(colorTexture == null) {
					colorTexture = new Texture2D(2, 2);
					colorTexture.SetPixels(new Color[] { color, color, color, color });
					colorTexture.Apply();
				}
				return colorTexture;
			}
		}

		/// <summary>
		/// Create the material to use.
		/// </summary>
		/// <param name="schematic">Necessary schematic object, can be null.</param>
		/// <returns></returns>
		protected virtual Material CreateMaterial(Schematic schematic) {
			Material material = null;
			// With no own material, or if it cannot be resolved, the system's default mask
			// material is used.
			if(useMaterial) {
				material = maskMaterial.GetMaterial(schematic);
			}
			if(material == null) {
				material = (Material)Maki.UISystem.defaultMaskMaterial;
			}
			// A copy is returned so each image can change its material without touching the shared
			// asset; null if no material exists at all.
			if(material != null) {
				return new Material(material);
			}
			return null;
		}

		/// <summary>
		/// Create the image object.
		/// </summary>
		/// <param name="canvas">Canvas instance.</param>
		/// <param name="bounds">Rectangle bounds.</param>
		/// <param name="schematic">Necessary schematic object, can be null.</param>
		/// <returns></returns>
		protected virtual GameObject Create(Canvas canvas, Rect bounds, Schematic schematic) {
			// Returns null with no canvas, or when the selected texture or sprite cannot be
			// resolved, so the fader may get a null image.
			if(canvas != null) {
				if(type == UnityUIImageFaderType.Color) {
					return UnityUIHelper.CreateTextureImage(ColorTexture, useAlphaMask ? CreateMaterial(schematic) : null, bounds, canvas.gameObject);
				}
				else if(UnityUIImageFaderType.Texture == type) {
					Texture texture = this.texture.GetTexture(schematic);
					if(texture != null) {
						return UnityUIHelper.CreateTextureImage(texture, useAlphaMask ? CreateMaterial(schematic) : null, bounds, canvas.gameObject);
					}
				}
				else if(UnityUIImageFaderType.Sprite == type) {
					Sprite sprite = this.sprite.GetSprite(schematic);
					if(sprite != null) {
						return UnityUIHelper.CreateSpriteImage(sprite, useAlphaMask ? CreateMaterial(schematic) : null, bounds, canvas.gameObject);
					}
				}
			}
			return null;
		}

		public override BaseImageFader CreateImageFader(Schematic schematic, UILayerSetting layer, int id, Rect bounds, Color color) {
			// The image is created on the canvas of the given layer.
			Canvas canvas = UnityUISystem.Handler.GetCanvas(layer);
			return new UnityUIImageFader(layer, id, canvas, Create(canvas, bounds, schematic), bounds, color);
		}
	}
}
