/*
 * Three save point kinds; SavePoint is 0, so a default-initialized value is SavePoint.
 */
namespace VeldaRia.Makinom.Components
{
	public enum SavePointType
	{
		SavePoint = 0,
		AutoSave,
		RetryPoint
	}
}
