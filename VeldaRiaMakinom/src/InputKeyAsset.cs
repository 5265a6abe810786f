namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one input key.
	/// </summary>
	public class InputKeyAsset : MakinomGenericAsset<InputKey>
	{
		public override string DataName { get { return "Input Key"; } }
	}
}
