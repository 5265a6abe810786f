/*
 * Indexed resource source: Count items, Get by index, and a ResourceOrderType order mode.
 */
namespace VeldaRia.Makinom.Schematics
{
	public interface ISchematicResource<V> where V : class
	{
		ResourceOrderType UseOrder { get; }
		int Count { get; }

		V Get( int index );
	}
}
