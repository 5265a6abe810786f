namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one music clip.
	/// </summary>
	public class MusicClipAsset : MakinomGenericAsset<MusicClipSetting>
	{
		public override string DataName { get { return "Music Clip"; } }
	}
}
