/*
 * Single callback given the IUIBox while it is opening.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IUIBoxOpen
	{
		void BoxOpening( IUIBox origin );
	}
}
