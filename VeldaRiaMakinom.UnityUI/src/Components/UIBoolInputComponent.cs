namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The base of UI inputs of bool values (e.g. a toggle).
	/// </summary>
	public abstract class UIBoolInputComponent : UIInputComponent
	{
	}
}
