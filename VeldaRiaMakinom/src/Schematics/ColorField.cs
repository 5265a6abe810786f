using System;
using System.Reflection;
using UnityEngine;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// A color field or property of a component, found by name using reflection.
	/// </summary>
	public class ColorField : BaseData
	{
		[EditorHelp("Component Name", "The name of the component that holds the color field or property.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		[EditorReflectionField(EditorReflectionFieldType.Class, typeof(Component))]
		public string className = "";

		[EditorHelp("Field Name", "The name of the color field or property.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		public string fieldName = "";

		public ColorField()
		{

		}

		/// <summary>
		/// Sets the color field or property of a component.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="color">The color.</param>
		/// <returns>True if the field or property was found and set.</returns>
		public bool SetColor(Component component, Color color)
		{
			if(component != null)
			{
				Type type = component.GetType();
				try
				{
					FieldInfo field = type.GetField(this.fieldName, BindingFlags.Public | BindingFlags.Instance);
					if(field != null && field.FieldType == typeof(Color))
					{
						field.SetValue(component, color);
						return true;
					}
					PropertyInfo property = type.GetProperty(this.fieldName, BindingFlags.Public | BindingFlags.Instance);
					if(property != null && property.CanWrite && property.PropertyType == typeof(Color))
					{
						property.SetValue(component, color, null);
						return true;
					}
					Debug.LogWarning("Color field not found (" + type.Name + "): " + this.fieldName);
				}
				catch(Exception e)
				{
					Debug.LogWarning("Color field change failed (" + type.Name + "): " + this.fieldName + "\n" + e.Message);
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the color field or property of a component, e.g. to fade from the current color.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="color">The color, unchanged if the field or property wasn't found.</param>
		/// <returns>True if the field or property was found.</returns>
		public bool GetColor(Component component, ref Color color)
		{
			if(component != null)
			{
				Type type = component.GetType();
				FieldInfo field = type.GetField(this.fieldName, BindingFlags.Public | BindingFlags.Instance);
				if(field != null && field.FieldType == typeof(Color))
				{
					color = (Color)field.GetValue(component);
					return true;
				}
				PropertyInfo property = type.GetProperty(this.fieldName, BindingFlags.Public | BindingFlags.Instance);
				if(property != null && property.CanRead && property.PropertyType == typeof(Color))
				{
					color = (Color)property.GetValue(component, null);
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			return this.className + "." + this.fieldName;
		}
	}
}
