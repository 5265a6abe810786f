using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Selects game objects for a call.
	/// </summary>
	public interface IObjectSelection
	{
		GameObject GetObject( IDataCall call );
		List<GameObject> GetObjects( IDataCall call );

		/// <summary>
		/// The object formulas use, which need not be a game object.
		/// </summary>
		object GetFormulaObject( IDataCall call );

		/// <summary>
		/// Adds the variable handlers of the selected objects to handlers.
		/// </summary>
		void GetObjectVariables( IDataCall call, List<VariableHandler> handlers, ComponentScope scope );

		/// <summary>
		/// Adds the selected data handlers of the selected objects to handlers.
		/// </summary>
		void GetSelectedData( IDataCall call, List<SelectedDataHandler> handlers, ComponentScope scope );
	}
}
