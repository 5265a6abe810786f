using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started by render events, e.g. when the game object becomes visible or invisible to
	/// the cameras. The player is the starting object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Render Machine")]
	public class RenderMachineComponent : BaseMachineComponent
	{
		[NonSerialized]
		public RenderMachineComponent.Settings settings = new RenderMachineComponent.Settings();

		/// <summary>
		/// The settings of the machine.
		/// </summary>
		public class Settings : BaseData
		{
			public RenderMachineStartSetting startSetting = new RenderMachineStartSetting();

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

		protected virtual void OnBecameInvisible()
		{
			if(this.settings.startSetting.isBecameInvisible)
			{
				this.RenderStart();
			}
		}

		protected virtual void OnBecameVisible()
		{
			if(this.settings.startSetting.isBecameVisible)
			{
				this.RenderStart();
			}
		}

		protected virtual void OnPreRender()
		{
			if(this.settings.startSetting.isPreRender)
			{
				this.RenderStart();
			}
		}

		protected virtual void OnPostRender()
		{
			if(this.settings.startSetting.isPostRender)
			{
				this.RenderStart();
			}
		}

		protected virtual void OnPreCull()
		{
			if(this.settings.startSetting.isPreCull)
			{
				this.RenderStart();
			}
		}

		protected virtual void OnWillRenderObject()
		{
			if(this.settings.startSetting.isWillRenderObject)
			{
				this.RenderStart();
			}
		}

		protected virtual void OnRenderObject()
		{
			if(this.settings.startSetting.isRenderObject)
			{
				this.RenderStart();
			}
		}

		/// <summary>
		/// Starts the machine with the player as starting object if it can start.
		/// </summary>
		protected virtual void RenderStart()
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
