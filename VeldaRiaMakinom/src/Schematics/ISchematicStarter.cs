/*
 * Callback that receives the Schematic that finished.
 */
namespace VeldaRia.Makinom.Schematics
{
	public interface ISchematicStarter
	{
		void SchematicFinished( Schematic schematic );
	}
}
