/*
 * Drop hook given the box, an index and the DragInfo; it returns a bool.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxDrop
	{
		bool DropReceived( IUIBox origin, int index, DragInfo drag );
	}
}
