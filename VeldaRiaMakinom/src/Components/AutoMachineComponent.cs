using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started automatically: when the component starts, is enabled, disabled or
	/// destroyed, when a scene was loaded or when one of its notify starts is notified. The player
	/// is the starting object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Auto Machine")]
	public class AutoMachineComponent : BaseMachineComponent
	{
		[NonSerialized]
		public AutoMachineComponent.Settings settings = new AutoMachineComponent.Settings();

		/// <summary>
		/// The settings of the auto machine.
		/// </summary>
		public class Settings : BaseData
		{
			public AutoMachineStartSetting startSetting = new AutoMachineStartSetting();

			public Settings()
			{
			}
		}

		/// <summary>
		/// Start has run, so the notify starts and the scene loaded event are registered by OnEnable.
		/// </summary>
		protected bool started = false;

		protected bool registered = false;

		protected Notify notifyStartCall = null;

		protected Coroutine repeatRoutine = null;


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

		protected override void Start()
		{
			base.Start();
			this.started = true;
			this.Register();
			if(this.settings.startSetting.isStart)
			{
				this.StartCheck();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(this.started)
			{
				this.Register();
			}
			if(this.settings.startSetting.isEnable)
			{
				this.StartCheck();
			}
		}

		/// <summary>
		/// 'Disable' starts at once (an inactive object waits for nothing) and only checks the
		/// conditions.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
			this.repeatRoutine = null;
			this.Unregister();
			if(this.settings.startSetting.isDisable)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CanStartDisabled(this, player))
				{
					this.StartMachine(player);
				}
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.Unregister();
			if(this.settings.startSetting.isDestroy)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CanStartDisabled(this, player))
				{
					this.StartMachine(player);
				}
			}
		}

		#endregion


		#region Registration

		/// <summary>
		/// Registers the notify starts and the scene loaded event.
		/// </summary>
		protected virtual void Register()
		{
			if(!this.registered)
			{
				this.registered = true;
				if(this.settings.startSetting.HasNotifyStart)
				{
					if(this.notifyStartCall == null)
					{
						this.notifyStartCall = this.NotifyStart;
					}
					this.settings.startSetting.Register(this.gameObject, this.notifyStartCall);
				}
				if(this.settings.startSetting.isLevelWasLoaded)
				{
					SceneManager.sceneLoaded += this.SceneLoaded;
				}
			}
		}

		protected virtual void Unregister()
		{
			if(this.registered)
			{
				this.registered = false;
				if(this.notifyStartCall != null)
				{
					this.settings.startSetting.Unregister(this.gameObject, this.notifyStartCall);
				}
				SceneManager.sceneLoaded -= this.SceneLoaded;
			}
		}

		/// <summary>
		/// A notify start was notified (e.g. a variable changed).
		/// </summary>
		public virtual void NotifyStart()
		{
			GameObject player = this.Player;
			if(this.settings.startSetting.CanStart(this, player))
			{
				this.StartMachine(player);
			}
		}

		/// <summary>
		/// A scene was loaded.
		/// </summary>
		protected virtual void SceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if(this.settings.startSetting.isLevelWasLoaded)
			{
				this.StartCheck();
			}
		}

		#endregion


		#region Start Check

		/// <summary>
		/// Tries the start after the start delay.
		/// </summary>
		protected virtual void StartCheck()
		{
			if(this.settings.startSetting.autoStartDelay > 0 && this.isActiveAndEnabled)
			{
				this.StartCoroutine(this.DelayedStartCheck(this.settings.startSetting.autoStartDelay));
			}
			else
			{
				this.DoStartCheck();
			}
		}

		protected virtual IEnumerator DelayedStartCheck(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.DoStartCheck();
		}

		/// <summary>
		/// Starts the machine if the start conditions are valid; a failed start is repeated when
		/// 'Repeat Execution' is used.
		/// </summary>
		protected virtual void DoStartCheck()
		{
			GameObject player = this.Player;
			if(!(this.settings.startSetting.CanStart(this, player) && this.StartMachine(player)))
			{
				this.Repeat();
			}
		}

		/// <summary>
		/// Tries the start again after the repeat delay (at least one frame later).
		/// </summary>
		protected virtual void Repeat()
		{
			if(this.settings.startSetting.repeatExecution && this.settings.startSetting.IsStartCheck &&
				this.repeatRoutine == null && this.isActiveAndEnabled)
			{
				this.repeatRoutine = this.StartCoroutine(this.RepeatAfterDelay());
			}
		}

		protected virtual IEnumerator RepeatAfterDelay()
		{
			if(this.settings.startSetting.repeatDelay > 0)
			{
				yield return new WaitForSeconds(this.settings.startSetting.repeatDelay);
			}
			else
			{
				yield return null;
			}
			this.repeatRoutine = null;
			this.DoStartCheck();
		}

		/// <summary>
		/// The execution is repeated after the machine finished when 'Repeat Execution' is used.
		/// </summary>
		protected override void MachineFinished(Schematic schematic)
		{
			base.MachineFinished(schematic);
			this.Repeat();
		}

		#endregion
	}
}
