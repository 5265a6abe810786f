/*
 * Wraps a schematic value as a typed parameter for reflection calls and message sending. Each of
 * the five concrete kinds (bool, int, float, string, Vector3) pairs the type reported by
 * GetParameterType with the value returned by GetParameterValue. A function whose signature
 * matches is found through that type, and the value is then passed to it as the argument. ToString
 * passes through to the stored value for display.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// The type and value of a parameter used by reflection calls and message sending.
	/// </summary>
	public abstract class BaseSchematicParameterType : BaseTypeData
	{
		/// <summary>
		/// The type of the parameter, used to find a matching function.
		/// </summary>
		/// <returns>The parameter's type.</returns>
		public abstract Type GetParameterType();

		/// <summary>
		/// Gets the parameter's value.
		/// </summary>
		/// <param name="schematic">The schematic the value is taken from.</param>
		/// <returns>The value.</returns>
		public abstract object GetParameterValue(Schematic schematic);
	}

	[EditorSettingInfo("Bool", "A bool value.")]
	public class BoolSchematicParameterType : BaseSchematicParameterType
	{
		public BoolValue<SchematicObjectSelection> value = new BoolValue<SchematicObjectSelection>();

		public BoolSchematicParameterType()
		{

		}

		/// <summary>
		/// Presets the stored bool, so a parameter can be built in code without going through the
		/// editor.
		/// </summary>
		public BoolSchematicParameterType(bool value)
		{
			this.value = new BoolValue<SchematicObjectSelection>(value);
		}

		/// <summary>
		/// Must agree with the runtime type of the object GetParameterValue returns, or the matched
		/// function would receive an argument of the wrong type.
		/// </summary>
		public override Type GetParameterType()
		{
			return typeof(bool);
		}

		public override object GetParameterValue(Schematic schematic)
		{
			return value.GetValue(schematic);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[EditorSettingInfo("Int", "An int value, the float value is rounded down.")]
	public class IntSchematicParameterType : BaseSchematicParameterType
	{
		/// <summary>
		/// The int is entered and stored as a float value and converted only when it is read.
		/// </summary>
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		public IntSchematicParameterType()
		{

		}

		public override Type GetParameterType()
		{
			return typeof(int);
		}

		public override object GetParameterValue(Schematic schematic)
		{
			// The (int) cast truncates toward zero: 3.9 gives 3 and -3.9 gives -3. The result is
			// boxed as an int, matching typeof(int).
			return (int)value.GetValue(schematic);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[EditorSettingInfo("Float", "A float value.")]
	public class FloatSchematicParameterType : BaseSchematicParameterType
	{
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		public FloatSchematicParameterType()
		{

		}

		public override Type GetParameterType()
		{
			return typeof(float);
		}

		public override object GetParameterValue(Schematic schematic)
		{
			return value.GetValue(schematic);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[EditorSettingInfo("String", "A string value.")]
	public class StringSchematicParameterType : BaseSchematicParameterType
	{
		public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();

		public StringSchematicParameterType()
		{

		}

		public override Type GetParameterType()
		{
			return typeof(string);
		}

		public override object GetParameterValue(Schematic schematic)
		{
			return value.GetValue(schematic);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[EditorSettingInfo("Vector3", "A Vector3 value.")]
	public class Vector3SchematicParameterType : BaseSchematicParameterType
	{
		public Vector3Value<SchematicObjectSelection> value = new Vector3Value<SchematicObjectSelection>();

		public Vector3SchematicParameterType()
		{

		}

		public override Type GetParameterType()
		{
			// UnityEngine.Vector3, from the using directive, so only functions taking that struct
			// will match.
			return typeof(Vector3);
		}

		public override object GetParameterValue(Schematic schematic)
		{
			return value.GetValue(schematic);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
