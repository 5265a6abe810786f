using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// Calls a function of a class by name, using reflection, and checks its return value.
	/// </summary>
	public class SchematicCheckMethod : SchematicCallFunction
	{
		[EditorTitleLabel("Check Value")]
		[EditorSeparator]
		public SchematicParameterSetting checkValue = new SchematicParameterSetting(new BoolSchematicParameterType(true));

		public SchematicCheckMethod()
		{

		}

		/// <summary>
		/// Calls the function and checks if it returned the check value.
		/// </summary>
		/// <param name="instance">The class instance the function is called on, null for static functions.</param>
		/// <param name="schematic">The schematic the parameter and check values are taken from.</param>
		/// <param name="isStatic">True to call a static function of the class found by the class name.</param>
		/// <returns>True if the function was called and returned a value equal to the check value.</returns>
		public virtual bool Check(object instance, Schematic schematic, bool isStatic)
		{
			object result;
			if(Invoke(instance, schematic, isStatic, out result) && result != null)
			{
				return result.Equals(checkValue.GetValue(schematic, result.GetType()));
			}
			return false;
		}

		public override string ToString()
		{
			return base.ToString() + " == " + checkValue.ToString();
		}
	}
}
