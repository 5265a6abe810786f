namespace VeldaRia.Makinom
{
	/// <summary>
	/// Chooses the input ID used for input keys: the global input ID of the control handler, or an
	/// input ID defined by a value.
	/// </summary>
	public class InputID : BaseData
	{
		[EditorHelp("Use Global Input ID", "Use the global input ID of the game's controls.\nIf disabled, a defined input ID is used.", "")]
		public bool useGlobalInputID = true;

		[EditorHelp("Input ID", "Define the input ID that will be used.\nThe minimum input ID is 0, the value will be used as an integer (i.e. only whole numbers).", "")]
		[EditorCondition("useGlobalInputID", false)]
		[EditorEndCondition]
		public FloatValue<GameObjectSelection> inputID = new FloatValue<GameObjectSelection>();

		public InputID()
		{
		}

		/// <summary>
		/// The input ID without machine or starting object.
		/// </summary>
		public virtual int GetInputID()
		{
			return this.GetInputID(null, null);
		}

		/// <summary>
		/// The input ID; a defined value is read with the machine object as user and the starting
		/// object as target. The value is used as an integer (truncated), at least 0.
		/// </summary>
		/// <param name="machineObject">The machine object.</param>
		/// <param name="startingObject">The starting object.</param>
		public virtual int GetInputID(object machineObject, object startingObject)
		{
			if(this.useGlobalInputID)
			{
				return Maki.Control.InputID;
			}
			int id = (int)this.inputID.GetValue(new DataCall(machineObject, startingObject, Maki.Control.InputID));
			return id < 0 ? 0 : id;
		}
	}
}
