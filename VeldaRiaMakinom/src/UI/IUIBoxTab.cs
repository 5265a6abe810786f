/*
 * Callback given the IUIBox and the index of the accepted tab.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxTab
	{
		void TabAccepted( IUIBox origin, int index );
	}
}
