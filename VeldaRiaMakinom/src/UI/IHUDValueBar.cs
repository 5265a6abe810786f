/*
 * Receives a data call, a value, its displayed value, and the min and max to show.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IHUDValueBar
	{
		void UpdateContent( DataCall call, float value, float displayValue, float minValue, float maxValue );
	}
}
