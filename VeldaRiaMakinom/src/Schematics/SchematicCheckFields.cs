using System;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// Checks fields or properties of a class by name, using reflection.
	/// </summary>
	public class SchematicCheckFields : BaseData
	{
		[EditorHelp("Class Name", "The name of the class (e.g. a component) that holds the fields or properties.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		public string className = "";

		[EditorArray("Add Field", "Adds a field or property that will be checked.", "",
			"Remove", "Removes this field.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Field", "The name of the field or property and the value it's checked for.", "" })]
		public SchematicFieldValue[] field = new SchematicFieldValue[0];

		public SchematicCheckFields()
		{

		}

		/// <summary>
		/// Checks all fields or properties.
		/// </summary>
		/// <param name="instance">The class instance, null for static fields or properties.</param>
		/// <param name="schematic">The schematic the values are taken from.</param>
		/// <param name="isStatic">True to check static fields or properties of the class found by the class name.</param>
		/// <returns>True if the class was found and every field or property equals its value.</returns>
		public virtual bool Check(object instance, Schematic schematic, bool isStatic)
		{
			Type type = isStatic ? Maki.ReflectionHandler.GetType(className) : (instance != null ? instance.GetType() : null);
			if(type == null)
			{
				return false;
			}
			for(int i = 0; i < field.Length; i++)
			{
				if(!field[i].Check(isStatic ? null : instance, type, schematic))
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			string text = className;
			for(int i = 0; i < field.Length; i++)
			{
				text += (i == 0 ? ": " : ", ") + field[i].name + " == " + field[i].value.ToString();
			}
			return text;
		}
	}
}
