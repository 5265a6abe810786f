using UnityEngine;
using VeldaRia.Makinom.Reflection;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Settings of a schematic for fading a color: the time (a value read with the schematic),
	/// the interpolation, the color faded to and which color channels are faded. Started fades
	/// run on the fade handler (Maki.Fade) with the schematic's delta time and pause setting, and
	/// replace a running fade of the same object and field (see FadeColorSettings.StopFade).
	/// </summary>
	public class SchematicFadeColorSettings : BaseData
	{
		[EditorHelp("Time (s)", "The time in seconds used to fade.\nFlashing and blinking use half of the time to fade to the color and half of the time to fade back.", "")]
		public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>(0.25f);

		public Interpolation interpolation = new Interpolation();

		[EditorHelp("Alpha", "The alpha channel of the color will be faded.", "")]
		[EditorSeparator]
		public bool alpha = true;

		[EditorHelp("Red", "The red channel of the color will be faded.", "")]
		public bool red = true;

		[EditorHelp("Green", "The green channel of the color will be faded.", "")]
		public bool green = true;

		[EditorHelp("Blue", "The blue channel of the color will be faded.", "")]
		public bool blue = true;

		[EditorHelp("From Current", "The fade starts at the current color.\nIf disabled, the fade starts at a defined color.", "")]
		[EditorSeparator]
		public bool fromCurrent = true;

		[EditorHelp("Start Color", "The color the fade starts at.", "")]
		[EditorCondition("fromCurrent", false)]
		[EditorEndCondition]
		public Color startColor = new Color(0, 0, 0, 0);

		[EditorHelp("End Color", "The color that will be faded to.\nFading a float property uses the alpha value.", "")]
		public Color endColor = new Color(0, 0, 0, 1);

		public SchematicFadeColorSettings()
		{
		}

		/// <summary>
		/// Starts fading the color of a color fadeable (e.g. a HUD or UI box).
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="fadeable">The color fadeable.</param>
		/// <param name="schematic">The schematic.</param>
		public virtual void StartFade(FadeType type, IColorFadeable fadeable, Schematic schematic)
		{
			if(fadeable != null)
			{
				Maki.Fade.AddColor(new FieldSource(fadeable, "Color"),
					this.Create(type, fadeable.Color, delegate(Color color) { fadeable.Color = color; }, schematic));
			}
		}

		/// <summary>
		/// Starts fading the color of a light.
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="light">The light.</param>
		/// <param name="schematic">The schematic.</param>
		public virtual void StartFade(FadeType type, Light light, Schematic schematic)
		{
			if(light != null)
			{
				Maki.Fade.AddColor(new FieldSource(light, "color"),
					this.Create(type, light.color, delegate(Color color) { light.color = color; }, schematic));
			}
		}

		/// <summary>
		/// Starts fading a color field or property of a component.
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="component">The component.</param>
		/// <param name="colorField">The color field or property.</param>
		/// <param name="schematic">The schematic.</param>
		public virtual void StartFade(FadeType type, Component component, ColorField colorField, Schematic schematic)
		{
			if(component != null && colorField != null)
			{
				Color current = Color.white;
				if(colorField.GetColor(component, ref current))
				{
					Maki.Fade.AddColor(new FieldSource(component, colorField.fieldName),
						this.Create(type, current, delegate(Color color) { colorField.SetColor(component, color); }, schematic));
				}
			}
		}

		/// <summary>
		/// Starts fading a color (or float) property of a renderer's materials. Materials without
		/// the property are skipped. A float property fades to the end color's alpha.
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="renderer">The renderer.</param>
		/// <param name="shared">Use the shared materials.</param>
		/// <param name="property">The name of the material property.</param>
		/// <param name="isFloat">The property is a float value.</param>
		/// <param name="schematic">The schematic.</param>
		public virtual void StartFade(FadeType type, Renderer renderer, bool shared, string property, bool isFloat, Schematic schematic)
		{
			if(renderer != null)
			{
				Material[] materials = shared ? renderer.sharedMaterials : renderer.materials;
				for(int i = 0; i < materials.Length; i++)
				{
					Material material = materials[i];
					if(material != null && material.HasProperty(property))
					{
						if(isFloat)
						{
							float current = material.GetFloat(property);
							Maki.Fade.AddFloat(new FieldSource(material, property),
								new FadeFloat(type,
									this.fromCurrent || !this.alpha ? current : this.startColor.a,
									this.alpha ? this.endColor.a : current,
									this.time.GetValue(schematic), this.interpolation,
									delegate(float value) { material.SetFloat(property, value); },
									schematic.GetDeltaTime, schematic.InPause));
						}
						else
						{
							Maki.Fade.AddColor(new FieldSource(material, property),
								this.Create(type, material.GetColor(property), delegate(Color color) { material.SetColor(property, color); }, schematic));
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a color fade from the current (or defined start) color to the end color.
		/// </summary>
		protected virtual FadeColor Create(FadeType type, Color current, SetColor setColor, Schematic schematic)
		{
			return new FadeColor(type, current,
				this.fromCurrent ? current : this.Mask(this.startColor, current),
				this.Mask(this.endColor, current),
				this.time.GetValue(schematic), this.interpolation, setColor,
				schematic.GetDeltaTime, schematic.InPause);
		}

		/// <summary>
		/// Keeps the channels of a color that aren't faded at the current color's values.
		/// </summary>
		protected virtual Color Mask(Color color, Color current)
		{
			return new Color(
				this.red ? color.r : current.r,
				this.green ? color.g : current.g,
				this.blue ? color.b : current.b,
				this.alpha ? color.a : current.a);
		}

		public override string ToString()
		{
			return this.time.ToString() + "s";
		}
	}
}
