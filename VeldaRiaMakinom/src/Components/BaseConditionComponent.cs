using System;
using System.Collections;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Base of the components that check component conditions between their own game object (the
	/// user of the check) and a starting object (the target), e.g. the machine components.
	/// </summary>
	public abstract class BaseConditionComponent : MonoBehaviour
	{
		/// <summary>
		/// The conditions and the automatic check done on start or enable.
		/// </summary>
		[NonSerialized]
		public ComponentConditionSetting conditionSetting = new ComponentConditionSetting();

		/// <summary>
		/// The running repeated condition check, if any.
		/// </summary>
		protected Coroutine autoCheckRoutine = null;


		#region Unity Messages

		/// <summary>
		/// Runs the automatic condition check when it is set to 'Start'.
		/// </summary>
		protected virtual void Start()
		{
			if(ConditionAutoCheckType.Start == this.conditionSetting.autoCheckType)
			{
				this.AutoCheckConditions();
			}
		}

		/// <summary>
		/// Runs the automatic condition check when it is set to 'Enable'.
		/// </summary>
		protected virtual void OnEnable()
		{
			if(ConditionAutoCheckType.Enable == this.conditionSetting.autoCheckType)
			{
				this.AutoCheckConditions();
			}
		}

		/// <summary>
		/// The engine stops the coroutines of an inactive object, so a repeated check has to start
		/// again with the next enable.
		/// </summary>
		protected virtual void OnDisable()
		{
			this.autoCheckRoutine = null;
		}

		#endregion


		#region Conditions

		/// <summary>
		/// Checks the conditions with this game object as user and the starting object as target.
		/// </summary>
		/// <param name="startingObject">The game object that starts, e.g. the player.</param>
		/// <param name="isAutoCheck">True for the automatic check, false for start checks.</param>
		/// <returns>True if the conditions are valid.</returns>
		public virtual bool CheckConditions(GameObject startingObject, bool isAutoCheck)
		{
			return this.conditionSetting.Check(new DataCall(this.gameObject, startingObject), isAutoCheck);
		}

		/// <summary>
		/// Checks the conditions against the player. A failed check disables or destroys the game
		/// object as the fail action says; a valid check is repeated after the check delay when
		/// 'Repeat Check' is used, until it fails.
		/// </summary>
		protected virtual void AutoCheckConditions()
		{
			if(this.conditionSetting.HasConditions)
			{
				GameObject player = Maki.Initialized ? Maki.Game.Player.GameObject : null;
				if(!this.CheckConditions(player, true))
				{
					if(MachineConditionFailType.Disable == this.conditionSetting.conditionFail)
					{
						this.gameObject.SetActive(false);
					}
					else if(MachineConditionFailType.Destroy == this.conditionSetting.conditionFail)
					{
						UnityEngine.Object.Destroy(this.gameObject);
					}
				}
				else if(this.conditionSetting.repeatCheck &&
					MachineConditionFailType.None != this.conditionSetting.conditionFail &&
					this.autoCheckRoutine == null && this.isActiveAndEnabled)
				{
					this.autoCheckRoutine = this.StartCoroutine(this.RepeatAutoCheck());
				}
			}
		}

		/// <summary>
		/// Waits the check delay (at least one frame) and checks again.
		/// </summary>
		protected virtual IEnumerator RepeatAutoCheck()
		{
			if(this.conditionSetting.destroyCheckDelay > 0)
			{
				yield return new WaitForSeconds(this.conditionSetting.destroyCheckDelay);
			}
			else
			{
				yield return null;
			}
			this.autoCheckRoutine = null;
			this.AutoCheckConditions();
		}

		#endregion
	}
}
