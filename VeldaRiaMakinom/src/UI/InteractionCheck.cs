using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Selects interactions by their machine type, e.g. the interactions an 'Interaction' HUD or a
	/// navigation bar displays.
	/// </summary>
	public class InteractionCheck : BaseData
	{
		[EditorHelp("Any Machine Type", "Interactions of any machine type (and without machine type) are used.")]
		public bool anyType = true;

		[EditorArray("Add Machine Type", "Adds a machine type that will be used.", "", "Remove", "Removes this machine type.", "", isHorizontal = true)]
		[EditorCondition("anyType", false)]
		[EditorEndCondition]
		public AssetSelection<MachineTypeAsset>[] machineType = new AssetSelection<MachineTypeAsset>[0];

		public InteractionCheck()
		{
		}

		/// <summary>
		/// Checks if the interaction's machine type is used.
		/// </summary>
		public virtual bool IsType(IInteractionBehaviour interaction)
		{
			if(interaction == null)
			{
				return false;
			}
			if(this.anyType)
			{
				return true;
			}
			for(int i = 0; i < this.machineType.Length; i++)
			{
				if(this.machineType[i] != null && this.machineType[i].Is(interaction.MachineType))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets all registered interactions of the used machine types.
		/// </summary>
		public virtual List<IInteractionBehaviour> GetAll()
		{
			List<IInteractionBehaviour> list = Maki.Game.Interactions.GetAll();
			for(int i = 0; i < list.Count; i++)
			{
				if(!this.IsType(list[i]))
				{
					list.RemoveAt(i--);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the first available interaction of the used machine types from the source.
		/// </summary>
		public virtual IInteractionBehaviour GetFirst(InteractionSource source)
		{
			if(InteractionSource.InteractionControl == source)
			{
				return this.GetFirstFromControl();
			}
			else if(InteractionSource.Cursor == source)
			{
				return this.GetFirstFromCursor();
			}
			else if(InteractionSource.InteractionControlFirst == source)
			{
				IInteractionBehaviour interaction = this.GetFirstFromControl();
				return interaction != null ? interaction : this.GetFirstFromCursor();
			}
			else if(InteractionSource.CursorFirst == source)
			{
				IInteractionBehaviour interaction = this.GetFirstFromCursor();
				return interaction != null ? interaction : this.GetFirstFromControl();
			}
			return null;
		}

		/// <summary>
		/// The first available interaction of the player's interaction control (interaction
		/// controllers and/or selected object).
		/// </summary>
		protected virtual IInteractionBehaviour GetFirstFromControl()
		{
			if(this.anyType)
			{
				return Maki.Game.Interactions.GetFirstAvailable(null);
			}
			for(int i = 0; i < this.machineType.Length; i++)
			{
				if(this.machineType[i] != null)
				{
					IInteractionBehaviour interaction = Maki.Game.Interactions.GetFirstAvailable(this.machineType[i].StoredAsset);
					if(interaction != null)
					{
						return interaction;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The first interaction below the cursor the player can interact with.
		/// </summary>
		protected virtual IInteractionBehaviour GetFirstFromCursor()
		{
			GameObject player = Maki.Game.Player.GameObject;
			List<IInteractionBehaviour> list = Maki.Game.Interactions.CursorInteractions;
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] != null && list[i].enabled && this.IsType(list[i]) && list[i].CanInteract(player))
				{
					return list[i];
				}
			}
			return null;
		}
	}
}
