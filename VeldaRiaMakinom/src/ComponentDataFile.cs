using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.IO;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The settings of a component in the form the engine serialises: the XML text of the data and
	/// the asset references it uses. Created by DataObject.GetComponentDataFile.
	/// </summary>
	[Serializable]
	public class ComponentDataFile
	{
		[SerializeField]
		public string xml = "";

		[SerializeField]
		public List<UnityEngine.Object> assets = new List<UnityEngine.Object>();

		public ComponentDataFile()
		{

		}

		/// <summary>
		/// Reads the data back.
		/// </summary>
		public DataObject ToDataObject()
		{
			return new XMLParser(xml, assets).Parse();
		}
	}
}
