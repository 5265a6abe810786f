/*
 * Value bar settings. Update pushes values into an IHUDValueBar, and GetValues fills four floats
 * by ref. Register and Unregister pair a Notify with a list of variable handlers.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	public interface IHUDValueBarSettings
	{
		bool Update( IHUDValueBar valueBar, DataCall call );
		bool GetValues( DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue );
		void Register( DataCall call, Notify notify, ref List<VariableHandler> handlers );
		void Unregister( DataCall call, Notify notify, ref List<VariableHandler> handlers );
	}
}
