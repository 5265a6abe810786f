using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine started by tags, e.g. by the 'Start Tagged Machine' node or a HUD click action:
	/// it starts when the given tags match its start tags and it can start.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Tagged Machine")]
	public class TaggedMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// The enabled tagged machines.
		/// </summary>
		protected static List<TaggedMachineComponent> available = new List<TaggedMachineComponent>();

		[NonSerialized]
		public TaggedMachineComponent.Settings settings = new TaggedMachineComponent.Settings();

		/// <summary>
		/// The settings of the tagged machine.
		/// </summary>
		public class Settings : BaseData
		{
			public TaggedMachineStartSetting startSetting = new TaggedMachineStartSetting();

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

		/// <summary>
		/// The enabled tagged machines of all loaded scenes.
		/// </summary>
		public static List<TaggedMachineComponent> Available
		{
			get { return TaggedMachineComponent.available; }
		}

		#endregion


		#region Unity Messages

		protected override void OnEnable()
		{
			base.OnEnable();
			if(!TaggedMachineComponent.available.Contains(this))
			{
				TaggedMachineComponent.available.Add(this);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			TaggedMachineComponent.available.Remove(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			TaggedMachineComponent.available.Remove(this);
		}

		#endregion


		#region Start

		/// <summary>
		/// Starts the machine if the tags match its start tags and it can start.
		/// </summary>
		/// <param name="startingObject">The starting object.</param>
		/// <param name="tags">The tags.</param>
		/// <param name="needed">If all or one of the tags must match.</param>
		/// <param name="variables">The local variables used by the machine, or null.</param>
		/// <param name="notify">Called when the machine ended, or null.</param>
		/// <returns>True if the machine started.</returns>
		public virtual bool StartTag(GameObject startingObject, string[] tags, Needed needed, VariableHandler variables, MachineEnded notify)
		{
			if(this.settings.startSetting.CheckTags(tags, needed) &&
				this.settings.startSetting.CanStart(this, startingObject))
			{
				return this.StartMachine(startingObject, variables, true, notify);
			}
			return false;
		}

		#endregion
	}
}
