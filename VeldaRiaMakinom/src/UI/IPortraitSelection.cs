/*
 * Three GetPortrait overloads: one with no argument, one taking a data call, and one taking
 * portrait content.
 */
namespace VeldaRia.Makinom.UI
{
	public interface IPortraitSelection
	{
		IPortrait GetPortrait( );
		IPortrait GetPortrait( IDataCall call );
		IPortrait GetPortrait( IPortraitContent portrait );
	}
}
