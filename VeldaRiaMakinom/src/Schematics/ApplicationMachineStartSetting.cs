/*
 * Five independent flags choose which application events start a machine, and AddComponent puts a
 * new component on a game object with this setting assigned to it.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics {
	/// <summary>
	/// Settings for machines started by application focus, pause and quit events, bound to an
	/// ApplicationMachineComponent.
	/// </summary>
	[EditorSettingInfo ("Application", "Starts upon application events, e.g. when gaining focus or pausing the game.")]
	public class ApplicationMachineStartSetting : BaseMachineStartSetting {
		/// <summary>
		/// Gained and lost focus are separate flags, so a machine can start on either direction or
		/// both.
		/// </summary>
		[EditorHelp ("Focus Gained", "Starts when the application gets focus (OnApplicationFocus true).")] [EditorTitleLabel("Start Types")]
		public bool isFocusGained = false;
		[EditorHelp ("Focus Lost", "Starts when the application loses focus (OnApplicationFocus false).")]
		public bool isFocusLost = false;
		/// <summary>
		/// Paused and unpaused are likewise separate, so enabling both starts the machine on every
		/// pause change.
		/// </summary>
		[EditorHelp ("Paused", "Starts when the application is paused (OnApplicationPause true).")]
		public bool isPaused = false;
		[EditorHelp ("Unpaused", "Starts when the application is unpaused (OnApplicationPause false).")]
		public bool isUnpaused = false;
		[EditorHelp ("Quit", "Starts before the application is closed (OnApplicationQuit).")]
		public bool isQuit = false;


		/// <summary>
		/// Each call adds another ApplicationMachineComponent, even when the object already has
		/// one.
		/// </summary>
		public override BaseMachineComponent AddComponent(GameObject gameObject) {
			ApplicationMachineComponent result = gameObject.AddComponent<ApplicationMachineComponent> ();
			result.settings.startSetting = this;
			return result;
		}
	}
}
