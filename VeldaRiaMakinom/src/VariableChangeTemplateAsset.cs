/*
 * Asset wrapper holding one VariableChangeTemplate, reporting its data name as 'Variable Change
 * Template'.
 */
namespace VeldaRia.Makinom
{
	public class VariableChangeTemplateAsset : MakinomGenericAsset<VariableChangeTemplate>
	{
		public VariableChangeTemplateAsset()
		{

		}

		public override string DataName
		{
			get
			{
				return "Variable Change Template";
			}
		}
	}
}
