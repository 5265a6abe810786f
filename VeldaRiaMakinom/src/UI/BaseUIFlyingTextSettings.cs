namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The UI system's settings of flying texts, registered in FindTypes; UI modules replace the
	/// type with their own, which create the flying text's UI.
	/// </summary>
	public class BaseUIFlyingTextSettings : BaseTypeData
	{
		public BaseUIFlyingTextSettings()
		{

		}

		/// <summary>
		/// Creates the UI that shows the flying text.
		/// </summary>
		/// <returns>The UI, or null if the UI system creates none (as the base settings do).</returns>
		/// <param name="flyingText">The flying text.</param>
		public virtual IUIFlyingText CreateUI(FlyingText flyingText)
		{
			return null;
		}
	}
}
