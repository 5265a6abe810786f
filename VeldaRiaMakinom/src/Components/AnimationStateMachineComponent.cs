using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine added to an animator state (or state machine) that starts by the state's
	/// callbacks, e.g. when entering or exiting the state. The animator's game object is machine
	/// object and starting object.
	/// </summary>
	public class AnimationStateMachineComponent : StateMachineBehaviour, ISchematicStarter, ISerializationCallbackReceiver
	{
		#region Settings

		/// <summary>
		/// The start types and their checks.
		/// </summary>
		[NonSerialized]
		public AnimationStateMachineStartSetting startSetting = new AnimationStateMachineStartSetting();

		/// <summary>
		/// The schematic asset and how it is executed.
		/// </summary>
		[NonSerialized]
		public AnimationStateMachineAssetSetting assetSetting = new AnimationStateMachineAssetSetting();

		/// <summary>
		/// The variable conditions of the machine.
		/// </summary>
		[NonSerialized]
		public AnimationStateMachineConditionSetting conditionSetting = new AnimationStateMachineConditionSetting();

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
		/// The schematic used by 'Single' and 'Blocking' machines.
		/// </summary>
		protected Schematic schematic = null;

		/// <summary>
		/// The schematics started by this machine that haven't finished yet.
		/// </summary>
		protected List<Schematic> running = new List<Schematic>();

		/// <summary>
		/// The number of starts waiting for the start delay.
		/// </summary>
		protected int pendingStarts = 0;

		#endregion


		#region Serialization

		public virtual void OnBeforeSerialize()
		{
			DataObject data = new DataObject();
			data.Set("startSetting", this.startSetting.GetData());
			data.Set("assetSetting", this.assetSetting.GetData());
			data.Set("conditionSetting", this.conditionSetting.GetData());
			this.serialize_setting = data.GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				DataObject data = this.serialize_setting.ToDataObject();
				if(data != null)
				{
					this.startSetting.SetData(data.GetFile("startSetting"));
					this.assetSetting.SetData(data.GetFile("assetSetting"));
					this.conditionSetting.SetData(data.GetFile("conditionSetting"));
				}
				this.serialize_setting = null;
			}
		}

		#endregion


		#region State Callbacks

		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			if(this.startSetting.isStateMachineEnter && animator != null &&
				this.startSetting.CheckPathHash(new DataCall(animator.gameObject), stateMachinePathHash))
			{
				this.CheckStart(animator.gameObject);
			}
		}

		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
		{
			if(this.startSetting.isStateMachineExit && animator != null &&
				this.startSetting.CheckPathHash(new DataCall(animator.gameObject), stateMachinePathHash))
			{
				this.CheckStart(animator.gameObject);
			}
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(this.startSetting.isStateEnter)
			{
				this.CheckLayerStart(animator, layerIndex);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(this.startSetting.isStateExit)
			{
				this.CheckLayerStart(animator, layerIndex);
			}
		}

		public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(this.startSetting.isStateIK)
			{
				this.CheckLayerStart(animator, layerIndex);
			}
		}

		public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(this.startSetting.isStateMove)
			{
				this.CheckLayerStart(animator, layerIndex);
			}
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(this.startSetting.isStateUpdate)
			{
				this.CheckLayerStart(animator, layerIndex);
			}
		}

		protected virtual void CheckLayerStart(Animator animator, int layerIndex)
		{
			if(animator != null &&
				this.startSetting.CheckLayer(new DataCall(animator.gameObject), layerIndex))
			{
				this.CheckStart(animator.gameObject);
			}
		}

		#endregion


		#region Machine

		/// <summary>
		/// Checks the variable conditions with the machine object as user and target.
		/// </summary>
		public virtual bool CheckVariables(GameObject machineObject)
		{
			return !this.conditionSetting.checkVariables ||
				this.conditionSetting.variableCondition.CheckVariables(new DataCall(machineObject));
		}

		/// <summary>
		/// Checks if the machine could be started again (e.g. for the auto stop).
		/// </summary>
		public virtual bool CanRestart(GameObject startingObject)
		{
			return this.startSetting.CanStart(this, startingObject);
		}

		/// <summary>
		/// True while a schematic of this machine runs.
		/// </summary>
		public virtual bool IsRunning
		{
			get { return this.running.Count > 0 || this.pendingStarts > 0; }
		}

		/// <summary>
		/// Starts the machine if it can start.
		/// </summary>
		protected virtual void CheckStart(GameObject machineObject)
		{
			if(this.startSetting.CanStart(this, machineObject))
			{
				this.StartMachine(machineObject);
			}
		}

		/// <summary>
		/// Starts the machine (after the start delay, run by the Makinom handler): 'Single' and
		/// 'Blocking' machines only when they aren't running, 'Blocking' machines only when no
		/// other blocking machine runs.
		/// </summary>
		/// <returns>True if the machine started.</returns>
		protected virtual bool StartMachine(GameObject machineObject)
		{
			if(this.assetSetting.schematicAsset == null ||
				(MachineExecutionType.Multi != this.assetSetting.executionType && this.IsRunning) ||
				(MachineExecutionType.Blocking == this.assetSetting.executionType && Maki.Control.IsMachineBlocked))
			{
				return false;
			}
			if(this.assetSetting.startDelayTime > 0)
			{
				this.pendingStarts++;
				if(Maki.StartCoroutine(this.StartAfterDelay(machineObject)) != null)
				{
					return true;
				}
				this.pendingStarts--;
			}
			this.PlayMachine(machineObject);
			return true;
		}

		protected virtual IEnumerator StartAfterDelay(GameObject machineObject)
		{
			yield return new WaitForSeconds(this.assetSetting.startDelayTime);
			this.pendingStarts--;
			this.PlayMachine(machineObject);
		}

		/// <summary>
		/// Plays the schematic with the machine object as machine and starting object.
		/// </summary>
		protected virtual void PlayMachine(GameObject machineObject)
		{
			MakinomSchematicAsset asset = this.assetSetting.schematicAsset;
			if(asset == null)
			{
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
			run.AutoStopCheckTime = this.assetSetting.autoStop ? this.assetSetting.autoStopCheckTime : -1;
			this.running.Add(run);

			int inputID = this.assetSetting.inputID.GetInputID(machineObject, machineObject);
			bool isBlocking = MachineExecutionType.Blocking == this.assetSetting.executionType;
			if(this.assetSetting.setPriority)
			{
				run.PlaySchematic(this.assetSetting.priority, this, this, machineObject, machineObject,
					isBlocking, this.assetSetting.updateType, inputID);
			}
			else
			{
				run.PlaySchematic(this, this, machineObject, machineObject,
					isBlocking, this.assetSetting.updateType, inputID);
			}
		}

		/// <summary>
		/// Stops the running schematics.
		/// </summary>
		public virtual void StopMachine()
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

		/// <summary>
		/// A schematic started by this machine finished; the machine ends after the end delay.
		/// </summary>
		public virtual void SchematicFinished(Schematic schematic)
		{
			if(this.assetSetting.endDelayTime <= 0 ||
				Maki.StartCoroutine(this.FinishAfterDelay(schematic)) == null)
			{
				this.running.Remove(schematic);
			}
		}

		protected virtual IEnumerator FinishAfterDelay(Schematic schematic)
		{
			yield return new WaitForSeconds(this.assetSetting.endDelayTime);
			this.running.Remove(schematic);
		}

		#endregion
	}
}
