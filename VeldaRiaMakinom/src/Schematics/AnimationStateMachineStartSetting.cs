/*
 * Configures which animator state-machine-behaviour callbacks start a machine, with optional
 * filters on path hash, layer index and game states. Unlike the other start settings, it derives
 * from BaseData and works with an AnimationStateMachineComponent rather than adding one. CanStart
 * combines a game-state check with the component's own variable check. CheckPathHash and
 * CheckLayer pass unless their toggle is on, in which case they defer to the configured value
 * check for the call.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics {
	public class AnimationStateMachineStartSetting : BaseData {
		[EditorHelp ("State Machine Enter", "Starts when first transitioning into the state's state machine (OnStateMachineEnter).")]
		[EditorTitleLabel("Start Types")]
		public bool isStateMachineEnter = false;
		[EditorHelp ("State Machine Exit", "Starts when transitioning into another state machine, i.e. leaving the state's state machine (OnStateMachineExit).")]
		public bool isStateMachineExit = false;
		[EditorHelp ("State Enter", "Starts when first entering this state (OnStateEnter).")]
		public bool isStateEnter = false;
		[EditorHelp ("State Exit", "Starts when exiting this state (OnStateExit).")]
		public bool isStateExit = false;
		[EditorHelp ("State IK", "Starts before updating the internal IK system of an animator (OnStateIK).")]
		public bool isStateIK = false;
		[EditorHelp ("State Move", "Starts each frame after state machines and animations have been evaluated, but before IK (OnStateMove).")]
		public bool isStateMove = false;
		[EditorHelp ("State Update", "Starts each update frame while playing the state, except first and last frame (OnStateUpdate).")]
		public bool isStateUpdate = false;

		/// <summary>
		/// Only shown for the state machine enter and exit types, which deliver a full path hash
		/// instead of a layer index.
		/// </summary>
		[EditorHelp("Check Path Hash", "Check the state machine's full path hash.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check Path Hash")]
		[EditorCondition ("isStateMachineEnter", true), EditorCondition ("isStateMachineExit", true)]
		public bool checkPathHash = false;
		[EditorHelp ("Check Type", "The check is valid if the path hash is equal, not equal, less or greater than the defined value.\n" +
			"Range inclusive checks if the path hash is between two defined values, including the values.\n" +
			"Range exclusive checks if the path hash is between two defined values, excluding the values.\n" +
			"Approximately checks if the path hash is similar to the defined value.")]
		[EditorCondition ("checkPathHash", true), EditorEndCondition, EditorAutoInit]
		public ValueCheck<GameObjectSelection> pathHashCheck;


		[EditorHelp ("Check Layer Index", "Check the index of the layer the animation state.\nIf " +
			"'State Machine Enter' or 'State Machine Exit' start type is used, this will " +
			"check the state machine path hash.")]
		[EditorSeparator]
		[EditorTitleLabel ("Check Layer Index")]
		[EditorElseCondition]
		public bool checkLayerIndex = false;
		[EditorHelp ("Check Type", "The check is valid if the layer index is equal, not equal, less or greater than the defined value.\n" +
			"Range inclusive checks if the layer index is between two defined values, including the values.\n" +
			"Range exclusive checks if the layer index is between two defined values, excluding the values.\n" +
			"Approximately checks if the layer index is similar to the defined value.")]
		[EditorCondition ("checkLayerIndex", true), EditorEndCondition (2), EditorAutoInit()]
		public ValueCheck<GameObjectSelection> layerCheck;

		[EditorHelp("Check Game States", "Check if game states are active or inactive.")]
		[EditorSeparator]
		[EditorTitleLabel ("Game States")]
		public bool checkGameStates = false;
		/// <summary>
		/// Auto-initialized. It is only evaluated by CanStart when checkGameStates is true.
		/// </summary>
		[EditorCondition ("checkGameStates", true), EditorEndCondition, EditorAutoInit]
		public GameStateCondition gameStates;


		/// <summary>
		/// Game states are checked first; because of short-circuiting, machine.CheckVariables only
		/// runs when they pass or when the game-state check is off. Both parts must hold for a
		/// start.
		/// </summary>
		public bool CanStart(AnimationStateMachineComponent machine, GameObject machineObject) {
			return (!checkGameStates || gameStates.Check()) && machine.CheckVariables (machineObject);
		}

		/// <summary>
		/// Returns true while checkPathHash is off, whatever the hash; otherwise pathHashCheck
		/// decides for this call.
		/// </summary>
		public bool CheckPathHash(DataCall call, int pathHash) {
			return !checkPathHash || pathHashCheck.Check (pathHash, call);
		}

		/// <summary>
		/// Returns true while checkLayerIndex is off; otherwise layerCheck decides.
		/// </summary>
		public bool CheckLayer(DataCall call, int layerIndex) {
			return !checkLayerIndex || layerCheck.Check (layerIndex, call);
		}
	}
}
