/*
 * Updates the layout from a UIText, or builds one from two IContent values.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IContentLayout
	{
		void UpdateContent( UIText content );
		UIText GetContent( IContent content, IContent typeContent );
	}
}
