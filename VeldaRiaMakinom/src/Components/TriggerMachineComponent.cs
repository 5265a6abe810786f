/*
 * Starts the machine from Unity's 3D and 2D trigger messages. Each of the six handlers asks the
 * start setting whether this enter, stay or exit of the other collider counts. If it does, the
 * machine starts with that collider's game object as the starting object. The settings reach the
 * base class through the StartSetting and ComponentSettings overrides.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started by the trigger of its game object, e.g. when the player enters it. The game
	/// object of the entering collider is the starting object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Trigger Machine")]
	public class TriggerMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// Because this is NonSerialized, Unity's own serialization skips it, and the base class
		/// reaches it through the ComponentSettings override below.
		/// </summary>
		[NonSerialized]
		public TriggerMachineComponent.Settings settings = new TriggerMachineComponent.Settings();

		/// <summary>
		/// The settings of the machine.
		/// </summary>
		public class Settings : BaseData
		{
			public TriggerMachineStartSetting startSetting = new TriggerMachineStartSetting();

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

		protected virtual void OnTriggerEnter(Collider other)
		{
			if(this.settings.startSetting.CheckTriggerEnter(this, other))
			{
				this.StartMachine(other.gameObject);
			}
		}

		/// <summary>
		/// Unity sends this every physics step while the collider stays inside, so the start is
		/// asked for again and again; CheckTriggerStay decides whether it happens.
		/// </summary>
		protected virtual void OnTriggerStay(Collider other)
		{
			if(this.settings.startSetting.CheckTriggerStay(this, other))
			{
				this.StartMachine(other.gameObject);
			}
		}

		protected virtual void OnTriggerExit(Collider other)
		{
			if(this.settings.startSetting.CheckTriggerExit(this, other))
			{
				this.StartMachine(other.gameObject);
			}
		}

		protected virtual void OnTriggerEnter2D(Collider2D other)
		{
			if(this.settings.startSetting.CheckTriggerEnter2D(this, other))
			{
				this.StartMachine(other.gameObject);
			}
		}

		protected virtual void OnTriggerStay2D(Collider2D other)
		{
			if(this.settings.startSetting.CheckTriggerStay2D(this, other))
			{
				this.StartMachine(other.gameObject);
			}
		}

		protected virtual void OnTriggerExit2D(Collider2D other)
		{
			if(this.settings.startSetting.CheckTriggerExit2D(this, other))
			{
				this.StartMachine(other.gameObject);
			}
		}

		#endregion
	}
}
