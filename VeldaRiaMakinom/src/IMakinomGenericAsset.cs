namespace VeldaRia.Makinom
{
	/// <summary>
	/// An asset whose text codes can be placed in texts; EditorSettings.GUID is the code that
	/// names it there.
	/// </summary>
	public interface IMakinomGenericAsset
	{
		AssetEditorSettings EditorSettings { get; }
		void ReplaceTextCodes( ref string text );
	}
}
