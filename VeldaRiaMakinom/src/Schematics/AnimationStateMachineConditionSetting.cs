using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines the machine condition setting of a machine component using an animation state machine asset.
	/// </summary>
	public class AnimationStateMachineConditionSetting : BaseData
	{
		[EditorHelp("Check Variables", "Use variable conditions to determine if the machine can start.")]
		public bool checkVariables = false;

		/// <summary>
		/// Shown in the editor only while checkVariables is true, because the conditions count for
		/// starting only when that flag is on.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("checkVariables", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public VariableCondition<GameObjectSelection> variableCondition;
	}
}
