using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Text settings of a HUD. Register collects the variable handlers it listens to in
	/// unregisterHandlers, for Unregister to let go of again, and sets isTimeUpdate when the text
	/// is to be renewed every UpdateEvery seconds.
	/// </summary>
	public interface IHUDTextSettings
	{
		float UpdateEvery { get; }
		UIText GetContent( DataCall call );
		void Register( DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate );
		void Unregister( DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers );
	}
}
