using System;
using System.Reflection;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// A field or property of a class, found by name using reflection, and a value to set or check.
	/// </summary>
	public class SchematicFieldValue : BaseData
	{
		[EditorHelp("Field Name", "The name of the field or property.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		public string name = "";

		public SchematicParameterSetting value = new SchematicParameterSetting();

		public SchematicFieldValue()
		{

		}

		/// <summary>
		/// Sets the field or property to the value, converted to the field's type.
		/// </summary>
		/// <param name="instance">The class instance, null for a static field or property.</param>
		/// <param name="type">The class holding the field or property.</param>
		/// <param name="schematic">The schematic the value is taken from.</param>
		/// <returns>True if the field or property was found and set.</returns>
		public virtual bool SetValue(object instance, Type type, Schematic schematic)
		{
			BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
			try
			{
				FieldInfo field = type.GetField(name, flags);
				if(field != null)
				{
					field.SetValue(instance, value.GetValue(schematic, field.FieldType));
					return true;
				}
				PropertyInfo property = type.GetProperty(name, flags);
				if(property != null && property.CanWrite)
				{
					property.SetValue(instance, value.GetValue(schematic, property.PropertyType), null);
					return true;
				}
				Debug.LogWarning("Field not found (" + type.Name + "): " + name);
			}
			catch(Exception e)
			{
				Debug.LogWarning("Field change failed (" + type.Name + "): " + name + "\n" + e.Message);
			}
			return false;
		}

		/// <summary>
		/// Checks if the field or property equals the value, converted to the field's type.
		/// </summary>
		/// <param name="instance">The class instance, null for a static field or property.</param>
		/// <param name="type">The class holding the field or property.</param>
		/// <param name="schematic">The schematic the value is taken from.</param>
		/// <returns>True if the field or property was found and equals the value.</returns>
		public virtual bool Check(object instance, Type type, Schematic schematic)
		{
			BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
			try
			{
				FieldInfo field = type.GetField(name, flags);
				if(field != null)
				{
					return Equals(field.GetValue(instance), value.GetValue(schematic, field.FieldType));
				}
				PropertyInfo property = type.GetProperty(name, flags);
				if(property != null && property.CanRead)
				{
					return Equals(property.GetValue(instance, null), value.GetValue(schematic, property.PropertyType));
				}
				Debug.LogWarning("Field not found (" + type.Name + "): " + name);
			}
			catch(Exception e)
			{
				Debug.LogWarning("Field check failed (" + type.Name + "): " + name + "\n" + e.Message);
			}
			return false;
		}

		public override string ToString()
		{
			return name + " = " + value.ToString();
		}
	}
}
