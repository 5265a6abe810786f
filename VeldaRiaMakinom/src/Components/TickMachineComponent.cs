using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started each update tick (Update, LateUpdate, FixedUpdate) while it can start, with
	/// the player as starting object. A 'Single' machine starts again after it finished.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Tick Machine")]
	public class TickMachineComponent : BaseMachineComponent
	{
		[NonSerialized]
		public TickMachineComponent.Settings settings = new TickMachineComponent.Settings();

		/// <summary>
		/// The settings of the machine.
		/// </summary>
		public class Settings : BaseData
		{
			public TickMachineStartSetting startSetting = new TickMachineStartSetting();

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

		protected virtual void Update()
		{
			if(this.settings.startSetting.isUpdate)
			{
				this.TickStart();
			}
		}

		protected virtual void LateUpdate()
		{
			if(this.settings.startSetting.isLateUpdate)
			{
				this.TickStart();
			}
		}

		protected virtual void FixedUpdate()
		{
			if(this.settings.startSetting.isFixedUpdate)
			{
				this.TickStart();
			}
		}

		/// <summary>
		/// Starts the machine with the player as starting object if it can start.
		/// </summary>
		protected virtual void TickStart()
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
