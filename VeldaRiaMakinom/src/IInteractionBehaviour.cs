using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Something on a game object that a player can interact with. gameObject, transform and
	/// enabled are those of the component that implements it.
	/// </summary>
	public interface IInteractionBehaviour
	{
		GameObject gameObject { get; }
		Transform transform { get; }
		bool enabled { get; set; }

		/// <summary>
		/// The machine type the interaction is listed under; null for none.
		/// </summary>
		MachineTypeAsset MachineType { get; }

		/// <summary>
		/// Whether it takes part in interactions at all.
		/// </summary>
		bool IsInteract { get; }

		bool CanInteract( GameObject user );

		/// <summary>
		/// Returns true when the interaction has been started.
		/// </summary>
		bool Interact( GameObject user );

		bool CheckConditions( GameObject startingObject, bool isAutoCheck );
	}
}
