using System;
using UnityEngine;
using VeldaRia.Makinom.Reflection;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Settings for fading a color property of the materials of a game object's renderers, e.g. to
	/// flash a game object. Sprite renderers fade their color when the '_Color' property is used.
	/// </summary>
	[Serializable]
	public class PropertyFadeColorSettings : FadeColorSettings
	{
		[EditorHelp("Property Name", "The name of the material's color property that will be faded.\nThe default color property is '_Color'.", "")]
		[EditorWidth(true)]
		public string property = "_Color";

		public PropertyFadeColorSettings()
		{

		}

		/// <summary>
		/// Starts fading the color property of the renderers of a game object.
		/// The fades are kept by the fade handler (see Maki.Fade), replacing running fades of the same
		/// materials.
		/// </summary>
		/// <param name="type">The fade type (Fade, Flash or Blink).</param>
		/// <param name="gameObject">The game object.</param>
		/// <param name="children">Also fade the renderers of child objects.</param>
		/// <param name="getDeltaTime">Gets the time since the last tick, the frame's delta time if null.</param>
		public void StartFade(FadeType type, GameObject gameObject, bool children, Func<float> getDeltaTime)
		{
			if(gameObject == null)
			{
				return;
			}
			Renderer[] renderers = children ?
				gameObject.GetComponentsInChildren<Renderer>() :
				gameObject.GetComponents<Renderer>();
			for(int i = 0; i < renderers.Length; i++)
			{
				if(renderers[i] is SpriteRenderer && "_Color" == this.property)
				{
					SpriteRenderer sprite = (SpriteRenderer)renderers[i];
					Maki.Fade.AddColor(new FieldSource(sprite, "color"),
						this.Create(type, sprite.color, (color) => { sprite.color = color; }, getDeltaTime));
				}
				else
				{
					Material[] materials = renderers[i].materials;
					for(int j = 0; j < materials.Length; j++)
					{
						Material material = materials[j];
						if(material != null && material.HasProperty(this.property))
						{
							string name = this.property;
							Maki.Fade.AddColor(new FieldSource(material, name),
								this.Create(type, material.GetColor(name), (color) => { material.SetColor(name, color); }, getDeltaTime));
						}
					}
				}
			}
		}
	}
}
