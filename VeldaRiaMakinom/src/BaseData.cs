namespace VeldaRia.Makinom
{
	/// <summary>
	/// The base of all settings classes. GetData stores the public fields in a DataObject and
	/// SetData loads them back (numbers, bools, strings, enums, the engine's value types, asset
	/// references, nested settings and arrays of them); values the data doesn't hold keep their
	/// current values.
	/// A polymorphic field is kept with the name of its class and rebuilt from it. A field that a
	/// type name field selects (EditorInfo with settingBaseType and settingAutoSetup) is rebuilt by
	/// EditorAutoSetup after the type name was loaded.
	/// </summary>
	public abstract class BaseData : IBaseData
	{
		public BaseData()
		{

		}

		/// <summary>
		/// Stores the public fields in a new data object.
		/// </summary>
		public virtual DataObject GetData()
		{
			return DataSerializer.GetDataObject(this);
		}

		/// <summary>
		/// Loads the public fields from the data object. Null data changes nothing.
		/// </summary>
		public virtual void SetData(DataObject data)
		{
			DataSerializer.SetDataObject(this, data);
		}

		/// <summary>
		/// Called for a field that a type name field selects (EditorInfo with settingAutoSetup),
		/// when the type name was set or loaded: classes with such fields override this to replace
		/// the field's settings with an instance of the named type.
		/// </summary>
		/// <param name="fieldName">The name of the field that the type name selects.</param>
		public virtual void EditorAutoSetup(string fieldName)
		{

		}
	}
}
