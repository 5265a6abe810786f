/*
 * Holds the execution settings a machine component uses for its schematic asset: concurrency mode,
 * update function, pause behaviour, priority, machine type, what happens to its game object when
 * it ends or is destroyed, start and end delays, turning the two objects toward each other, auto
 * stop checks and an input ID. It is plain data on BaseData; the regions and attributes group the
 * fields into editor foldouts and tie dependent fields to the flags that enable them. The defaults
 * describe a single-run machine on the normal update that does nothing extra when it finishes.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines the machine setting of a machine component.
	/// </summary>
	public class MachineAssetSetting : BaseData
	{
		#region Schematic Asset

		/// <summary>
		/// Has no initializer, so it is null until set; MachineComponentSetup finds and removes
		/// components by comparing this reference, and its ToString prints "null" while it is
		/// unset.
		/// </summary>
		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used.")]
		public MakinomSchematicAsset schematicAsset;

		#endregion

		#region Execution Settings

		[EditorHelp("Execution Type", "Select how this machine will be executed:\n" +
			"- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n" +
			"- Multi: The machine can be executed multiple times at the same time.\n" +
			"- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while this machine is running.")]
		[EditorSeparator]
		public MachineExecutionType executionType = MachineExecutionType.Single;

		[EditorHelp("Update Type", "Select in which frame update function the machine will be updated.")]
		public MachineUpdateType updateType = MachineUpdateType.Update;

		[EditorHelp("In Pause", "The machine will also be upated when the game is paused.")]
		public bool inPause = false;

		[EditorHelp("Set Priority", "Set a priority for this machine.")]
		public bool setPriority = false;

		[EditorHelp("Priority", "The priority of this machine.\n" +
			"The priority of machines decides which machine will be performed before other machines.\n" +
			"Priority machines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.")]
		[EditorCondition("setPriority", true)]
		[EditorEndCondition]
		public int priority = 0;


		[EditorHelp("Machine Type", "Select the machine type of this machine.\n" +
			"The machine type can be used to display different 'Interaction' HUDs or allow interaction with different 'Interaction Controller' components.")]
		public AssetSelection<MachineTypeAsset> machineType = new AssetSelection<MachineTypeAsset>();

		/// <summary>
		/// The condition on Multi is followed at once by an else branch, so this flag belongs to
		/// the non-Multi case; it defaults to true.
		/// </summary>
		[EditorHelp("Stop On Destroy", "The game object's running schematic will be stopped when the machine's game object is destroyed.")]
		[EditorSeparator]
		[EditorCondition("executionType", MachineExecutionType.Multi)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool stopOnDestroy = true;


		/// <summary>
		/// Reuses the MachineConditionFailType enum; the default None leaves the game object as it
		/// is after the run.
		/// </summary>
		[EditorHelp("Machine End Action", "Select the action that will be performed when the machine finished executing:\n" +
			"- None: Nothing happens.\n" +
			"- Disable: The game object will be disabled.\n" +
			"- Destroy: The game object will be destroyed.")]
		public MachineConditionFailType endAction = MachineConditionFailType.None;

		#endregion

		#region Wait Time Settings

		/// <summary>
		/// The foldout starts collapsed; a value of 0 starts without waiting, while 1.5 waits a
		/// second and a half.
		/// </summary>
		[EditorHelp("Start Delay Time (s)", "The time in seconds before starting the machine.")]
		[EditorFoldout("Wait Time Settings", "Optionally add delays to the start and end of the machine execution.", initialState = false)]
		public float startDelayTime = 0;

		[EditorHelp("End Delay Time (s)", "The time in seconds before ending the machine.")]
		[EditorEndFoldout]
		public float endDelayTime = 0;

		#endregion

		#region Object Turn Settings

		[EditorHelp("Turn Starting Object", "Turn the starting game object to face the machine's game object.")]
		[EditorFoldout("Object Turn Settings", "Optionally turn the machine and starting game object to each other.", initialState = false)]
		public bool turnStartingObject = false;

		/// <summary>
		/// Independent of turnStartingObject, so setting both makes the two objects face each
		/// other.
		/// </summary>
		[EditorHelp("Turn Machine Object", "Turn the machine's game object to face the starting game object.")]
		public bool turnMachineObject = false;

		/// <summary>
		/// Only applies when turnMachineObject is set, per its editor condition; this field also
		/// closes the turn settings foldout.
		/// </summary>
		[EditorHelp("Reset Rotation", "Reset the machine object's rotation after the interaction finished.")]
		[EditorEndFoldout]
		[EditorIndent]
		[EditorCondition("turnMachineObject", true)]
		[EditorEndCondition]
		public bool turnRestoreMachineObject = false;

		#endregion

		#region Auto Stop Machine

		[EditorHelp("Auto Stop", "Automatically stop the machine if the start requirements (e.g. game state conditions) aren't valid any longer.")]
		[EditorFoldout("Auto Stop Machine", "Optionally stop the machine if the start requirements are no longer valid.", initialState = false)]
		public bool autoStop = false;

		/// <summary>
		/// Kept at 0 or above by EditorLimit; 0 checks each frame, while 2 checks every two
		/// seconds.
		/// </summary>
		[EditorHelp("Check Time (s)", "The time in seconds between auto stop checks.\nA check time of 0 will check each frame.")]
		[EditorEndFoldout]
		[EditorLimit(0)]
		[EditorCondition("autoStop", true)]
		[EditorEndCondition]
		public float autoStopCheckTime = 0;

		#endregion

		#region Input ID

		/// <summary>
		/// The foldout opens and closes on this one field, so it wraps only the input ID.
		/// </summary>
		[EditorFoldout("Input ID", "Optionally use a different input ID.", initialState = false)]
		[EditorEndFoldout]
		public InputID inputID = new InputID();

		#endregion
	}
}
