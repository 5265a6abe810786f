namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The base of UI inputs that select one of several options in a dropdown.
	/// </summary>
	public abstract class UIDropdownInputComponent : UIInputComponent
	{
		/// <summary>
		/// True while the dropdown's option list is open.
		/// </summary>
		public abstract bool IsDropdownOpen { get; }
	}
}
