/*
 * Starts the component's machine from Unity's collision messages: each 3D, 2D, particle and
 * character controller message passes this component and the event data to a matching check on the
 * start setting, and on true calls StartMachine with the other game object. The start setting
 * lives in settings and reaches the base class through StartSetting and ComponentSettings.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started by collisions with its game object (3D, 2D, particles, character controller
	/// hits). The colliding game object is the starting object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Collision Machine")]
	public class CollisionMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// Marked NonSerialized, so Unity's own serializer skips this field.
		/// </summary>
		[NonSerialized]
		public CollisionMachineComponent.Settings settings = new CollisionMachineComponent.Settings();

		/// <summary>
		/// The settings of the machine.
		/// </summary>
		public class Settings : BaseData
		{
			public CollisionMachineStartSetting startSetting = new CollisionMachineStartSetting();

			public Settings()
			{
			}
		}


		#region Start Settings

		/// <summary>
		/// Returns the same instance held in settings, so changes to settings.startSetting reach
		/// the base class.
		/// </summary>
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

		/// <summary>
		/// Enter, stay and exit each call their own check. Unity sends stay messages on each
		/// physics step while the objects touch, so a passing stay check can ask to start the
		/// machine many times.
		/// </summary>
		protected virtual void OnCollisionEnter(Collision collision)
		{
			if(this.settings.startSetting.CheckCollisionEnter(this, collision))
			{
				this.StartMachine(collision.gameObject);
			}
		}

		protected virtual void OnCollisionStay(Collision collision)
		{
			if(this.settings.startSetting.CheckCollisionStay(this, collision))
			{
				this.StartMachine(collision.gameObject);
			}
		}

		protected virtual void OnCollisionExit(Collision collision)
		{
			if(this.settings.startSetting.CheckCollisionExit(this, collision))
			{
				this.StartMachine(collision.gameObject);
			}
		}

		protected virtual void OnCollisionEnter2D(Collision2D collision)
		{
			if(this.settings.startSetting.CheckCollisionEnter2D(this, collision))
			{
				this.StartMachine(collision.gameObject);
			}
		}

		protected virtual void OnCollisionStay2D(Collision2D collision)
		{
			if(this.settings.startSetting.CheckCollisionStay2D(this, collision))
			{
				this.StartMachine(collision.gameObject);
			}
		}

		protected virtual void OnCollisionExit2D(Collision2D collision)
		{
			if(this.settings.startSetting.CheckCollisionExit2D(this, collision))
			{
				this.StartMachine(collision.gameObject);
			}
		}

		/// <summary>
		/// Unity passes the other game object directly here, not a collision.
		/// </summary>
		protected virtual void OnParticleCollision(GameObject other)
		{
			if(this.settings.startSetting.CheckParticleCollision(this, other))
			{
				this.StartMachine(other);
			}
		}

		/// <summary>
		/// hit.gameObject is the object whose collider the character controller ran into.
		/// </summary>
		protected virtual void OnControllerColliderHit(ControllerColliderHit hit)
		{
			if(this.settings.startSetting.CheckControllerColliderHit(this, hit))
			{
				this.StartMachine(hit.gameObject);
			}
		}

		#endregion
	}
}
