/*
 * Presents a scene object type as displayable content, optionally tied to a scene object
 * component. Names, short names, descriptions and custom content are taken from the type. The
 * component, if any, then replaces its custom text codes, and variable text codes are replaced
 * last. The variables come from the component's used handler, or from the global game variables
 * when no component is set. Icons pass straight through from the type.
 */
using UnityEngine;

namespace VeldaRia.Makinom {
	public class SceneObjectTypeWrapper : IContent, ICustomTextCodes {
		private SceneObjectType type;
		private Components.SceneObjectComponent component;

		public SceneObjectTypeWrapper(SceneObjectType type, Components.SceneObjectComponent component) {
			this.type = type;
			this.component = component;
		}

		public SceneObjectType Settings { get { return type; } }

		public virtual int ID { get { return type.ID; } }

		public virtual string GetName() {
			string text = type.GetName();
			// The handler is chosen first so that the component's code replacement and the
			// variable replacement read the same variables.
			VariableHandler handler = component != null ? component.GetUsedHandler() : Maki.Game.Variables;
			if (component != null) {
				component.ReplaceCustomTextCodes(ref text, handler);
			}
			return TextHelper.ReplaceVariables(text, handler);
		}

		public virtual string GetShortName() {
			string text = type.GetShortName();
			VariableHandler handler = component != null ? component.GetUsedHandler() : Maki.Game.Variables; ;
			if (component != null) {
				component.ReplaceCustomTextCodes(ref text, handler);
			}
			return TextHelper.ReplaceVariables(text, handler);
		}

		public virtual string GetDescription() {
			string text = type.GetDescription();
			VariableHandler handler = component != null ? component.GetUsedHandler() : Maki.Game.Variables; ;
			if (component != null) {
				component.ReplaceCustomTextCodes(ref text, handler);
			}
			return TextHelper.ReplaceVariables(text, handler);
		}

		public virtual Sprite GetIconSprite() {
			return type.GetIconSprite();
		}

		public virtual Texture GetIconTexture() {
			return type.GetIconTexture();
		}

		public virtual string GetIconTextCode() {
			return type.GetIconTextCode();
		}

		public virtual string GetCustomContent(string contentKey) {
			string text = type.GetCustomContent(contentKey);
			VariableHandler handler = component != null ? component.GetUsedHandler() : Maki.Game.Variables; ;
			if (component != null) {
				component.ReplaceCustomTextCodes(ref text, handler);
			}
			return TextHelper.ReplaceVariables(text, handler);
		}

		/// <summary>
		/// Only the type's own codes are replaced here; the component's codes are applied in the
		/// text getters instead.
		/// </summary>
		public virtual void ReplaceCustomTextCodes(ref string text, VariableHandler handler) {
			type.ReplaceCustomTextCodes(ref text, handler);
		}
	}
}
