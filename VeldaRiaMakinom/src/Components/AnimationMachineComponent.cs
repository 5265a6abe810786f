using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started by animation callbacks (animator IK and move, joint breaks) and by
	/// animation events or UnityEvents calling its event functions. The player is the starting
	/// object, except for 'UI Game Object', which uses the passed game object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Animation Machine")]
	public class AnimationMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// The local variable holding the parameter of an animation event.
		/// </summary>
		public const string ParameterKey = "parameter";

		[NonSerialized]
		public AnimationMachineComponent.Settings settings = new AnimationMachineComponent.Settings();

		/// <summary>
		/// The settings of the animation machine.
		/// </summary>
		public class Settings : BaseData
		{
			public AnimationMachineStartSetting startSetting = new AnimationMachineStartSetting();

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

		protected virtual void OnAnimatorIK(int layerIndex)
		{
			if(this.settings.startSetting.isAnimatorIK)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CheckLayer(new DataCall(this.gameObject, player), layerIndex) &&
					this.settings.startSetting.CanStart(this, player))
				{
					this.StartMachine(player);
				}
			}
		}

		protected virtual void OnAnimatorMove()
		{
			if(this.settings.startSetting.isAnimatorMove)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CanStart(this, player))
				{
					this.StartMachine(player);
				}
			}
		}

		protected virtual void OnJointBreak(float breakForce)
		{
			if(this.settings.startSetting.isJointBreak)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CheckBreakForce(new DataCall(this.gameObject, player), breakForce) &&
					this.settings.startSetting.CanStart(this, player))
				{
					this.StartMachine(player);
				}
			}
		}

		#endregion


		#region Event Functions

		/// <summary>
		/// Animation event (or UnityEvent) without parameter.
		/// </summary>
		public virtual void AnimationEvent()
		{
			if(this.settings.startSetting.isAnimationEvent)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CanStart(this, player))
				{
					this.StartMachine(player);
				}
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) with an int parameter, available as local int variable
		/// 'parameter'.
		/// </summary>
		public virtual void AnimationEventInt(int parameter)
		{
			if(this.settings.startSetting.isAnimationEventInt)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CheckIntParameter(new DataCall(this.gameObject, player), parameter) &&
					this.settings.startSetting.CanStart(this, player))
				{
					VariableHandler variables = new VariableHandler();
					variables.Set(AnimationMachineComponent.ParameterKey, parameter);
					this.StartMachine(player, variables, false, null);
				}
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) with a float parameter, available as local float
		/// variable 'parameter'.
		/// </summary>
		public virtual void AnimationEventFloat(float parameter)
		{
			if(this.settings.startSetting.isAnimationEventFloat)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CheckFloatParameter(new DataCall(this.gameObject, player), parameter) &&
					this.settings.startSetting.CanStart(this, player))
				{
					VariableHandler variables = new VariableHandler();
					variables.Set(AnimationMachineComponent.ParameterKey, parameter);
					this.StartMachine(player, variables, false, null);
				}
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) with a string parameter, available as local string
		/// variable 'parameter'.
		/// </summary>
		public virtual void AnimationEventString(string parameter)
		{
			if(this.settings.startSetting.isAnimationEventString)
			{
				GameObject player = this.Player;
				if(this.settings.startSetting.CheckStringParameter(new DataCall(this.gameObject, player), parameter) &&
					this.settings.startSetting.CanStart(this, player))
				{
					VariableHandler variables = new VariableHandler();
					variables.Set(AnimationMachineComponent.ParameterKey, parameter);
					this.StartMachine(player, variables, false, null);
				}
			}
		}

		/// <summary>
		/// UnityEvent with a game object parameter, used as the starting object.
		/// </summary>
		public virtual void UIGameObject(GameObject startingObject)
		{
			if(this.settings.startSetting.isUIGameObject &&
				this.settings.startSetting.CanStart(this, startingObject))
			{
				this.StartMachine(startingObject);
			}
		}

		#endregion
	}
}
