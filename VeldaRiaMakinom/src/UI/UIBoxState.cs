/*
 * Box states; Opening is 0, so a default-initialized value reads as Opening.
 */
namespace VeldaRia.Makinom.UI
{
	public enum UIBoxState
	{
		Opening = 0,
		Open,
		Closing,
		Closed
	}
}
