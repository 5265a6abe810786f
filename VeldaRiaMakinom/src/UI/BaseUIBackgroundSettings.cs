namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The UI system's settings of a UI background, registered in FindTypes; UI modules replace the
	/// type with their own, which create the background.
	/// </summary>
	public class BaseUIBackgroundSettings : BaseTypeData
	{
		public BaseUIBackgroundSettings()
		{

		}

		/// <summary>
		/// Creates a background of the background settings.
		/// </summary>
		/// <returns>The background, or null if the UI system creates none (as the base settings do).</returns>
		/// <param name="settings">The background settings (e.g. the UI layer).</param>
		public virtual IUIBackground Create(UIBackgroundSettings settings)
		{
			return null;
		}
	}
}
