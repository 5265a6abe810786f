namespace VeldaRia.Makinom
{
	/// <summary>
	/// TypeContent is the content of the type the object belongs to; null when it has none.
	/// </summary>
	public interface ITypeContent
	{
		IContent TypeContent { get; }
	}
}
