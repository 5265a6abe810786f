/*
 * Callback given the IUIBackground that closed; IUIBackground.NotifyClosed takes this type.
 */
namespace VeldaRia.Makinom.UI
{
	public delegate void BackgroundClosed( IUIBackground background );
}
