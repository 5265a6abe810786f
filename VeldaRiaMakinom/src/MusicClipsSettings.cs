namespace VeldaRia.Makinom
{
	/// <summary>
	/// The music clips settings of the project. The music clips themselves are the project's
	/// music clip assets; music channels play them.
	/// </summary>
	public class MusicClipsSettings : BaseData
	{
		public MusicClipsSettings()
		{
		}
	}
}
