/*
 * Drop hook given the originating IHUD and the DragInfo; it returns a bool.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IHUDDrop
	{
		bool DropReceived( IHUD origin, DragInfo drag );
	}
}
