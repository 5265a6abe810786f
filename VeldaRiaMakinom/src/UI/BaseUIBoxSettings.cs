namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The UI system's settings of a UI box, registered in FindTypes; UI modules replace the type
	/// with their own, which create the UI box.
	/// </summary>
	public class BaseUIBoxSettings : BaseTypeData
	{
		public BaseUIBoxSettings()
		{

		}

		#region Methods
		/// <summary>
		/// Creates a UI box of the UI box setting.
		/// </summary>
		/// <returns>The UI box, or null if the UI system creates none (as the base settings do).</returns>
		/// <param name="setting">The UI box setting.</param>
		public virtual IUIBox Create(UIBoxSetting setting)
		{
			return null;
		}

		/// <summary>
		/// Creates a UI box of the UI box setting as a child of the parent.
		/// </summary>
		/// <returns>The UI box, or null if the UI system creates none (as the base settings do).</returns>
		/// <param name="setting">The UI box setting.</param>
		/// <param name="parent">The parent, depending on the UI system (e.g. a transform).</param>
		public virtual IUIBox Create(UIBoxSetting setting, object parent)
		{
			return Create(setting);
		}
		#endregion
	}
}
