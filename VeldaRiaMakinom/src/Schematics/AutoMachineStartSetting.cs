/*
 * Configures automatic starts from lifecycle events (start, enable, disable, destroy, scene
 * loaded) and from notify starts. It also holds an initial delay, repeat settings, and helpers
 * that reset the flags or list the active start types. AddComponent attaches an
 * AutoMachineComponent that refers back to this instance. Register and Unregister forward a
 * machine object and notify to every configured notify start.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics {
	[EditorSettingInfo ("Auto", "Starts automatically, e.g. when the scene is loaded or an object is disabled.")]
	public class AutoMachineStartSetting : BaseMachineStartSetting {
		[EditorHelp ("Start", "Starts when the game object/component is added to the scene (Start).")] [EditorTitleLabel("Start Types")]
		public bool isStart = false;
		[EditorHelp ("Enable", "Starts when the game object/component is enabled (OnEnable).")]
		public bool isEnable = false;
		[EditorHelp ("Disable", "Starts when the game object/component is disabled (OnDisable).")]
		public bool isDisable = false;
		[EditorHelp ("Destroy", "Starts when the game object/component is destroyed (OnDestroy).")]
		public bool isDestroy = false;
		[EditorHelp ("Level Was Loaded", "Starts when a new scene was loaded (SceneManager.sceneLoaded).")]
		public bool isLevelWasLoaded = false;

		/// <summary>
		/// Shown only for Start, Enable and Level Was Loaded, the same three types that
		/// IsStartCheck reports. The editor keeps it at zero or above.
		/// </summary>
		[EditorHelp ("Start Delay (s)", "The time in seconds before trying the start.\n" +
			"I.e. the delay will be before checking the start conditions.")]
		[EditorSeparator]
		[EditorLimit (0f, false)]
		[EditorCondition ("isStart", true)]
		[EditorCondition ("isEnable", true)]
		[EditorCondition ("isLevelWasLoaded", true)]
		public float autoStartDelay = 0f;

		[EditorHelp ("Repeat Execution", "Repeat the machine's execution after it finished or the start conditions failed.")]
		public bool repeatExecution = false;
		[EditorHelp ("Repeat Delay (s)", "The time in seconds before repeating the machine's start.")]
		[EditorLimit (0f, false)]
		[EditorCondition ("repeatExecution", true)]
		[EditorEndCondition (2)]
		public float repeatDelay = 0f;

		[EditorArray ("Add Notify Start", "Start the machine by getting notified of changes, e.g. variable changes.", "", 
			"Remove", "Remove this notify start.", "", foldout = true, 
			foldoutText = new string[]{ "Notify Start", "Define the action that will start the machine.", "" }, 
			isCopy = true, isMove = true)]
		public NotifyMachineStart[] notifyStart = new NotifyMachineStart[0];


		/// <summary>
		/// Clears every start type and drops all notify starts, but leaves autoStartDelay,
		/// repeatExecution and repeatDelay as they are.
		/// </summary>
		public virtual void DisableAll() {
			isStart = false;
			isEnable = false;
			isDisable = false;
			isDestroy = false;
			isLevelWasLoaded = false;
			notifyStart = new NotifyMachineStart[0];
		}

		/// <summary>
		/// Appends in a fixed order and does not clear the caller's list first. All notify starts
		/// together add a single "Notify Start" entry, whatever their number.
		/// </summary>
		public virtual void GetUsedStartTypeNames(ref List<string> list) {
			if (isStart) {
				list.Add ("Start");
			}
			if (isEnable) {
				list.Add ("Enable");
			}
			if (isDisable) {
				list.Add ("Disable");
			}
			if (isDestroy) {
				list.Add ("Destroy");
			}
			if (isLevelWasLoaded) {
				list.Add ("Level Was Loaded");
			}
			if (notifyStart.Length > 0) {
				list.Add ("Notify Start");
			}
		}

		public override BaseMachineComponent AddComponent(GameObject gameObject) {
			AutoMachineComponent result = gameObject.AddComponent<AutoMachineComponent> ();
			result.settings.startSetting = this;
			return result;
		}

		/// <summary>
		/// True only for the types that use autoStartDelay; Disable and Destroy starts are
		/// excluded.
		/// </summary>
		public virtual bool IsStartCheck {
			get {
				return isStart || isEnable || isLevelWasLoaded;
			}
		}

		public virtual bool HasNotifyStart {
			get {
				return notifyStart.Length > 0;
			}
		}

		/// <summary>
		/// Each notify start registers the same machine object and notify. Unregister runs the same
		/// loop, so it needs the same arguments to undo this.
		/// </summary>
		public virtual void Register(GameObject machineObject, Notify notify) {
			for (int i = 0; i < notifyStart.Length; i++) {
				notifyStart [i].settings.Register (machineObject, notify);
			}
		}

		public virtual void Unregister(GameObject machineObject, Notify notify) {
			for (int i = 0; i < notifyStart.Length; i++) {
				notifyStart [i].settings.Unregister (machineObject, notify);
			}
		}
	}
}
