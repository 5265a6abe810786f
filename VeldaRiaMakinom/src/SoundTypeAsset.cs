namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one sound type.
	/// </summary>
	public class SoundTypeAsset : MakinomGenericAsset<SoundType>
	{
		public override string DataName { get { return "Sound Type"; } }
	}
}
