using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project asset: the whole project (settings, data assets and schematics) in the XML form
	/// of a DataObject, and the engine assets (prefabs, audio clips, sprites, ...) that the data
	/// names. DataHandler describes the sections of the data; Maki.Initialize loads it.
	/// </summary>
	public class MakinomProjectAsset : ScriptableObject
	{
		/// <summary>
		/// The project data: the XML written by DataObject.ToXML.
		/// </summary>
		public string data = "";

		/// <summary>
		/// The engine assets the project data refers to: found by name, and by index from the
		/// XML's asset elements.
		/// </summary>
		public List<Object> assets = new List<Object>();

		private string parsedText;

		private DataObject parsedData;

		/// <summary>
		/// The version of the project, as stored in its data.
		/// </summary>
		public string Version
		{
			get
			{
				string version = "";
				this.GetData().Get(DataHandler.VersionKey, ref version);
				return version != null ? version : "";
			}
		}

		/// <summary>
		/// The project data, read from the XML when it changed since the last call.
		/// </summary>
		public DataObject GetData()
		{
			if(this.parsedData == null || !object.ReferenceEquals(this.parsedText, this.data))
			{
				this.parsedText = this.data;
				this.parsedData = new IO.XMLParser(this.data, this.assets).Parse();
			}
			return this.parsedData;
		}

		/// <summary>
		/// Finds a registered engine asset of the type by its name.
		/// </summary>
		/// <returns>The asset, or null if none is found.</returns>
		public T FindEngineAsset<T>(string name) where T : Object
		{
			if(!string.IsNullOrEmpty(name))
			{
				for(int i = 0; i < this.assets.Count; i++)
				{
					T asset = this.assets[i] as T;
					if(asset != null && asset.name == name)
					{
						return asset;
					}
				}
			}
			return null;
		}
	}
}
