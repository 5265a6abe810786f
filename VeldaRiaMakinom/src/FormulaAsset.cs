namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one formula.
	/// </summary>
	public class FormulaAsset : MakinomGenericAsset<Formula>
	{
		public override string DataName { get { return "Formula"; } }
	}
}
