namespace VeldaRia.Makinom
{
	/// <summary>
	/// The context that values, conditions and selections are read in: the local variables and
	/// selected data, the input ID, the time and, for schematics, the debug information.
	/// Implemented by DataCall and Schematic.
	/// </summary>
	public interface IDataCall
	{
		/// <summary>
		/// True if debug information is recorded for this call.
		/// </summary>
		bool HasDebug
		{
			get;
		}

		/// <summary>
		/// The debug information, or null.
		/// </summary>
		IDebug DebugInfo
		{
			get;
		}

		/// <summary>
		/// The input ID used by the call.
		/// </summary>
		int InputID
		{
			get;
		}

		/// <summary>
		/// The local variables of the call.
		/// </summary>
		VariableHandler Variables
		{
			get;
		}

		/// <summary>
		/// The local selected data of the call.
		/// </summary>
		SelectedDataHandler SelectedData
		{
			get;
		}

		/// <summary>
		/// The time since the last frame, scaled by the call's time scale.
		/// </summary>
		float DeltaTime
		{
			get;
		}

		/// <summary>
		/// The time scale of the call.
		/// </summary>
		float TimeScale
		{
			get;
		}
	}
}
