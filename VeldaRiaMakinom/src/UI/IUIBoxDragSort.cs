/*
 * Hook given the box, an input's current index and its new index.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxDragSort
	{
		void DragSort( IUIBox origin, int index, int newIndex );
	}
}
