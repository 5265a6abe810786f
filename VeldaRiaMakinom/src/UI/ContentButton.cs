namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The content of a button: name and icon, an optional description and tooltip, built into a
	/// button input content.
	/// </summary>
	public class ContentButton : ContentInput
	{
		public ContentButton()
		{

		}

		/// <summary>
		/// A button with the name as its main content.
		/// </summary>
		/// <param name="name">The name.</param>
		public ContentButton(string name) : base(name)
		{

		}
	}
}
