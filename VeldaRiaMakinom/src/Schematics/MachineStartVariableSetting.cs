using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Explains the machine start variables.
	/// </summary>
	public class MachineStartVariableSetting : BaseData
	{
		/// <summary>
		/// CheckStartVariables rebuilds this array with one entry per start variable of the
		/// schematic, in the schematic's order. Existing entries are passed in so each schematic
		/// variable can pick up a previous one. It is null when the schematic declares none.
		/// </summary>
		[EditorLabel("You can define local start variables for easy setup in the 'Machine Start Variables' settings of the used schematic.")]
		public MachineBaseStartVariable[] startVariable;

		/// <summary>
		/// When this is false, only the enabled schematic start variables are used.
		/// </summary>
		[EditorHelp("Set Start Variables", "Change local variables of the machine when starting it.\nYou can use this to reuse schematics and do different things based on the start variables, e.g. a machine loading a new scene can have the scene defined as a start variable.")]
		[EditorSeparator]
		public bool setStartVariables = false;

		/// <summary>
		/// Shown in the editor only while setStartVariables is true.
		/// </summary>
		[EditorEndCondition]
		[EditorCondition("setStartVariables", true)]
		[EditorAutoInit]
		public SimpleVariableSetter<GameObjectSelection> variableSetter;

		/// <summary>
		/// Returns if this setting needs a data call
		/// </summary>
		public virtual bool NeedsCall { get { return setStartVariables && variableSetter.variable.Length > 0; } }

		/// <summary>
		/// Returns true if the setup has variables.
		/// </summary>
		public bool HasStartVariables { get { return startVariable != null && startVariable.Length > 0 || setStartVariables && variableSetter != null && variableSetter.variable.Length > 0; } }

		/// <summary>
		/// Checks if there is at least one enabled start variable in the list.
		/// </summary>
		/// <returns>True if there is at least one enabled variable</returns>
		private bool EnabledStartVariables()
		{
			// Check machine variables
			if (startVariable != null && startVariable.Length > 0)
			{
				// This returns on the first enabled entry. A null or empty list counts as having
				// none enabled.
				for (int i = 0; i < startVariable.Length; i++)
				{
					// Check for enabled
					if (startVariable[i].enabled)
					{
						// Enabled variable found
						return true;
					}
				}
			}

			// No valid variable
			return false;
		}

		/// <summary>
		/// Gets the start variables.
		/// </summary>
		/// <returns>The start variables or no variables if there are none.</returns>
		public VariableHandler GetStartVariables(DataCall call)
		{
			// Check for valid variables
			if (HasStartVariables)
			{
				// Create handler
				VariableHandler handler = new VariableHandler();

				// Setup variables
				AddStartVariables(ref handler, call);

				// Return
				return handler;
			}

			// No variables
			return null;
		}

		/// <summary>
		/// Setup the machine start variables in a variable handler.
		/// </summary>
		/// <param name="handler">The variable handler</param>
		/// <param name="call">The game object data call to use</param>
		public void AddStartVariables(ref VariableHandler handler, DataCall call)
		{
			// Check machine variables
			if (startVariable != null && startVariable.Length > 0)
			{
				// Disabled entries are skipped. Schematic start variables are always written
				// before the setter runs. GetStartVariables returns null instead of an empty
				// handler when neither source has variables.
				for (int i = 0; i < startVariable.Length; i++)
				{
					// Check for enabled
					if (startVariable[i].enabled)
					{
						// Update variable
						startVariable[i].SetVariable(handler);
					}
				}
			}

			// Check for enabled variable setter
			if (setStartVariables && variableSetter != null && variableSetter.variable.Length > 0)
			{
				// Set variables
				variableSetter.SetVariables(handler, call);
			}
		}

		/// <summary>
		/// Checks if the machine variable setup matches the required variables from the schematic.
		/// </summary>
		/// <param name="settings">The schematic to check with</param>
		public void CheckStartVariables(SchematicSettings settings)
		{
			// Check variables
			if (settings.machineStartVariable.Length > 0)
			{
				// Copy variables
				List<MachineBaseStartVariable> list = startVariable != null && startVariable.Length > 0 ? new List<MachineBaseStartVariable>(startVariable) : null;

				// Create new variables
				startVariable = new MachineBaseStartVariable[settings.machineStartVariable.Length];

				// Get variables
				for (int i = 0; i < startVariable.Length; i++)
				{
					// Get variable
					startVariable[i] = settings.machineStartVariable[i].GetMachineVariable(list);
				}
			}
			else
			{
				// Remove variables
				startVariable = null;
			}
		}
	}
}
