namespace VeldaRia.Makinom
{
	/// <summary>
	/// Settings that can be stored in and loaded from a DataObject.
	/// </summary>
	public interface IBaseData
	{
		/// <summary>
		/// Stores the settings in a new data object.
		/// </summary>
		DataObject GetData();

		/// <summary>
		/// Loads the settings from the data object; values it doesn't hold keep their current
		/// values.
		/// </summary>
		void SetData(DataObject data);
	}
}
