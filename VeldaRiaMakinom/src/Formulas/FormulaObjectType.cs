/*
 * Object roles for formulas, with the same members and values as GameObjectType.
 */
namespace VeldaRia.Makinom.Formulas
{
	public enum FormulaObjectType
	{
		User = 0,
		Target,
		Player,
		SelectedData,
		SelectedObject,
		GridRoot,
		GridCell,
	}
}
