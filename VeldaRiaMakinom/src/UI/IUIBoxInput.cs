/*
 * Three optional callback interfaces for box inputs, each given the IUIBox and an input index.
 * They cover accept and select, change, and cursor enter and exit.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxInput
	{
		void InputAccepted( IUIBox origin, int index );
		void InputSelected( IUIBox origin, int index );
	}
	public interface IUIBoxInputChanged
	{
		void InputChanged( IUIBox origin, int index );
	}
	public interface IUIBoxInputCursorOver
	{
		void InputCursorEnter( IUIBox origin, int index );
		void InputCursorExit( IUIBox origin, int index );
	}
}
