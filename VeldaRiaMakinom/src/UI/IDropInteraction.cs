/*
 * Single drop hook that takes a DragInfo and returns a bool.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IDropInteraction
	{
		bool DropInteract( DragInfo drag );
	}
}
