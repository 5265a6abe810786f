namespace VeldaRia.Makinom
{
	/// <summary>
	/// Settings that give a short text describing themselves, shown e.g. on their foldout.
	/// </summary>
	public interface IFoldoutInfo
	{
		/// <summary>
		/// A short text describing the settings.
		/// </summary>
		string GetFoldoutInfo();
	}
}
