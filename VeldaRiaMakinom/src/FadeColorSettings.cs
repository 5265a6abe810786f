using System;
using UnityEngine;
using VeldaRia.Makinom.Reflection;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Settings for fading a color: the time, the interpolation, the color faded to and which color
	/// channels are faded. The fade starts at the current color or a defined start color.
	/// Fades started on objects are kept by the fade handler (see Maki.Fade), keyed by the object and
	/// the faded field: "color" for lights, "Color" for color fadeables, the field name for color
	/// fields and the property name for materials of renderers.
	/// </summary>
	[Serializable]
	public class FadeColorSettings : BaseData
	{
		[EditorHelp("Time (s)", "The time in seconds used to fade.\nFlashing and blinking use half of the time to fade to the color and half of the time to fade back.", "")]
		[EditorLimit(0.0f, false)]
		public float time = 0.25f;

		[EditorAutoInit]
		public Interpolation interpolation;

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

		[EditorHelp("End Color", "The color that will be faded to.", "")]
		public Color endColor = new Color(0, 0, 0, 1);

		public FadeColorSettings()
		{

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

		/// <summary>
		/// Creates a color fade starting at the current (or defined start) color.
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="current">The current color.</param>
		/// <param name="setColor">Sets the faded color.</param>
		/// <param name="getDeltaTime">Gets the time since the last tick, the frame's delta time if null.</param>
		public FadeColor Create(FadeType type, Color current, SetColor setColor, Func<float> getDeltaTime)
		{
			return new FadeColor(type, current,
				this.fromCurrent ? current : this.Mask(this.startColor, current),
				this.Mask(this.endColor, current),
				this.time, this.interpolation, setColor, getDeltaTime, false);
		}


		/*
		============================================================================
		Stop fades
		============================================================================
		*/
		/// <summary>
		/// Stops the color fade of a color fadeable (e.g. a HUD).
		/// </summary>
		/// <param name="fadeable">The color fadeable.</param>
		/// <param name="reset">Reset to the color before the fade.</param>
		public static void StopFade(IColorFadeable fadeable, bool reset)
		{
			if(fadeable != null)
			{
				Maki.Fade.RemoveColor(new FieldSource(fadeable, "Color"), reset);
			}
		}

		/// <summary>
		/// Stops the color fade of a light.
		/// </summary>
		/// <param name="light">The light.</param>
		/// <param name="reset">Reset to the color before the fade.</param>
		public static void StopFade(Light light, bool reset)
		{
			if(light != null)
			{
				Maki.Fade.RemoveColor(new FieldSource(light, "color"), reset);
			}
		}

		/// <summary>
		/// Stops the color fade of a component's color field or property.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="fieldName">The name of the color field or property.</param>
		/// <param name="reset">Reset to the color before the fade.</param>
		public static void StopFade(Component component, string fieldName, bool reset)
		{
			if(component != null)
			{
				Maki.Fade.RemoveColor(new FieldSource(component, fieldName), reset);
			}
		}

		/// <summary>
		/// Stops the color (or float) fades of a renderer's materials.
		/// </summary>
		/// <param name="renderer">The renderer.</param>
		/// <param name="shared">Use the shared materials.</param>
		/// <param name="property">The name of the faded material property.</param>
		/// <param name="isFloat">The property is a float value (stops the float fade).</param>
		/// <param name="reset">Reset to the color before the fade (color fades only).</param>
		public static void StopFade(Renderer renderer, bool shared, string property, bool isFloat, bool reset)
		{
			if(renderer != null)
			{
				Material[] materials = shared ? renderer.sharedMaterials : renderer.materials;
				for(int i = 0; i < materials.Length; i++)
				{
					if(materials[i] != null)
					{
						if(isFloat)
						{
							Maki.Fade.RemoveFloat(new FieldSource(materials[i], property));
						}
						else
						{
							Maki.Fade.RemoveColor(new FieldSource(materials[i], property), reset);
						}
					}
				}
			}
		}

		public override string ToString()
		{
			return this.time + "s";
		}
	}
}
