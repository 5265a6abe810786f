/*
 * Holds the editor settings that choose which animation, joint and UnityEvent callbacks may start
 * a machine, plus optional filters on the value each callback delivers. AddComponent attaches an
 * AnimationMachineComponent to a game object and hands it this setting instance. Each Check method
 * returns true when its filter toggle is off, and otherwise hands the incoming value to the
 * configured check, evaluated within the given DataCall. The int and float event parameters share
 * one toggle and one check; the string parameter has its own comparison mode and value.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics {
	[EditorSettingInfo ("Animation", "Starts upon animation callbacks, e.g. mecanim root motion.")]
	public class AnimationMachineStartSetting : BaseMachineStartSetting {
		[EditorHelp ("Animator IK", "Starts before updating the internal IK system of an animator (OnAnimatorIK).")] [EditorTitleLabel("Start Types")]
		public bool isAnimatorIK = false;
		[EditorHelp ("Animator Move", "Starts each frame after state machines and animations have been evaluated, but before 'Animator IK' (OnAnimatorMove).")]
		public bool isAnimatorMove = false;
		[EditorHelp ("Joint Break", "Starts when a joint attached to the game object breaks (OnJointBreak).")]
		public bool isJointBreak = false;
		[EditorHelp ("Animation Event", "Starts when receiving an animation event without any parameter.\nCan also be used by UI components when firing UnityEvents.")]
		public bool isAnimationEvent = false;
		[EditorHelp ("Animation Event (int)", "Starts when receiving an animation event with an int parameter.\nThe parameter is available as local int variable via the variable key 'parameter'.\nCan also be used by UI components when firing UnityEvents.")]
		public bool isAnimationEventInt = false;
		[EditorHelp ("Animation Event (float)", "Starts when receiving an animation event with a float parameter.\nThe parameter is available as local float variable via the variable key 'parameter'.\nCan also be used by UI components when firing UnityEvents.")]
		public bool isAnimationEventFloat = false;
		[EditorHelp ("Animation Event (string)", "Starts when receiving an animation event with a string parameter.\nThe parameter is available as local string variable via the variable key 'parameter'.\nCan also be used by UI components when firing UnityEvents.")]
		public bool isAnimationEventString = false;
		[EditorHelp ("UI Game Object", "Starts when used by UI components firing UnityEvents with a game object parameter.\nThe used game object will be the starting object of the machine.")]
		public bool isUIGameObject = false;


		/// <summary>
		/// Only shown in the editor when Animator IK is a start type. CheckLayer reads it to decide
		/// whether layerCheck is consulted at all.
		/// </summary>
		[EditorHelp("Check Layer Index", "Check the index of the layer the animation state.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check Layer Index")]
		[EditorCondition ("isAnimatorIK", true)]
		public bool checkLayerIndex = false;
		[EditorHelp ("Check Type", "The check is valid if the layer index is equal, not equal, less or greater than the defined value.\n" +
			"Range inclusive checks if the layer index is between two defined values, including the values.\n" +
			"Range exclusive checks if the layer index is between two defined values, excluding the values.\n" +
			"Approximately checks if the layer index is similar to the defined value.")]
		[EditorCondition ("checkLayerIndex", true), EditorEndCondition (2), EditorAutoInit()]
		public ValueCheck<GameObjectSelection> layerCheck;


		[EditorHelp("Check Break Force", "Check the break force that was applied to the joint.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check Break Force")]
		[EditorCondition ("isJointBreak", true)]
		public bool checkBreakForce = false;
		[EditorHelp ("Check Type", "The check is valid if the break force is equal, not equal, less or greater than the defined value.\n" +
			"Range inclusive checks if the break force is between two defined values, including the values.\n" +
			"Range exclusive checks if the break force is between two defined values, excluding the values.\n" +
			"Approximately checks if the break force is similar to the defined value.")]
		[EditorCondition ("checkBreakForce", true), EditorEndCondition (2), EditorAutoInit()]
		public ValueCheck<GameObjectSelection> breakForceCheck;


		/// <summary>
		/// Shared by the int and float event types: CheckIntParameter and CheckFloatParameter both
		/// read this single toggle and the single parameterCheck below.
		/// </summary>
		[EditorHelp ("Check Parameter", "Check the int/float parameter of the animation event.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check Int/Float Parameter")]
		[EditorCondition ("isAnimationEventInt", true), EditorCondition ("isAnimationEventFloat", true)]
		public bool checkParameter = false;
		[EditorHelp ("Check Type", "The check is valid if the parameter is equal, not equal, less or greater than the defined value.\n" +
			"Range inclusive checks if the parameter is between two defined values, including the values.\n" +
			"Range exclusive checks if the parameter is between two defined values, excluding the values.\n" +
			"Approximately checks if the parameter is similar to the defined value.")]
		[EditorCondition ("checkParameter", true), EditorEndCondition (2), EditorAutoInit()]
		public ValueCheck<GameObjectSelection> parameterCheck;


		[EditorHelp ("Check Parameter", "Check the string parameter of the animation event.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check String Parameter")]
		[EditorCondition ("isAnimationEventString", true)]
		public bool checkStringParameter = false;
		[EditorHelp ("Check Type", "The check is valid if:\n" +
			"- Is Equal: The current value equals the defined value.\n" +
			"- Starts With: The current value starts with the defined value.\n" +
			"- Ends With: The current value ends with the defined value.\n" +
			"- Contains: The current value contains the defined value.")]
		[EditorCondition ("checkStringParameter", true)]
		public StringValueCheck stringParameterCheck = StringValueCheck.IsEqual;
		[EditorHelp ("String Value", "Define the value that will be used."), EditorEndCondition (2), EditorAutoInit()]
		public StringValue<GameObjectSelection> stringParameterValue;


		/// <summary>
		/// The component receives a reference to this setting instance rather than its own settings
		/// object, so later changes to these fields are seen by the component.
		/// </summary>
		public override BaseMachineComponent AddComponent(GameObject gameObject) {
			AnimationMachineComponent result = gameObject.AddComponent<AnimationMachineComponent> ();
			result.settings.startSetting = this;
			return result;
		}


		/// <summary>
		/// Short-circuits to true while the filter is off, so any layer passes without evaluating
		/// layerCheck. With the filter on, the result is whatever layerCheck decides for layerIndex
		/// in this call.
		/// </summary>
		public bool CheckLayer(DataCall call, int layerIndex) {
			return !checkLayerIndex || layerCheck.Check (layerIndex, call);
		}

		/// <summary>
		/// Same pattern for joint breaks: the applied break force only matters when checkBreakForce
		/// is set.
		/// </summary>
		public bool CheckBreakForce(DataCall call, float breakForce) {
			return !checkBreakForce || breakForceCheck.Check (breakForce, call);
		}

		public bool CheckIntParameter(DataCall call, int parameter) {
			return !checkParameter || parameterCheck.Check (parameter, call);
		}

		/// <summary>
		/// Float events go through the same parameterCheck as int events, so one configured
		/// threshold serves both parameter types.
		/// </summary>
		public bool CheckFloatParameter(DataCall call, float parameter) {
			return !checkParameter || parameterCheck.Check (parameter, call);
		}

		/// <summary>
		/// The defined value is resolved for this call and compared with the incoming parameter
		/// using the selected mode. By the help text, a parameter "FootLeft" against the value
		/// "Foot" passes with Starts With but fails with Is Equal.
		/// </summary>
		public bool CheckStringParameter(DataCall call, string parameter) {
			return !checkStringParameter || ValueHelper.CheckValue (parameter, stringParameterValue.GetValue(call), stringParameterCheck);
		}
	}
}
