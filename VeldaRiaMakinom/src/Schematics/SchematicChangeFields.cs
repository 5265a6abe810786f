using System;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// Changes fields or properties of a class by name, using reflection.
	/// </summary>
	public class SchematicChangeFields : BaseData
	{
		[EditorHelp("Class Name", "The name of the class (e.g. a component) that holds the fields or properties.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		public string className = "";

		[EditorArray("Add Field", "Adds a field or property that will be changed.", "",
			"Remove", "Removes this field.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Field", "The name of the field or property and its new value.", "" })]
		public SchematicFieldValue[] field = new SchematicFieldValue[0];

		public SchematicChangeFields()
		{

		}

		/// <summary>
		/// Sets all fields or properties to their values.
		/// </summary>
		/// <param name="instance">The class instance, null for static fields or properties.</param>
		/// <param name="schematic">The schematic the values are taken from.</param>
		/// <param name="isStatic">True to change static fields or properties of the class found by the class name.</param>
		public virtual void Change(object instance, Schematic schematic, bool isStatic)
		{
			Type type = isStatic ? Maki.ReflectionHandler.GetType(className) : (instance != null ? instance.GetType() : null);
			if(type != null)
			{
				for(int i = 0; i < field.Length; i++)
				{
					field[i].SetValue(isStatic ? null : instance, type, schematic);
				}
			}
		}

		public override string ToString()
		{
			string text = className;
			for(int i = 0; i < field.Length; i++)
			{
				text += (i == 0 ? ": " : ", ") + field[i].ToString();
			}
			return text;
		}
	}
}
