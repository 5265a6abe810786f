using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Base of the machine components: a component on a game object that runs a schematic when its
	/// start type happens (e.g. the player interacts, an object enters the trigger). The machine
	/// object is this component's game object, the starting object the one that caused the start.
	/// </summary>
	public abstract class BaseMachineComponent : BaseConditionComponent, ISchematicStarter, ISerializationCallbackReceiver
	{
		#region Settings

		/// <summary>
		/// The schematic asset and how it is executed.
		/// </summary>
		[NonSerialized]
		public MachineAssetSetting assetSetting = new MachineAssetSetting();

		/// <summary>
		/// The local variables set when starting the machine.
		/// </summary>
		[NonSerialized]
		public MachineStartVariableSetting startVariableSetting = new MachineStartVariableSetting();

		/// <summary>
		/// The variables changed after the machine finished.
		/// </summary>
		[NonSerialized]
		public MachineChangeAfterSetting changeAfterSetting = new MachineChangeAfterSetting();

		/// <summary>
		/// The game objects used by the schematic's 'Game Object' actors, by actor index.
		/// </summary>
		public MachineActor[] actor = new MachineActor[0];

		/// <summary>
		/// The machine's own resources that replace the schematic's resources.
		/// </summary>
		public MachineResourcesSetting resources = new MachineResourcesSetting();

		// Serialized settings for ISerializationCallbackReceiver
		[SerializeField, HideInInspector]
		private ComponentDataFile serialize_setting;

		#endregion


		#region Runtime

		/// <summary>
		/// The schematic used by 'Single' and 'Blocking' machines, kept for the next start so its
		/// local variables stay.
		/// </summary>
		protected Schematic schematic = null;

		/// <summary>
		/// The schematics started by this machine that haven't finished yet.
		/// </summary>
		protected List<Schematic> running = new List<Schematic>();

		/// <summary>
		/// The starts waiting for the start delay.
		/// </summary>
		protected List<PendingStart> pendingStarts = new List<PendingStart>();

		/// <summary>
		/// The finished schematics waiting for the end delay.
		/// </summary>
		protected List<Schematic> pendingEnds = new List<Schematic>();

		/// <summary>
		/// The end notifications of running schematics.
		/// </summary>
		protected Dictionary<Schematic, MachineEnded> notifyEnd = new Dictionary<Schematic, MachineEnded>();

		/// <summary>
		/// The rotation of the machine object before it was turned to the starting object.
		/// </summary>
		protected Quaternion storedRotation = Quaternion.identity;

		protected bool rotationStored = false;

		/// <summary>
		/// A start waiting for the start delay.
		/// </summary>
		protected class PendingStart
		{
			public GameObject startingObject;
			public VariableHandler localVariables;
			public bool shareVariables;
			public MachineEnded notify;
			public Coroutine routine;
		}

		#endregion


		#region Start Settings

		/// <summary>
		/// The start settings of the machine (the 'settings.startSetting' of the component).
		/// </summary>
		public abstract BaseMachineStartSetting StartSetting
		{
			get;
		}

		/// <summary>
		/// The component's own settings (holding the start settings), stored with the machine's
		/// settings.
		/// </summary>
		protected abstract BaseData ComponentSettings
		{
			get;
		}

		/// <summary>
		/// The player, used as starting object by machines that aren't started by another object.
		/// </summary>
		protected virtual GameObject Player
		{
			get { return Maki.Initialized ? Maki.Game.Player.GameObject : null; }
		}

		#endregion


		#region Serialization

		/// <summary>
		/// The settings are stored as one data file, since the settings fields aren't serialized
		/// themselves.
		/// </summary>
		public virtual void OnBeforeSerialize()
		{
			DataObject data = new DataObject();
			data.Set("settings", this.ComponentSettings.GetData());
			data.Set("assetSetting", this.assetSetting.GetData());
			data.Set("conditionSetting", this.conditionSetting.GetData());
			data.Set("startVariableSetting", this.startVariableSetting.GetData());
			data.Set("changeAfterSetting", this.changeAfterSetting.GetData());
			this.serialize_setting = data.GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				DataObject data = this.serialize_setting.ToDataObject();
				if(data != null)
				{
					this.ComponentSettings.SetData(data.GetFile("settings"));
					this.assetSetting.SetData(data.GetFile("assetSetting"));
					this.conditionSetting.SetData(data.GetFile("conditionSetting"));
					this.startVariableSetting.SetData(data.GetFile("startVariableSetting"));
					this.changeAfterSetting.SetData(data.GetFile("changeAfterSetting"));
				}
				this.serialize_setting = null;
			}
		}

		#endregion


		#region Unity Messages

		/// <summary>
		/// An inactive object runs no coroutines: waiting starts are dropped and waiting ends
		/// finish at once.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
			this.CancelPendingStarts();
			if(this.pendingEnds.Count > 0)
			{
				Schematic[] ends = this.pendingEnds.ToArray();
				this.pendingEnds.Clear();
				for(int i = 0; i < ends.Length; i++)
				{
					this.MachineFinished(ends[i]);
				}
			}
		}

		/// <summary>
		/// Stops the running schematic when 'Stop On Destroy' is used (not for 'Multi' machines).
		/// </summary>
		protected virtual void OnDestroy()
		{
			if(MachineExecutionType.Multi != this.assetSetting.executionType &&
				this.assetSetting.stopOnDestroy)
			{
				this.StopMachine();
			}
		}

		#endregion


		#region Machine

		/// <summary>
		/// True while a schematic of this machine runs or waits for its start or end delay.
		/// </summary>
		public virtual bool IsRunning
		{
			get { return this.running.Count > 0 || this.pendingStarts.Count > 0 || this.pendingEnds.Count > 0; }
		}

		/// <summary>
		/// Checks if the machine could be started again by the starting object (e.g. for the auto
		/// stop and restarts checking the start conditions).
		/// </summary>
		/// <param name="startingObject">The starting object of the running schematic.</param>
		/// <returns>True if the start requirements are valid.</returns>
		public virtual bool CanRestart(GameObject startingObject)
		{
			// Start settings checking the starting object (e.g. its layer) need one.
			BaseMachineStartSetting startSetting = this.StartSetting;
			if(startSetting != null && startingObject != null)
			{
				return startSetting.CanStart(this, startingObject);
			}
			return this.gameObject.activeInHierarchy && this.enabled && this.CheckConditions(startingObject, false);
		}

		/// <summary>
		/// Starts the machine for the starting object.
		/// </summary>
		/// <returns>True if the machine started (or waits for its start delay).</returns>
		protected virtual bool StartMachine(GameObject startingObject)
		{
			return this.StartMachine(startingObject, null, false, null);
		}

		/// <summary>
		/// Starts the machine: 'Single' and 'Blocking' machines only when they aren't running,
		/// 'Blocking' machines only when no other blocking machine runs.
		/// </summary>
		/// <param name="startingObject">The starting object.</param>
		/// <param name="localVariables">Variables for the schematic or null.</param>
		/// <param name="shareVariables">True to use the variables as the schematic's local
		/// variables, false to add them to its local variables.</param>
		/// <param name="notify">Called when the machine ended, or null.</param>
		/// <returns>True if the machine started (or waits for its start delay).</returns>
		protected virtual bool StartMachine(GameObject startingObject, VariableHandler localVariables, bool shareVariables, MachineEnded notify)
		{
			if(this.assetSetting.schematicAsset == null)
			{
				return false;
			}
			if(MachineExecutionType.Multi != this.assetSetting.executionType && this.IsRunning)
			{
				return false;
			}
			if(MachineExecutionType.Blocking == this.assetSetting.executionType &&
				Maki.Control.IsMachineBlocked)
			{
				return false;
			}

			// The delay needs a coroutine, which an inactive object can't run.
			if(this.assetSetting.startDelayTime > 0 && this.isActiveAndEnabled)
			{
				PendingStart pending = new PendingStart();
				pending.startingObject = startingObject;
				pending.localVariables = localVariables;
				pending.shareVariables = shareVariables;
				pending.notify = notify;
				this.pendingStarts.Add(pending);
				pending.routine = this.StartCoroutine(this.StartAfterDelay(pending));
			}
			else
			{
				this.PlayMachine(startingObject, localVariables, shareVariables, notify);
			}
			return true;
		}

		/// <summary>
		/// Waits for the start delay and plays the machine.
		/// </summary>
		protected virtual IEnumerator StartAfterDelay(PendingStart pending)
		{
			yield return new WaitForSeconds(this.assetSetting.startDelayTime);
			if(this.pendingStarts.Remove(pending))
			{
				this.PlayMachine(pending.startingObject, pending.localVariables, pending.shareVariables, pending.notify);
			}
		}

		/// <summary>
		/// Drops the starts waiting for the start delay; their end notifications are called, since
		/// they won't run.
		/// </summary>
		protected virtual void CancelPendingStarts()
		{
			if(this.pendingStarts.Count > 0)
			{
				PendingStart[] pending = this.pendingStarts.ToArray();
				this.pendingStarts.Clear();
				for(int i = 0; i < pending.Length; i++)
				{
					if(pending[i].routine != null && this.isActiveAndEnabled)
					{
						this.StopCoroutine(pending[i].routine);
					}
					if(pending[i].notify != null)
					{
						pending[i].notify(this);
					}
				}
			}
		}

		/// <summary>
		/// Creates (or reuses) the schematic, sets its variables and plays it with this machine as
		/// source and starter.
		/// </summary>
		protected virtual void PlayMachine(GameObject startingObject, VariableHandler localVariables, bool shareVariables, MachineEnded notify)
		{
			MakinomSchematicAsset asset = this.assetSetting.schematicAsset;
			if(asset == null)
			{
				if(notify != null)
				{
					notify(this);
				}
				return;
			}

			Schematic run = null;
			if(MachineExecutionType.Multi == this.assetSetting.executionType)
			{
				run = new Schematic(asset);
			}
			else
			{
				if(this.schematic == null || this.schematic.Asset != asset)
				{
					this.schematic = new Schematic(asset);
				}
				run = this.schematic;
			}

			run.InPause = this.assetSetting.inPause;
			if(localVariables != null)
			{
				if(shareVariables)
				{
					run.Variables = localVariables;
				}
				else
				{
					run.Variables.Transfer(localVariables);
				}
			}
			if(this.startVariableSetting.HasStartVariables)
			{
				VariableHandler handler = run.Variables;
				this.startVariableSetting.AddStartVariables(ref handler,
					new DataCall(this.gameObject, startingObject, handler, run.SelectedData));
			}
			run.AutoStopCheckTime = this.assetSetting.autoStop ? this.assetSetting.autoStopCheckTime : -1;

			// The rotation is only stored when the machine object is actually turned.
			if(this.assetSetting.turnMachineObject && startingObject != null)
			{
				this.rotationStored = true;
			}
			TransformHelper.InteractionTurns(this.assetSetting.turnStartingObject, startingObject,
				this.assetSetting.turnMachineObject, this.gameObject, ref this.storedRotation);

			this.running.Add(run);
			if(notify != null)
			{
				this.notifyEnd[run] = notify;
			}

			int inputID = this.assetSetting.inputID.GetInputID(this.gameObject, startingObject);
			bool isBlocking = MachineExecutionType.Blocking == this.assetSetting.executionType;
			if(this.assetSetting.setPriority)
			{
				run.PlaySchematic(this.assetSetting.priority, this, this, this.gameObject, startingObject,
					isBlocking, this.assetSetting.updateType, inputID);
			}
			else
			{
				run.PlaySchematic(this, this, this.gameObject, startingObject,
					isBlocking, this.assetSetting.updateType, inputID);
			}
		}

		/// <summary>
		/// Stops the machine: waiting starts are dropped and running schematics are stopped.
		/// </summary>
		public virtual void StopMachine()
		{
			this.CancelPendingStarts();
			if(this.running.Count > 0)
			{
				Schematic[] runs = this.running.ToArray();
				for(int i = 0; i < runs.Length; i++)
				{
					if(runs[i] != null && runs[i].Executing)
					{
						runs[i].Stop();
					}
				}
			}
		}

		/// <summary>
		/// Removes the end notifications of all running schematics.
		/// </summary>
		public virtual void ClearNotifyEnd()
		{
			this.notifyEnd.Clear();
			for(int i = 0; i < this.pendingStarts.Count; i++)
			{
				this.pendingStarts[i].notify = null;
			}
		}

		/// <summary>
		/// A schematic started by this machine finished; the machine ends after the end delay.
		/// </summary>
		public virtual void SchematicFinished(Schematic schematic)
		{
			if(this.assetSetting.endDelayTime > 0 && this.isActiveAndEnabled)
			{
				this.pendingEnds.Add(schematic);
				this.StartCoroutine(this.FinishAfterDelay(schematic));
			}
			else
			{
				this.MachineFinished(schematic);
			}
		}

		/// <summary>
		/// Waits for the end delay and ends the machine.
		/// </summary>
		protected virtual IEnumerator FinishAfterDelay(Schematic schematic)
		{
			yield return new WaitForSeconds(this.assetSetting.endDelayTime);
			if(this.pendingEnds.Remove(schematic))
			{
				this.MachineFinished(schematic);
			}
		}

		/// <summary>
		/// Ends the machine: restores the machine object's rotation, changes the variables after
		/// the machine, calls the end notification and performs the machine end action.
		/// </summary>
		protected virtual void MachineFinished(Schematic schematic)
		{
			this.running.Remove(schematic);

			GameObject startingObject = null;
			if(schematic != null && schematic.StartingObject != null)
			{
				startingObject = schematic.StartingObject.GetFirst(schematic);
			}

			if(this.rotationStored && this.running.Count == 0)
			{
				this.rotationStored = false;
				if(this.assetSetting.turnRestoreMachineObject)
				{
					this.transform.rotation = this.storedRotation;
				}
			}

			if(this.changeAfterSetting.setVariables)
			{
				this.changeAfterSetting.SetVariables(schematic != null ?
					new DataCall(this.gameObject, startingObject, schematic.Variables, schematic.SelectedData) :
					new DataCall(this.gameObject, startingObject));
			}

			MachineEnded notify;
			if(schematic != null && this.notifyEnd.TryGetValue(schematic, out notify))
			{
				this.notifyEnd.Remove(schematic);
				if(notify != null)
				{
					notify(this);
				}
			}

			if(MachineConditionFailType.Disable == this.assetSetting.endAction)
			{
				this.gameObject.SetActive(false);
			}
			else if(MachineConditionFailType.Destroy == this.assetSetting.endAction)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}

		#endregion
	}
}
