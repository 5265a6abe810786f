namespace VeldaRia.Makinom
{
	/// <summary>
	/// Marks settings that an editor shows in their own way; it has no members.
	/// </summary>
	public interface ICustomVisualization
	{
	}
}
