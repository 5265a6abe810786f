namespace VeldaRia.Makinom
{
	/// <summary>
	/// SaveGame turns data into the form that is stored, LoadGame turns that form back into the
	/// data.
	/// </summary>
	public interface ISecurityHandler
	{
		string SaveGame( string data );
		string LoadGame( string data );
	}
}
