using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Stores the public fields of settings in data objects and loads them back, and collects and
	/// sets the texts of the language export.
	/// </summary>
	public static class DataSerializer
	{
		/// <summary>
		/// The stored fields of a class and what their attributes say about them.
		/// </summary>
		private class FieldSetting
		{
			public FieldInfo field;

			/// <summary>
			/// The field holds settings (or an array or list of them).
			/// </summary>
			public bool isData;

			/// <summary>
			/// The element type of an array or list field, else null.
			/// </summary>
			public Type elementType;

			/// <summary>
			/// A type name field (EditorInfo settingAutoSetup) selects this field's class.
			/// </summary>
			public bool isAutoSetup;

			public EditorAutoInitAttribute autoInit;

			/// <summary>
			/// The field's own conditions (alternatives); an auto-init field is only created where
			/// one of them holds.
			/// </summary>
			public EditorConditionAttribute[] conditions;

			/// <summary>
			/// The text is part of the language export (EditorLanguageExport).
			/// </summary>
			public bool isLanguageExport;

			public string label;
		}

		private static Dictionary<Type, FieldSetting[]> fieldSettings = new Dictionary<Type, FieldSetting[]>();


		/*
		============================================================================
		Fields
		============================================================================
		*/
		private static FieldSetting[] GetFields(Type type)
		{
			FieldSetting[] settings;
			lock(fieldSettings)
			{
				if(fieldSettings.TryGetValue(type, out settings))
				{
					return settings;
				}
			}

			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			List<FieldSetting> list = new List<FieldSetting>();
			HashSet<string> autoSetup = new HashSet<string>();
			for(int i = 0; i < fields.Length; i++)
			{
				EditorInfoAttribute info = fields[i].GetCustomAttribute<EditorInfoAttribute>(true);
				if(info != null && !string.IsNullOrEmpty(info.settingAutoSetup))
				{
					autoSetup.Add(info.settingAutoSetup);
				}
			}
			for(int i = 0; i < fields.Length; i++)
			{
				FieldInfo field = fields[i];
				if(field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
				{
					continue;
				}
				FieldSetting setting = new FieldSetting();
				setting.field = field;
				setting.elementType = DataSerializer.GetElementType(field.FieldType);
				setting.isData = typeof(IBaseData).IsAssignableFrom(setting.elementType != null ? setting.elementType : field.FieldType);
				if(!setting.isData && !DataSerializer.IsStored(setting.elementType != null ? setting.elementType : field.FieldType))
				{
					continue;
				}
				setting.isAutoSetup = autoSetup.Contains(field.Name);
				setting.autoInit = field.GetCustomAttribute<EditorAutoInitAttribute>(true);
				setting.conditions = (EditorConditionAttribute[])field.GetCustomAttributes(typeof(EditorConditionAttribute), true);
				EditorLanguageExportAttribute export = field.GetCustomAttribute<EditorLanguageExportAttribute>(true);
				setting.isLanguageExport = export != null;
				setting.label = export != null && !string.IsNullOrEmpty(export.name) ? export.name : field.Name;
				list.Add(setting);
			}
			settings = list.ToArray();
			lock(fieldSettings)
			{
				fieldSettings[type] = settings;
			}
			return settings;
		}

		/// <summary>
		/// The element type of an array or list type, else null.
		/// </summary>
		private static Type GetElementType(Type type)
		{
			if(type.IsArray && type.GetArrayRank() == 1)
			{
				return type.GetElementType();
			}
			else if(type.IsGenericType && typeof(List<>) == type.GetGenericTypeDefinition())
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		/// <summary>
		/// True for the types a data object stores as plain values.
		/// </summary>
		private static bool IsStored(Type type)
		{
			return type.IsPrimitive && (typeof(bool) == type || typeof(int) == type || typeof(long) == type ||
					typeof(float) == type || typeof(double) == type) ||
				typeof(string) == type || type.IsEnum ||
				typeof(Vector2) == type || typeof(Vector3) == type || typeof(Vector4) == type ||
				typeof(Quaternion) == type || typeof(Color) == type || typeof(Rect) == type ||
				typeof(LayerMask) == type || typeof(AnimationCurve) == type ||
				typeof(UnityEngine.Object).IsAssignableFrom(type);
		}


		/*
		============================================================================
		Get and set data
		============================================================================
		*/
		/// <summary>
		/// Stores the public fields of the settings in a new data object.
		/// </summary>
		public static DataObject GetDataObject(object settings)
		{
			DataObject data = new DataObject();
			if(settings != null)
			{
				FieldSetting[] fields = DataSerializer.GetFields(settings.GetType());
				for(int i = 0; i < fields.Length; i++)
				{
					object value = fields[i].field.GetValue(settings);
					if(value != null)
					{
						data.SetStored(fields[i].field.Name, DataSerializer.ToData(fields[i], value));
					}
				}
			}
			return data;
		}

		private static object ToData(FieldSetting setting, object value)
		{
			if(setting.isData)
			{
				if(setting.elementType != null)
				{
					IList list = (IList)value;
					DataObject[] files = new DataObject[list.Count];
					for(int i = 0; i < files.Length; i++)
					{
						files[i] = DataSerializer.ToFile(list[i], setting.elementType);
					}
					return files;
				}
				return DataSerializer.ToFile(value, setting.field.FieldType);
			}
			else if(value is AnimationCurve)
			{
				return DataSerializer.ToFile((AnimationCurve)value);
			}
			else if(typeof(AnimationCurve) == setting.elementType)
			{
				IList list = (IList)value;
				DataObject[] files = new DataObject[list.Count];
				for(int i = 0; i < files.Length; i++)
				{
					files[i] = DataSerializer.ToFile(list[i] as AnimationCurve);
				}
				return files;
			}
			return DataObject.ToStored(value);
		}

		/// <summary>
		/// The data of settings; a class other than the field's is stored with its name.
		/// </summary>
		private static DataObject ToFile(object value, Type fieldType)
		{
			IBaseData settings = value as IBaseData;
			if(settings == null)
			{
				return null;
			}
			DataObject data = settings.GetData();
			if(data != null && value.GetType() != fieldType)
			{
				data.typeName = value.GetType().ToString();
			}
			return data;
		}

		private static DataObject ToFile(AnimationCurve curve)
		{
			if(curve == null)
			{
				return null;
			}
			Keyframe[] keys = curve.keys;
			float[] time = new float[keys.Length];
			float[] value = new float[keys.Length];
			float[] inTangent = new float[keys.Length];
			float[] outTangent = new float[keys.Length];
			for(int i = 0; i < keys.Length; i++)
			{
				time[i] = keys[i].time;
				value[i] = keys[i].value;
				inTangent[i] = keys[i].inTangent;
				outTangent[i] = keys[i].outTangent;
			}
			DataObject data = new DataObject();
			data.Set("time", time);
			data.Set("value", value);
			data.Set("inTangent", inTangent);
			data.Set("outTangent", outTangent);
			return data;
		}

		private static AnimationCurve ToCurve(DataObject data)
		{
			if(data == null)
			{
				return null;
			}
			float[] time;
			float[] value;
			float[] inTangent;
			float[] outTangent;
			data.Get("time", out time);
			data.Get("value", out value);
			data.Get("inTangent", out inTangent);
			data.Get("outTangent", out outTangent);
			AnimationCurve curve = new AnimationCurve();
			if(time != null && value != null)
			{
				Keyframe[] keys = new Keyframe[Mathf.Min(time.Length, value.Length)];
				for(int i = 0; i < keys.Length; i++)
				{
					keys[i] = new Keyframe(time[i], value[i],
						inTangent != null && i < inTangent.Length ? inTangent[i] : 0,
						outTangent != null && i < outTangent.Length ? outTangent[i] : 0);
				}
				curve.keys = keys;
			}
			return curve;
		}

		/// <summary>
		/// Loads the public fields of the settings from the data object. Plain values are loaded
		/// first, so that type name fields are set before the settings they select are rebuilt.
		/// </summary>
		public static void SetDataObject(object settings, DataObject data)
		{
			if(settings == null || data == null)
			{
				return;
			}
			FieldSetting[] fields = DataSerializer.GetFields(settings.GetType());
			for(int i = 0; i < fields.Length; i++)
			{
				if(!fields[i].isData)
				{
					DataSerializer.SetValue(settings, fields[i], data);
				}
			}
			for(int i = 0; i < fields.Length; i++)
			{
				if(fields[i].isData)
				{
					if(fields[i].isAutoSetup && settings is BaseData)
					{
						((BaseData)settings).EditorAutoSetup(fields[i].field.Name);
					}
					DataSerializer.SetValue(settings, fields[i], data);
				}
			}
		}

		private static void SetValue(object settings, FieldSetting setting, DataObject data)
		{
			string key = setting.field.Name;
			if(!data.Contains(key))
			{
				if(setting.autoInit != null && setting.field.GetValue(settings) == null &&
					DataSerializer.IsShown(settings, setting.conditions))
				{
					setting.field.SetValue(settings, DataSerializer.CreateAutoInit(setting));
				}
				return;
			}
			Type fieldType = setting.field.FieldType;
			if(setting.isData)
			{
				if(setting.elementType != null)
				{
					DataObject[] files = data.GetFileArray(key);
					if(files != null)
					{
						Array array = Array.CreateInstance(setting.elementType, files.Length);
						for(int i = 0; i < files.Length; i++)
						{
							if(files[i] != null)
							{
								object element = DataSerializer.GetInstance(null, setting.elementType, files[i].typeName, setting.autoInit);
								if(element != null)
								{
									((IBaseData)element).SetData(files[i]);
									array.SetValue(element, i);
								}
							}
						}
						setting.field.SetValue(settings, DataSerializer.ToFieldValue(array, fieldType));
					}
				}
				else
				{
					DataObject file = data.GetFile(key);
					if(file != null)
					{
						object value = DataSerializer.GetInstance(setting.field.GetValue(settings), fieldType,
							setting.isAutoSetup ? "" : file.typeName, setting.autoInit);
						if(value != null)
						{
							((IBaseData)value).SetData(file);
							setting.field.SetValue(settings, value);
						}
					}
				}
			}
			else if(typeof(AnimationCurve) == fieldType)
			{
				AnimationCurve curve = DataSerializer.ToCurve(data.GetFile(key));
				if(curve != null)
				{
					setting.field.SetValue(settings, curve);
				}
			}
			else if(typeof(AnimationCurve) == setting.elementType)
			{
				DataObject[] files = data.GetFileArray(key);
				if(files != null)
				{
					AnimationCurve[] curves = new AnimationCurve[files.Length];
					for(int i = 0; i < files.Length; i++)
					{
						curves[i] = DataSerializer.ToCurve(files[i]);
					}
					setting.field.SetValue(settings, DataSerializer.ToFieldValue(curves, fieldType));
				}
			}
			else
			{
				object value;
				if(data.TryGetValue(key, fieldType, out value))
				{
					setting.field.SetValue(settings, value);
				}
			}
		}

		/// <summary>
		/// True if the field has no EditorCondition or one of them holds: each of its named fields
		/// (or properties, also as a path like "settings.type") has its value.
		/// </summary>
		private static bool IsShown(object settings, EditorConditionAttribute[] conditions)
		{
			if(conditions.Length == 0)
			{
				return true;
			}
			for(int i = 0; i < conditions.Length; i++)
			{
				bool holds = true;
				for(int j = 0; holds && j < conditions[i].fieldNames.Length; j++)
				{
					// an enum's value may be named by its number, which the data converter turns into the enum
					object value = DataSerializer.GetMemberValue(settings, conditions[i].fieldNames[j]);
					object expected;
					holds = object.Equals(value, conditions[i].values[j]) || (value != null &&
						DataObject.TryConvert(conditions[i].values[j], value.GetType(), out expected) && value.Equals(expected));
				}
				if(holds)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The value of a public field or property, following a path of names separated by dots;
		/// null if a name isn't found.
		/// </summary>
		private static object GetMemberValue(object value, string path)
		{
			string[] names = path.Split('.');
			for(int i = 0; i < names.Length && value != null; i++)
			{
				FieldInfo field = value.GetType().GetField(names[i], BindingFlags.Instance | BindingFlags.Public);
				PropertyInfo property = field == null ?
					value.GetType().GetProperty(names[i], BindingFlags.Instance | BindingFlags.Public) : null;
				value = field != null ? field.GetValue(value) :
					property != null ? property.GetValue(value) : null;
			}
			return value;
		}

		/// <summary>
		/// A field marked EditorAutoInit that the data leaves out: an array (or list) of autoSize
		/// new elements, else a new instance (with the constructor EditorAutoInit names).
		/// </summary>
		private static object CreateAutoInit(FieldSetting setting)
		{
			if(setting.elementType != null)
			{
				Array array = Array.CreateInstance(setting.elementType, setting.autoInit.autoSize);
				for(int i = 0; i < array.Length; i++)
				{
					array.SetValue(ReflectionTypeHandler.Instance.CreateInstance(setting.elementType), i);
				}
				return DataSerializer.ToFieldValue(array, setting.field.FieldType);
			}
			return ReflectionTypeHandler.Instance.CreateInstance(setting.field.FieldType,
				setting.autoInit.constTypes, setting.autoInit.constValues);
		}

		/// <summary>
		/// The array as the field's type (an array or a list).
		/// </summary>
		private static object ToFieldValue(Array array, Type fieldType)
		{
			if(fieldType.IsArray)
			{
				return array;
			}
			IList list = (IList)Activator.CreateInstance(fieldType);
			for(int i = 0; i < array.Length; i++)
			{
				list.Add(array.GetValue(i));
			}
			return list;
		}

		/// <summary>
		/// The instance that loads a field's data: a new instance of the stored class if the
		/// current one is of another class, else the current instance, else a new instance of the
		/// field's class (with the constructor EditorAutoInit names).
		/// </summary>
		private static object GetInstance(object current, Type fieldType, string typeName, EditorAutoInitAttribute autoInit)
		{
			if(!string.IsNullOrEmpty(typeName) &&
				(current == null || !ReflectionTypeHandler.IsTypeName(current.GetType(), typeName)))
			{
				Type type = DataSerializer.GetStoredType(typeName, fieldType);
				if(type != null)
				{
					object created = ReflectionTypeHandler.Instance.CreateInstance(type);
					if(created is IBaseData)
					{
						return created;
					}
				}
			}
			if(current != null)
			{
				return current;
			}
			object instance = autoInit != null ?
				ReflectionTypeHandler.Instance.CreateInstance(fieldType, autoInit.constTypes, autoInit.constValues) :
				ReflectionTypeHandler.Instance.CreateInstance(fieldType);
			return instance is IBaseData ? instance : null;
		}

		/// <summary>
		/// The class a stored type name names, if it fits the field. A generic type definition is
		/// closed with the field type's type arguments.
		/// </summary>
		private static Type GetStoredType(string typeName, Type fieldType)
		{
			Type type = ReflectionTypeHandler.Instance.GetType(typeName, fieldType);
			if(type != null && type.IsGenericTypeDefinition)
			{
				if(fieldType.IsGenericType &&
					fieldType.GetGenericArguments().Length == type.GetGenericArguments().Length)
				{
					try
					{
						type = type.MakeGenericType(fieldType.GetGenericArguments());
					}
					catch(ArgumentException)
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			return type != null && fieldType.IsAssignableFrom(type) ? type : null;
		}


		/*
		============================================================================
		Language export
		============================================================================
		*/
		/// <summary>
		/// Adds the texts of the settings that are part of the language export (strings marked
		/// with EditorLanguageExport, also in nested settings and their arrays), in field order, with
		/// a label naming each text.
		/// </summary>
		/// <param name="data">The settings.</param>
		/// <param name="info">The label before the texts' labels.</param>
		/// <param name="infos">The labels; created if null.</param>
		/// <param name="texts">The texts; created if null.</param>
		public static void GetLanguageExportTexts<T>(T data, string info, ref List<string> infos, ref List<string> texts)
		{
			if(infos == null)
			{
				infos = new List<string>();
			}
			if(texts == null)
			{
				texts = new List<string>();
			}
			DataSerializer.GetExportTexts(data, info, infos, texts);
		}

		private static void GetExportTexts(object data, string info, List<string> infos, List<string> texts)
		{
			if(data == null)
			{
				return;
			}
			FieldSetting[] fields = DataSerializer.GetFields(data.GetType());
			for(int i = 0; i < fields.Length; i++)
			{
				FieldSetting setting = fields[i];
				string label = string.IsNullOrEmpty(info) ? setting.label : info + "/" + setting.label;
				if(setting.isLanguageExport && typeof(string) == setting.field.FieldType)
				{
					string text = (string)setting.field.GetValue(data);
					infos.Add(label);
					texts.Add(text != null ? text : "");
				}
				else if(setting.isData)
				{
					object value = setting.field.GetValue(data);
					if(value is IList)
					{
						IList list = (IList)value;
						for(int j = 0; j < list.Count; j++)
						{
							DataSerializer.GetExportTexts(list[j], label + "/" + j, infos, texts);
						}
					}
					else
					{
						DataSerializer.GetExportTexts(value, label, infos, texts);
					}
				}
			}
		}

		/// <summary>
		/// Sets the texts of the language export from imported texts, in the order that
		/// GetLanguageExportTexts gives them.
		/// </summary>
		/// <param name="data">The settings.</param>
		/// <param name="hasChanges">Set to true if a text changed.</param>
		/// <param name="keyIndex">The index of the settings' first text in the imported texts;
		/// advanced past the settings' texts.</param>
		/// <param name="column">The column of the imported language.</param>
		/// <param name="texts">The imported texts by index, each with its columns.</param>
		public static void SetLanguageImportTexts<T>(T data, ref bool hasChanges, ref int keyIndex, int column, Dictionary<int, string[]> texts)
		{
			DataSerializer.SetImportTexts(data, ref hasChanges, ref keyIndex, column, texts);
		}

		private static void SetImportTexts(object data, ref bool hasChanges, ref int keyIndex, int column, Dictionary<int, string[]> texts)
		{
			if(data == null)
			{
				return;
			}
			FieldSetting[] fields = DataSerializer.GetFields(data.GetType());
			for(int i = 0; i < fields.Length; i++)
			{
				FieldSetting setting = fields[i];
				if(setting.isLanguageExport && typeof(string) == setting.field.FieldType)
				{
					string[] row;
					if(texts != null && texts.TryGetValue(keyIndex, out row) &&
						row != null && column >= 0 && column < row.Length && row[column] != null)
					{
						if(row[column] != (string)setting.field.GetValue(data))
						{
							setting.field.SetValue(data, row[column]);
							hasChanges = true;
						}
					}
					keyIndex++;
				}
				else if(setting.isData)
				{
					object value = setting.field.GetValue(data);
					if(value is IList)
					{
						IList list = (IList)value;
						for(int j = 0; j < list.Count; j++)
						{
							DataSerializer.SetImportTexts(list[j], ref hasChanges, ref keyIndex, column, texts);
						}
					}
					else
					{
						DataSerializer.SetImportTexts(value, ref hasChanges, ref keyIndex, column, texts);
					}
				}
			}
		}
	}
}
