/*
 * Schematic states, declared from Idle through Finished; Idle is 0.
 */
namespace VeldaRia.Makinom.Schematics
{
	public enum SchematicState
	{
		Idle = 0,
		Starting,
		Running,
		Stopping,
		Ending,
		Finished
	}
}
