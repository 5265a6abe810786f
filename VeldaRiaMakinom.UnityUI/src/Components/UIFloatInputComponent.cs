namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The base of UI inputs of float values (e.g. buttons or a slider).
	/// </summary>
	public abstract class UIFloatInputComponent : UIInputComponent
	{
	}
}
