using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines the change after setting of a machine component.
	/// </summary>
	public class MachineChangeAfterSetting : BaseData
	{
		#region Variable Settings

		[EditorHelp("Set Variables", "Set variables after the machine finished executing.")]
		public bool setVariables = false;

		/// <summary>
		/// Shown in the editor only while setVariables is true.
		/// </summary>
		[EditorEndCondition]
		[EditorCondition("setVariables", true)]
		[EditorAutoInit]
		public VariableSetter<GameObjectSelection> variableSetter;

		/// <summary>
		/// Returns true if the setting has valid variables and changes are enabled
		/// </summary>
		public bool HasVariables { get { return setVariables && variableSetter.variable.Length > 0; } }

		/// <summary>
		/// Sets variables from this setter
		/// </summary>
		/// <param name="call">The game object data call to use</param>
		public void SetVariables(DataCall call)
		{
			// Set variables
			if (setVariables)
			{
				// The call depends only on setVariables. Unlike HasVariables, it does not test the
				// variable count, so a setter with zero variables is still called.
				variableSetter.SetVariables(call);
			}
		}

		#endregion
	}
}
