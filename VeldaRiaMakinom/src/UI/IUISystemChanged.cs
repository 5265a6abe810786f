/*
 * Callback with no parameters, raised when the UI system changes.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUISystemChanged
	{
		void UISystemChanged();
	}
}
