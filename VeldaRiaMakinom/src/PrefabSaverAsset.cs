namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one prefab saver.
	/// </summary>
	public class PrefabSaverAsset : MakinomGenericAsset<PrefabSaver>
	{
		public override string DataName { get { return "Prefab Saver"; } }
	}
}
