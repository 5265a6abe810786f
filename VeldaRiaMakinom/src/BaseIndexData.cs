namespace VeldaRia.Makinom
{
	/// <summary>
	/// The base of settings that the project keeps in a list of named entries (e.g. camera
	/// positions, global machines, HUDs, UI layers); the name is shown in the editor's list.
	/// </summary>
	public abstract class BaseIndexData : BaseData
	{
		public BaseIndexData()
		{

		}

		/// <summary>
		/// Creates the settings with the given name.
		/// </summary>
		public BaseIndexData(string name)
		{
			EditorName = name;
		}

		/// <summary>
		/// The name of the settings in the editor's list.
		/// </summary>
		public abstract string EditorName
		{
			get;
			set;
		}
	}
}
