/*
 * Asset wrapper holding one VariableConditionTemplate, reporting its data name as 'Variable
 * Condition Template'.
 */
namespace VeldaRia.Makinom
{
	public class VariableConditionTemplateAsset : MakinomGenericAsset<VariableConditionTemplate>
	{
		public VariableConditionTemplateAsset()
		{

		}

		public override string DataName
		{
			get
			{
				return "Variable Condition Template";
			}
		}
	}
}
