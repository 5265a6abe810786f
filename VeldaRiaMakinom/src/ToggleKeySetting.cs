namespace VeldaRia.Makinom
{
	/// <summary>
	/// An input key that toggles a state (e.g. opens and closes a HUD), and the state it starts
	/// with.
	/// </summary>
	public class ToggleKeySetting : BaseData
	{
		[EditorHelp("Use Toggle Key", "Use an input key to toggle the state.", "")]
		public bool useKey = false;

		[EditorHelp("Toggle Key", "Select the input key used to toggle the state.", "")]
		[EditorCondition("useKey", true)]
		public AssetSelection<InputKeyAsset> key = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Start State", "The state at the start.\nE.g. a HUD starts closed if disabled.", "")]
		[EditorEndCondition]
		public bool toggleStartState = true;

		public ToggleKeySetting()
		{
		}

		/// <summary>
		/// Toggles the state when the toggle key is pressed for the input ID.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <param name="inputID">The input ID.</param>
		public virtual void GetToggleState(ref bool state, int inputID)
		{
			if(this.useKey && InputKey.GetButton(this.key.StoredAsset, inputID))
			{
				state = !state;
			}
		}
	}
}
