/*
 * Flying text contract: content, open, close and a hidden flag, plus color and animation members.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIFlyingText : IColorFadeable, IUIAnimation
	{
		void Open();
		void Close();
		bool IsHidden { get; set; }

		void SetContent( UIContent content );
	}
}
