using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Collects the interactions (e.g. interaction machines) whose game objects are in its trigger
	/// and starts the nearest available one when the player presses the interaction key. Placed on
	/// (a child of) the player, registered through the interaction handler.
	/// </summary>
	[AddComponentMenu("Makinom/Interaction Controller")]
	public class InteractionController : MonoBehaviour, ISerializationCallbackReceiver
	{
		[NonSerialized]
		public InteractionController.Settings settings = new InteractionController.Settings();

		/// <summary>
		/// The settings of the interaction controller.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Priority", "The priority of this interaction controller.\nControllers are sorted descending by their priority, i.e. the controller with the highest priority is used first.")]
			public int priority = 0;

			[EditorHelp("Limit Machine Types", "Only interactions of the selected machine types can be used by this controller.")]
			[EditorSeparator]
			public bool limitMachineTypes = false;

			[EditorArray("Add Machine Type", "Adds a machine type that can be used by this controller.", "", "Remove", "Removes this machine type.", "", isHorizontal = true)]
			[EditorCondition("limitMachineTypes", true)]
			[EditorEndCondition]
			public AssetSelection<MachineTypeAsset>[] machineType = new AssetSelection<MachineTypeAsset>[0];

			public Settings()
			{
			}

			/// <summary>
			/// Checks if an interaction of the machine type can be used.
			/// </summary>
			public bool IsValid(MachineTypeAsset type)
			{
				if(this.limitMachineTypes)
				{
					for(int i = 0; i < this.machineType.Length; i++)
					{
						if(this.machineType[i] != null && this.machineType[i].Is(type))
						{
							return true;
						}
					}
					return false;
				}
				return true;
			}
		}

		// Serialized settings for ISerializationCallbackReceiver
		[SerializeField, HideInInspector]
		private ComponentDataFile serialize_setting;

		/// <summary>
		/// The game object this controller is registered for (e.g. the player).
		/// </summary>
		protected GameObject registeredFor = null;

		/// <summary>
		/// The interactions in the controller's trigger.
		/// </summary>
		protected List<IInteractionBehaviour> interactions = new List<IInteractionBehaviour>();


		#region Serialization

		public virtual void OnBeforeSerialize()
		{
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				this.serialize_setting = null;
			}
		}

		#endregion


		#region User

		/// <summary>
		/// Registers the controller for a game object, which is the user of its interactions.
		/// </summary>
		public virtual void RegisteredFor(GameObject gameObject)
		{
			this.registeredFor = gameObject;
		}

		/// <summary>
		/// The user of the interactions: the registered game object, else the controller's root.
		/// </summary>
		public virtual GameObject User
		{
			get { return this.registeredFor != null ? this.registeredFor : this.transform.root.gameObject; }
		}

		#endregion


		#region Trigger

		protected virtual void OnTriggerEnter(Collider other)
		{
			this.AddFrom(other.gameObject);
		}

		protected virtual void OnTriggerExit(Collider other)
		{
			this.RemoveFrom(other.gameObject);
		}

		protected virtual void OnTriggerEnter2D(Collider2D other)
		{
			this.AddFrom(other.gameObject);
		}

		protected virtual void OnTriggerExit2D(Collider2D other)
		{
			this.RemoveFrom(other.gameObject);
		}

		/// <summary>
		/// Adds the interactions of a game object that entered the trigger.
		/// </summary>
		protected virtual void AddFrom(GameObject gameObject)
		{
			if(gameObject != null)
			{
				List<IInteractionBehaviour> list = InteractionHandler.GetFromObject(gameObject);
				for(int i = 0; i < list.Count; i++)
				{
					if(!this.interactions.Contains(list[i]) &&
						this.settings.IsValid(list[i].MachineType))
					{
						this.interactions.Add(list[i]);
					}
				}
			}
		}

		/// <summary>
		/// Removes the interactions of a game object that left the trigger.
		/// </summary>
		protected virtual void RemoveFrom(GameObject gameObject)
		{
			for(int i = 0; i < this.interactions.Count; i++)
			{
				if(this.interactions[i] == null ||
					this.interactions[i].gameObject == null ||
					this.interactions[i].gameObject == gameObject)
				{
					this.interactions.RemoveAt(i--);
				}
			}
		}

		/// <summary>
		/// Removes an interaction (e.g. a disabled interaction machine).
		/// </summary>
		public virtual void Remove(IInteractionBehaviour interaction)
		{
			this.interactions.Remove(interaction);
		}

		#endregion


		#region Interaction

		/// <summary>
		/// Sorts the interactions by their distance to the user, nearest first; removes destroyed
		/// ones.
		/// </summary>
		protected virtual void SortByDistance()
		{
			for(int i = 0; i < this.interactions.Count; i++)
			{
				if(this.interactions[i] == null || this.interactions[i].gameObject == null)
				{
					this.interactions.RemoveAt(i--);
				}
			}
			if(this.interactions.Count > 1)
			{
				Vector3 position = this.User.transform.position;
				this.interactions.Sort(delegate(IInteractionBehaviour x, IInteractionBehaviour y)
				{
					return Vector3.Distance(position, x.transform.position).CompareTo(
						Vector3.Distance(position, y.transform.position));
				});
			}
		}

		/// <summary>
		/// Checks if an interaction of the machine type (null for any) is available.
		/// </summary>
		public virtual bool InteractionAvailable(MachineTypeAsset machineType)
		{
			this.SortByDistance();
			return InteractionHandler.InteractionAvailable(machineType, this.User, this.interactions, null);
		}

		/// <summary>
		/// Gets the nearest available interaction of the machine type (null for any).
		/// </summary>
		public virtual IInteractionBehaviour GetFirstAvailable(MachineTypeAsset machineType)
		{
			this.SortByDistance();
			return InteractionHandler.GetFirstAvailable(machineType, this.User, this.interactions, null);
		}

		/// <summary>
		/// Starts the nearest available interaction, trying the next ones when it doesn't start.
		/// </summary>
		/// <returns>True if an interaction started.</returns>
		public virtual bool Interact()
		{
			if(Maki.Control.CanInteract)
			{
				GameObject user = this.User;
				this.SortByDistance();
				IInteractionBehaviour[] list = this.interactions.ToArray();
				for(int i = 0; i < list.Length; i++)
				{
					if(list[i] != null && list[i].enabled && list[i].CanInteract(user) &&
						Maki.GameControls.interaction.lineOfSight.Check(user, list[i].gameObject) &&
						list[i].Interact(user))
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion
	}
}
