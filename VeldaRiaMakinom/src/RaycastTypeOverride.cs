using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A raycast type override: uses the default raycast type of the game settings or a defined one.
	/// </summary>
	[Serializable]
	public class RaycastTypeOverride : BaseData
	{
		[EditorHelp("Own Raycast Type", "Use a defined raycast type.\nIf disabled, the default raycast type defined in 'Game > Game Settings' will be used.", "")]
		public bool ownType = false;

		[EditorHelp("Raycast Type", "Select the raycast type that will be used:\n" +
			"- Only 3D: Only 3D physics (colliders) are used.\n" +
			"- Only 2D: Only 2D physics (2D colliders) are used.\n" +
			"- First 3D: 3D physics are used first, 2D physics if nothing was hit.\n" +
			"- First 2D: 2D physics are used first, 3D physics if nothing was hit.", "")]
		[EditorCondition("ownType", true)]
		[EditorEndCondition]
		public RaycastType type = RaycastType.Only3D;

		public RaycastTypeOverride()
		{

		}

		/// <summary>
		/// A null override, or one without an own type, uses the game settings' raycast type.
		/// </summary>
		public static implicit operator RaycastType(RaycastTypeOverride raycastType)
		{
			if(raycastType == null || !raycastType.ownType)
			{
				return Maki.GameSettings.raycastType;
			}
			return raycastType.type;
		}

		public override string ToString()
		{
			return this.ownType ? this.type.ToString() : "Default";
		}
	}
}
