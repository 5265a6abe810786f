/*
 * Object kinds a schematic can address; Actor is 0, the default.
 */
namespace VeldaRia.Makinom.Schematics
{
	public enum SchematicObjectType
	{
		Actor = 0,
		Prefab,
		Player,
		MachineObject,
		StartingObject,
		Camera,
		SelectedData,
		SelectedObject,
		GridRoot,
		GridCell,
	}
}
