/*
 * Callback given the IUIBase it concerns.
 */
namespace VeldaRia.Makinom.UI
{
	public delegate void NotifyUI( IUIBase ui );
}
