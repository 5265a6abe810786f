namespace VeldaRia.Makinom
{
	/// <summary>
	/// The base of selectable settings types: the classes that a type name field selects
	/// (e.g. the float value types, operators and conditions).
	/// </summary>
	public abstract class BaseTypeData : BaseData
	{
		public BaseTypeData()
		{

		}

		/// <summary>
		/// True if the type name names this settings' class: its full name, or for generic classes
		/// the name of the generic type definition (as GetGenericTypeName gives it).
		/// </summary>
		public virtual bool IsType(string type)
		{
			return ReflectionTypeHandler.IsTypeName(GetType(), type);
		}

		/// <summary>
		/// The name this settings' class is stored with in a type name field.
		/// </summary>
		public virtual string GetGenericTypeName()
		{
			return ReflectionTypeHandler.GetGenericTypeName(GetType());
		}
	}
}
