using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A machine the player interacts with: by the interaction key (through an interaction
	/// controller, the selected object or the cursor), a key press, a drop from the UI or the
	/// mouse. The player is the starting object.
	/// </summary>
	[AddComponentMenu("Makinom/Machines/Interaction Machine")]
	public class InteractionMachineComponent : BaseMachineComponent, IInteractionBehaviour, IDropInteraction
	{
		[NonSerialized]
		public InteractionMachineComponent.Settings settings = new InteractionMachineComponent.Settings();

		/// <summary>
		/// The settings of the interaction machine.
		/// </summary>
		public class Settings : BaseData
		{
			public InteractionMachineStartSetting startSetting = new InteractionMachineStartSetting();

			public Settings()
			{
			}
		}

		/// <summary>
		/// The colliders currently in the machine object's trigger.
		/// </summary>
		protected List<Component> inTrigger = new List<Component>();

		/// <summary>
		/// The colliders currently colliding with the machine object.
		/// </summary>
		protected List<Component> colliding = new List<Component>();

		protected bool started = false;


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


		#region Interaction

		/// <summary>
		/// The machine type of the machine.
		/// </summary>
		public virtual MachineTypeAsset MachineType
		{
			get { return this.assetSetting.machineType.StoredAsset; }
		}

		/// <summary>
		/// True if the machine is started by interacting ('Interact' start type).
		/// </summary>
		public virtual bool IsInteract
		{
			get { return this.settings.startSetting.isInteract; }
		}

		/// <summary>
		/// Checks if the user can start the machine by interacting: the machine isn't running
		/// (unless 'Multi'), it can start and the user is within the interaction distance.
		/// </summary>
		public virtual bool CanInteract(GameObject user)
		{
			return this.settings.startSetting.isInteract &&
				(MachineExecutionType.Multi == this.assetSetting.executionType || !this.IsRunning) &&
				this.settings.startSetting.CanStart(this, user) &&
				this.settings.startSetting.CheckInteractionDistance(this.gameObject, user);
		}

		/// <summary>
		/// Starts the machine with the user as starting object, if the user can interact.
		/// </summary>
		/// <returns>True if the machine started.</returns>
		public virtual bool Interact(GameObject user)
		{
			return this.CanInteract(user) && this.StartMachine(user);
		}

		/// <summary>
		/// Something from the UI was dropped on the machine object.
		/// </summary>
		/// <returns>True if the drop started the machine.</returns>
		public virtual bool DropInteract(DragInfo drag)
		{
			if(this.settings.startSetting.CheckDrop(this, this.gameObject, drag))
			{
				return this.StartMachine(this.Player);
			}
			return false;
		}

		/// <summary>
		/// Registers the machine with the interactions of the game.
		/// </summary>
		protected virtual void Register()
		{
			if(Maki.Initialized)
			{
				Maki.Game.Interactions.Add(this);
			}
		}

		protected virtual void Unregister()
		{
			if(Maki.Initialized)
			{
				Maki.Game.Interactions.Remove(this);
			}
		}

		#endregion


		#region Unity Messages

		protected override void Start()
		{
			base.Start();
			this.started = true;
			this.Register();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(this.started)
			{
				this.Register();
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			this.Unregister();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.Unregister();
		}

		/// <summary>
		/// 'Key Press': starts when the input key is pressed while the machine can start.
		/// </summary>
		protected virtual void Update()
		{
			if(this.settings.startSetting.isKeyPress)
			{
				GameObject player = this.Player;
				if(player != null)
				{
					int inputID = this.assetSetting.inputID.GetInputID(this.gameObject, player);
					if(this.settings.startSetting.CheckKeyPress(this, this.gameObject, inputID,
						this.IsPlayerIn(this.inTrigger), this.IsPlayerIn(this.colliding)))
					{
						this.StartMachine(player);
					}
				}
			}
		}

		protected virtual void OnMouseDown()
		{
			if(this.settings.startSetting.CheckMouseDown(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		protected virtual void OnMouseDrag()
		{
			if(this.settings.startSetting.CheckMouseDrag(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		protected virtual void OnMouseUp()
		{
			if(this.settings.startSetting.CheckMouseUp(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		protected virtual void OnMouseUpAsButton()
		{
			if(this.settings.startSetting.CheckMouseUpAsButton(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		protected virtual void OnMouseEnter()
		{
			if(this.settings.startSetting.CheckMouseEnter(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		protected virtual void OnMouseOver()
		{
			if(this.settings.startSetting.CheckMouseOver(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		protected virtual void OnMouseExit()
		{
			if(this.settings.startSetting.CheckMouseExit(this, this.gameObject))
			{
				this.StartMachine(this.Player);
			}
		}

		#endregion


		#region In Trigger/Colliding

		protected virtual void OnTriggerEnter(Collider other)
		{
			this.AddContact(this.inTrigger, other);
		}

		protected virtual void OnTriggerExit(Collider other)
		{
			this.inTrigger.Remove(other);
		}

		protected virtual void OnTriggerEnter2D(Collider2D other)
		{
			this.AddContact(this.inTrigger, other);
		}

		protected virtual void OnTriggerExit2D(Collider2D other)
		{
			this.inTrigger.Remove(other);
		}

		protected virtual void OnCollisionEnter(Collision collision)
		{
			this.AddContact(this.colliding, collision.collider);
		}

		protected virtual void OnCollisionExit(Collision collision)
		{
			this.colliding.Remove(collision.collider);
		}

		protected virtual void OnCollisionEnter2D(Collision2D collision)
		{
			this.AddContact(this.colliding, collision.collider);
		}

		protected virtual void OnCollisionExit2D(Collision2D collision)
		{
			this.colliding.Remove(collision.collider);
		}

		protected virtual void AddContact(List<Component> list, Component collider)
		{
			if(collider != null && !list.Contains(collider))
			{
				list.Add(collider);
			}
		}

		/// <summary>
		/// Checks if one of the colliders belongs to the player. With 'Start By Root' the collider
		/// must be on the player's own (root) game object, otherwise on the player or its children.
		/// </summary>
		protected virtual bool IsPlayerIn(List<Component> list)
		{
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] == null)
				{
					list.RemoveAt(i--);
				}
				else
				{
					Transform other = list[i].transform;
					if(this.settings.startSetting.startByRoot ?
						(other == other.root && Maki.Game.Player.IsPlayer(other.gameObject)) :
						(Maki.Game.Player.IsPlayer(other.gameObject) || Maki.Game.Player.IsPlayer(other.root.gameObject)))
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
