using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started by application events: gaining or losing focus, pausing, unpausing and
	/// quitting. The player is the starting object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Application Machine")]
	public class ApplicationMachineComponent : BaseMachineComponent
	{
		[NonSerialized]
		public ApplicationMachineComponent.Settings settings = new ApplicationMachineComponent.Settings();

		/// <summary>
		/// The settings of the machine.
		/// </summary>
		public class Settings : BaseData
		{
			public ApplicationMachineStartSetting startSetting = new ApplicationMachineStartSetting();

			public Settings()
			{
			}
		}


		#region Start Settings

		public override BaseMachineStartSetting StartSetting
		{
			get { return this.settings.startSetting; }
		}

		protected override BaseData ComponentSettings
		{
			get { return this.settings; }
		}

		#endregion


		#region Unity Messages

		protected virtual void OnApplicationFocus(bool hasFocus)
		{
			if((hasFocus && this.settings.startSetting.isFocusGained) ||
				(!hasFocus && this.settings.startSetting.isFocusLost))
			{
				this.ApplicationStart();
			}
		}

		protected virtual void OnApplicationPause(bool pauseStatus)
		{
			if((pauseStatus && this.settings.startSetting.isPaused) ||
				(!pauseStatus && this.settings.startSetting.isUnpaused))
			{
				this.ApplicationStart();
			}
		}

		protected virtual void OnApplicationQuit()
		{
			if(this.settings.startSetting.isQuit)
			{
				this.ApplicationStart();
			}
		}

		/// <summary>
		/// Starts the machine with the player as starting object if it can start.
		/// </summary>
		protected virtual void ApplicationStart()
		{
			GameObject player = this.Player;
			if(this.settings.startSetting.CanStart(this, player))
			{
				this.StartMachine(player);
			}
		}

		#endregion
	}
}
