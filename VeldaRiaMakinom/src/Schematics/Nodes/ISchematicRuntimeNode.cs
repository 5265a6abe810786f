/*
 * Runtime node contract; Tick and Failed write the next node index through a ref parameter.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	public interface ISchematicRuntimeNode
	{
		void Continue();
		BaseSchematicNode BaseSettings { get; }
		bool Tick( float delta, ref int nextNode );
		void Failed( ref int nextNode );
		void Stop();
	}
}
