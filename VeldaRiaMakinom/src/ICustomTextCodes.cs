namespace VeldaRia.Makinom
{
	/// <summary>
	/// Replaces its own text codes in text, using handler for variable codes.
	/// </summary>
	public interface ICustomTextCodes
	{
		void ReplaceCustomTextCodes( ref string text, VariableHandler handler );
	}
}
