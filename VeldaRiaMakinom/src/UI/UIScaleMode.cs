/*
 * UI scaling modes; StretchToFill is 0, the default.
 */
namespace VeldaRia.Makinom.UI
{
	public enum UIScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop,
		ScaleToFit,
		NoScale
	}
}
