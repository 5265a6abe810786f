using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The base HUD interaction settings.
	/// </summary>
	public class BaseUIInteractionHUDSettings : BaseTypeData
	{
		#region Methods
		/// <summary>
		/// Create an instance based on this definition.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="settings">Settings.</param>
		/// <param name="typeSettings">Type settings.</param>
		public virtual HUDInstance CreateInstance(HUDSetting settings, InteractionHUDSetting typeSettings)
		{
			// An InteractionHUDInstance is created for any UI system unless overridden.
			return new InteractionHUDInstance(settings, typeSettings);
		}
		/// <summary>
		/// Create a UI based on this definition.
		/// </summary>
		/// <returns>The UI.</returns>
		/// <param name="settings">Settings.</param>
		public virtual IHUD CreateHUD(HUDSetting settings)
		{
			// The base settings create no UI and return null.
			return null;
		}
		/// <summary>
		/// Create a HUD based on this definition.
		/// </summary>
		/// <returns>The HUD.</returns>
		/// <param name="parent">Parent.</param>
		public virtual object CreateHUD(object parent)
		{
			// Null is returned for a parent-based creation as well.
			return null;
		}
		#endregion
	}
}
