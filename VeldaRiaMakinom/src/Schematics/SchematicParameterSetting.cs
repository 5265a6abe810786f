using System;
using System.Globalization;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// A parameter value used by reflection calls and message sending: the selected parameter type
	/// as a type name plus its settings instance, kept in step like the other setting wrappers.
	/// </summary>
	public class SchematicParameterSetting : BaseData
	{
		[EditorHelp("Parameter Type", "Select the type of the parameter.", "")]
		[EditorInfo(settingBaseType = typeof(BaseSchematicParameterType), settingAutoSetup = "settings")]
		public string type = typeof(StringSchematicParameterType).ToString();

		public BaseSchematicParameterType settings = new StringSchematicParameterType();

		public SchematicParameterSetting()
		{

		}

		public SchematicParameterSetting(BaseSchematicParameterType settings)
		{
			this.settings = settings;
			type = this.settings.GetType().ToString();
		}

		/// <summary>
		/// Creates a parameter setting from data stored by an older version.
		/// </summary>
		/// <param name="data">The stored parameter data.</param>
		/// <returns>The parameter setting.</returns>
		public static SchematicParameterSetting UpgradeData(DataObject data)
		{
			SchematicParameterSetting setting = new SchematicParameterSetting();
			if(data != null)
			{
				setting.SetData(data);
				setting.EditorAutoSetup("settings");
			}
			return setting;
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// Rebuilds only when the type name does not match; the backup carries shared field
				// values over, and an unknown name falls back to a string parameter.
				if(!settings.IsType(type))
				{
					DataObject backup = settings.GetData();
					object item = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseSchematicParameterType));
					if(item is BaseSchematicParameterType)
					{
						settings = item as BaseSchematicParameterType;
						settings.SetData(backup);
					}
					else
					{
						settings = new StringSchematicParameterType();
						settings.SetData(backup);
						type = settings.GetType().ToString();
					}
				}
			}
		}

		/// <summary>
		/// Gets the parameter's value converted to a type, e.g. a float parameter for an int field.
		/// </summary>
		/// <param name="schematic">The schematic the value is taken from.</param>
		/// <param name="targetType">The type the value is converted to.</param>
		/// <returns>The converted value, or the value itself if it can't be converted.</returns>
		public virtual object GetValue(Schematic schematic, Type targetType)
		{
			return ConvertValue(settings.GetParameterValue(schematic), targetType);
		}

		/// <summary>
		/// Converts a value to a type: values of the type are returned as they are, enums are parsed
		/// from names or numbers, other convertible values (numbers, bools, strings) are changed
		/// with the invariant culture.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">The type the value is converted to.</param>
		/// <returns>The converted value, or the value itself if it can't be converted.</returns>
		public static object ConvertValue(object value, Type targetType)
		{
			if(value == null || targetType == null || targetType.IsInstanceOfType(value))
			{
				return value;
			}
			try
			{
				if(targetType.IsEnum)
				{
					if(value is string)
					{
						return Enum.Parse(targetType, (string)value, true);
					}
					return Enum.ToObject(targetType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
				}
				if(value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
				{
					return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
				}
			}
			catch(Exception)
			{
				// Left as it is, the caller's reflection call reports the mismatch.
			}
			return value;
		}

		public override string ToString()
		{
			return settings.ToString();
		}
	}
}
