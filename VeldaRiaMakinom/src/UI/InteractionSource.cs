/*
 * Where InteractionCheck.GetFirst looks: control, cursor, or either first.
 */
namespace VeldaRia.Makinom.UI
{
	public enum InteractionSource
	{
		InteractionControl = 0,
		Cursor,
		InteractionControlFirst,
		CursorFirst
	}
}
