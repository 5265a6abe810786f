using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A keyed tree of values: numbers, bools, strings, the engine's value types, asset references,
	/// nested data objects (files) and arrays of them. Settings and save games are stored in it and
	/// written to XML with ToXML; IO.XMLParser reads that XML back.
	/// Enums are kept by their names, lists as arrays.
	/// </summary>
	public class DataObject
	{
		/// <summary>
		/// A data asset of the project named by its GUID in the XML; it is found through the
		/// project's data when the value is read, after the data assets were created.
		/// </summary>
		public class AssetGUID
		{
			public readonly string guid;

			public AssetGUID(string guid)
			{
				this.guid = guid;
			}
		}

		/// <summary>
		/// The values by key; keys keeps the order in which they were first set, which is the order
		/// of the XML.
		/// </summary>
		private Dictionary<string, object> values = new Dictionary<string, object>();

		private List<string> keys = new List<string>();

		/// <summary>
		/// The name of the class the data was taken from, when it differs from the class of the
		/// field that holds it (a polymorphic field). Empty otherwise.
		/// </summary>
		internal string typeName = "";

		public DataObject()
		{

		}


		/*
		============================================================================
		Keys
		============================================================================
		*/
		/// <summary>
		/// True if a value is stored with the key.
		/// </summary>
		public bool Contains(string key)
		{
			return key != null && values.ContainsKey(key);
		}

		/// <summary>
		/// True if a value of type T is stored with the key. Enums match values stored by name or
		/// number, other numbers match any stored number.
		/// </summary>
		public bool Contains<T>(string key)
		{
			object value;
			if(key != null && values.TryGetValue(key, out value) && value != null)
			{
				return value is T || DataObject.CanConvert(value, typeof(T));
			}
			return false;
		}

		/// <summary>
		/// True if an array of T is stored with the key. A Vector3 is also an array of floats.
		/// </summary>
		public bool ContainsArray<T>(string key)
		{
			object value;
			if(key != null && values.TryGetValue(key, out value) && value != null)
			{
				return value is T[] || DataObject.CanConvert(value, typeof(T[]));
			}
			return false;
		}

		/// <summary>
		/// Removes the value stored with the key.
		/// </summary>
		public void Remove(string key)
		{
			if(key != null && values.Remove(key))
			{
				keys.Remove(key);
			}
		}


		/*
		============================================================================
		Set
		============================================================================
		*/
		/// <summary>
		/// Stores a value. Null removes the key. Enums are stored by name, lists as arrays.
		/// </summary>
		public void Set<T>(string key, T value)
		{
			SetValue(key, DataObject.ToStored(value));
		}

		/// <summary>
		/// Stores an enum value by its name.
		/// </summary>
		public void SetEnum<T>(string key, T value)
		{
			SetValue(key, DataObject.ToStored(value));
		}

		/// <summary>
		/// Stores the entries of a dictionary, each with its key. Only values of the given type
		/// are stored.
		/// </summary>
		public void SetData<T>(Dictionary<string, T> data, Type type)
		{
			if(data != null)
			{
				foreach(KeyValuePair<string, T> pair in data)
				{
					if(pair.Value != null && type.IsAssignableFrom(pair.Value.GetType()))
					{
						SetValue(pair.Key, DataObject.ToStored(pair.Value));
					}
				}
			}
		}

		private void SetValue(string key, object value)
		{
			if(key == null)
			{
				return;
			}
			if(value == null)
			{
				Remove(key);
			}
			else
			{
				if(!values.ContainsKey(key))
				{
					keys.Add(key);
				}
				values[key] = value;
			}
		}

		/// <summary>
		/// Used by the XML parser: stores a value that is already in stored form.
		/// </summary>
		internal void SetStored(string key, object value)
		{
			SetValue(key, value);
		}


		/*
		============================================================================
		Get
		============================================================================
		*/
		/// <summary>
		/// Gets the value stored with the key. The value stays unchanged if the key isn't found or
		/// the stored value can't be converted to T.
		/// </summary>
		/// <returns>True if the value was found and set.</returns>
		public bool Get<T>(string key, ref T value)
		{
			object result;
			if(TryGetValue(key, typeof(T), out result))
			{
				value = (T)result;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the array stored with the key, or null if none is stored.
		/// </summary>
		/// <returns>True if the array was found.</returns>
		public bool Get<T>(string key, out T[] value)
		{
			object result;
			if(TryGetValue(key, typeof(T[]), out result))
			{
				value = (T[])result;
				return true;
			}
			value = null;
			return false;
		}

		/// <summary>
		/// Gets an enum value stored by name (or number).
		/// </summary>
		public bool GetEnum<T>(string key, ref T value)
		{
			return Get<T>(key, ref value);
		}

		/// <summary>
		/// Gets the value stored with the key converted to T.
		/// </summary>
		public bool TryGetValue<T>(string key, out T value)
		{
			object result;
			if(TryGetValue(key, typeof(T), out result))
			{
				value = (T)result;
				return true;
			}
			value = default(T);
			return false;
		}

		/// <summary>
		/// Gets the value stored with the key converted to the type.
		/// </summary>
		public bool TryGetValue(string key, Type type, out object value)
		{
			object stored;
			if(key != null && values.TryGetValue(key, out stored) &&
				stored != null && DataObject.TryConvert(stored, type, out value))
			{
				return true;
			}
			value = null;
			return false;
		}

		/// <summary>
		/// Gets the data object (file) stored with the key, or null.
		/// </summary>
		public DataObject GetFile(string key)
		{
			object value;
			if(key != null && values.TryGetValue(key, out value))
			{
				return value as DataObject;
			}
			return null;
		}

		/// <summary>
		/// Gets the data object array stored with the key, or null.
		/// </summary>
		public DataObject[] GetFileArray(string key)
		{
			object value;
			if(key != null && values.TryGetValue(key, out value))
			{
				return value as DataObject[];
			}
			return null;
		}

		/// <summary>
		/// Gets all values of the given type with their keys.
		/// </summary>
		public Dictionary<string, T> GetData<T>(Type type)
		{
			Dictionary<string, T> result = new Dictionary<string, T>();
			for(int i = 0; i < keys.Count; i++)
			{
				object value = values[keys[i]];
				if(value is T && type.IsAssignableFrom(value.GetType()))
				{
					result.Add(keys[i], (T)value);
				}
			}
			return result;
		}

		/// <summary>
		/// The data objects (files) stored in this data object, in key order.
		/// </summary>
		public DataObject[] ToArray()
		{
			List<DataObject> list = new List<DataObject>();
			for(int i = 0; i < keys.Count; i++)
			{
				DataObject file = values[keys[i]] as DataObject;
				if(file != null)
				{
					list.Add(file);
				}
			}
			return list.ToArray();
		}

		/*
		============================================================================
		Conversion
		============================================================================
		*/
		/// <summary>
		/// The form a value is stored in: enums as names, lists as arrays, enum arrays as string
		/// arrays, LayerMask as int. Other values are kept as they are.
		/// </summary>
		internal static object ToStored(object value)
		{
			if(value == null)
			{
				return null;
			}
			Type type = value.GetType();
			if(type.IsEnum)
			{
				return value.ToString();
			}
			else if(value is LayerMask)
			{
				return ((LayerMask)value).value;
			}
			else if(value is UnityEngine.Object)
			{
				// An asset reference is only stored while the asset exists.
				return ((UnityEngine.Object)value) != null ? value : null;
			}
			else if(type.IsArray)
			{
				Type elementType = type.GetElementType();
				if(elementType.IsEnum)
				{
					Array array = (Array)value;
					string[] names = new string[array.Length];
					for(int i = 0; i < names.Length; i++)
					{
						names[i] = array.GetValue(i).ToString();
					}
					return names;
				}
				else if(typeof(LayerMask) == elementType)
				{
					LayerMask[] masks = (LayerMask[])value;
					int[] ints = new int[masks.Length];
					for(int i = 0; i < ints.Length; i++)
					{
						ints[i] = masks[i].value;
					}
					return ints;
				}
				return value;
			}
			else if(type.IsGenericType && typeof(List<>) == type.GetGenericTypeDefinition())
			{
				System.Collections.IList list = (System.Collections.IList)value;
				Array array = Array.CreateInstance(type.GetGenericArguments()[0], list.Count);
				list.CopyTo(array, 0);
				return DataObject.ToStored(array);
			}
			return value;
		}

		internal static bool CanConvert(object value, Type type)
		{
			object result;
			return DataObject.TryConvert(value, type, out result);
		}

		/// <summary>
		/// Converts a stored value to the type: numbers to other numbers, names or numbers to
		/// enums, int to LayerMask, Vector3 to float arrays (as ArrayHelper does), arrays element
		/// by element and to lists.
		/// </summary>
		internal static bool TryConvert(object value, Type type, out object result)
		{
			result = null;
			if(value == null)
			{
				return false;
			}
			if(type.IsInstanceOfType(value))
			{
				result = value;
				return true;
			}
			if(value is AssetGUID)
			{
				result = Maki.Data != null ? Maki.Data.FindAsset<MakinomAsset>(((AssetGUID)value).guid) : null;
				return type.IsInstanceOfType(result);
			}
			if(type.IsEnum)
			{
				if(value is string)
				{
					try
					{
						result = Enum.Parse(type, (string)value, true);
						return true;
					}
					catch(ArgumentException)
					{
						// A name the enum no longer has: the value stays unchanged.
					}
					catch(OverflowException)
					{

					}
				}
				else if(DataObject.IsNumber(value))
				{
					result = Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
					return true;
				}
				return false;
			}
			if(typeof(LayerMask) == type)
			{
				if(DataObject.IsNumber(value))
				{
					LayerMask mask = new LayerMask();
					mask.value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
					result = mask;
					return true;
				}
				return false;
			}
			if(DataObject.IsNumber(value) && DataObject.IsNumberType(type))
			{
				try
				{
					result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
					return true;
				}
				catch(OverflowException)
				{
					return false;
				}
			}
			if(value is Vector3 && typeof(float[]) == type)
			{
				result = ArrayHelper.ToArray((Vector3)value);
				return true;
			}
			if(value is Array)
			{
				Array source = (Array)value;
				Type elementType = null;
				if(type.IsArray)
				{
					elementType = type.GetElementType();
				}
				else if(type.IsGenericType && typeof(List<>) == type.GetGenericTypeDefinition())
				{
					elementType = type.GetGenericArguments()[0];
				}
				if(elementType != null)
				{
					Array array = Array.CreateInstance(elementType, source.Length);
					for(int i = 0; i < source.Length; i++)
					{
						object element = source.GetValue(i);
						object converted;
						if(element == null)
						{
							if(elementType.IsValueType)
							{
								return false;
							}
						}
						else if(DataObject.TryConvert(element, elementType, out converted))
						{
							array.SetValue(converted, i);
						}
						else
						{
							return false;
						}
					}
					if(type.IsArray)
					{
						result = array;
					}
					else
					{
						System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
						for(int i = 0; i < array.Length; i++)
						{
							list.Add(array.GetValue(i));
						}
						result = list;
					}
					return true;
				}
			}
			return false;
		}

		private static bool IsNumber(object value)
		{
			return value is int || value is float || value is long || value is double;
		}

		private static bool IsNumberType(Type type)
		{
			return typeof(int) == type || typeof(float) == type ||
				typeof(long) == type || typeof(double) == type;
		}


		/*
		============================================================================
		XML
		============================================================================
		*/
		/// <summary>
		/// The data as XML text with the given root element name. Asset references are written
		/// without their asset (use GetComponentDataFile to keep them).
		/// </summary>
		public string ToXML(string rootName)
		{
			return ToXML(rootName, null);
		}

		/// <summary>
		/// The data as XML text; asset references are written as indices into the asset list,
		/// which they are added to.
		/// </summary>
		public string ToXML(string rootName, List<UnityEngine.Object> assets)
		{
			StringBuilder builder = new StringBuilder();
			WriteXML(builder, rootName, null, 0, assets);
			return builder.ToString();
		}

		/// <summary>
		/// The data as a file that a component keeps for the engine's serialisation: the XML text
		/// with the given root name and the asset references it uses.
		/// </summary>
		/// <param name="indent">Writes the XML with line breaks and indents.</param>
		public ComponentDataFile GetComponentDataFile(string name, bool indent = true)
		{
			ComponentDataFile file = new ComponentDataFile();
			StringBuilder builder = new StringBuilder();
			WriteXML(builder, name, null, indent ? 0 : -1, file.assets);
			file.xml = builder.ToString();
			return file;
		}

		private void WriteXML(StringBuilder builder, string element, string name, int depth, List<UnityEngine.Object> assets)
		{
			DataObject.Indent(builder, depth);
			builder.Append('<').Append(element);
			if(name != null)
			{
				DataObject.AppendAttribute(builder, "name", name);
			}
			if(!string.IsNullOrEmpty(typeName))
			{
				DataObject.AppendAttribute(builder, "type", typeName);
			}
			if(keys.Count == 0)
			{
				builder.Append("/>");
				DataObject.NewLine(builder, depth);
				return;
			}
			builder.Append('>');
			DataObject.NewLine(builder, depth);
			for(int i = 0; i < keys.Count; i++)
			{
				DataObject.WriteValue(builder, keys[i], values[keys[i]], DataObject.Deeper(depth), assets);
			}
			DataObject.Indent(builder, depth);
			builder.Append("</").Append(element).Append('>');
			DataObject.NewLine(builder, depth);
		}

		private static void WriteValue(StringBuilder builder, string name, object value, int depth, List<UnityEngine.Object> assets)
		{
			if(value is DataObject)
			{
				((DataObject)value).WriteXML(builder, XMLTag.Data, name, depth, assets);
			}
			else if(value is Array)
			{
				Array array = (Array)value;
				string elementTag = XMLTag.Of(value.GetType().GetElementType());
				if(elementTag == null)
				{
					return;
				}
				DataObject.Indent(builder, depth);
				builder.Append('<').Append(XMLTag.Array);
				if(name != null)
				{
					DataObject.AppendAttribute(builder, "name", name);
				}
				DataObject.AppendAttribute(builder, "type", elementTag);
				if(array.Length == 0)
				{
					builder.Append("/>");
					DataObject.NewLine(builder, depth);
					return;
				}
				builder.Append('>');
				DataObject.NewLine(builder, depth);
				for(int i = 0; i < array.Length; i++)
				{
					object element = array.GetValue(i);
					if(element == null && XMLTag.Asset != elementTag)
					{
						DataObject.Indent(builder, DataObject.Deeper(depth));
						builder.Append('<').Append(XMLTag.Null).Append("/>");
						DataObject.NewLine(builder, DataObject.Deeper(depth));
					}
					else
					{
						DataObject.WriteValue(builder, null, element, DataObject.Deeper(depth), assets);
					}
				}
				DataObject.Indent(builder, depth);
				builder.Append("</").Append(XMLTag.Array).Append('>');
				DataObject.NewLine(builder, depth);
			}
			else if(value is UnityEngine.Object || value is AssetGUID || (value == null))
			{
				// Asset references (also null ones inside an asset array); data assets of the
				// project by their GUID, engine assets by their index in the asset list.
				int index = -1;
				UnityEngine.Object asset = value as UnityEngine.Object;
				string guid = value is AssetGUID ? ((AssetGUID)value).guid :
					(asset is MakinomAsset ? ((MakinomAsset)asset).GUID : null);
				if(asset != null && assets != null && string.IsNullOrEmpty(guid))
				{
					index = assets.IndexOf(asset);
					if(index < 0)
					{
						index = assets.Count;
						assets.Add(asset);
					}
				}
				DataObject.Indent(builder, depth);
				builder.Append('<').Append(XMLTag.Asset);
				if(name != null)
				{
					DataObject.AppendAttribute(builder, "name", name);
				}
				if(!string.IsNullOrEmpty(guid))
				{
					DataObject.AppendAttribute(builder, "guid", guid);
				}
				else
				{
					DataObject.AppendAttribute(builder, "index", index.ToString(CultureInfo.InvariantCulture));
				}
				builder.Append("/>");
				DataObject.NewLine(builder, depth);
			}
			else
			{
				string tag = XMLTag.Of(value.GetType());
				if(tag == null)
				{
					return;
				}
				DataObject.Indent(builder, depth);
				builder.Append('<').Append(tag);
				if(name != null)
				{
					DataObject.AppendAttribute(builder, "name", name);
				}
				builder.Append('>');
				builder.Append(DataObject.Escape(XMLTag.Format(value)));
				builder.Append("</").Append(tag).Append('>');
				DataObject.NewLine(builder, depth);
			}
		}

		private static int Deeper(int depth)
		{
			return depth < 0 ? depth : depth + 1;
		}

		private static void Indent(StringBuilder builder, int depth)
		{
			for(int i = 0; i < depth; i++)
			{
				builder.Append('\t');
			}
		}

		private static void NewLine(StringBuilder builder, int depth)
		{
			if(depth >= 0)
			{
				builder.Append('\n');
			}
		}

		private static void AppendAttribute(StringBuilder builder, string name, string value)
		{
			builder.Append(' ').Append(name).Append("=\"").Append(DataObject.Escape(value)).Append('"');
		}

		/// <summary>
		/// Escapes the markup characters, and the line breaks and tabs so that they survive the
		/// XML reader's whitespace handling.
		/// </summary>
		private static string Escape(string text)
		{
			StringBuilder builder = new StringBuilder(text.Length);
			for(int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				switch(c)
				{
					case '&': builder.Append("&amp;"); break;
					case '<': builder.Append("&lt;"); break;
					case '>': builder.Append("&gt;"); break;
					case '"': builder.Append("&quot;"); break;
					case '\'': builder.Append("&apos;"); break;
					case '\n': builder.Append("&#10;"); break;
					case '\r': builder.Append("&#13;"); break;
					case '\t': builder.Append("&#9;"); break;
					default: builder.Append(c); break;
				}
			}
			return builder.ToString();
		}
	}

	/// <summary>
	/// The element names of the XML form and the text of the plain values.
	/// </summary>
	internal static class XMLTag
	{
		public const string Data = "data";
		public const string Array = "array";
		public const string Asset = "asset";
		public const string Null = "null";

		private const char Separator = ';';

		/// <summary>
		/// The element name of a stored value's type, or null if the type isn't stored.
		/// </summary>
		public static string Of(Type type)
		{
			if(typeof(bool) == type) return "bool";
			else if(typeof(int) == type) return "int";
			else if(typeof(long) == type) return "long";
			else if(typeof(float) == type) return "float";
			else if(typeof(double) == type) return "double";
			else if(typeof(string) == type) return "string";
			else if(typeof(Vector2) == type) return "vector2";
			else if(typeof(Vector3) == type) return "vector3";
			else if(typeof(Vector4) == type) return "vector4";
			else if(typeof(Quaternion) == type) return "quaternion";
			else if(typeof(Color) == type) return "color";
			else if(typeof(Rect) == type) return "rect";
			else if(typeof(DataObject) == type) return XMLTag.Data;
			else if(typeof(UnityEngine.Object).IsAssignableFrom(type)) return XMLTag.Asset;
			return null;
		}

		/// <summary>
		/// The stored type of an element name, or null.
		/// </summary>
		public static Type TypeOf(string tag)
		{
			switch(tag)
			{
				case "bool": return typeof(bool);
				case "int": return typeof(int);
				case "long": return typeof(long);
				case "float": return typeof(float);
				case "double": return typeof(double);
				case "string": return typeof(string);
				case "vector2": return typeof(Vector2);
				case "vector3": return typeof(Vector3);
				case "vector4": return typeof(Vector4);
				case "quaternion": return typeof(Quaternion);
				case "color": return typeof(Color);
				case "rect": return typeof(Rect);
				case XMLTag.Data: return typeof(DataObject);
				case XMLTag.Asset: return typeof(UnityEngine.Object);
			}
			return null;
		}

		/// <summary>
		/// The text of a plain value; floats keep all their digits.
		/// </summary>
		public static string Format(object value)
		{
			if(value is string) return (string)value;
			else if(value is bool) return (bool)value ? "true" : "false";
			else if(value is int) return ((int)value).ToString(CultureInfo.InvariantCulture);
			else if(value is long) return ((long)value).ToString(CultureInfo.InvariantCulture);
			else if(value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			else if(value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			else if(value is Vector2)
			{
				Vector2 v = (Vector2)value;
				return XMLTag.Join(v.x, v.y);
			}
			else if(value is Vector3)
			{
				Vector3 v = (Vector3)value;
				return XMLTag.Join(v.x, v.y, v.z);
			}
			else if(value is Vector4)
			{
				Vector4 v = (Vector4)value;
				return XMLTag.Join(v.x, v.y, v.z, v.w);
			}
			else if(value is Quaternion)
			{
				Quaternion q = (Quaternion)value;
				return XMLTag.Join(q.x, q.y, q.z, q.w);
			}
			else if(value is Color)
			{
				Color c = (Color)value;
				return XMLTag.Join(c.r, c.g, c.b, c.a);
			}
			else if(value is Rect)
			{
				Rect r = (Rect)value;
				return XMLTag.Join(r.x, r.y, r.width, r.height);
			}
			return "";
		}

		/// <summary>
		/// Reads the text of a plain value; null if the text doesn't fit the type.
		/// </summary>
		public static object Parse(string tag, string text)
		{
			switch(tag)
			{
				case "string":
					return text;
				case "bool":
					bool b;
					if(bool.TryParse(text.Trim(), out b)) return b;
					return null;
				case "int":
					int i;
					if(int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
					return null;
				case "long":
					long l;
					if(long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
					return null;
				case "float":
					float f;
					if(float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
					return null;
				case "double":
					double d;
					if(double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
					return null;
			}
			float[] v = XMLTag.Split(text);
			if(v == null)
			{
				return null;
			}
			switch(tag)
			{
				case "vector2":
					if(v.Length == 2) return new Vector2(v[0], v[1]);
					break;
				case "vector3":
					if(v.Length == 3) return new Vector3(v[0], v[1], v[2]);
					break;
				case "vector4":
					if(v.Length == 4) return new Vector4(v[0], v[1], v[2], v[3]);
					break;
				case "quaternion":
					if(v.Length == 4) return new Quaternion(v[0], v[1], v[2], v[3]);
					break;
				case "color":
					if(v.Length == 4) return new Color(v[0], v[1], v[2], v[3]);
					break;
				case "rect":
					if(v.Length == 4) return new Rect(v[0], v[1], v[2], v[3]);
					break;
			}
			return null;
		}

		private static string Join(params float[] values)
		{
			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < values.Length; i++)
			{
				if(i > 0)
				{
					builder.Append(XMLTag.Separator);
				}
				builder.Append(values[i].ToString("R", CultureInfo.InvariantCulture));
			}
			return builder.ToString();
		}

		private static float[] Split(string text)
		{
			string[] parts = text.Split(XMLTag.Separator);
			float[] values = new float[parts.Length];
			for(int i = 0; i < parts.Length; i++)
			{
				if(!float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
				{
					return null;
				}
			}
			return values;
		}
	}
}
