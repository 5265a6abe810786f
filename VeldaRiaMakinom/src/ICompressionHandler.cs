namespace VeldaRia.Makinom
{
	/// <summary>
	/// DecompressString takes what CompressString returned and gives the text back.
	/// </summary>
	public interface ICompressionHandler
	{
		string CompressString( string text );
		string DecompressString( string text );
	}
}
