/*
 * Content layout kinds; Text is implicitly 0 because no values are given.
 */
namespace VeldaRia.Makinom.UI
{
	public enum ContentLayoutType
	{
		Text,
		Icon,
		TextAndIcon,
		Custom
	}
}
