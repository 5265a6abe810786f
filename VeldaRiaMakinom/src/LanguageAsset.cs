namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one language.
	/// </summary>
	public class LanguageAsset : MakinomGenericAsset<Language>
	{
		public override string DataName { get { return "Language"; } }
	}
}
