/*
 * Multi-box layout kinds; Offset is 0 and None comes last.
 */
namespace VeldaRia.Makinom.UI
{
	public enum MultiBoxLayoutType
	{
		Offset = 0,
		RelativeOffset,
		UILayout,
		None
	}
}
