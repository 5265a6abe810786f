namespace VeldaRia.Makinom
{
	/// <summary>
	/// The input ID an object reads its input with.
	/// </summary>
	public interface IInputID
	{
		int InputID { get; }
	}
}
