/*
 * Ways to pick a machine stack entry; Index is implicitly 0.
 */
namespace VeldaRia.Makinom.Schematics
{
	public enum MachineStackGetType
	{
		Index,
		Random,
		Last
	}
}
