/*
 * Controller that a box calls back into. It has bool-returning ticks for focused, unfocused and
 * non-controllable states. It also has lifecycle, focus, refresh, and ok and cancel button hooks,
 * and each method receives the originating IUIBox.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxControl
	{
		int InputID { get; }
		bool Tick( IUIBox origin );
		bool UnfocusedTick( IUIBox origin );
		bool NotControlableTick( IUIBox origin );
		void BoxOpened( IUIBox origin );
		void BoxClosed( IUIBox origin );
		void FocusGained( IUIBox origin );
		void FocusLost( IUIBox origin );
		void OutOfBoxClicked( IUIBox origin );
		void RequestRefresh( IUIBox origin );

		bool IsOkButtonVisible( IUIBox origin );
		bool IsOkButtonActive( IUIBox origin );
		void Accepted( IUIBox origin );

		bool IsCancelButtonVisible( IUIBox origin );
		bool IsCancelButtonActive( IUIBox origin );
		void Canceled( IUIBox origin );
	}
}
