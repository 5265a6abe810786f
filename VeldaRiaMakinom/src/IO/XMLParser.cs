using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace VeldaRia.Makinom.IO
{
	/// <summary>
	/// Reads the XML form written by DataObject.ToXML back into a DataObject.
	/// Elements of unknown types and values that don't fit their type are skipped.
	/// </summary>
	public class XMLParser
	{
		private string text;

		private List<UnityEngine.Object> assets;

		/// <summary>
		/// Creates a parser for the XML text.
		/// </summary>
		/// <param name="text">The XML text.</param>
		/// <param name="assets">The asset references that the text's asset elements point to by
		/// index, or null (asset elements are then read as null).</param>
		public XMLParser(string text, List<UnityEngine.Object> assets)
		{
			this.text = text;
			this.assets = assets;
		}

		/// <summary>
		/// Parses the text. Text that isn't XML gives an empty data object.
		/// </summary>
		public DataObject Parse()
		{
			DataObject data = new DataObject();
			if(string.IsNullOrEmpty(text))
			{
				return data;
			}
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.DtdProcessing = DtdProcessing.Prohibit;
			try
			{
				using(XmlReader reader = XmlReader.Create(new StringReader(text), settings))
				{
					if(reader.MoveToContent() == XmlNodeType.Element)
					{
						ReadFile(reader, data);
					}
				}
			}
			catch(XmlException e)
			{
				Debug.LogWarning("XML data could not be read: " + e.Message);
			}
			return data;
		}

		/// <summary>
		/// Reads the children of the current element (a data element or the root) into the data
		/// object; the reader ends after the element.
		/// </summary>
		private void ReadFile(XmlReader reader, DataObject data)
		{
			string typeName = reader.GetAttribute("type");
			if(typeName != null)
			{
				data.typeName = typeName;
			}
			if(reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.Read();
			while(reader.MoveToContent() == XmlNodeType.Element)
			{
				string name = reader.GetAttribute("name");
				object value = ReadValue(reader);
				if(name != null && value != null)
				{
					data.SetStored(name, value);
				}
			}
			// the end element
			reader.Read();
		}

		/// <summary>
		/// Reads the current element as a value; the reader ends after the element.
		/// </summary>
		private object ReadValue(XmlReader reader)
		{
			string tag = reader.LocalName;
			if(XMLTag.Data == tag)
			{
				DataObject file = new DataObject();
				ReadFile(reader, file);
				return file;
			}
			else if(XMLTag.Array == tag)
			{
				return ReadArray(reader);
			}
			else if(XMLTag.Asset == tag)
			{
				// a data asset of the project is named by its GUID and found when the value is read
				string guid = reader.GetAttribute("guid");
				object asset = guid != null ? (object)new DataObject.AssetGUID(guid) : GetAsset(reader.GetAttribute("index"));
				reader.Skip();
				return asset;
			}
			else if(XMLTag.TypeOf(tag) != null)
			{
				return XMLTag.Parse(tag, reader.ReadElementContentAsString());
			}
			reader.Skip();
			return null;
		}

		private Array ReadArray(XmlReader reader)
		{
			string elementTag = reader.GetAttribute("type");
			Type elementType = elementTag != null ? XMLTag.TypeOf(elementTag) : null;
			if(elementType == null)
			{
				reader.Skip();
				return null;
			}
			List<object> list = new List<object>();
			if(reader.IsEmptyElement)
			{
				reader.Read();
			}
			else
			{
				reader.Read();
				while(reader.MoveToContent() == XmlNodeType.Element)
				{
					if(XMLTag.Null == reader.LocalName)
					{
						reader.Skip();
						list.Add(null);
					}
					else
					{
						object value = ReadValue(reader);
						if(value == null || elementType.IsInstanceOfType(value))
						{
							list.Add(value);
						}
					}
				}
				reader.Read();
			}
			Array array = Array.CreateInstance(elementType, list.Count);
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] != null || !elementType.IsValueType)
				{
					array.SetValue(list[i], i);
				}
			}
			return array;
		}

		private UnityEngine.Object GetAsset(string index)
		{
			int i;
			if(assets != null && index != null && int.TryParse(index, out i) &&
				i >= 0 && i < assets.Count)
			{
				return assets[i];
			}
			return null;
		}
	}
}
