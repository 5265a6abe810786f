/*
 * Holds the settings for a machine that runs a schematic asset: which asset, how overlapping runs
 * are treated, which frame update drives it, its priority and machine type, start and end delays,
 * periodic auto stop checks and an input ID. It is plain data on BaseData, and the attributes only
 * describe the editor layout. Priority and the auto stop check time are each tied by an editor
 * condition to the flag before them. The defaults give a single-run machine on the normal update
 * with no delays, no priority and no auto stop.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines the machine setting of a machine component using an animation state machine asset.
	/// </summary>
	public class AnimationStateMachineAssetSetting : BaseData
	{
		/// <summary>
		/// Has no initializer, so it stays null until assigned.
		/// </summary>
		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used.")]
		public MakinomSchematicAsset schematicAsset;

		[EditorHelp("Execution Type", "Select how this machine will be executed:\n" +
			"- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n" +
			"- Multi: The machine can be executed multiple times at the same time.\n" +
			"- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while this machine is running.")]
		[EditorSeparator]
		public MachineExecutionType executionType = MachineExecutionType.Single;

		[EditorHelp("Update Type", "Select in which frame update function this machine will be updated.")]
		public MachineUpdateType updateType = MachineUpdateType.Update;

		[EditorHelp("In Pause", "The machine will also be upated when the game is paused.")]
		public bool inPause = false;

		[EditorHelp("Set Priority", "Set a priority for this machine.")]
		public bool setPriority = false;

		/// <summary>
		/// Read together with setPriority through its editor condition; per the help text a machine
		/// with priority 5 runs before one with priority 2.
		/// </summary>
		[EditorHelp("Priority", "TThe priority of this machine.\n" +
			"The priority of machines decides which machine will be performed before other machines.\n" +
			"Priority machines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.")]
		[EditorCondition("setPriority", true)]
		[EditorEndCondition]
		public int priority = 0;

		[EditorHelp("Machine Type", "Select the type of the machine.\n" +
			"The machine type can be used to display different 'Interaction' HUDs or allow interaction with different 'Interaction Controller' components.")]
		public AssetSelection<MachineTypeAsset> machineType = new AssetSelection<MachineTypeAsset>();

		[EditorHelp("Start Delay Time (s)", "The time in seconds before starting the machine.")]
		[EditorSeparator]
		[EditorTitleLabel("Wait Time Settings")]
		public float startDelayTime = 0;

		[EditorHelp("End Delay Time (s)", "The time in seconds before ending the machine.")]
		public float endDelayTime = 0;

		[EditorHelp("Auto Stop", "Automatically stop the machine if the start requirements (e.g. game state conditions) aren't valid any longer.")]
		[EditorSeparator]
		[EditorTitleLabel("Auto Stop Machine")]
		public bool autoStop = false;

		/// <summary>
		/// EditorLimit(0) keeps this at 0 or above; 0 checks each frame, while 0.5 checks every
		/// half second.
		/// </summary>
		[EditorHelp("Check Time (s)", "The time in seconds between auto stop checks.\nA check time of 0 will check each frame.")]
		[EditorLimit(0)]
		[EditorCondition("autoStop", true)]
		[EditorEndCondition]
		public float autoStopCheckTime = 0;

		[EditorSeparator]
		[EditorTitleLabel("Input ID")]
		public InputID inputID = new InputID();
	}
}
