using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// Calls a function of a class by name, using reflection.
	/// The function is called on a class instance (e.g. a component) or, for static functions, on
	/// the class found by its name.
	/// </summary>
	public class SchematicCallFunction : BaseData
	{
		[EditorHelp("Class Name", "The name of the class (e.g. a component) that holds the function.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		public string className = "";

		[EditorHelp("Function Name", "The name of the function that will be called.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		public string functionName = "";

		[EditorArray("Add Parameter", "Adds a parameter that will be passed to the function.\nThe parameters have to match the function's parameters in type and order.", "",
			"Remove", "Removes this parameter.", "", isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Parameter", "The type and value of the parameter.", "" })]
		public SchematicParameterSetting[] parameter = new SchematicParameterSetting[0];

		public SchematicCallFunction()
		{

		}

		/// <summary>
		/// Calls the function.
		/// </summary>
		/// <param name="instance">The class instance the function is called on, null for static functions.</param>
		/// <param name="schematic">The schematic the parameter values are taken from.</param>
		/// <param name="isStatic">True to call a static function of the class found by the class name.</param>
		public virtual void Call(object instance, Schematic schematic, bool isStatic)
		{
			object result;
			Invoke(instance, schematic, isStatic, out result);
		}

		/// <summary>
		/// Finds the function with the parameters' types and calls it.
		/// </summary>
		/// <param name="instance">The class instance the function is called on, null for static functions.</param>
		/// <param name="schematic">The schematic the parameter values are taken from.</param>
		/// <param name="isStatic">True to call a static function of the class found by the class name.</param>
		/// <param name="result">The function's return value, null for void functions.</param>
		/// <returns>True if the function was found and called.</returns>
		protected virtual bool Invoke(object instance, Schematic schematic, bool isStatic, out object result)
		{
			result = null;
			Type type = isStatic ? Maki.ReflectionHandler.GetType(className) : (instance != null ? instance.GetType() : null);
			if(type != null)
			{
				Type[] types = new Type[parameter.Length];
				object[] values = new object[parameter.Length];
				for(int i = 0; i < parameter.Length; i++)
				{
					types[i] = parameter[i].settings.GetParameterType();
					values[i] = parameter[i].settings.GetParameterValue(schematic);
				}

				object obj = isStatic ? null : instance;
				Type searchType = type;
				MethodInfo method = Maki.ReflectionHandler.GetMethod(functionName, types, ref obj, ref searchType);
				if(method != null)
				{
					try
					{
						result = method.Invoke(method.IsStatic ? null : obj, values);
						return true;
					}
					catch(Exception e)
					{
						Debug.LogWarning("Method call failed (" + className + "): " + functionName + "\n" + e.Message);
					}
				}
				else
				{
					Debug.LogWarning("Method not found (" + className + "): " + functionName);
				}
			}
			return false;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder(className).Append(".").Append(functionName).Append("(");
			for(int i = 0; i < parameter.Length; i++)
			{
				if(i > 0)
				{
					builder.Append(", ");
				}
				builder.Append(parameter[i].ToString());
			}
			return builder.Append(")").ToString();
		}
	}
}
