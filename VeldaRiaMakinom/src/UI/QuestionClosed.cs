/*
 * Callback whose bool tells whether the question was accepted.
 */
namespace VeldaRia.Makinom.UI
{
	public delegate void QuestionClosed( bool accepted );
}
