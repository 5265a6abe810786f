/*
 * Background contract. Init takes UIBackgroundSettings, and NotifyClosed registers a
 * BackgroundClosed callback. Open and Close change its UIBoxState.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBackground : IColorFadeable, IUIAnimation
	{
		UIBoxState State { get; }
		bool IsOpen { get; }

		void Init( UIBackgroundSettings settings );
		void NotifyClosed( BackgroundClosed notify );
		void Open();
		void Open( float delay );
		bool CancelDelayedOpen();
		void Close();
	}
}
